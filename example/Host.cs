// The start: does Unity's part for the scripts. It builds the "Menu" and "GamePlay" scenes, runs frames,
// turns typed commands into touches, button clicks and animation events, and reports physics contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Pairs of (receiver, other object) already reported. The set is never cleared, so a pair is
	/// told only once for the whole run. Objects built by a later scene load or by Instantiate are
	/// new instances, so they form new pairs.
	/// </summary>
	static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)> ();

	/// <summary>
	/// Reads one command per line from standard input, split on spaces, until input ends; blank
	/// lines fall to the help text.
	/// </summary>
	public static void Main () {
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Run (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// The builders must be registered first, because Engine.Load looks the scene name up in
	/// Scenes.
	/// </summary>
	public static void Start () {
		Engine.Scenes ["Menu"] = Menu;
		Engine.Scenes ["GamePlay"] = GamePlay;
		Engine.Load ("Menu");
	}

	/// <summary>
	/// An empty command makes FirstOrDefault return null, which reaches the default branch. Every
	/// command except show needs its arguments, and a missing one throws on the index.
	/// </summary>
	public static void Run (params string[] command) {
		switch (command.FirstOrDefault ()) {
		case "wait":
			Wait (float.Parse (command [1], CultureInfo.InvariantCulture));
			break;
		case "swipe":
			Swipe (command [1]);
			break;
		case "click":
			Click (command [1]);
			break;
		case "send":
			// Calls the named method on every component of an active object, the way Unity
			// delivers an animation event.
			GameObject.Find (command [1]).SendMessage (command [2]);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: wait S, swipe left|right|up|down, click NAME, send OBJECT METHOD, show");
			break;
		}
	}

	public static void Wait (float seconds) {
		// Counts 60 frames per second, so "wait 0.5" runs 30 frames. Math.Round rounds halves to
		// even, so "wait 0.025" (1.5 frames) runs 2 frames and a wait of 1/120 s (0.5 frames) runs
		// none.
		for (int i = 0; i < Math.Round (seconds * 60); i++)
			Frame ();
	}

	// One frame, then the contacts that Unity's physics would report, each once.
	public static void Frame () {
		// The step is always 1/60 s, which matches the frame count in Wait.
		Engine.Frame (1 / 60f);
		var fred = GameObject.Find ("Fred");
		// The Menu scene has no Fred, so no contacts are checked there.
		if (!fred)
			return;
		var marker = GameObject.Find ("Marcador1");
		var floor = GameObject.Find ("Suelo");
		// The snapshot is needed because message handlers can Instantiate objects, which adds them
		// to Engine.objects during the loop.
		foreach (var body in Engine.objects.Where (o => o.GetComponent<Collider> () && o.activeInHierarchy).ToArray ()) {
			var position = body.transform.position;
			// A body counts as touching Fred when its centre is less than 1 unit from his.
			bool onFred = Vector3.Distance (position, fred.transform.position) < 1;
			if (body.tag == "Animal" && onFred)
				Contact (fred, "OnTriggerEnter", body, body.GetComponent<Collider> ());
			if (body.tag != "Objeto")
				continue;
			// The marker sits at y 5, so an object falling from y 10 gets its trigger once at or
			// below that height.
			if (position.y <= marker.transform.position.y)
				Contact (body, "OnTriggerEnter", marker, marker.GetComponent<Collider> ());
			// Touching Fred takes priority over the floor. An object that reaches y 0 away from
			// Fred collides with the Suelo object, whose y is 0.
			if (onFred)
				Contact (fred, "OnCollisionEnter", body, new Collision { gameObject = body });
			else if (position.y <= floor.transform.position.y)
				Contact (body, "OnCollisionEnter", floor, new Collision { gameObject = floor });
		}
	}

	static void Contact (GameObject target, string message, GameObject other, object argument) {
		// HashSet.Add returns false for a pair already present, so the message is not sent again.
		if (contacts.Add ((target, other)))
			target.SendMessage (message, argument);
	}

	public static void Swipe (string direction) {
		var deltas = new Dictionary<string, Vector2> { { "left", new Vector2 (-50, 0) }, { "right", new Vector2 (50, 0) }, { "up", new Vector2 (0, 50) }, { "down", new Vector2 (0, -50) } };
		// Began and Moved are sent in two separate frames, so scripts reading the touches in
		// Update see the start and then the 50-unit move. Emptying the array afterwards leaves
		// later frames with no touch.
		Input.touches = new [] { new Touch { phase = TouchPhase.Began } };
		Frame ();
		Input.touches = new [] { new Touch { phase = TouchPhase.Moved, deltaPosition = deltas [direction] } };
		Frame ();
		Input.touches = new Touch[0];
	}

	// An NGUI click: only on an active button that is enabled.
	public static void Click (string name) {
		// Find sees only active objects, so a button under an inactive parent gives null here and
		// is not clicked.
		var button = GameObject.Find (name)?.GetComponent<UIButton> ();
		if (button && button.enabled && button.isEnabled)
			button.onClick ();
	}

	/// <summary>
	/// Lists every object still in the scene, including inactive ones, in creation order. Prefab
	/// templates were taken out of Engine.objects, so only their copies appear.
	/// </summary>
	static void Show () {
		Console.WriteLine ("scene " + Application.loadedLevelName);
		foreach (var o in Engine.objects) {
			var label = o.GetComponent<UILabel> ();
			var button = o.GetComponent<UIButton> ();
			var slider = o.GetComponent<UISlider> ();
			var animation = o.GetComponent<Animation> ();
			var texture = o.GetComponent<Renderer> ()?.sharedMaterial.mainTexture;
			var animal = o.GetComponent<AnimalManage> ();
			var objeto = o.GetComponent<ObjetoManage> ();
			if (label)
				Console.WriteLine (o.name + ": \"" + label.text + "\"");
			if (button)
				Console.WriteLine ("button " + o.name + (button.enabled && button.isEnabled ? "" : " (disabled)"));
			if (slider)
				Console.WriteLine (o.name + ": " + slider.value.ToString ("F2", CultureInfo.InvariantCulture));
			if (animation)
				Console.WriteLine (o.name + " clip: " + animation.clip);
			// An object's texture is printed on its own object line instead.
			if (texture && !objeto)
				Console.WriteLine (o.name + " texture: " + texture.name);
			if (animal)
				Console.WriteLine ("animal on cell " + Cell (o) + ": " + animal.MyMaterial.mainTexture?.name);
			if (objeto)
				Console.WriteLine ("object on cell " + objeto.Position + " at height " + o.transform.position.y.ToString ("F2", CultureInfo.InvariantCulture) + ": " + texture?.name);
		}
		// The lines below read EarthQuakeManager.Instance, which only the GamePlay builder
		// creates.
		if (Application.loadedLevelName != "GamePlay")
			return;
		var game = EarthQuakeManager.Instance;
		Console.WriteLine ("Fred on cell " + game.ActualPos + ", row " + game.ActualFila);
		Console.WriteLine ("PosObjetos: " + string.Join (" ", game.PosObjetos));
		Console.WriteLine ("floors: " + string.Join (" ", game.Floors.Select (f => f.color)));
		Console.WriteLine ("VelocityFactorObject: " + game.VelocityFactorObject);
	}

	static int Cell (GameObject o) {
		var p = o.transform.position;
		// Returns the 1-based cell whose x and z lie within a Manhattan distance of 1, ignoring
		// height, or 0 when none does. For example, an animal at (2, 3, 2) matches Position5 at
		// (2, 0, 2), which is index 4, so the result is cell 5.
		return Array.FindIndex (EarthQuakeManager.Instance.Positions, t => Mathf.Abs (t.position.x - p.x) + Mathf.Abs (t.position.z - p.z) < 1) + 1;
	}

	static void Menu () {
		var menu = new GameObject ("MenuManager").AddComponent<MenuManager> ();
		menu.BestScoreLabel = Label ("BestScoreLabel");
		menu.WindowsPoliticas = new GameObject ("WindowsPoliticas");
		// Accept is parented to WindowsPoliticas, so deactivating that window also hides Accept
		// from Find and Click.
		Button ("Accept", menu.OnClickPoliticasAccept).transform.parent = menu.WindowsPoliticas.transform;
		Button ("Play", menu.OnClickPlay);
	}

	static void GamePlay () {
		var game = new GameObject ("EarthQuakeManager").AddComponent<EarthQuakeManager> ();
		game.Positions = new Transform[6];
		game.Floors = new Material[6];
		for (int i = 0; i < 6; i++) {
			// 1-3 the front row, 4-6 the back row
			game.Positions [i] = new GameObject ("Position" + (i + 1)).transform;
			// Cells are 2 units apart. For example, i 4 gives x 4 % 3 * 2 = 2 and z 4 / 3 * 2 = 2,
			// which is Position5 in the back row.
			game.Positions [i].position = new Vector3 (i % 3 * 2, 0, i / 3 * 2);
			// A material built from null is plain white with no texture.
			game.Floors [i] = new Material (null);
		}
		game.BestScoreLabel = Label ("BestScoreLabel");
		game.ScoreLabel = Label ("ScoreLabel");
		game.LevelLabel = Label ("LevelLabel");
		game.ScoreLabelPause = Label ("ScoreLabelPause");
		game.ScoreLabelGameOver = Label ("ScoreLabelGameOver");
		game.BestScoreLabelGameOver = Label ("BestScoreLabelGameOver");
		game.BestScoreLabelGameOverBestScore = Label ("BestScoreLabelGameOverBestScore");
		game.PauseWindows = new GameObject ("PauseWindows").AddComponent<Animation> ();
		game.GameOverWindows = new GameObject ("GameOverWindows").AddComponent<Animation> ();
		game.GameOverBestScoreWindows = new GameObject ("GameOverBestScoreWindows").AddComponent<Animation> ();
		Button ("Resume", game.OnClickPlayPasueWindows);
		Button ("Restart", game.OnClickReiniciar);
		Button ("Home", game.OnClickHome);
		game.Admob = new GameObject ("Admob").AddComponent<InitializeAdmob> ();

		// The contact check looks for the tag and the Collider on the child AnimalBody, not on the
		// root that holds AnimalManage.
		var animal = new GameObject ("Animal");
		var animalManage = animal.AddComponent<AnimalManage> ();
		animalManage.MyMaterial = new Material (null);
		animalManage.Animal = Child (animal, "AnimalBody");
		animalManage.Animal.tag = "Animal";
		animalManage.Animal.AddComponent<Collider> ();
		var runTime = new GameObject ("RunTime");
		Paint (Child (runTime, "Timer"));
		// Prefab removes the tree from the scene, so the template never Awakes, Updates, or shows
		// up in Find or contacts; only its Instantiate copies do.
		animalManage.RunTime = Engine.Prefab (runTime);
		animal.transform.position = new Vector3 (0, 3, 0);
		game.Animal = Engine.Prefab (animal);

		var objeto = new GameObject ("Objeto");
		var falling = Child (objeto, "ObjetoBody");
		falling.tag = "Objeto";
		falling.AddComponent<ObjetoManage> ();
		Paint (falling);
		falling.AddComponent<Rigidbody> ();
		falling.AddComponent<Collider> ();
		objeto.transform.position = new Vector3 (0, 10, 0);
		game.Objeto = Engine.Prefab (objeto);

		var fred = new GameObject ("Fred");
		// Fred starts on cell 1 at the origin.
		fred.transform.position = game.Positions [0].position;
		fred.AddComponent<FredController> ();
		fred.AddComponent<Rigidbody> ();
		fred.AddComponent<Collider> ();
		Child (fred, "FredModel").AddComponent<Animation> ();

		var camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3 (2, 6, -6);
		camera.AddComponent<Camera> ();
		var shake = camera.AddComponent<CamaraManage> ();
		// The shake's camera, start and end points are all the camera's own transform.
		shake.Camara = shake.EndPos = shake.IniPos = camera.transform;

		var go321 = new GameObject ("Go321");
		Paint (go321);
		var countdown = go321.AddComponent<Go321> ();
		// Clip sits on the same object as Go321, so its SendMessage reaches Go321's changeImage.
		go321.AddComponent<Clip> ();
		var powerUps = new GameObject ("PowerUpsManager").AddComponent<PowerUpsManager> ();
		powerUps.BarTimeMachine = new GameObject ("BarTimeMachine").AddComponent<UISlider> ();
		countdown.ButtonPause = Button ("Pause", game.OnClickPause);
		countdown.ButtonTimeMachine = powerUps.TimeMachine = Button ("TimeMachine", powerUps.OnClickTimeMachine);

		new GameObject ("FaceBookManager").AddComponent<FaceBookManager> ();
		// Left at the origin, so the floor height used in Frame is 0.
		new GameObject ("Suelo") { tag = "Suelo" }.AddComponent<Collider> ();
		var marker = new GameObject ("Marcador1") { tag = "Marcador1" };
		marker.transform.position = new Vector3 (0, 5, 0);
		marker.AddComponent<Collider> ();
	}

	static UILabel Label (string name) {
		return new GameObject (name).AddComponent<UILabel> ();
	}

	static UIButton Button (string name, Action onClick) {
		var button = new GameObject (name).AddComponent<UIButton> ();
		button.onClick = onClick;
		return button;
	}

	static GameObject Child (GameObject parent, string name) {
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static void Paint (GameObject o) {
		// Every painted object gets its own fresh material, so reading sharedMaterial in Show does
		// not meet a null.
		o.AddComponent<Renderer> ().sharedMaterial = new Material (null);
	}

	// The 3-2-1-Go clip's events: changeImage once a second from the scene's start.
	class Clip : MonoBehaviour {
		/// <summary>
		/// Engine calls Start in the object's first frame, and StartCoroutine runs it to the first
		/// yield. Each wait is due one second after it was made. The loop ends only when Engine
		/// drops the coroutine along with its destroyed object.
		/// </summary>
		IEnumerator Start () {
			while (true) {
				yield return new WaitForSeconds (1);
				gameObject.SendMessage ("changeImage");
			}
		}
	}
}
