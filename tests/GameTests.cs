/*
 * Drives the earthquake game's scenes through the host as a player would: clicks, swipes, frames
 * and waits of game time, then checks game state, labels, stored prefs and log lines. Each test
 * gets a fresh preference file and a captured console, so stored best scores and the AdMob and
 * Facebook log lines start empty. The helpers build on one another: Play starts a round with Fred,
 * the fall speed and blocked cells fixed; WalkUnderObject steers Fred under the falling object;
 * GameOver combines both and waits for the object to land.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The example's scenes, run frame by frame; the engine's state is static, so the tests run one at a time.
public class GameTests : IDisposable {
	StringWriter log = new StringWriter ();

	public GameTests () {
		// A new empty temp file per test, so no preference written by an earlier test is seen.
		PlayerPrefs.path = Path.GetTempFileName ();
		// Later assertions look for the AdMob and Facebook lines in this writer.
		Console.SetOut (log);
		Host.Start ();
		// One frame after starting, so the first scene's Start methods have run before any test
		// acts.
		Host.Frame ();
	}

	public void Dispose () {
		File.Delete (PlayerPrefs.path);
	}

	/// <summary>
	/// Used as the fall velocity: objects then drop by 1/int.MaxValue a frame, so they stay where
	/// they appear for the whole test.
	/// </summary>
	const int Frozen = int.MaxValue;

	// GamePlay with Fred on a cell, objects falling by 1/velocity a frame and some cells taken, once the countdown is over.
	static EarthQuakeManager Play (int fred, int velocity, params int[] taken) {
		Host.Click ("Play");
		Host.Frame ();
		var game = EarthQuakeManager.Instance;
		game.ActualPos = fred;
		game.VelocityFactorObject = velocity;
		// PosObjetos is changed only after this frame, so the scene's own setup of the cells runs
		// first and does not overwrite the blocked cells.
		Host.Frame ();
		foreach (int cell in taken)
			game.PosObjetos [cell] = 3;
		Host.Wait (4.2f);
		return game;
	}

	static T[] All<T> () {
		// Prefab templates are taken out of Engine.objects, so only live copies are counted.
		return Engine.objects.Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}

	static string Label (string name) {
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	// How far the newest falling object comes down in one frame.
	static float Fall () {
		var objeto = All<ObjetoManage> ().Last ().transform;
		float height = objeto.position.y;
		Host.Frame ();
		return height - objeto.position.y;
	}

	// Fred walks from cell 6 onto the falling object's cell.
	static int WalkUnderObject (EarthQuakeManager game) {
		int cell = All<ObjetoManage> ().Single ().Position;
		// Cells 1 to 3 form the lower row and 4 to 6 the upper; a down swipe from 6 lands on 3.
		if (cell < 4)
			Host.Swipe ("down");
		// At most two left swipes reach any cell of the row, e.g. object on 1: down to 3, left to
		// 2, left to 1; object on 5: one left.
		for (int i = 0; i < 2 && game.ActualPos > cell; i++)
			Host.Swipe ("left");
		return cell;
	}

	static EarthQuakeManager GameOver (int bestScore) {
		// GameOver(0) makes the score of 3 set below a new best; GameOver(100) does not.
		PlayerPrefs.SetInt ("BestScore", bestScore);
		PlayerPrefs.SetInt ("FaceBookActive", 1);
		var game = Play (6, 15);
		game.Score = 3;
		WalkUnderObject (game);
		// Three seconds at velocity 15 let the object reach Fred's cell.
		Host.Wait (3);
		return game;
	}

	[Fact]
	public void MenuFirstStartStoresZeroAndShowsPolicyThenShowsStoredBestScore () {
		Assert.True (PlayerPrefs.HasKey ("BestScore"));
		Assert.Equal (0, PlayerPrefs.GetInt ("BestScore"));
		Assert.True (GameObject.Find ("WindowsPoliticas"));
		PlayerPrefs.SetInt ("BestScore", 12);
		// Starting again reloads the menu, which now reads the stored 12 instead of writing 0.
		Host.Start ();
		Host.Frame ();
		Assert.Equal ("12", Label ("BestScoreLabel"));
	}

	[Fact]
	public void AcceptRemovesPolicyForGood () {
		Host.Click ("Accept");
		Host.Frame ();
		Assert.False (GameObject.Find ("WindowsPoliticas"));
		Host.Start ();
		Host.Wait (0.1f);
		Assert.False (GameObject.Find ("WindowsPoliticas"));
	}

	[Fact]
	public void PlayLoadsGamePlay () {
		Host.Click ("Play");
		Host.Frame ();
		Assert.Equal ("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void CountdownShowsThreeTwoOneGoThenStartsTheGame () {
		PlayerPrefs.SetInt ("BestScore", 5);
		Host.Click ("Play");
		Host.Wait (0.1f);
		var game = EarthQuakeManager.Instance;
		Assert.Equal (new [] { "5", "0", "1" }, new [] { Label ("BestScoreLabel"), Label ("ScoreLabel"), Label ("LevelLabel") });
		var countdown = GameObject.Find ("Go321");
		var pause = GameObject.Find ("Pause").GetComponent<UIButton> ();
		var timeMachine = GameObject.Find ("TimeMachine").GetComponent<UIButton> ();
		foreach (var image in new [] { "321Go/UI_2", "321Go/UI_1", "321Go/UI_Go" }) {
			// Each 1.05 s step shows the next countdown image; the fourth step ends it, enables
			// the buttons and unpauses.
			Host.Wait (1.05f);
			Assert.Equal (image, countdown.renderer.material.mainTexture.name);
			Assert.False (pause.enabled || timeMachine.enabled);
			Assert.True (game.isPause ());
		}
		Host.Wait (1.05f);
		Assert.True (pause.enabled && timeMachine.enabled);
		Assert.False (game.isPause ());
		// A destroyed GameObject converts to false.
		Assert.False (countdown);
	}

	[Fact]
	public void SwipesMoveFredWithinAndBetweenRowsUpToTheEdges () {
		var game = Play (1, Frozen);
		// the frozen object's cell counts as free, Fred's as his
		game.PosObjetos [All<ObjetoManage> ().Single ().Position] = 0;
		game.PosObjetos [1] = 1;
		// Each tuple is swipe, expected cell, expected row; swipes past an edge leave Fred where
		// he is, and up or down moves him by three cells.
		foreach (var (swipe, cell, row) in new [] { ("left", 1, 1), ("down", 1, 1), ("right", 2, 1), ("up", 5, 2), ("up", 5, 2), ("right", 6, 2), ("right", 6, 2), ("down", 3, 1) }) {
			Host.Swipe (swipe);
			Assert.Equal ((cell, row), (game.ActualPos, game.ActualFila));
			Assert.Equal (cell, Array.IndexOf (game.PosObjetos, 1));
		}
		Host.Wait (0.5f);
		// Positions is indexed from zero, so cell 3 is Positions[2].
		Assert.True (Vector3.Distance (GameObject.Find ("Fred").transform.position, game.Positions [2].position) < 0.01f);
	}

	[Fact]
	public void AnimalAppearsOnAFreeCellRunsItsTimerThenGivesWayToAnother () {
		// With Fred on 3 and cells 1, 2, 4 and 5 taken, cell 6 is the only place the animal can
		// go.
		var game = Play (3, Frozen, 1, 2, 4, 5);
		var animal = All<AnimalManage> ().Single ();
		Assert.Equal (2, game.PosObjetos [6]);
		// Floors is indexed from zero too: Floors[5] is cell 6's floor, tinted green while an
		// animal is on it.
		Assert.Equal (new Color (0, 0.556f, 0, 0.27f), game.Floors [5].color);
		Assert.Contains (animal.MyMaterial.mainTexture.name, new [] { "Animales/Ardilla", "Animales/Tortuga" });
		Host.Wait (1);
		var timer = animal.transform.GetChild (1).GetChild (0).renderer.material;
		float cutoff = timer.GetFloat ("_Cutoff");
		Host.Wait (0.5f);
		Assert.True (timer.GetFloat ("_Cutoff") > cutoff);
		// After 2.7 s in all the timer has run out and the floor is back to its sand color.
		Host.Wait (1.2f);
		Assert.False (animal.Animal);
		Assert.Equal (0, game.PosObjetos [6]);
		Assert.Equal (new Color (0.956f, 0.866f, 0.443f, 0.27f), game.Floors [5].color);
		Host.Wait (1);
		Assert.NotSame (animal, All<AnimalManage> ().Single ());
		Assert.Equal (2, game.PosObjetos [6]);
	}

	[Fact]
	public void PickingAnAnimalScoresItsPointsAndReplacesIt () {
		var game = Play (3, Frozen, 1, 2, 4, 5);
		var animal = All<AnimalManage> ().Single ();
		Host.Wait (0.5f);
		// Fred moves from cell 3 up to cell 6, where the animal is.
		Host.Swipe ("up");
		Host.Wait (0.5f);
		Assert.Equal (1, game.Score);
		Assert.Equal (new [] { "1", "1" }, new [] { Label ("ScoreLabel"), Label ("ScoreLabelPause") });
		Host.Wait (1);
		Assert.NotSame (animal, All<AnimalManage> ().Single ());
	}

	[Fact]
	public void FallingObjectReddensItsFloorBringsTheNextAndLandingShakesTheCameraAndFreesItsCell () {
		var game = Play (6, 15);
		var objeto = All<ObjetoManage> ().Single ();
		Assert.Equal (new Color (1, 0, 0, 0.27f), game.Floors [objeto.Position - 1].color);
		Assert.Equal (4, game.PosObjetos [objeto.Position]);
		Host.Wait (1.5f);
		Assert.Equal (2, All<ObjetoManage> ().Length);
		var camera = Camera.main.transform.position;
		// Up to 120 frames, stopping as soon as the landed object frees its cell.
		for (int i = 0; i < 120 && game.PosObjetos [objeto.Position] == 4; i++)
			Host.Frame ();
		Assert.Equal (0, game.PosObjetos [objeto.Position]);
		Assert.NotEqual (camera, Camera.main.transform.position);
	}

	[Fact]
	public void ObjectOnFredWithANewBestScoreStoresItAndOpensTheBestScoreWindow () {
		var game = GameOver (0);
		Assert.True (game.isPause ());
		Assert.Contains ("AdMob banner", log.ToString ());
		Assert.Equal (game.Score, PlayerPrefs.GetInt ("BestScore"));
		Assert.Equal ("" + game.Score, Label ("BestScoreLabelGameOverBestScore"));
		Assert.Equal ("Tutorial_In", game.GameOverBestScoreWindows.clip);
		Assert.Contains ("FaceBook score " + game.Score, log.ToString ());
	}

	[Fact]
	public void ObjectOnFredWithoutANewBestScoreShowsTheGameOverWindow () {
		var game = GameOver (100);
		Assert.True (game.isPause ());
		Assert.Equal (100, PlayerPrefs.GetInt ("BestScore"));
		Assert.Equal (new [] { "" + game.Score, "100" }, new [] { Label ("ScoreLabelGameOver"), Label ("BestScoreLabelGameOver") });
		Assert.Equal ("Tutorial_In", game.GameOverWindows.clip);
		Assert.DoesNotContain ("FaceBook", log.ToString ());
	}

	[Fact]
	public void PauseHoldsTimersAndObjectsAndAPickedAnimalLeavesOnlyAfterResume () {
		var game = Play (3, 15, 1, 2, 4, 5);
		Host.Wait (1);
		Host.Click ("Pause");
		Assert.Equal ("Tutorial_In", game.PauseWindows.clip);
		var animal = All<AnimalManage> ().Single ();
		var objeto = All<ObjetoManage> ().Single ().transform;
		var timer = animal.transform.GetChild (1).GetChild (0).renderer.material;
		// Taken while paused: three seconds later neither value has moved.
		var held = (timer.GetFloat ("_Cutoff"), objeto.position.y);
		Host.Wait (3);
		Assert.Equal (held, (timer.GetFloat ("_Cutoff"), objeto.position.y));
		// A pick made while paused: the animal and its cell stay until Resume.
		GameObject.Find ("Fred").SendMessage ("OnTriggerEnter", animal.Animal.GetComponent<Collider> ());
		Host.Wait (1);
		Assert.Equal (2, game.PosObjetos [6]);
		Assert.True (animal.Animal);
		Host.Click ("Resume");
		Host.Frame ();
		Assert.Equal (0, game.PosObjetos [6]);
	}

	[Fact]
	public void RestartAndHomeDestroyTheBannerAndLoadTheirScene () {
		Host.Click ("Play");
		Host.Frame ();
		var game = EarthQuakeManager.Instance;
		Host.Click ("Restart");
		Host.Frame ();
		Assert.NotSame (game, EarthQuakeManager.Instance);
		Assert.Equal ("GamePlay", Application.loadedLevelName);
		Host.Click ("Home");
		Host.Frame ();
		Assert.Equal ("Menu", Application.loadedLevelName);
		// Splitting on the line gives three parts, so it was logged twice, once for Restart and
		// once for Home.
		Assert.Equal (3, log.ToString ().Split ("AdMob banner destroyed").Length);
	}

	[Fact]
	public void TimeMachineSlowsObjectsForFiveSecondsThenRecharges () {
		Play (6, 15);
		var button = GameObject.Find ("TimeMachine").GetComponent<UIButton> ();
		var bar = GameObject.Find ("BarTimeMachine").GetComponent<UISlider> ();
		// At velocity 15 an object falls 1/15 ≈ 0.0667 a frame; the time machine makes that five
		// times slower, 1/75.
		Assert.Equal (1 / 15f, Fall (), 4);
		Host.Click ("TimeMachine");
		Assert.False (button.isEnabled);
		Assert.Equal (1 / 75f, Fall (), 4);
		Host.Wait (2.5f);
		// Halfway through the five seconds the bar is about half empty.
		Assert.InRange (bar.value, 0.4f, 0.6f);
		Host.Wait (2.6f);
		Assert.Equal (1 / 15f, Fall (), 4);
		Assert.InRange (bar.value, 0, 0.1f);
		// The button is still off nine seconds after the bar emptied and back on within 1.2 more.
		Host.Wait (9);
		Assert.False (button.isEnabled);
		Host.Wait (1.2f);
		Assert.True (button.isEnabled);
		Assert.InRange (bar.value, 0.9f, 1);
	}

	[Fact]
	public void AnimalRunTakesAPointWhileTheScoreIsOverOne () {
		Host.Click ("Play");
		Host.Frame ();
		var game = EarthQuakeManager.Instance;
		game.Score = 2;
		Host.Run ("send", "EarthQuakeManager", "AnimalRun");
		// The first run takes the score from 2 to 1; the second leaves it, since 1 is not over
		// one.
		Host.Run ("send", "EarthQuakeManager", "AnimalRun");
		Assert.Equal (1, game.Score);
		Assert.Equal ("1", Label ("ScoreLabel"));
	}

	[Fact]
	public void InterstitialIsDisplayedOnceAskedFor () {
		Host.Click ("Play");
		Host.Wait (0.1f);
		Assert.DoesNotContain ("interstitial displayed", log.ToString ());
		// Runs IniciarIntertial on the Admob object; the interstitial shows only on the next
		// frame.
		Host.Run ("send", "Admob", "IniciarIntertial");
		Host.Frame ();
		Assert.Contains ("interstitial displayed", log.ToString ());
	}

	[Fact]
	public void EarlierSwipeControllerLogsTheSwipe () {
		new GameObject ("SwipeController").AddComponent<SwipeController> ();
		Host.Swipe ("up");
		// The logged vector shows the up swipe as a 50-unit vertical move.
		Assert.Contains ("Touch: (0.0, 50.0)", log.ToString ());
	}

	[Fact]
	public void NextObjectTakesTheFirstFreeCellWhenItsOwnIsTaken () {
		var game = Play (6, 15, 1, 2);
		// The first empty cell from index 1: with cells 1 and 2 blocked and Fred on 6, the next
		// object goes here.
		int free = Array.IndexOf (game.PosObjetos, 0, 1);
		Host.Wait (1.5f);
		Assert.Equal (4, game.PosObjetos [free]);
	}

	[Fact]
	public void FredSteppingOntoAnObjectsCellLeavesItMarked () {
		var game = Play (6, Frozen);
		int cell = WalkUnderObject (game);
		Assert.Equal (cell, game.ActualPos);
		Assert.Equal (4, game.PosObjetos [cell]);
	}

	[Fact]
	public void ObjectsComeFromTheLevelBelowUpToTheSixth () {
		Host.Click ("Play");
		Host.Wait (0.1f);
		var game = EarthQuakeManager.Instance;
		// Levels 1 and 2 open with the same object, as do 7 and 8; each level between opens one
		// object further on.
		var firsts = new [] { "Escombro1", "Escombro1", "BusColegio1", "Estufa", "Avión", "GordoSofá", "CráneoDinosaurio", "CráneoDinosaurio" };
		for (int level = 1; level <= 8; level++) {
			game.Level = level;
			Assert.Equal (firsts [level - 1], game.GetObjetos () [0].Name);
		}
	}

	[Fact]
	public void CreationAskedWhileAnotherRunsWaitsForIt () {
		var game = Play (6, Frozen);
		game.CreationManage (1);
		// Asked while the first creation is still running, the second does not start until it
		// ends: one frame gives one object, 0.1 s later there are two.
		game.CreationManage (2);
		Host.Frame ();
		Assert.Equal ((2, 1), (All<AnimalManage> ().Length, All<ObjetoManage> ().Length));
		Host.Wait (0.1f);
		Assert.Equal (2, All<ObjetoManage> ().Length);
	}
}
