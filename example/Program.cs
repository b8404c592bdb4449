// The start: the engine's part and no more. Scenes are not written, so each is built here in code,
// its public fields wired as a scene would; then frames run and a player's input is played.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Build now runs on every Engine.Load, so Application.LoadLevel(n) builds scene n at once into
	/// the cleared Engine.objects; without this call every scene loads empty.
	/// </summary>
	public static void Register() {
		Engine.loader = Build;
	}

	// Build order: 1 main menu, 2 truck selection, 3 to 13 levels; any other scene is empty.
	public static void Build(int n) {
		if (n == 1) {
			Menu();
		} else if (n == 2) {
			Selection();
		} else if (n >= 3 && n <= 13) {
			Level();
		}
	}

	public static MainMenuScript Menu() {
		// Every object made by Obj or Put joins Engine.objects as it is constructed, so it belongs
		// to the scene being loaded.
		var menu = Obj("Menu").AddComponent<MainMenuScript>();
		menu.buttons = new[] { Obj("ButtonPlay"), Obj("ButtonMore"), Obj("ButtonExit") };
		menu.manuText = Obj("Title");
		menu.manutextVS = Obj("TitleVS");
		// The exit dialog starts inactive, and hideAll lists the three buttons and both titles but
		// not the dialog.
		menu.exitDia = Obj("ExitDialog", false);
		menu.hideAll = menu.buttons.Append(menu.manuText).Append(menu.manutextVS).ToArray();
		return menu;
	}

	// Trucks t1 to t3 stand side by side on a platform, in front of an orthographic camera.
	public static RotatingVehicleSelection Selection() {
		// With the camera at z -500 and the stub's one-unit-a-pixel mapping, screen point (940,
		// 360) on the 1280 x 720 screen becomes the ray start (300, 0, -500), looking along z.
		var camera = Put("Main Camera", "MainCamera", 0, 0, -500, 1).AddComponent<Camera>();
		var selection = Put("Platform", "Untagged", 0, -150, 0, 100).AddComponent<RotatingVehicleSelection>();
		// This scale replaces the 100 given to Put: a slab 1000 wide and 100 high, from y -200 to
		// -100, below the trucks.
		selection.transform.localScale = new Vector3(1000, 100, 100);
		selection.gameObject.AddComponent<BoxCollider>();
		selection.MainCamera = camera;
		selection.leftbtn = Obj("ButtonLeft");
		selection.rightbtn = Obj("ButtonRight");
		for (int i = 1; i <= 3; i++) {
			// i = 1, 2, 3 gives x -300, 0 and 300 and tags t1, t2, t3; each box is 200 on a side,
			// so x 200 to 400 is Truck3.
			Put("Truck" + i, "t" + i, 300 * (i - 2), 0, 0, 200).AddComponent<BoxCollider>();
		}
		Obj("Buttons").AddComponent<buttons>();
		return selection;
	}

	// A straight road along z: Active, two coins, deActive, two rings and the finish line; an
	// unFinish mark off to the side, and the floor below.
	public static CoinsCollecting Level() {
		Put("Main Camera", "MainCamera", 0, 0, -10, 1).AddComponent<Camera>();
		// The UI's dialogs start inactive; only the time bar and the pause button are in hideAll.
		var ui = Obj("UI").AddComponent<UIScript>();
		ui.mainTimeText = Text("TimeText");
		ui.scoreSuccess = Text("ScoreSuccess");
		ui.TotalScorSucces = Text("TotalScoreSuccess");
		ui.scoreFailed = Text("ScoreFailed");
		ui.TotalScorFailed = Text("TotalScoreFailed");
		ui.objective = Obj("Objective", false);
		ui.controlls = Obj("Controls", false);
		ui.dia_pause = Obj("PauseDialog", false);
		ui.dia_success = Obj("SuccessDialog", false);
		ui.dia_failed = Obj("FailedDialog", false);
		ui.dia_unfinish = Obj("UnfinishDialog", false);
		ui.loading = Obj("Loading", false);
		ui.timebar = Obj("TimeBar");
		ui.btn_pause = Obj("ButtonPause");
		ui.hideAll = new[] { ui.timebar, ui.btn_pause };
		// Three inactive truck models, one per selectable truck; the same array goes to
		// CoinsCollecting below, so both scripts switch the same objects.
		ui.activeVehicle = new[] { Obj("Truck1", false), Obj("Truck2", false), Obj("Truck3", false) };
		ui.targetCoins = 2;

		var truck = Put("Truck", "Player", 0, 0, -10, 1);
		truck.AddComponent<RCCCarControllerV2>();
		var controls = truck.AddComponent<ActivatingControlls>();
		controls.rccCanvas = Obj("RCCCanvas").AddComponent<Canvas>();
		// The control canvas starts disabled; the tests expect it to be on once a control scheme
		// is chosen.
		controls.rccCanvas.enabled = false;
		controls.controlls = ui.controlls;
		var coins = truck.AddComponent<CoinsCollecting>();
		coins.showUI = ui;
		coins.trucks = ui.activeVehicle;
		coins.score = Text("ScoreText");
		coins.ringScoreText = Text("RingText");
		coins.source = Obj("CoinSound").AddComponent<AudioSource>();
		coins.sideCamera = Obj("SideCamera", false);

		// A 400 cube centred at y -200.5 has its top at y -0.5, half a unit below the truck's
		// centre, and spans z -150 to 250 under the whole road.
		Put("Floor", "Floor", 0, -200.5f, 50, 400).AddComponent<BoxCollider>();
		Put("Active", "Active", 0, 0, 12, 4).AddComponent<BoxCollider>();
		Put("Coin", "Coin", 0, 0, 26, 1).AddComponent<CapsuleCollider>();
		Put("Coin", "Coin", 0, 0, 40, 1).AddComponent<CapsuleCollider>();
		Put("deActive", "deActive", 0, 0, 54, 4).AddComponent<BoxCollider>();
		Put("Ring", "ring", 0, 0, 68, 3).AddComponent<BoxCollider>();
		Put("Ring", "ring", 0, 0, 82, 3).AddComponent<BoxCollider>();
		// The finish box spans z 96 to 116, and its collider starts disabled until the game turns
		// it on.
		coins.finshLine = Put("FinishLine", "Finish", 0, 0, 106, 20);
		coins.finshLine.AddComponent<BoxCollider>().enabled = false;
		// At x 30 the mark is beside the road, so driving straight along z never reaches it.
		Put("WrongWay", "unFinish", 30, 0, 0, 4).AddComponent<BoxCollider>();
		return coins;
	}

	public static T Find<T>() where T : Component {
		// Scans the scene in creation order and gives the first component of type T, or null when
		// no object has one.
		return Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	// Drives the truck forward frame by frame until a dialog ends the run or the road ends.
	public static void Drive(CoinsCollecting truck) {
		// Each frame moves 0.5 along z, so from z -10 the road's end at z 120 is 260 frames away;
		// the loop ends sooner once UIScript.isGameOver is set.
		while (!UIScript.isGameOver && truck.transform.position.z < 120) {
			truck.transform.position += Vector3.forward * 0.5f;
			Engine.Frame();
		}
		// One more frame after the last move, so whatever it set off gets its Update and
		// coroutines.
		Engine.Frame();
	}

	// Runs frames for that many seconds of unscaled time.
	public static void Run(float seconds) {
		// Counts frames rather than Engine.now, so with timeScale 0 the frames still run while
		// scaled time and WaitForSeconds stand still; 5 seconds is about 250 frames.
		for (float t = 0; t < seconds; t += Engine.step) {
			Engine.Frame();
		}
	}

	static GameObject Obj(string name, bool active = true) {
		var obj = new GameObject(name);
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// A Text on a fresh active object; its text stays null until a script sets it.
	/// </summary>
	static Text Text(string name) => Obj(name).AddComponent<Text>();

	static GameObject Put(string name, string tag, float x, float y, float z, float size) {
		// The uniform scale equal to size is what the stub's Physics.Raycast uses as the object's
		// box.
		var obj = new GameObject(name) { tag = tag };
		obj.transform.position = new Vector3(x, y, z);
		obj.transform.localScale = new Vector3(size, size, size);
		return obj;
	}
}

public static class Program {

	public static void Main() {
		Scenes.Register();
		// Builds the menu at once; the five seconds let its opening moves finish before the button
		// heights are printed.
		Application.LoadLevel(1);
		Scenes.Run(5);
		var menu = Scenes.Find<MainMenuScript>();
		Console.WriteLine("Menu: Play, More and Exit at y " + string.Join(", ", menu.buttons.Select(b => b.transform.position.y)));
		// Escape counts for one frame only, since Engine.Frame clears it.
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Console.WriteLine("Escape: exit dialog shown " + menu.exitDia.activeSelf + ", menu shown " + menu.buttons[0].activeSelf);
		menu.ButtonNo();
		Console.WriteLine("No: exit dialog shown " + menu.exitDia.activeSelf);
		// Loads scene 2 at once; the next frame starts its behaviours.
		menu.ButtonPlay();

		Engine.Frame();
		var selection = Scenes.Find<RotatingVehicleSelection>();
		selection.OnPressrotateTrucks();
		Engine.Frame();
		Console.WriteLine("Trucks: left arrow " + selection.leftbtn.activeSelf + ", right arrow " + selection.rightbtn.activeSelf);
		// The screen centre maps to ray start (0, 0, -500), which passes through Truck2's box at x
		// -100 to 100 and misses the platform below y -100.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mouseButtonUp = true;
		Engine.Frame();
		Console.WriteLine("Stored truck: " + PlayerPrefs.GetInt("Vehicle"));
		// Loads level scene 3; the next frame runs the level's Start, which the tests expect to
		// freeze time and show the objective until BtnOk.
		Scenes.Find<buttons>().pressNextLevel();

		Engine.Frame();
		var truck = Scenes.Find<CoinsCollecting>();
		var ui = truck.showUI;
		// FindIndex gives -1 when no model is active, which prints as truck 0.
		Console.WriteLine("Level " + Application.loadedLevel + ": objective shown " + ui.objective.activeSelf + ", truck " + (Array.FindIndex(ui.activeVehicle, v => v.activeSelf) + 1));
		ui.BtnOk();
		truck.GetComponent<ActivatingControlls>().SteeringControlls();
		Scenes.Drive(truck);
		Console.WriteLine("Coins " + truck.score.text + ", rings" + truck.ringScoreText.text);
		Console.WriteLine("Success dialog shown " + ui.dia_success.activeSelf + ": score " + ui.scoreSuccess.text + ", total " + ui.TotalScorSucces.text + ", unlocked levels " + PlayerPrefs.GetInt("unlockedLevels"));
	}
}
