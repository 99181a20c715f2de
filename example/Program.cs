/*
 * Turns each input line into a call on the running game: a GUIController method by reflection, a
 * button press by object name, a dialog answer, axis or key input, or a number of engine steps.
 * After every command, and after every step of a run, Report builds one line from the open panels,
 * the dialog and any quit request. It prints that line only when it differs from the last one, so
 * the output shows changes. A failing command prints its error and the script goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The example host: builds the scene, runs its first frame, then plays the commands of a script
/// file or of standard input, one a line, echoing each and printing what it changed.
/// </summary>
public static class Program
{
	static BoatScene scene;
	/// <summary>
	/// The last line Report printed. Starting empty means the first report always prints.
	/// </summary>
	static string shown = "";

	public static void Main(string[] args)
	{
		scene = new BoatScene();
		// One step runs before the first report, so components have had their first frame when the
		// starting panels are listed.
		EngineLoop.Step();
		Report();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		for(string line; (line = input.ReadLine()) != null; )
		{
			// Runs of spaces count as one, so the echo below shows the words single-spaced.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + string.Join(" ", words));
			try
			{
				// Report still runs after the catch, so a failed command shows whatever it changed
				// before failing.
				Execute(words);
			}
			catch(Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Report();
		}
	}

	static void Execute(string[] words)
	{
		switch(words[0])
		{
		case "click":
			MethodInfo method = typeof(GUIController).GetMethod(words[1]) ?? throw new ArgumentException("GUIController has no method " + words[1]);
			// Word i+2 becomes parameter i, converted to that parameter's type with the invariant
			// culture, so 0.5 parses the same everywhere. A parameter with no word takes its
			// default value.
			object[] arguments = method.GetParameters().Select((p, i) => words.Length > i + 2 ? Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
			// DoNotWrapExceptions lets the method's own exception reach the catch in Main, so its
			// message is the one printed.
			method.Invoke(GUIController.instance, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			break;
		case "level":
			// SelectLevel takes no argument; the level goes in as the selected button, so level 1
			// selects Level Select 01.
			UICamera.selectedObject = scene.levelButtons[int.Parse(words[1])];
			GUIController.instance.SelectLevel();
			break;
		case "press":
			// A trailing up means release: "press Left" sends OnPress true and "press Left up"
			// sends false. The words in between form the name, so names with spaces work.
			bool up = words[words.Length - 1] == "up";
			string name = string.Join(" ", words.Skip(1).Take(words.Length - (up ? 2 : 1)));
			(GameObject.Find(name) ?? throw new ArgumentException("no active object " + name)).SendMessage("OnPress", !up);
			break;
		case "answer":
			(MobileNativeDialog.current ?? throw new InvalidOperationException("no dialog is open")).Answer(words[1] == "yes" ? MNDialogResult.YES : MNDialogResult.NO);
			break;
		case "axis":
			Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			// One engine step runs straight away, so the key takes effect within this command.
			EngineLoop.Step();
			break;
		case "run":
			// The bound is the seconds divided by the fixed step, rounded. At a 0.02 s step, "run
			// 3" makes 150 steps, and Progress prints at steps 50, 100 and 150.
			for(int frame = 1; frame <= Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.fixedDeltaTime); frame++)
			{
				EngineLoop.Step();
				if(frame % 50 == 0)
					Progress();
				Report();
			}
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("commands: click <GUIController method> [argument], level <n>, press <object> [up], answer yes|no, axis <name> <value>, key Escape, run <seconds>, show");
			break;
		}
	}

	// Prints the open panels and dialog, and a request to quit, whenever they change.
	static void Report()
	{
		MobileNativeDialog dialog = MobileNativeDialog.current;
		string now = "[panels: " + Panels() + "]" + (dialog == null ? "" : " [dialog: " + dialog.title + " - " + dialog.message + "]")
			+ (Application.quitRequested ? " [quit asked]" : "");
		if(now != shown)
			Console.WriteLine(now);
		shown = now;
	}

	// Once a second of a running round: the boat, the checkpoints taken and the parking bar.
	static void Progress()
	{
		GameManager game = GameManager.instance;
		// Nothing prints outside a round, after it ends, or while paused at time scale 0.
		if(!game.inGame || game.gameEnded || Time.timeScale == 0f)
			return;
		GUIController gui = GUIController.instance;
		// A checkpoint counts as taken when its object is inactive; ParkingArea switches them all
		// back on at each game start.
		int taken = ParkingArea.instance.checkpoints.Count(c => !c.gameObject.activeSelf);
		Console.WriteLine("  {0:F0}s {1} checkpoints {2}/{3}{4}", gui.timer.guiTime, Boat(), taken, ParkingArea.instance.checkpoints.Length,
			gui.progressBar.activeSelf ? " parked " + gui.parkingAcc.text : "");
	}

	static void Show()
	{
		GUIController gui = GUIController.instance;
		Console.WriteLine("panels: " + Panels());
		foreach(UILabel label in gui.GetComponentsInChildren<UILabel>())
			if(label.enabled && label.gameObject.activeInHierarchy)
				Console.WriteLine("  " + Path(label.transform) + ": " + label.text.Replace("\n", " "));
		foreach(UISprite sprite in gui.GetComponentsInChildren<UISprite>())
			if(sprite.enabled && sprite.gameObject.activeInHierarchy)
				Console.WriteLine("  " + Path(sprite.transform) + " " + sprite.fillAmount.ToString("P0"));
		Console.WriteLine(Boat());
		Console.WriteLine("toughness bar " + gui.toughnessBar.fillAmount.ToString("P0"));
	}

	static string Boat()
	{
		BaseVehicle boat = VehicleManager.instance.currentVehicle;
		if(boat == null)
			return "no boat";
		Vector3 forward = boat.transform.forward;
		// Heading is measured from +z toward +x: facing +z gives 0, facing +x gives 90, and facing
		// -x gives -90.
		return string.Format("boat at {0} heading {1:F0} speed {2:F1}", boat.transform.position, Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, boat.speed);
	}

	static string Panels()
	{
		return string.Join(", ", GUIController.instance.GetComponentsInChildren<PanelAnimation>().Where(p => p.gameObject.activeSelf).Select(p => p.name));
	}

	// The names below the GUI root, without the panels' "Content".
	static string Path(Transform t)
	{
		string path = t.name;
		// The loop stops at the top object's child, so the GUI root's own name is left out: the
		// Speed label becomes Game/Parking bar/Speed.
		for(Transform parent = t.parent; parent.parent != null; parent = parent.parent)
			if(parent.name != "Content")
				path = parent.name + "/" + path;
		return path;
	}
}
