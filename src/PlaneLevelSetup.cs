using UnityEngine;

/// <summary>
/// What a plane level gives the plane at the start: fuel, starting throttle and the kind of
/// parking area.
/// </summary>
public class PlaneLevelSetup : MonoBehaviour
{
	public float fuelTime = 60f;
	public float planeStarThrotle = 0.5f;
	public ParkingArea.ParkingAreaTypes parkingAreaType = ParkingArea.ParkingAreaTypes.runway;
}
