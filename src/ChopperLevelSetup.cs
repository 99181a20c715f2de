using UnityEngine;

/// <summary>
/// The kind of parking area a chopper level uses.
/// </summary>
public class ChopperLevelSetup : MonoBehaviour
{
	public ParkingArea.ParkingAreaTypes parkingAreaType = ParkingArea.ParkingAreaTypes.helipad;
}
