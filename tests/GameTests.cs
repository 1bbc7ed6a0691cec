using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes of the example, run frame by frame; the engine's state is static, so the tests run one at a time.
public class GameTests : IDisposable {
	StringWriter log = new StringWriter ();

	public GameTests () {
		PlayerPrefs.path = Path.GetTempFileName ();
		Console.SetOut (log);
		Host.Start ();
		Host.Frame ();
	}

	public void Dispose () {
		File.Delete (PlayerPrefs.path);
	}

	const int Frozen = int.MaxValue;

	// GamePlay with Fred on a cell, objects falling by 1/velocity a frame and some cells taken, once the countdown is over.
	static EarthQuakeManager Play (int fred, int velocity, params int[] taken) {
		Host.Click ("Play");
		Host.Frame ();
		var game = EarthQuakeManager.Instance;
		game.ActualPos = fred;
		game.VelocityFactorObject = velocity;
		Host.Frame ();
		foreach (int cell in taken)
			game.PosObjetos [cell] = 3;
		Host.Wait (4.2f);
		return game;
	}

	static T[] All<T> () {
		return Engine.objects.Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}

	// How far the newest falling object comes down in one frame.
	static float Fall () {
		var objeto = All<ObjetoManage> ().Last ().transform;
		float height = objeto.position.y;
		Host.Frame ();
		return height - objeto.position.y;
	}

	[Fact]
	public void MenuFirstStartStoresBestScoreAndAcceptRemovesPolicyForGood () {
		Assert.Equal (0, PlayerPrefs.GetInt ("BestScore"));
		Assert.True (PlayerPrefs.HasKey ("BestScore"));
		Assert.True (GameObject.Find ("WindowsPoliticas"));
		Host.Click ("Accept");
		Host.Frame ();
		Assert.False (GameObject.Find ("WindowsPoliticas"));
		Host.Start ();
		Host.Wait (0.1f);
		Assert.False (GameObject.Find ("WindowsPoliticas"));
	}

	[Fact]
	public void TimeMachineSlowsObjectsForFiveSecondsThenRecharges () {
		Play (6, 15);
		var button = GameObject.Find ("TimeMachine").GetComponent<UIButton> ();
		var bar = GameObject.Find ("BarTimeMachine").GetComponent<UISlider> ();
		Assert.Equal (1 / 15f, Fall (), 4);
		Host.Click ("TimeMachine");
		Assert.False (button.isEnabled);
		Assert.Equal (1 / 75f, Fall (), 4);
		Host.Wait (2.5f);
		Assert.InRange (bar.value, 0.4f, 0.6f);
		Host.Wait (2.6f);
		Assert.Equal (1 / 15f, Fall (), 4);
		Assert.InRange (bar.value, 0, 0.1f);
		Host.Wait (9);
		Assert.False (button.isEnabled);
		Host.Wait (1.2f);
		Assert.True (button.isEnabled);
		Assert.InRange (bar.value, 0.9f, 1);
	}
}
