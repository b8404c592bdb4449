/*
 * Runs the game's scripts on the stub engine with xUnit and checks the scene objects, PlayerPrefs
 * and the lines the stubs print for ads, audio and Application calls. Every fact gets a new
 * GameTests, whose constructor restores the static settings that earlier facts changed and routes
 * Console into output, which Said drains. Scenes are built through Scenes.Register and
 * Application.LoadLevel, and one Engine.Frame runs their Start before a script is looked up. Level
 * facts then press OK on the objective, place the truck in front of a tagged object or send one
 * click, each followed by a frame where the game must react.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		// Engine.objects is not cleared here, since each Load clears it; Vehicle 1 is the stored
		// truck that a missed tap must leave alone.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("Vehicle", 1);
		Application.platform = RuntimePlatform.Android;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Scenes.Register();
		// From here every Console line, including the stubs' ad and Quit lines, goes into output
		// rather than the test log.
		Console.SetOut(output);
	}

	// What was printed since the last call.
	string Said() {
		var said = output.ToString();
		// Clearing makes the next Said return only newer lines, so a bare Said() call throws away
		// what a scene printed while loading.
		output.GetStringBuilder().Clear();
		return said;
	}

	static T Load<T>(int scene) where T : Component {
		Application.LoadLevel(scene);
		// Awake ran while the scene was built; this frame runs Start, so the script is set up when
		// it is returned, or null if the scene has no T.
		Engine.Frame();
		return Scenes.Find<T>();
	}

	static CoinsCollecting Play(int scene) {
		var truck = Load<CoinsCollecting>(scene);
		// Dismisses the objective, which the tests expect to put timeScale back to 1 so the level
		// plays.
		truck.showUI.BtnOk();
		return truck;
	}

	/// <summary>
	/// Throws if no object in the scene has the tag; a removed object is no longer found, so the
	/// next one with that tag is.
	/// </summary>
	static GameObject Tagged(string tag) => Engine.objects.First(o => o.tag == tag);

	// Puts the truck 5 before the first object of that tag and runs a frame.
	static GameObject Face(CoinsCollecting truck, string tag) {
		var target = Tagged(tag);
		// For the first coin at z 26 this puts the truck at (0, 0, 21).
		truck.transform.position = target.transform.position + Vector3.forward * -5;
		Engine.Frame();
		return target;
	}

	static void Tap(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		// Frame clears mouseButtonUp, so each Tap is exactly one click.
		Input.mouseButtonUp = true;
		Engine.Frame();
	}

	[Fact]
	public void MenuOpensWithItsAdsAndMovesItsItemsIn() {
		// With RateUs 1 and time and sound off, the menu is expected to clear RateUs and restore
		// timeScale and volume on its own.
		PlayerPrefs.SetInt("RateUs", 1);
		Time.timeScale = 0;
		AudioListener.volume = 0;
		var menu = Load<MainMenuScript>(1);
		Scenes.Run(5);
		Assert.Equal("Chartboost init()\nChartboost cacheInterstitial(Default)\nUnityAds IsReady()\nUnityAds Show()\n", Said());
		Assert.Equal((1f, 1f, 0), (Time.timeScale, AudioListener.volume, PlayerPrefs.GetInt("RateUs")));
		// These are what Utils.getY gives for 300, 200 and 100 on the 720-high screen (300 * 720 /
		// 480 = 450), and the x values below are Utils.getX of 600 and 400 at 1280 wide.
		Assert.Equal(new[] { 450f, 300f, 150f }, menu.buttons.Select(b => b.transform.position.y));
		Assert.Equal((960f, 640f), (menu.manuText.transform.position.x, menu.manutextVS.transform.position.x));
		// Reloaded with RateUs now 0, the menu is expected to load an AdMob interstitial.
		Load<MainMenuScript>(1);
		Assert.Contains("AdMob LoadInterstitialAd(False)", Said());
	}

	[Fact]
	public void EscapeShowsTheExitDialogOnceUntilNo() {
		var menu = Load<MainMenuScript>(1);
		Said();
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.True(menu.exitDia.activeSelf);
		Assert.All(menu.hideAll, o => Assert.False(o.activeSelf));
		Assert.Equal("Chartboost showInterstitial(Default)\n", Said());
		// A second Escape while the dialog is up prints nothing: the interstitial shows once until
		// No.
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.Equal("", Said());
		menu.ButtonNo();
		Assert.False(menu.exitDia.activeSelf);
		Assert.All(menu.hideAll, o => Assert.True(o.activeSelf));
		menu.ButtonExit();
		Assert.Equal("AdMob LoadInterstitialAd(False)\n", Said());
		menu.ButtonYes();
		Assert.Equal("Application.Quit\n", Said());
	}

	[Fact]
	public void PlayLoadsTheNextSceneAndMoreOpensTheStore() {
		Load<MainMenuScript>(1).ButtonPlay();
		// Found at once because LoadLevel builds the next scene synchronously in the stub engine.
		Assert.NotNull(Scenes.Find<RotatingVehicleSelection>());
		Load<MainMenuScript>(1).playButton();
		Assert.Equal(2, Application.loadedLevel);
		Load<MainMenuScript>(1).ButtonMore();
		Assert.Contains("Application.OpenURL market://search?q=pub:", Said());
	}

	[Fact]
	public void ArrowsTurnThePlatformAndShowOnlyWhereATruckIs() {
		var selection = Load<RotatingVehicleSelection>(2);
		foreach (var (y, left, right) in new[] { (0, false, true), (223, true, true), (101, true, false) }) {
			// Quaternions compare exactly, which holds because both sides come from the same Euler
			// call on the same angle; after 0, 1 and 2 presses the expected angles are 0, 223 and
			// 101 degrees about y.
			Assert.Equal(Quaternion.Euler(new Vector3(0, y, 0)), selection.transform.rotation);
			Assert.Equal((left, right), (selection.leftbtn.activeSelf, selection.rightbtn.activeSelf));
			selection.OnPressrotateTrucks();
			Engine.Frame();
		}
		// After three presses, two releases and a frame are expected to leave the platform at 223
		// degrees.
		selection.OnunPressrotateTrucks();
		selection.OnunPressrotateTrucks();
		Engine.Frame();
		Assert.Equal(Quaternion.Euler(new Vector3(0, 223, 0)), selection.transform.rotation);
	}

	[Fact]
	public void ATapOnATruckStoresItAndATapElsewhereNothing() {
		var selection = Load<RotatingVehicleSelection>(2);
		// A frame with the pointer over Truck3 but no click stores nothing.
		Input.mousePosition = new Vector3(940, 360, 0);
		Engine.Frame();
		// (640, 200) becomes ray start (0, -160, -500), inside the platform's y range of -200 to
		// -100, so the ray hits the platform, not a truck, and Vehicle stays 1.
		Tap(640, 200);
		Assert.Equal(1, PlayerPrefs.GetInt("Vehicle"));
		// (940, 360) becomes (300, 0, -500), inside Truck3's x range of 200 to 400, so truck 3 is
		// stored.
		Tap(940, 360);
		Assert.Equal(3, PlayerPrefs.GetInt("Vehicle"));
		Said();
		Scenes.Find<buttons>().pressExit();
		Assert.Equal("Application.Quit\n", Said());
		Scenes.Find<buttons>().pressNextLevel();
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TheLevelStartsFrozenWithTheChosenTruckUntilOk() {
		Load<RotatingVehicleSelection>(2);
		Tap(940, 360);
		// The stale score of 5 is expected to be reset to 0 when the level starts.
		PlayerPrefs.SetInt("score", 5);
		Scenes.Find<buttons>().pressNextLevel();
		Engine.Frame();
		var truck = Scenes.Find<CoinsCollecting>();
		var ui = truck.showUI;
		Assert.Equal((0f, true, 0), (Time.timeScale, ui.objective.activeSelf, PlayerPrefs.GetInt("score")));
		Assert.Equal(new[] { false, false, true }, ui.activeVehicle.Select(v => v.activeSelf));
		// truck.trucks and ui.activeVehicle are the same array in Scenes.Level, so this checks the
		// same three models again.
		Assert.Equal(new[] { false, false, true }, truck.trucks.Select(v => v.activeSelf));
		ui.BtnOk();
		Assert.Equal((1f, false, true), (Time.timeScale, ui.objective.activeSelf, ui.controlls.activeSelf));
		// With no Vehicle key at all, level 3 is expected to show the first truck.
		PlayerPrefs.DeleteAll();
		truck = Load<CoinsCollecting>(3);
		Assert.Equal(new[] { true, false, false }, truck.trucks.Select(v => v.activeSelf));
		Assert.Equal(new[] { true, false, false }, truck.showUI.activeVehicle.Select(v => v.activeSelf));
	}

	[Fact]
	public void EachControlTurnsOnTheCanvasSetsItsFlagAndHidesThePanel() {
		foreach (var (choose, accelerometer, wheel) in new (Action<ActivatingControlls>, bool, bool)[] {
			(c => c.AccelerometerContolls(), true, false), (c => c.ButtonControlls(), false, false), (c => c.SteeringControlls(), false, true) }) {
			// A fresh level 3 for each control scheme, so flags set by one scheme cannot carry
			// into the next.
			var controls = Play(3).GetComponent<ActivatingControlls>();
			choose(controls);
			var car = controls.GetComponent<RCCCarControllerV2>();
			Assert.Equal((true, accelerometer, wheel, false), (controls.rccCanvas.enabled, car.useAccelerometerForSteer, car.steeringWheelControl, controls.controlls.activeSelf));
		}
	}

	[Fact]
	public void ACoinAheadCountsOnceThenFliesUpShrinkingAndGoes() {
		var truck = Play(3);
		Said();
		var coin = Face(truck, "Coin");
		// Two frames with the truck in front of the coin must still count it only once.
		Engine.Frame();
		Assert.Equal(("$ 1", 1), (truck.score.text, PlayerPrefs.GetInt("score")));
		Assert.Equal("AudioSource.Play CoinSound\n", Said());
		Assert.True(coin.transform.position.y > 0 && coin.transform.localScale.x < 1);
		// One second of frames, about 50, lets the fly-away finish and remove the coin from the
		// scene.
		Scenes.Run(1);
		Assert.DoesNotContain(coin, Engine.objects);
		Assert.Equal(1, truck.CoinScore);
	}

	[Fact]
	public void RingsCountAndOnlyTheLastOpensTheFinishLine() {
		var truck = Play(3);
		var finish = truck.finshLine.GetComponent<BoxCollider>();
		for (int rings = 1; rings <= 2; rings++) {
			Assert.False(finish.enabled);
			// The first ring is gone after the first pass, so the second pass faces the ring at z
			// 82 and puts the truck at z 77.
			var ring = Face(truck, "ring");
			Engine.Frame();
			Assert.DoesNotContain(ring, Engine.objects);
			Assert.Equal(" " + rings, truck.ringScoreText.text);
		}
		Assert.True(finish.enabled);
	}

	[Fact]
	public void TheFinishShowsSuccessAndAddsTheScoreOnce() {
		PlayerPrefs.SetInt("totalScore", 4);
		// Scene 5 is a level built like scene 3; the starting total of 4 plus this run's 2 coins
		// gives the expected 6.
		var truck = Play(5);
		var ui = truck.showUI;
		Said();
		Scenes.Drive(truck);
		Assert.Equal((true, 0f, 0f), (ui.dia_success.activeSelf, Time.timeScale, AudioListener.volume));
		Assert.Contains("AdMob LoadInterstitialAd(False)", Said());
		// Called again after the run has ended, the total must still be 6, not 8.
		ui.Dia_Success();
		Engine.Frame();
		Assert.Equal(("2", "6", 3), (ui.scoreSuccess.text, ui.TotalScorSucces.text, PlayerPrefs.GetInt("unlockedLevels")));
	}

	[Fact]
	public void FlippingOntoTheFloorFailsOnceShowingTheRunsScore() {
		PlayerPrefs.SetInt("totalScore", 4);
		var truck = Play(3);
		var ui = truck.showUI;
		Face(truck, "Coin");
		// Upside down just ahead of the first coin, half a unit above the floor's top; five frames
		// of 0.02 s are enough for the failure.
		truck.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
		Scenes.Run(0.1f);
		Assert.Equal((true, 0f), (ui.dia_failed.activeSelf, Time.timeScale));
		// The coin faced here was counted, so the run scores 1 and the total is 4 + 1 = 5.
		Assert.Equal(("1", "5"), (ui.scoreFailed.text, ui.TotalScorFailed.text));
	}

	[Fact]
	public void UnfinishShowsItsDialogWhilePlayGoesOn() {
		var truck = Play(3);
		var ui = truck.showUI;
		Face(truck, "unFinish");
		// Face puts the truck at (30, 0, -5), in front of the mark; the dialog shows while time
		// keeps its scale of 1.
		Assert.Equal((true, false, 1f), (ui.dia_unfinish.activeSelf, ui.timebar.activeSelf, Time.timeScale));
		ui.BtnOk();
		Assert.Equal((false, true), (ui.dia_unfinish.activeSelf, ui.timebar.activeSelf));
	}

	[Fact]
	public void TheSideCameraGoesOnAtActiveAndOffAfterThreeSecondsOrAtDeActive() {
		var truck = Play(3);
		Face(truck, "Active");
		Assert.True(truck.sideCamera.activeSelf);
		// Away from every trigger: x -50 is clear of the road objects at x 0, and y 0 is above the
		// floor's top.
		truck.transform.position = new Vector3(-50, 0, 0);
		// The side camera is expected to switch off between 2.9 and 3.1 seconds after Active.
		Scenes.Run(2.9f);
		Assert.True(truck.sideCamera.activeSelf);
		Scenes.Run(0.2f);
		Assert.False(truck.sideCamera.activeSelf);
		Face(truck, "Active");
		Face(truck, "deActive");
		Assert.False(truck.sideCamera.activeSelf);
	}

	[Fact]
	public void PauseOnlyWhilePlayingAndTheEndDialogsOnlyOnce() {
		// No BtnOk yet: while the objective is up, pausing and both end dialogs are expected to do
		// nothing.
		var ui = Load<UIScript>(3);
		ui.Btn_Paused();
		ui.Dia_Success();
		ui.Dia_Failed();
		Assert.Equal((false, false, false), (ui.dia_pause.activeSelf, ui.dia_success.activeSelf, ui.dia_failed.activeSelf));
		ui.BtnOk();
		Said();
		ui.Btn_Paused();
		Assert.Equal((true, 0f, 0f, false), (ui.dia_pause.activeSelf, Time.timeScale, AudioListener.volume, ui.btn_pause.activeSelf));
		Assert.Contains("UnityAds Show()", Said());
		// A failure while paused is ignored.
		ui.Dia_Failed();
		Assert.False(ui.dia_failed.activeSelf);
		ui.Btn_Resume();
		Assert.Equal((false, 1f, 1f, true), (ui.dia_pause.activeSelf, Time.timeScale, AudioListener.volume, ui.btn_pause.activeSelf));
		PlayerPrefs.SetInt("score", 3);
		// After a failure, success and pause are ignored, and the run's score of 3 goes into a
		// total that started at 0.
		ui.Dia_Failed();
		ui.Dia_Success();
		ui.Btn_Paused();
		Assert.Equal((true, false, false), (ui.dia_failed.activeSelf, ui.dia_success.activeSelf, ui.dia_pause.activeSelf));
		Assert.Equal(3, PlayerPrefs.GetInt("totalScore"));
	}

	[Fact]
	public void LevelButtonsLoadTheirScenes() {
		var ui = Load<UIScript>(13);
		ui.SetScore();
		Assert.Equal(10, ui.score);
		Time.timeScale = 0;
		AudioListener.volume = 0;
		// ui still refers to the old scene's objects after the reload, so loading.activeSelf can
		// be read from them.
		ui.Btn_Restart();
		Assert.Equal((13, 1f, 1f, true), (Application.loadedLevel, Time.timeScale, AudioListener.volume, ui.loading.activeSelf));
		Load<UIScript>(13).Btn_Next();
		// From the last level, scene 13, Next is expected to load scene 0, which Scenes.Build
		// leaves empty.
		Assert.Equal(0, Application.loadedLevel);
		Load<UIScript>(4).Btn_Next();
		Assert.Equal(5, Application.loadedLevel);
		Load<UIScript>(4).btn_NextLevel();
		Assert.Equal(5, Application.loadedLevel);
		foreach (var leave in new Action<UIScript>[] { u => u.Btn_MainMenu(), u => u.BtnLevels() }) {
			ui = Load<UIScript>(4);
			leave(ui);
			Assert.Equal((1, true), (Application.loadedLevel, ui.loading.activeSelf));
		}
	}

	[Fact]
	public void UnlockedLevelsAreOnlyRaised() {
		PlayerPrefs.SetInt("unlockedLevels", 9);
		var truck = Play(5);
		truck.showUI.Dia_Success();
		// 9 is above the 3 that a success on scene 5 sets in
		// TheFinishShowsSuccessAndAddsTheScoreOnce, so it must stay 9.
		Assert.Equal(9, PlayerPrefs.GetInt("unlockedLevels"));
	}

	[Fact]
	public void AdCallsReachTheirNetworks() {
		AdsTest.InitializAds();
		AdsTest._ShowAdMobBanner();
		AdsTest._HideAdMobBanner(true);
		AdsTest._HideAdMobBanner(false);
		AdsTest._ShowChartboostIntertitial();
		AdsTest._ShowLeadboltIntertestial();
		AdsTest.StartSessionLeadbolt();
		AdsTest.LoadLeadBolt();
		AdsTest.ExitDialog();
		AdsTest.MoreApps();
		AdsTest.RateUs();
		var said = Said().Split('\n');
		// The first 13 lines are checked in call order; the two store links follow as said[13] and
		// said[14].
		Assert.Equal(new[] { "Chartboost init()", "AdMob LoadBannerAd(Universal_SmartBanner, Bottom_Centered)", "AdMob ShowBannerAd()",
			"AdMob HideBannerAd()", "AdMob ShowBannerAd()", "Chartboost showInterstitial(Default)", "Leadbolt loadModule(inapp)",
			"Leadbolt startSession()", "Leadbolt loadModuleToCache(inapp)", "Chartboost init()", "Leadbolt startSession()", "Leadbolt loadModuleToCache(inapp)",
			"Etcetera showAlert(Alert, Are You Sure You Want to Exit?, Yes, Not Now)" }, said.Take(13));
		Assert.StartsWith("Application.OpenURL market://search?q=pub:", said[13]);
		Assert.StartsWith("Application.OpenURL market://details?id=", said[14]);
	}

	[Fact]
	public void LoadAdnetworkAlternatesLeadboltAndAdMobByAdflag() {
		AdsTest.LoadAdnetwork();
		AdsTest.LoadAdnetwork();
		// With no Adflag stored, two calls reach Leadbolt and then AdMob.
		Assert.Equal("Leadbolt loadModule(inapp)\nAdMob LoadInterstitialAd(False)\n", Said());
		PlayerPrefs.SetInt("Adflag", 2);
		// Adflag 2 is expected to reach neither network.
		AdsTest.LoadAdnetwork();
		Assert.Equal("", Said());
	}

	[Fact]
	public void AndroidOnlyCallsDoNothingElsewhere() {
		// Off Android, each of these calls is expected to print nothing.
		Application.platform = RuntimePlatform.LinuxPlayer;
		AdsTest.InitializAds();
		AdsTest.RateUs();
		AdsTest.LoadAdnetwork();
		AdsTest._ShowAdMobBanner();
		AdsTest.LoadLeadBolt();
		Assert.Equal("", Said());
	}
}
