/*
 * Plays whole rounds in a fresh scene and checks the boat, camera, HUD and saved results as
 * simulated time runs. MoveBoatTo places the boat stopped at a named level object, and Drive holds
 * the throttle axis for a span of seconds. Both step the shared engine loop, whose single step
 * Play also takes, so times in the asserts include that first frame. Plane and car set-ups are
 * tested by swapping the vehicle type and prefab on VehicleManager.instance before a retry.
 */
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
	/// <summary>
	/// Added to a place's position, this lifts the boat half a unit so it sits in the water.
	/// </summary>
	static readonly Vector3 afloat = new Vector3(0f, 0.5f, 0f);

	[Fact]
	public void RoundStartsWithTheBoatAtTheSpawnArea()
	{
		// The bar is preset low to show that starting a round refills it to 1.
		gui.toughnessBar.fillAmount = 0.2f;
		Play(1);
		Assert.True(scene.levels[1].activeSelf);
		Assert.False(scene.levels[0].activeSelf);
		Assert.InRange(Vector3.Distance(Place("Spawn area").position, boat.transform.position), 0f, 0.1f);
		CamSmoothFollow follow = Camera.main.GetComponent<CamSmoothFollow>();
		Assert.Equal(boat.transform, follow.target);
		Assert.Equal(17f, follow.distance);
		Assert.Equal("LEVEL 01", gui.bigLevel.text);
		Assert.False(gui.panelTutorial.activeSelf);
		Assert.Equal(1f, gui.toughnessBar.fillAmount);
		EngineLoop.Run(2.5f);
		Assert.False(gui.bigLevel.transform.parent.gameObject.activeSelf);
		// 2.5 s of running plus the 0.02 s frame that Play steps gives 2.52. Level 0 below starts
		// again at 0.02 and shows the tutorial panel.
		Assert.Equal(2.52f, gui.timer.guiTime, 3);
		gui.LoadMainMenu();
		Play(0);
		Assert.True(gui.panelTutorial.activeSelf);
		Assert.Equal(0.02f, gui.timer.guiTime, 3);
	}

	[Fact]
	public void BoatFloatsDrivesTurnsAndBrakes()
	{
		Play(1);
		// The newest path marker is kept so the drive can be shown to lay a fresh one within 5.1
		// of the boat.
		GameObject firstMarker = boat.pathMakerPool.GetLast();
		Drive(0f, 3f);
		Assert.InRange(boat.transform.position.y, 0.3f, 0.7f);
		Assert.InRange(boat.speed, -0.1f, 0.1f);
		// Engine volume is 0.3 at idle and 1.3 at full throttle.
		Assert.Equal(0.3f, boat.engineSound.volume, 3);
		Drive(1f, 5f);
		Assert.InRange(boat.speed, 2f, 5f);
		Assert.Equal(1.3f, boat.engineSound.volume, 3);
		Assert.Equal(75f, boat.engineSpume.particleSystem.emissionRate);
		Assert.NotEqual(firstMarker, boat.pathMakerPool.GetLast());
		Assert.InRange(Vector3.Distance(boat.pathMakerPool.GetLast().transform.position, boat.transform.position), 0f, 5.1f);
		Press("Right");
		EngineLoop.Run(2f);
		Assert.InRange(boat.transform.forward.x, 0.1f, 1f);
		// Reversing for 2 s brakes the boat to between -1 and 0.5.
		Drive(-1f, 2f);
		Assert.InRange(boat.speed, -1f, 0.5f);
	}

	[Fact]
	public void BoatOutOfTheWaterGetsNoForces()
	{
		Play(1);
		Place("Water").gameObject.SetActive(false);
		Drive(1f, 1f);
		// With the water off, one second of gravity gives a vertical speed of about -9.8, and no
		// thrust means no forward speed.
		Assert.InRange(boat.rigidbody.velocity.y, -10f, -8.5f);
		Assert.Equal(0f, boat.rigidbody.velocity.z, 3);
	}

	[Fact]
	public void EachVehicleTypeGetsItsSetUp()
	{
		CamSmoothFollow follow = Camera.main.GetComponent<CamSmoothFollow>();
		// Without a BoatCamera on the prefab, the follow distance falls to 10, overriding the
		// preset 99, instead of the 17 seen earlier.
		Object.DestroyImmediate(scene.boatPrefab.GetComponent<BoatCamera>());
		follow.distance = 99f;
		Play(1);
		Assert.Equal(10f, follow.distance);

		GameObject plane = new GameObject("Plane");
		plane.SetActive(false);
		plane.AddComponent<PlaneControl>();
		plane.AddComponent<PlaneCamera>().distance = 30f;
		PlaneLevelSetup setup = scene.levels[1].AddComponent<PlaneLevelSetup>();
		setup.fuelTime = 42f;
		setup.planeStarThrotle = 0.7f;
		VehicleManager.instance.vehicleType = VehicleManager.VehicleTypes.planes;
		VehicleManager.instance.vehiclePrefabs[0] = plane;
		// The retry spawns the plane and gives it the level's fuel time and starting throttle. It
		// also turns the parking area into a runway and takes the camera distance from
		// PlaneCamera.
		gui.Retry();
		PlaneControl flying = (PlaneControl)VehicleManager.instance.currentVehicle;
		Assert.Equal(42f, flying.fuelTime);
		Assert.Equal(0.7f, flying.throttle);
		Assert.Equal(ParkingArea.ParkingAreaTypes.runway, ParkingArea.instance.parkingAreaType);
		Assert.Equal(30f, follow.distance);

		GameObject cars = new GameObject("Cars");
		cars.SetActive(false);
		cars.AddComponent<VehicleManager>().vehicleType = VehicleManager.VehicleTypes.cars;
		cars.SetActive(true);
		Assert.NotNull(cars.GetComponent<CarMain>());
		// The new cars manager adds CarMain to its own object, while VehicleManager.instance still
		// refers to the earlier manager, which has none.
		Assert.Null(VehicleManager.instance.GetComponent<CarMain>());
	}

	[Fact]
	public void CheckpointsThenParkingWinsAndOpensTheNextLevel()
	{
		Play(1);
		Drive(1f, 20f);
		Assert.False(gui.progressBar.activeSelf);
		Drive(-1f, 8f);
		Assert.Equal(new[] { "Summary" }, Panels());
		Assert.Equal("MISSION 1", gui.summaryLevel.text);
		// 24 s against a 25 s target earns all 3 stars, and as the first run it is also the best
		// time.
		Assert.Equal("00:24", gui.summaryTime.text);
		Assert.Equal("00:25", gui.summaryTargetTime.text);
		Assert.Equal("00:24", gui.summaryBestTime.text);
		Assert.Equal("3", gui.summaryScore.text);
		Assert.All(gui.summaryStars, star => Assert.True(star.enabled));
		// Winning level 1 unlocks level 2 in PlayerPrefs and in the level grid.
		Assert.Equal(1, PlayerPrefs.GetInt("Unlocked0_2"));
		gui.EnterLevels();
		Transform info = scene.levelButtons[1].transform.GetChild(1);
		Assert.Equal("3", info.Find("Label - score").GetComponent<UILabel>().text);
		Assert.True(info.Find("Stars").GetChild(2).GetComponent<UISprite>().enabled);
		Assert.False(scene.levelButtons[2].transform.GetChild(1).Find("Lock").gameObject.activeSelf);
	}

	[Fact]
	public void CheckpointsCountOnlyInOrderAndParkingRestartsOnLeaving()
	{
		Play(1);
		// Parking before the checkpoints are cleared never starts the progress bar, even after 4
		// s.
		MoveBoatTo("Parking area", afloat);
		EngineLoop.Run(4f);
		Assert.False(gui.progressBar.activeSelf);
		MoveBoatTo("Checkpoint 2", afloat);
		// Checkpoint 2 reached first stays up, and only after checkpoint 1 goes does a second
		// visit clear it.
		MoveBoatTo("Checkpoint 1", afloat);
		Assert.True(Place("Checkpoint 2").gameObject.activeSelf);
		Assert.False(Place("Checkpoint 1").gameObject.activeSelf);
		MoveBoatTo("Checkpoint 2", afloat);
		Assert.False(Place("Checkpoint 2").gameObject.activeSelf);
		MoveBoatTo("Parking area", afloat);
		EngineLoop.Run(2f);
		Assert.True(gui.progressBar.activeSelf);
		// Leaving the parking area hides the bar. Re-entering restarts the count: 2 s is not
		// enough, while 3.1 s wins.
		MoveBoatTo("Spawn area", Vector3.zero);
		Assert.False(gui.progressBar.activeSelf);
		MoveBoatTo("Parking area", afloat);
		EngineLoop.Run(2f);
		Assert.False(game.gameEnded);
		EngineLoop.Run(1.1f);
		Assert.True(game.win);
		// A later loss does not undo a win that is already recorded.
		game.GameOver(false);
		Assert.True(game.win);
	}

	[Theory]
	[InlineData(25f, 3)]
	[InlineData(49f, 2)]
	[InlineData(50f, 1)]
	public void StarsCountAgainstTheTargetTimeAndTheBestIsKept(float seconds, int stars)
	{
		Play(1);
		gui.timer.guiTime = seconds;
		// The first, faster run sets stars and time. The retry 60 s slower must not replace them,
		// so 25 s keeps 3 stars, 49 s 2 and 50 s 1.
		game.GameOver(true);
		gui.Retry();
		gui.timer.guiTime = seconds + 60f;
		game.GameOver(true);
		Assert.Equal(stars, game.levelStars[0][1]);
		Assert.Equal(seconds, game.levelTimes[0][1]);
	}

	[Fact]
	public void ObstacleHitOffersContinueThatSpendsAProtection()
	{
		Play(1);
		Input.SetAxis("Vertical", 1f);
		Press("Left");
		// Full throttle with a 1 s left turn, then 12 s straight, brings the boat into an
		// obstacle.
		EngineLoop.Run(1f);
		Press("Left", false);
		EngineLoop.Run(12f);
		Assert.Equal(new[] { "Continue" }, Panels());
		Assert.Equal("3", gui.protectionsFromGameModeLabel.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(boat.engineSound.mute);
		// Continuing spends one of the 3 saved protections, stops the boat, unmutes the engine and
		// restores time.
		gui.UseContinue();
		Assert.Equal(new[] { "Game" }, Panels());
		Assert.Equal(2, PlayerPrefs.GetInt("ProtectionFromModenormal"));
		Assert.Equal(0f, boat.rigidbody.velocity.magnitude);
		Assert.False(boat.engineSound.mute);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WithNoProtectionLeftOnlyABoughtOneContinues()
	{
		PlayerPrefs.SetInt("ProtectionFromModenormal", 0);
		game.crashProtectionBought = true;
		Play(1);
		MoveBoatTo("Obstacle", afloat);
		// With no saved protections, a bought one shows as unlimited.
		Assert.Equal("unlimited", gui.protectionsFromGameModeLabel.text);
		gui.UseContinue();
		Assert.Equal(new[] { "Game" }, Panels());
		game.crashProtectionBought = false;
		MoveBoatTo("Spawn area", Vector3.zero);
		MoveBoatTo("Obstacle", afloat);
		// Without a bought protection, the hit offers a video, and closing it ends the round as a
		// loss.
		Assert.Equal(new[] { "Video for protection" }, Panels());
		gui.CloseVideoPanels();
		Assert.Equal(new[] { "Summary failed" }, Panels());
		Assert.Equal("MISSION 1", gui.summaryFailedLevel.text);
		Assert.False(game.win);
	}

	[Fact]
	public void BabyModeNeverAsksAndTheTutorialWarnsOnce()
	{
		game.selectedMode = GameManager.GameModes.baby;
		Play(1);
		MoveBoatTo("Obstacle", afloat);
		// In baby mode an obstacle hit keeps the game running with no panel.
		Assert.Equal(new[] { "Game" }, Panels());
		game.selectedMode = GameManager.GameModes.normal;
		gui.LoadMainMenu();
		Play(0);
		string first = game.tutorialController.GetText();
		MoveBoatTo("Obstacle", afloat);
		MoveBoatTo("Spawn area", Vector3.zero);
		MoveBoatTo("Obstacle", afloat);
		Assert.Equal(new[] { "Game", "Tutorial" }, Panels());
		// On the tutorial level, two hits add the warning to the tutorial text exactly once.
		Assert.Equal(first + "\n\n Avoid hitting bigger obstacles. It will end normal game!", game.tutorialController.GetText());
	}

	[Fact]
	public void IceBreaksDrainsToughnessAndComesBack()
	{
		Play(1);
		Transform ice = Place("Ice"), segment = ice.GetChild(0);
		MoveBoatTo("Ice", new Vector3(0f, 0.5f, -20f));
		// Coming within 20 of the ice shows its segment and hides the ice's own mesh.
		Assert.True(segment.gameObject.activeSelf);
		Assert.False(ice.GetComponent<MeshRenderer>().enabled);
		MoveBoatTo("Ice", new Vector3(-2f, 0.5f, -5.5f));
		Assert.False(segment.rigidbody.isKinematic);
		EngineLoop.Step();
		// Hitting the ice frees the segment from kinematic control, and on the next step the boat
		// gets a small upward speed.
		Assert.InRange(boat.rigidbody.velocity.y, 0.03f, 0.1f);
		EngineLoop.Run(1f);
		// About a second on the ice drains toughness from 1 to 0.65, and 1.3 s later the segment
		// disappears.
		Assert.Equal(0.65f, gui.toughnessBar.fillAmount, 3);
		EngineLoop.Run(1.3f);
		Assert.False(segment.GetComponent<MeshRenderer>().enabled);
		gui.Retry();
		// A retry brings the segment back, visible, to (18, 0, 30).
		Assert.True(segment.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(new Vector3(18f, 0f, 30f), segment.position);
		// Ice that is gone, as after a new scene, no longer answers a round's start.
		Object.Destroy(ice.gameObject);
		gui.Retry();
	}

	[Fact]
	public void EmptyToughnessBarAsksToContinueWhichRefillsIt()
	{
		Play(1);
		gui.toughnessBar.fillAmount = 0.3f;
		MoveBoatTo("Ice", new Vector3(-2f, 0.5f, -5.5f));
		// At the drain seen above, 0.3 runs out within 1.2 s. The continue that follows refills
		// the bar to 0.75.
		EngineLoop.Run(1.2f);
		Assert.Equal(new[] { "Continue" }, Panels());
		gui.UseContinue();
		Assert.Equal(0.75f, gui.toughnessBar.fillAmount);
	}
}
