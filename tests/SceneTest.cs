using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in a new scene, built as the example host builds it, after its first frame.
/// </summary>
public abstract class SceneTest
{
	protected BoatScene scene;

	protected SceneTest()
	{
		EngineLoop.Reset();
		scene = new BoatScene();
		EngineLoop.Step();
	}

	protected GUIController gui { get { return GUIController.instance; } }
	protected GameManager game { get { return GameManager.instance; } }
	protected BoatControl boat { get { return (BoatControl)VehicleManager.instance.currentVehicle; } }

	protected string[] Panels()
	{
		return gui.GetComponentsInChildren<PanelAnimation>().Where(p => p.gameObject.activeSelf).Select(p => p.name).ToArray();
	}

	// Touches the level's button in the grid, then lets the new round's first frame pass.
	protected void Play(int level)
	{
		UICamera.selectedObject = scene.levelButtons[level];
		gui.SelectLevel();
		EngineLoop.Step();
	}

	protected void Drive(float vertical, float seconds)
	{
		Input.SetAxis("Vertical", vertical);
		EngineLoop.Run(seconds);
	}

	protected void Press(string button, bool pressed = true)
	{
		GameObject.Find(button).SendMessage("OnPress", pressed);
	}

	protected void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Step();
	}

	protected Transform Place(string name)
	{
		return scene.levels[game.currentLevel].transform.Find(name);
	}

	// Sets the boat down, stopped, at the level's object and lets a frame pass.
	protected void MoveBoatTo(string name, Vector3 offset)
	{
		boat.transform.position = Place(name).position + offset;
		boat.Stop();
		EngineLoop.Step();
	}
}
