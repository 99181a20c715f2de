/*
 * A component with one on flag, true by default, and no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CheckPointHelper : MonoBehaviour
{
    public bool on = true;
}
