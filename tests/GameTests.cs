using System;
using System.IO;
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
}
