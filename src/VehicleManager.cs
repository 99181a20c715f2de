/*
 * Spawns the player's vehicle and aims the main camera's follow script at it. StartGame removes
 * any earlier vehicle and instantiates the prefab at index selectedCar at the spawn-area object.
 * It finds the BaseVehicle on the root or, failing that, on a child, and records which case in
 * bigTruck. It then copies camera settings for the current vehicleType, plus level setup values
 * for planes and choppers, and falls back to camera defaults when the matching component is
 * absent. At game end the vehicle is destroyed and currentVehicle cleared, so StartGame has to run
 * again before the vehicle is used.
 */
using UnityEngine;

public class VehicleManager:SingletonBehaviour<VehicleManager>
{
    public enum VehicleTypes {cars, boats, choppers, planes}
    
    public VehicleTypes vehicleType = VehicleTypes.cars;
    public GameObject[] vehiclePrefabs;

    //this parent form all class based on BaseVehicle
    public BaseVehicle currentVehicle;
    public Transform spawnPoint;
    
    public CamSmoothFollow playerCamera = null;

    private bool bigTruck;

    private void Awake()
    {
        playerCamera = Camera.main.GetComponent<CamSmoothFollow>();
        GameManager.OnGameEnd += OnGameEnd;
        
        // Of the four types, only cars gets CarMain, and only once, in Awake.
        if(vehicleType == VehicleTypes.cars)
        {
            gameObject.AddComponent<CarMain>();
        }
    }

    public void StartGame()
    {
        // The spawn area is looked up again on each call instead of being kept from an earlier
        // one.
        spawnPoint = GameObject.FindGameObjectWithTag(TagManager.spawnArea).transform;
        
        if(currentVehicle != null)
        {
            // bigTruck still describes the old vehicle here, so for a nested one its direct parent
            // is destroyed. DestroyImmediate clears it before the new vehicle spawns in the same
            // frame.
            if(bigTruck)
            {
                DestroyImmediate(currentVehicle.transform.parent.gameObject);      
            }
            else
            {
                DestroyImmediate(currentVehicle.gameObject);
            }
        }
        
        // selectedCar indexes vehiclePrefabs directly, so it has to be below
        // vehiclePrefabs.Length.
        GameObject newVehicle = Instantiate(vehiclePrefabs[GameManager.instance.selectedCar], spawnPoint.position, spawnPoint.rotation) as GameObject;
        currentVehicle = newVehicle.GetComponent<BaseVehicle>();
        
        //If the basevehicle script couldnt find, it may be in a child obj
        if(currentVehicle == null)
        {
            currentVehicle = newVehicle.GetComponentInChildren<BaseVehicle>();
            bigTruck = true;
        }
        else
        {
            bigTruck = false;
        }
        
        playerCamera.target = currentVehicle.transform;
        // Transform.Find with a plain name searches direct children only, so vehicleFront is null
        // when no direct child is named Front.
        playerCamera.vehicleFront = currentVehicle.transform.Find("Front");

        if(vehicleType == VehicleManager.VehicleTypes.planes)
        {
            // Fuel, throttle and parking type come from the current level's PlaneLevelSetup, and
            // without one the plane keeps its prefab values and only a warning is logged.
            PlaneLevelSetup levelSetup = GameManager.instance.gameLevels[GameManager.instance.currentLevel].GetComponent<PlaneLevelSetup>();
            if(levelSetup != null)
            {
                PlaneControl plane = currentVehicle.GetComponent<PlaneControl>();
                plane.fuelTime = levelSetup.fuelTime;
                plane.SetStartThrotle(levelSetup.planeStarThrotle);
                ParkingArea.instance.parkingAreaType = levelSetup.parkingAreaType;
            }
            else
            {
                Debug.LogWarning("Vehicle Manager: expected level setup :(");
            }
            
            // Planes and cars read the camera component from the object holding BaseVehicle, while
            // boats and choppers read it from the spawned root, and these differ only for nested
            // prefabs. Unlike the other types, the plane branch does not copy topCameraOffset.
            PlaneCamera planeCamera = currentVehicle.GetComponent<PlaneCamera>();
            if(planeCamera != null)
            {
                playerCamera.distance = planeCamera.distance;
                playerCamera.height = planeCamera.height;
                playerCamera.targetHeightRatio = planeCamera.heightRatio;
            }
            else
            {
                playerCamera.ResetToDefaults();
            }
        }
        
        if(vehicleType == VehicleManager.VehicleTypes.boats)
        {
            BoatCamera boatCam = newVehicle.GetComponent<BoatCamera>();
            if(boatCam != null)
            {
                playerCamera.distance = boatCam.distance;
                playerCamera.height = boatCam.height;
                playerCamera.targetHeightRatio = boatCam.heightRatio;
                playerCamera.topCameraOffset = boatCam.topCameraOffset;
            }
            else
            {
                Debug.LogWarning("Missing boat camera script, leaving default setup");
                playerCamera.ResetToDefaults();
            }
        }
        
        //cars
        if(vehicleType == VehicleManager.VehicleTypes.cars)
        {
            CarCameras carCam = currentVehicle.GetComponent<CarCameras>();
            if(carCam != null)
            {
                playerCamera.distance = carCam.viewDistance;
                playerCamera.height = carCam.viewHeight;
                playerCamera.targetHeightRatio = carCam.targetHeightRatio;
                playerCamera.topCameraOffset = carCam.topCameraOffset;
            }
            else
            {
                Debug.LogWarning("Missing car camera script, leaving default setup");
                playerCamera.ResetToDefaults();
            }
        }
        
        //chopers
        if(vehicleType == VehicleManager.VehicleTypes.choppers)
        {
            ChopperCamera chopCam = newVehicle.GetComponent<ChopperCamera>();
            // The parking area type changes only when the level has a ChopperLevelSetup, and no
            // warning is logged otherwise.
            ChopperLevelSetup levelSetup = GameManager.instance.gameLevels[GameManager.instance.currentLevel].GetComponent<ChopperLevelSetup>();
            if(levelSetup != null)
            {
                ParkingArea.instance.parkingAreaType = levelSetup.parkingAreaType;
            }
            if(chopCam != null)
            {
                playerCamera.distance = chopCam.distance;
                playerCamera.height = chopCam.height;
                playerCamera.targetHeightRatio = chopCam.heightRatio;
                playerCamera.topCameraOffset = chopCam.topCameraOffset;
            }
            else
            {
                Debug.LogWarning("Missing chopper camera script, leaving default setup");
                playerCamera.ResetToDefaults();
            }
        }
    }
    
    /// <summary>
    /// On game end.
    /// </summary>
    /// <param name="win"></param>
    private void OnGameEnd(bool win)
    {
        // Destroy is deferred to the end of the frame, unlike the DestroyImmediate in StartGame,
        // and bigTruck decides whether the parent goes too.
        if(bigTruck)
        {
            Destroy(currentVehicle.transform.parent.gameObject);
        }
        else
        {
            Destroy(currentVehicle.gameObject);
        }
    
        currentVehicle = null; 
    }
}
