using UnityEngine;

/// <summary>
/// Marks an obstacle after whose hit a continued vehicle is to restart at respawnType's place.
/// </summary>
public class CollisionRespawn : MonoBehaviour
{
	public enum RespawnTypes { lastCheckpoint, start }

	public RespawnTypes respawnType;
}
