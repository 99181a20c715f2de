using UnityEngine;

/// <summary>
/// A level's goal: the vehicle takes the checkpoints in order, then stays inside this trigger,
/// mostly stopped, for parkingTime seconds to win the round.
/// </summary>
public class ParkingArea : SingletonBehaviour<ParkingArea>
{
	public enum ParkingAreaTypes { water, ground, helipad, runway }

	public ParkingAreaTypes parkingAreaType;
	public Transform[] checkpoints;
	public float parkingTime = 3f;
	int checkpointsTaken;
	float parked;

	void Awake()
	{
		GameManager.OnGameStart += OnGameStart;
	}

	// The active level's area is the one in use.
	void OnEnable()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		GameManager.OnGameStart -= OnGameStart;
	}

	void OnGameStart()
	{
		foreach(Transform checkpoint in checkpoints)
			checkpoint.gameObject.SetActive(true);
		checkpointsTaken = 0;
		parked = 0f;
	}

	// Only the next checkpoint in order counts.
	public bool TryToCheckPoint(Transform checkpoint)
	{
		if(checkpointsTaken == checkpoints.Length || checkpoints[checkpointsTaken] != checkpoint)
			return false;
		checkpointsTaken++;
		return true;
	}

	void OnTriggerStay(Collider other)
	{
		BaseVehicle vehicle = other.GetComponent<BaseVehicle>();
		if(vehicle == null || checkpointsTaken < checkpoints.Length || !vehicle.MostlyStopped())
			return;
		parked += Time.deltaTime / parkingTime;
		TouchSteering steering = TouchSteering.instance;
		GUIController.instance.UpdateProgressBar(parked, vehicle.speed, steering.gasValue > 0f || steering.breakValue > 0f);
		if(parked >= 1f)
			GameManager.instance.GameOver(true);
	}

	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<BaseVehicle>() == null)
			return;
		GUIController.instance.DisableProgressBar();
		parked = 0f;
	}
}
