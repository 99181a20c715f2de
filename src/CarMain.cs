using UnityEngine;

/// <summary>
/// Added to the vehicle manager in car mode; nothing calls into it.
/// </summary>
public class CarMain : MonoBehaviour
{
}
