/*
 * Drives a boat as a physics body that floats in whichever water trigger it is currently inside.
 * Each physics step reads throttle, brake and steering from the touch controls. It then applies
 * buoyancy at a point shifted by tilt and waves, propeller thrust, hull drag and rudder torque,
 * and sets engine sound and spray particles. The water reference is set by trigger contact and
 * cleared at the end of each step, so forces stop as soon as contact stops. Obstacle hits end the
 * run or show tutorial warnings, checkpoints go to the parking area, and path markers are dropped
 * as the boat moves.
 */
using UnityEngine;

public class BoatControl : BaseVehicle {
    public Transform engineSpume;
    float rpmPitch;
    FloatableWater waterSurface;
    public float waterLevelOffset = 0f;
    public GameObject iceBreaker;
    Vector3 iceBreakerOffset;
    public Rigidbody LODCollider;
    public ObjectPool pathMakerPool;
	public float mass = 3000f;
	public float engineForce = 10000f;
	public float rudder = 40f;
	public float propellerTurningAngle = 20f;
	public Vector3 drag = new Vector3(6f, 4f, 0.2f);
	public float angularDrag = 0.8f;
	public float cogY = -0.5f;
	public Vector3 size = new Vector3(3f, 3f, 10f);
	public float volume = 9000f;
	[Range(0f, 1f)]
	public float volumeMultiplier = 1f;
	float motor, steer;
	public Transform centerOfMass;
	public Transform propellerPosition;
	[HideInInspector]
	public float iceContactPithModifier;
	
    void Awake() {
        // Captured once so the ice breaker can be placed at the boat position plus this offset
        // every physics step.
        iceBreakerOffset = iceBreaker.transform.localPosition;
        engineSound.volume = 0;
        // The first boat to wake claims the current-vehicle slot; later boats leave it alone.
        if (SingletonBehaviour<VehicleManager>.instance.currentVehicle == null) {
            SingletonBehaviour<VehicleManager>.instance.currentVehicle = this;
        }
    }

	void Start () {
        if (rigidbody) {
            // Any existing body is replaced so mass, drag and center of mass come only from the
            // fields below.
            DestroyImmediate(rigidbody);
        }
        gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = mass;
        rigidbody.angularDrag = angularDrag;
        // x and z come from the marker but y comes from cogY, which also scales rudder torque
        // later.
        rigidbody.centerOfMass = new Vector3(centerOfMass.localPosition.x, cogY, centerOfMass.localPosition.z);
        rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
        engineSound.loop = true;
        engineSound.Play();
        if (GetComponentInChildren<Collider>() == null) {
            Debug.Log("The Boat needs a collider to float on the water!");
        }
        // Seeds the pool so Update always has a last marker to measure distance from.
        pathMakerPool.Spawn(transform.position);
	}
	
	void FixedUpdate () {
		// No water contact in the last physics step means no buoyancy, thrust or drag at all.
		if (waterSurface == null) {
			return;
        }

        motor = Mathf.Clamp(SingletonBehaviour<TouchSteering>.instance.gasValue, -1, 1) - Mathf.Clamp(SingletonBehaviour<TouchSteering>.instance.breakValue, -1, 1);
		// False only with the motor off at a speed of exactly 3, so steering input is nearly always read.
		if (motor != 0f || speed > 3f || speed < 3f) {
			steer = Mathf.Clamp(SingletonBehaviour<TouchSteering>.instance.steerValue, -1, 1);
		}
		
		float waterY = waterSurface.collider.bounds.max.y + waterLevelOffset;
		float offset = transform.position.y - waterY;
		// Submersion fraction: 0 when the hull center is half its height above water, 1 when half
		// below. Worked: size.y 3 with the center at water gives 1.5/3 = 0.5; with volume 9000
		// against mass 3000, lift equals weight at f = 1/3, i.e. the center sits 0.5 above water.
		float f = Mathf.Clamp01((-offset + 0.5f * size.y) / size.y);
		// Moves the lift point toward the lower end: bow up (forward.y > 0) shifts it toward the
		// stern, so lift there levels the boat.
		Vector3 buoyancyArm = transform.TransformPoint(-new Vector3(
            transform.right.y * size.x * 0.5f,
            0,
            transform.forward.y * size.z * 0.5f
            ));
        // Three sine waves from the water make the lift point wander in world x and z, rocking the
        // boat; x uses the XMotion amplitudes and z the YMotion ones.
        buoyancyArm.x += waterSurface.waveXMotion1 * Mathf.Sin(waterSurface.waveFreq1 * Time.time)
            + waterSurface.waveXMotion2 * Mathf.Sin(waterSurface.waveFreq2 * Time.time) + waterSurface.waveXMotion3 * Mathf.Sin(waterSurface.waveFreq3 * Time.time);
        buoyancyArm.z += waterSurface.waveYMotion1 * Mathf.Sin(waterSurface.waveFreq1 * Time.time)
            + waterSurface.waveYMotion2 * Mathf.Sin(waterSurface.waveFreq2 * Time.time) + waterSurface.waveYMotion3 * Mathf.Sin(waterSurface.waveFreq3 * Time.time);
        rigidbody.AddForceAtPosition(-volume * f * Physics.gravity, buoyancyArm);
		Vector3 engine = Vector3.zero;
        if (propellerPosition != null) {
            engine = propellerPosition.localPosition;
        }
        else {
            engine = new Vector3(0f, -size.y * 0.5f, -size.z * 0.5f);
        }
		
		Vector3 engineArmAbsolutePosition = transform.TransformPoint(engine);
		// Thrust is applied only while the propeller point is below the water line.
		if (engineArmAbsolutePosition.y < waterY) {
			float angle = steer * propellerTurningAngle * Mathf.Deg2Rad;
			// Thrust turns with steering up to propellerTurningAngle; steer 1 at 20 degrees gives
			// forward*0.94 - right*0.34.
			Vector3 rotatedEngineDisplacement =  transform.forward * Mathf.Cos(angle) - transform.right * Mathf.Sin(angle);
			float s = 1;
			// Force is tripled when throttle opposes forward motion, so braking and reversing bite
			// harder; Mathf.Sign gives 1 for zero, so from rest only reverse throttle is tripled.
			if (Mathf.Sign(Vector3.Dot(rigidbody.velocity, transform.forward)) != Mathf.Sign(motor) || Mathf.Approximately(motor, 0)) {
				s = 3;
            }
            // Full throttle gives 10000*1*0.25 = 2500 force units, or 7500 when tripled.
            rigidbody.AddForceAtPosition(rotatedEngineDisplacement * engineForce * motor * 0.25f * s, engineArmAbsolutePosition);
		    // Spume particles.
		    if (engineSpume != null)
            {
                engineSpume.rotation = Quaternion.LookRotation(-transform.forward * Mathf.Sign(motor));
                engineSpume.particleSystem.emissionRate = Mathf.Abs(motor) * 75;
                engineSpume.particleSystem.startSpeed= (rigidbody.velocity * 0.5f * motor).magnitude;
                engineSpume.particleSystem.Play();
            }
		}

		Vector3 localVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        // Per-axis drag in boat space; with the default (6, 4, 0.2), sideways motion is resisted
        // 30 times more than forward motion.
        Vector3 localDrag = -Vector3.Scale(localVelocity, drag);
		// Depth of the lowest hull point below the surface; it is size.y/2 when level and grows
		// with pitch.
		float d = Mathf.Abs(transform.forward.y) * size.z * 0.5f + Mathf.Abs(transform.up.y) * size.y * 0.5f;
		Vector3 dragAbsolutePosition =  new Vector3(transform.position.x, waterY - d, transform.position.z);
		// Multiplied by speed, which makes it quadratic, and by a factor that goes from 1 out of
		// water to waterDragFactor when fully submerged; f 0.5 with factor 8 gives 4.5.
		rigidbody.AddForceAtPosition(transform.TransformDirection(localDrag) * rigidbody.velocity.magnitude * (1f + f * (waterSurface.waterDragFactor - 1f)), dragAbsolutePosition);
		// general drag so the boat stops sliding
		rigidbody.AddForce(transform.TransformDirection(localDrag) * 500f);
		float v = Vector3.Dot(rigidbody.velocity, transform.forward);
		speed = v;
		if (speed < 0f) {
			// Flipped when moving backwards so the rudder torque matches the direction of travel.
			steer = -steer;
		}
		// Clamping v to at least 2.5 keeps turning at rest and in reverse; cogY -0.5 times -60
		// gives 30, so v 10, rudder 40 and steer 1 yield 12000.
		rigidbody.AddTorque(transform.up * Mathf.Clamp(v, 2.5f, 100) * rudder * steer * cogY * -60f);
		engineSound.volume = 0.3f + Mathf.Abs(motor) * volumeMultiplier;
		// Eases slowly toward throttle; the sound pitch is 0.3 at rpmPitch 0 and 0.7 at rpmPitch
		// 1.
		rpmPitch = Mathf.Lerp(rpmPitch, Mathf.Abs(motor) + 0.3f * iceContactPithModifier, Time.deltaTime * 0.4f);
		engineSound.pitch = 0.3f + 0.4f * rpmPitch;
		// Cleared so the next step runs only if OnTriggerStay reports water again.
		waterSurface = null;

        iceBreaker.rigidbody.position = rigidbody.position + iceBreakerOffset;
        iceBreaker.rigidbody.rotation = rigidbody.rotation;

        //LOD collider folows boat
        LODCollider.position = rigidbody.position;
        LODCollider.rotation = rigidbody.rotation;
	}

    void Update() {
        // Drag eases toward 0.15 and angular drag toward 0.4, so the 0.8 set in Start decays
        // within a fraction of a second.
        rigidbody.drag = Mathf.Lerp(rigidbody.drag, 0.15f, Time.deltaTime * 5);
        rigidbody.angularDrag = Mathf.Lerp(rigidbody.angularDrag, 0.4f, Time.deltaTime * 5);

        // A new path marker is dropped each time the boat is more than 5 units from the last one.
        if (Vector3.Distance(pathMakerPool.GetLast().transform.position, transform.position) > 5) {
            pathMakerPool.Spawn(transform.position);
        }
    }

    public override bool MostlyStopped() {
        // Uses the forward velocity component, so any backward motion also counts as stopped.
        return Vector3.Dot(rigidbody.velocity, transform.forward) <= minParkingSpeed;
    }

    public override void ResumeFromContinue() {
    }

	void OnTriggerStay(Collider coll) {
		if (coll.GetComponent<FloatableWater>() != null) {
			waterSurface = coll.GetComponent<FloatableWater>();
		}
	}

    void OnTriggerEnter(Collider other) {
        if (other.tag == TagManager.checkpoint) {
            //remove current checkpoint
            if (SingletonBehaviour<ParkingArea>.instance.TryToCheckPoint(other.transform)) {
               other.gameObject.SetActive(false);
            }
        }
    }

    void OnCollisionEnter(Collision collision) {
        // Level 0 acts as a tutorial: obstacle hits there show a warning instead of ending the
        // run.
        if (collision.gameObject.layer == TagManager.obstacleLayer && SingletonBehaviour<GameManager>.instance.currentLevel != 0) {
            if (collision.gameObject.GetComponent<CollisionRespawn>() != null) {
                respawnAfterContinue = true;
                respawnPlace = collision.gameObject.GetComponent<CollisionRespawn>().respawnType;
            }
            if (!SingletonBehaviour<GameManager>.instance.settings.muteFX) {
                crashSound.Play();
            }
            if (SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby) {
                SingletonBehaviour<GameManager>.instance.ShowContinue(false);
            }
        }
        else if (collision.gameObject.layer == TagManager.obstacleLayer && SingletonBehaviour<GameManager>.instance.currentLevel == 0) {
            // TutorialText
            GameObject panelTutorial = SingletonBehaviour<GUIController>.instance.panelTutorial;
            TutorialTextController tutorial = SingletonBehaviour<GameManager>.instance.tutorialController;
            // With the panel open the warning is appended once; with it closed the panel opens
            // showing only the warning.
            if (panelTutorial.activeInHierarchy && !tutorial.hasObstacleWarning) {
                tutorial.SetText(tutorial.GetText() + "\n\n Avoid hitting bigger obstacles. It will end normal game!");
                tutorial.hasObstacleWarning = true;
            }
            else if (!panelTutorial.activeInHierarchy) {
                tutorial.SetText("Avoid hitting bigger obstacles. It will end normal game!");
                tutorial.hasObstacleWarning = true;
                tutorial.TurnOn();
            }
        }
    }
}
