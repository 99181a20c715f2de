/*
 * Root makes each top object inactive, and Add, Panel, Label and Sprite hang everything else below
 * it at local positions. The constructor wires the camera and HUD first, then the GUI panels and
 * their widgets, then the boat prefab, then the managers, and builds the levels last through
 * Level, Checkpoint and Trigger. At the end only the camera, manager and GUI roots are switched
 * on. The levels, the boat prefab and the trail marker stay inactive for the game to use.
 */
using UnityEngine;

/// <summary>
/// Builds in code what the level scene holds, under inactive roots whose fields are set before
/// they wake: the camera, the managers, the GUI with its panels, three levels and the boat prefab.
/// Driving straight ahead from the spawn area passes both checkpoints into the parking area; the
/// obstacle lies to the left of that line and the ice to the right.
/// </summary>
public class BoatScene
{
	/// <summary>
	/// Filled by the loop near the end of the constructor. The same array object is handed to
	/// GameManager as gameLevels, so index n means level n there too.
	/// </summary>
	public GameObject[] levels = new GameObject[3];
	/// <summary>
	/// Index 0 is the tutorial's button; Program's level command picks a button by this index.
	/// </summary>
	public GameObject[] levelButtons = new GameObject[3];
	public GameObject boatPrefab, hud;

	public BoatScene()
	{
		GameObject cameraRoot = Root("Main Camera");
		cameraRoot.tag = "MainCamera";
		cameraRoot.AddComponent<Camera>();
		cameraRoot.AddComponent<CamSmoothFollow>();
		hud = Add("HUD", cameraRoot.transform, Vector3.zero);
		hud.AddComponent<GUIPositionController>().PositionOffset = new Vector3(0f, 0f, 0.5f);
		// HudElementController.UpdateElement copies this offset to the gauge's local position,
		// putting it 0.4 right of and 0.3 below the HUD's origin.
		Add("Speed gauge", hud.transform, Vector3.zero).AddComponent<HudElementController>().offset = new Vector3(0.4f, -0.3f, 0f);

		GameObject guiRoot = Root("GUI");
		guiRoot.AddComponent<UIRoot>();
		GUIController gui = guiRoot.AddComponent<GUIController>();
		// Timer.Awake hands itself to GUIController.instance, which this same root holds, and both
		// wake together when the root is activated.
		Add("Clock", guiRoot.transform, Vector3.zero).AddComponent<Timer>();
		// Creation order sets sibling order under the GUI root, and that is the order Program
		// lists open panels in.
		gui.panelChooseRide = Panel(guiRoot, "Choose ride");
		gui.panelChooseMode = Panel(guiRoot, "Choose mode");
		gui.panelLevels = Panel(guiRoot, "Levels");
		gui.panelSettings = Panel(guiRoot, "Settings");
		gui.panelPause = Panel(guiRoot, "Pause");
		gui.panelSummary = Panel(guiRoot, "Summary");
		gui.panelSummaryFailed = Panel(guiRoot, "Summary failed");
		gui.panelGame = Panel(guiRoot, "Game");
		gui.panelShop = Panel(guiRoot, "Shop");
		gui.panelUnlockLevel = Panel(guiRoot, "Unlock level");
		gui.panelAdNotAvailable = Panel(guiRoot, "Ad not available");
		gui.panelContinue = Panel(guiRoot, "Continue");
		gui.panelBuyContinue = Panel(guiRoot, "Buy continue");
		gui.panelsHelp = new[] { Panel(guiRoot, "Help 1"), Panel(guiRoot, "Help 2"), Panel(guiRoot, "Help 3") };
		gui.panelMoreGames = Panel(guiRoot, "More games");
		gui.panelTutorial = Panel(guiRoot, "Tutorial");
		gui.panelFirstSteering = Panel(guiRoot, "First steering");
		gui.panelVideoAddProtection = Panel(guiRoot, "Video for protection");
		// The help pages and More games start switched off, so Program's panel list leaves them
		// out; every other panel is left active.
		foreach(GameObject help in gui.panelsHelp)
			help.SetActive(false);
		gui.panelMoreGames.SetActive(false);

		Transform game = gui.panelGame.transform.GetChild(0);
		gui.smallLevel = Label(game, "Level");
		// The banner label sits one level deeper, under its own Big level object.
		gui.bigLevel = Label(Add("Big level", game, Vector3.zero).transform, "Level banner");
		gui.toughnessBar = Add("Toughness", game, Vector3.zero).AddComponent<UISprite>();
		// Holds the parked fill, speed, engine warning and percent labels; Program prints the
		// Percent text while this object is active.
		gui.progressBar = Add("Parking bar", game, Vector3.zero);
		gui.progressBarValue = Add("Parked", gui.progressBar.transform, Vector3.zero).AddComponent<UISprite>();
		gui.parkingSpeedLabel = Label(gui.progressBar.transform, "Speed");
		gui.parkingEngineWarning = Label(gui.progressBar.transform, "Engine warning");
		gui.parkingEngineWarning.text = "Engine off to park!";
		gui.parkingAcc = Label(gui.progressBar.transform, "Percent");
		// Program's press command finds the turn buttons by these names and sends them OnPress.
		Add("Left", game, Vector3.zero).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.left;
		Add("Right", game, Vector3.zero).AddComponent<TurnButtons>().turnDirection = TurnButtons.TurnDirections.right;
		Transform summary = gui.panelSummary.transform.GetChild(0);
		gui.summaryLevel = Label(summary, "Mission");
		gui.summaryTime = Label(summary, "Time");
		gui.summaryTargetTime = Label(summary, "Target");
		gui.summaryBestTime = Label(summary, "Best");
		gui.summaryScore = Label(summary, "Score");
		gui.summaryStars = new[] { Sprite(summary, "Star 1"), Sprite(summary, "Star 2"), Sprite(summary, "Star 3") };
		gui.worldRanks = new[] { Label(summary, "Rank") };
		Transform failed = gui.panelSummaryFailed.transform.GetChild(0);
		gui.summaryFailedLevel = Label(failed, "Mission");
		gui.summaryFailedTargetTime = Label(failed, "Target");
		gui.summaryFailedBestTime = Label(failed, "Best");
		gui.protectionsFromGameModeLabel = Label(gui.panelContinue.transform.GetChild(0), "Protections");
		// The shop's unlock button sells the short-text unlock product.
		Add("Unlock", gui.panelShop.transform.GetChild(0), Vector3.zero).AddComponent<ShopButtons>().product = PluginsConfiguration.ShopItems.unlockLevel;
		UILabel tutorialText = Label(gui.panelTutorial.transform.GetChild(0), "Text");
		tutorialText.text = "Pass the checkpoints in order, then stop in the parking area.";

		gui.levelGrid = Add("Level grid", gui.panelLevels.transform.GetChild(0), Vector3.zero).transform;
		for(int i = 0; i < levels.Length; i++)
		{
			// The index is appended after a literal 0, giving Level Select 00, 01 and 02.
			levelButtons[i] = Add("Button - Level Select 0" + i, gui.levelGrid, Vector3.zero);
			Add("Background", levelButtons[i].transform, Vector3.zero);
			// The tutorial's button has no score, lock or stars.
			if(i == 0)
				continue;
			Transform info = Add("Info", levelButtons[i].transform, Vector3.zero).transform;
			Label(info, "Label - score");
			Label(Add("Lock", info, Vector3.zero).transform, "Locked").text = "locked";
			Transform stars = Add("Stars", info, Vector3.zero).transform;
			for(int s = 1; s <= 3; s++)
				Sprite(stars, "Star " + s).enabled = false;
		}

		// Not placed in any level: it is only the template the boat's trail pool copies, up to the
		// pool's size of 10 before the oldest copy is moved.
		GameObject trailMarker = Root("Trail marker");
		// VehicleManager gets this as its only prefab, which sizes GameManager's per-vehicle
		// arrays to one vehicle, saved under keys such as Unlocked0_1.
		boatPrefab = Root("Boat");
		BoatControl boat = boatPrefab.AddComponent<BoatControl>();
		boatPrefab.AddComponent<BoatCamera>();
		// With its default centre, the hull box runs from z -5 to 5, which is where Front and the
		// spume are placed.
		boatPrefab.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 10f);
		boat.engineSound = boatPrefab.AddComponent<AudioSource>();
		boat.crashSound = boatPrefab.AddComponent<AudioSource>();
		boat.centerOfMass = Add("Centre of mass", boatPrefab.transform, Vector3.zero).transform;
		Add("Front", boatPrefab.transform, new Vector3(0f, 0f, 5f));
		boat.engineSpume = Add("Spume", boatPrefab.transform, new Vector3(0f, -1f, -5f)).transform;
		boat.engineSpume.gameObject.AddComponent<ParticleSystem>();
		// Centred at z 5.5 with a depth of 2, the breaker's box spans z 4.5 to 6.5, reaching past
		// the hull's front at 5.
		boat.iceBreaker = Add("Ice breaker", boatPrefab.transform, new Vector3(0f, 0f, 5.5f));
		boat.iceBreaker.layer = 27;
		boat.iceBreaker.AddComponent<Rigidbody>().isKinematic = true;
		boat.iceBreaker.AddComponent<BoxCollider>().size = new Vector3(3f, 2f, 2f);
		IceDestroyer breaker = boat.iceBreaker.AddComponent<IceDestroyer>();
		breaker.ship = boatPrefab;
		breaker.breakingSound = new[] { boat.iceBreaker.AddComponent<AudioSource>() };
		GameObject lod = Add("LOD", boatPrefab.transform, Vector3.zero);
		boat.LODCollider = lod.AddComponent<Rigidbody>();
		boat.LODCollider.isKinematic = true;
		// A 30 by 30 trigger around the boat, much wider than the 3 by 10 hull.
		BoxCollider lodTrigger = lod.AddComponent<BoxCollider>();
		lodTrigger.size = new Vector3(30f, 10f, 30f);
		lodTrigger.isTrigger = true;
		boat.pathMakerPool = boatPrefab.AddComponent<ObjectPool>();
		boat.pathMakerPool.prefab = trailMarker;

		GameObject managers = Root("GameManager");
		GameManager manager = managers.AddComponent<GameManager>();
		VehicleManager vehicles = managers.AddComponent<VehicleManager>();
		vehicles.vehicleType = VehicleManager.VehicleTypes.boats;
		vehicles.vehiclePrefabs = new[] { boatPrefab };
		managers.AddComponent<TouchSteering>();
		managers.AddComponent<ShopController>();
		managers.AddComponent<AdsManager>();
		manager.tutorialController = managers.AddComponent<TutorialTextController>();
		manager.tutorialController.label = tutorialText;
		manager.gameLevels = levels;
		// Index 0 is the tutorial. For level 1, a won round scores 3 stars at 25 s or less, 2
		// under 50 s, and 1 otherwise.
		manager.targetTimes = new[] { 60f, 25f, 30f };
		// All three levels drain the bar: the tutorial least, level 2 most.
		manager.levelIceDamage = new[] { -0.1f, -0.35f, -0.5f };
		// Levels are built before the managers wake, because GameManager.Awake sizes its arrays
		// from gameLevels.Length.
		for(int i = 0; i < levels.Length; i++)
			levels[i] = Level(i);

		// Activation comes last, so each component wakes with its fields already set;
		// GameManager.Awake reads the vehiclePrefabs set above.
		cameraRoot.SetActive(true);
		managers.SetActive(true);
		guiRoot.SetActive(true);
	}

	/// <summary>
	/// Lays out one level in the level's local frame: spawn at z 0 and 0.5 up, checkpoints at z 20
	/// and 45, parking centred at z 66. Every level built here is the same; only the name carries
	/// the number.
	/// </summary>
	static GameObject Level(int number)
	{
		GameObject level = Root("Level " + number);
		GameObject waterSurface = Add("Water", level.transform, Vector3.zero);
		waterSurface.AddComponent<FloatableWater>();
		BoxCollider water = waterSurface.AddComponent<BoxCollider>();
		// The water box spans x -100 to 100, y -10 to 0 and z -50 to 250, so its top is the
		// level's y 0 plane.
		water.center = new Vector3(0f, -5f, 100f);
		water.size = new Vector3(200f, 10f, 300f);
		Add("Spawn area", level.transform, new Vector3(0f, 0.5f, 0f)).tag = TagManager.spawnArea;
		ParkingArea parking = Add("Parking area", level.transform, new Vector3(0f, 0f, 66f)).AddComponent<ParkingArea>();
		// The parking trigger covers x -8 to 8 and z 56 to 76.
		Trigger(parking.gameObject, new Vector3(16f, 6f, 20f));
		// The order in this array is the order TryToCheckPoint requires, so checkpoint 1 must be
		// taken before checkpoint 2.
		parking.checkpoints = new[] { Checkpoint(level, 1, 20f), Checkpoint(level, 2, 45f) };
		// Its 6-unit box covers x -18 to -12, clear of the checkpoints' x -8 to 8.
		GameObject obstacle = Add("Obstacle", level.transform, new Vector3(-15f, 0f, 30f));
		obstacle.layer = TagManager.obstacleLayer;
		obstacle.AddComponent<BoxCollider>().size = new Vector3(6f, 6f, 6f);
		GameObject ice = Add("Ice", level.transform, new Vector3(20f, 0f, 30f));
		ice.AddComponent<MeshRenderer>();
		// The ice trigger covers x 10 to 30 and z 20 to 40.
		Trigger(ice, new Vector3(20f, 6f, 20f));
		// i takes -1 and then 1, giving two segments at x -2 and 2 inside the ice.
		for(int i = -1; i <= 1; i += 2)
		{
			GameObject segment = Add("Ice segment", ice.transform, new Vector3(i * 2f, 0f, 0f));
			segment.layer = 26;
			segment.AddComponent<MeshRenderer>();
			segment.AddComponent<IceSegment>();
		}
		ice.AddComponent<IceModule>();
		Add("Buoy", level.transform, new Vector3(10f, 0f, 20f)).AddComponent<Bobbing>();
		Add("Marker", level.transform, new Vector3(-10f, 3f, 66f)).AddComponent<UpDownBehaviour>();
		return level;
	}

	/// <summary>
	/// A thin trigger, 16 wide and 2 deep, tagged TagManager.checkpoint. Its transform is the value
	/// ParkingArea compares against its array.
	/// </summary>
	static Transform Checkpoint(GameObject level, int number, float z)
	{
		GameObject checkpoint = Add("Checkpoint " + number, level.transform, new Vector3(0f, 0f, z));
		checkpoint.tag = TagManager.checkpoint;
		Trigger(checkpoint, new Vector3(16f, 6f, 2f));
		return checkpoint.transform;
	}

	/// <summary>
	/// The box is centred on the object and set as a trigger, so it reports overlaps instead of
	/// blocking.
	/// </summary>
	static void Trigger(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
	}

	// An inactive root: it wakes when the scene, or the game, activates it.
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The position is local to the parent, so level coordinates stay relative to the level's root.
	/// </summary>
	static GameObject Add(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Content is added as the panel's first child, and every GetChild(0) in the constructor
	/// depends on that.
	/// </summary>
	static GameObject Panel(GameObject guiRoot, string name)
	{
		GameObject panel = Add(name, guiRoot.transform, Vector3.zero);
		panel.AddComponent<PanelAnimation>();
		Add("Content", panel.transform, Vector3.zero);
		return panel;
	}

	/// <summary>
	/// Each label gets its own child object with the given name; Program's show command prints it
	/// by that path.
	/// </summary>
	static UILabel Label(Transform parent, string name)
	{
		return Add(name, parent, Vector3.zero).AddComponent<UILabel>();
	}

	static UISprite Sprite(Transform parent, string name)
	{
		return Add(name, parent, Vector3.zero).AddComponent<UISprite>();
	}
}
