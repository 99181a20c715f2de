using UnityEngine;

/// <summary>
/// The plane: the fuel and starting throttle its level gives it.
/// </summary>
public class PlaneControl : BaseVehicle
{
	public float fuelTime = 60f;
	[HideInInspector]
	public float throttle;

	public void SetStartThrotle(float startThrottle)
	{
		throttle = startThrottle;
	}

	public override bool MostlyStopped()
	{
		return rigidbody.velocity.magnitude <= minParkingSpeed;
	}
}
