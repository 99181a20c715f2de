using UnityEngine;

/// <summary>
/// What the managers and the GUI need of any vehicle: its sounds, its forward speed, the parking
/// test and the continue after a crash.
/// </summary>
public abstract class BaseVehicle : MonoBehaviour
{
	public AudioSource engineSound, crashSound;
	[HideInInspector]
	public float speed;
	// Forward speed at or under which the vehicle counts as parked.
	public float minParkingSpeed = 1f;
	[HideInInspector]
	public bool respawnAfterContinue;
	[HideInInspector]
	public CollisionRespawn.RespawnTypes respawnPlace;

	public abstract bool MostlyStopped();

	public virtual void ResumeFromContinue()
	{
	}

	public void SoundOff()
	{
		engineSound.mute = true;
	}

	public void SoundOn()
	{
		engineSound.mute = GameManager.instance.settings.muteFX;
	}

	public void Stop()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
