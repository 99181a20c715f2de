/*
 * A component holding addCheckpointTime, a float that defaults to 2.
 */
using UnityEngine;

public class CheckpointTime : MonoBehaviour
{
	public float addCheckpointTime = 2.0f;
}
