/*
 * Runs one round of the game: score, pause flag and a seven-slot occupancy array shared by
 * spawners and player moves. Start builds per-level tables of animals and obstacles keyed
 * "Level_N". Inicio unpauses and requests an animal and an object through CreationManage.
 * CreationManage runs one spawn coroutine at a time and parks one further request, which Update
 * replays once free and unpaused. AnimalManage instances reach the tables, pause flag, Floors and
 * PosObjetos through the static Instance; ObjetoCollider ends the round and records the best
 * score.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One animal type: texture name loaded from Resources/Animales, lifetime in seconds, and points
/// granted when picked.
/// </summary>
public class Animales{
	public string Name;
	public float TimeOut;
	public int Points;
	public void Add(string name,float timeout,int points){
		this.Name = name;
		this.TimeOut = timeout;
		this.Points = points;
	}
}

public class Objetos{
	public string Name;
	public float TimeOut;
	public int SpaceObject;
	public int Position;
	public float Weight;
	public void Add(string name, float timeout, int spaceobject,int position, float weight){
		this.Name = name;
		this.TimeOut = timeout;
		this.SpaceObject = spaceobject;
		this.Position = position;
		this.Weight = weight;
	}
}

public class EarthQuakeManager : MonoBehaviour {

	public int ActualPos = 1;
	public int ActualFila = 1;
	public int Level = 1;
	public int PosAnimal = 1;
	/// <summary>
	/// Slot states by position 1-6 (index 0 is never searched): 0 free, 1 player, 2 animal, 4
	/// object. Slot n maps to Positions[n-1] and Floors[n-1].
	/// </summary>
	public int[] PosObjetos = new int[7];
	public int PosObjetoSingle = 1;
	/// <summary>
	/// Starts paused, so deferred spawns and AnimalManage timers wait until Inicio calls OffPause.
	/// </summary>
	private bool Pause = true;
	/// <summary>
	/// False while a spawn coroutine runs; CreationManage parks requests until it is true again.
	/// </summary>
	private bool FreeCreacion = true;

	private Hashtable AnimalLevel = new Hashtable ();
	private Hashtable ObjetoLevel = new Hashtable ();

	private AnimalManage AnimalM;
	private int AnimalCount;
	private int ObjetosCount;
	private bool CreacionSleep;
	private int CreacionSleepTipo;

	public Transform[] Positions;
	public Material[] Floors;
	public int Score = 0;
	public GameObject Animal;
	public GameObject Objeto;

	/// <summary>
	/// Written by the ValidaPos coroutines and read by the spawner after it yields to them.
	/// </summary>
	private int PosDisponible;

	public static EarthQuakeManager Instance {get;private set;}
	public UILabel BestScoreLabel;
	public UILabel ScoreLabel;
	public UILabel LevelLabel;
	public UILabel ScoreLabelPause;
	public Animation PauseWindows;
	public int VelocityFactorObject = 15;

	public UILabel ScoreLabelGameOver;
	public UILabel BestScoreLabelGameOver;
	public Animation GameOverWindows;

	public UILabel BestScoreLabelGameOverBestScore;
	public Animation GameOverBestScoreWindows;

	public InitializeAdmob Admob;



	void Awake(){
		Instance = this;
		if(PlayerPrefs.HasKey("BestScore")){
			BestScoreLabel.text = "" + PlayerPrefs.GetInt("BestScore");
		}else{
			PlayerPrefs.SetInt("BestScore",0);
		}
		ScoreLabel.text = "" + Score;
		ScoreLabelPause.text = "" + Score;
		LevelLabel.text = "" + Level;
	}
	void Start () {

		Time.timeScale = 1;
		for (int i = 0; i < PosObjetos.Length; i++) {
			PosObjetos [i] = 0;
		}
		// Marks the player's starting slot before any spawn search runs.
		PosObjetos [ActualPos] = 1;
		// cambio de color de suelo
		for (int i = 0; i < Floors.Length; i++) {
			Floors [i].color = new Color (0.956f, 0.866f, 0.443f, 0.27f);
		}
		// Clase Animales.
		// ListAnimales *Nametipo (ardilla, tortuga) *TimeOut * Points
		Animales[] listAnimal1 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal1[i] = new Animales();
		}
		// Keys must read "Level_N" because GetAnimals and GetObjetos build that string.
		listAnimal1 [0].Add ("Ardilla", 2, 1);
		listAnimal1 [1].Add ("Tortuga", 2, 1);
		AnimalLevel.Add ("Level_1", listAnimal1);

		Animales[] listAnimal2 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal2[i] = new Animales();
		}
		listAnimal2 [0].Add ("Pinguino", 2, 1);
		listAnimal2 [1].Add ("Flamingo", 2, 1);
		AnimalLevel.Add ("Level_2", listAnimal2);

		Animales[] listAnimal3 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal3[i] = new Animales();
		}
		listAnimal3 [0].Add ("Buho", 2, 1);
		listAnimal3 [1].Add ("Mico", 2, 1);
		AnimalLevel.Add ("Level_3", listAnimal3);

		Animales[] listAnimal4 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal4[i] = new Animales();
		}
		listAnimal4 [0].Add ("Jirafa", 2, 1);
		listAnimal4 [1].Add ("Zebra", 2, 1);
		AnimalLevel.Add ("Level_4", listAnimal4);

		Animales[] listAnimal5 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal5[i] = new Animales();
		}
		listAnimal5 [0].Add ("Guacamaya", 2, 1);
		listAnimal5 [1].Add ("Elefante", 2, 1);
		AnimalLevel.Add ("Level_5", listAnimal5);

		Animales[] listAnimal6 = new Animales[2];
		listAnimal6 [0] = new Animales ();
		listAnimal6 [1] = new Animales ();
		listAnimal6 [0].Add ("Hipo", 2, 1);
		listAnimal6 [1].Add ("Oso", 2, 1);
		AnimalLevel.Add ("Level_6", listAnimal6);

		Animales[] listAnimal7 = new Animales[2];
		for (int i = 0; i < 2; i++) {
			listAnimal7[i] = new Animales();
		}
		listAnimal7 [0].Add ("Cocodrilo", 2, 1);
		listAnimal7 [1].Add ("León", 2, 1);
		AnimalLevel.Add ("Level_7", listAnimal7);

		// datos objetos.
		Objetos[] listObjeto1 = new Objetos[4];
		for (int i = 0; i < 4; i++) {
			listObjeto1[i] = new Objetos();
		}
		// Arguments are name, lifetime, SpaceObject, Position and Weight; Weight rises from 1.0
		// here to 4.0 in Level_7.
		listObjeto1[0].Add("Escombro1",0.5f,1,0,1.0f);
		listObjeto1[1].Add("Escombro2",0.5f,1,0,1.0f);
		listObjeto1[2].Add("Escombro3",0.5f,1,0,1.0f);
		listObjeto1[3].Add("Escombro4",0.5f,1,0,1.0f);
		ObjetoLevel.Add ("Level_1",listObjeto1);

		Objetos[] listObjeto2 = new Objetos[3];
		for (int i = 0; i < 3; i++) {
			listObjeto2[i] = new Objetos();
		}
		listObjeto2[0].Add("BusColegio1",1.0f,1,0,1.5f);
		listObjeto2[1].Add("BusColegio2",1.0f,1,0,1.5f);
		listObjeto2[2].Add("CarroHelados",1.0f,1,0,1.5f);
		ObjetoLevel.Add ("Level_2",listObjeto2);

		Objetos[] listObjeto3 = new Objetos[3];
		for (int i = 0; i < 3; i++) {
			listObjeto3[i] = new Objetos();
		}
		listObjeto3[0].Add("Estufa",1.5f,1,0,2);
		listObjeto3[1].Add("Basura",1.5f,1,0,2);
		listObjeto3[2].Add("Tronco",1.5f,1,0,2);
		ObjetoLevel.Add ("Level_3",listObjeto3);

		Objetos[] listObjeto4 = new Objetos[3];
		for (int i = 0; i < 3; i++) {
			listObjeto4[i] = new Objetos();
		}
		listObjeto4[0].Add("Avión",2,1,0,2.5f);
		listObjeto4[1].Add("GordoZumo",2,1,0,2.5f);
		listObjeto4[2].Add("Asteroide",2,1,0,2.5f);
		ObjetoLevel.Add ("Level_4",listObjeto4);

		Objetos[] listObjeto5 = new Objetos[3];
		for (int i = 0; i < 3; i++) {
			listObjeto5[i] = new Objetos();
		}
		listObjeto5[0].Add("GordoSofá",2.5f,1,0,3.0f);
		listObjeto5[1].Add("DispensadorGaseosa",2.5f,1,0,3.0f);
		listObjeto5[2].Add("Muslote",2.5f,1,0,3.0f);
		ObjetoLevel.Add ("Level_5",listObjeto5);

		Objetos[] listObjeto6 = new Objetos[3];
		for (int i = 0; i < 3; i++) {
			listObjeto6[i] = new Objetos();
		}
		listObjeto6[0].Add("CráneoDinosaurio",1.5f,1,0,3.5f);
		listObjeto6[1].Add("Lapida",1.5f,1,0,3.5f);
		listObjeto6[2].Add("Sarcofago",2,1,0,3.5f);
		ObjetoLevel.Add ("Level_6",listObjeto6);

		Objetos[] listObjeto7 = new Objetos[4];
		for (int i = 0; i < 4; i++) {
			listObjeto7[i] = new Objetos();
		}
		listObjeto7[0].Add("Estatua",1,1,0,4.0f);
		listObjeto7[1].Add("Satélite",2,1,0,4.0f);
		listObjeto7[2].Add("Escombro5",2,1,0,4.0f);
		listObjeto7[3].Add("Tren",0.5f,1,0,4.0f);
		ObjetoLevel.Add ("Level_7",listObjeto7);

	}

	// Inicio de posiciones de animal y creacion del primer animal
	public void Inicio(){
		// The first CreationManage call locks creation, so the second is parked and replayed by
		// Update after the animal is placed.
		CreacionSleep = false;
		OffPause ();
		CreationManage (1);
		CreationManage (2);
	}


	void Update () {
		//Creaciones en ciclo por corutines
		if (FreeCreacion && CreacionSleep && !Pause) {
			FreeCreacion = true;
			CreacionSleep = false;
			CreationManage(CreacionSleepTipo);
		}
	}
	/// <summary>
	/// Tipo 1 spawns an animal and 2 an object. Example: a 2 parked during an animal spawn is
	/// replaced if a 1 arrives before Update replays it.
	/// </summary>
	public void CreationManage(int Tipo){
		if (FreeCreacion) {
			CreacionSleepTipo = 0;
			switch (Tipo) {
			case 1:
				FreeCreacion = false;
				StartCoroutine (CreateAnimal ());
				break;
			case 2:
				FreeCreacion = false;
				StartCoroutine (CreateObject ());
				break;
			}
		} else if(!FreeCreacion){
			CreacionSleep = true;
			this.CreacionSleepTipo = Tipo;
		}
	}

	// Calculo de puntos en el tiempo
	public void AnimalRun(){
		// Score drops by one only while above 1: 3 becomes 2, then 1, then stays.
		if (Score > 1) {
			Score --;
			ScoreLabel.text = "" + Score;
			ScoreLabelPause.text = "" + Score;
		}
	}
	// recoleciones de puntos
	public void PickAnimal(GameObject AnimalObject){
		// The collider must be a child of an AnimalManage object; its Destroy frees the slot and
		// schedules a new animal, or retries each frame while paused.
		Score += AnimalObject.transform.parent.GetComponent<AnimalManage> ().GetPoints ();
		AnimalObject.transform.parent.GetComponent<AnimalManage>().Destroy();
		ScoreLabel.text = "" + Score;
		ScoreLabelPause.text = "" + Score;
	}

	IEnumerator CreateAnimal(){
		
		AnimalCount++;
		// Generacion de posiciones no ocupadas al azar
		yield return StartCoroutine (ValidaPosCreate (UnityEngine.Random.Range (1, 6)));
		int FinalPos = PosDisponible;

		// Claimed at once; AnimalManage.Destroy resets it to 0 only while it still reads 2.
		PosObjetos [FinalPos] = 2;

		// Uses the slot's x and z but the prefab's height; SelectedAnimal then lerps it onto the
		// slot.
		GameObject AnimalClone = Instantiate (Animal, new Vector3 (Positions [FinalPos-1].position.x, this.Animal.transform.position.y, Positions[FinalPos-1].position.z), this.Animal.transform.rotation) as GameObject;
		AnimalM = AnimalClone.GetComponent<AnimalManage> ();
		AnimalM.SelectedAnimal (Positions [FinalPos-1].position, FinalPos);

		FreeCreacion = true;
	}

	IEnumerator CreateObject(){
		
		ObjetosCount++;
		// Generacion de posiciones no ocupadas al azar
		yield return StartCoroutine (ValidaPosCreateObjeto (UnityEngine.Random.Range (1, 6)));
		int FinalPos = PosDisponible;

		PosObjetos [FinalPos] = 4;
		Floors [FinalPos-1].color = Color.red;
	
		GameObject ObjetoClone = Instantiate (Objeto, new Vector3 (Positions [FinalPos-1].position.x, this.Objeto.transform.position.y, Positions[FinalPos-1].position.z), this.Objeto.transform.rotation) as GameObject;
		ObjetoClone.transform.GetChild (0).GetComponent<ObjetoManage> ().SelectedObjeto (FinalPos);
		FreeCreacion = true;
	}

	public void OnPause(){
		this.Pause = true;
	}
	public void OffPause(){
		this.Pause = false;
	}
	public bool isPause(){
		return this.Pause;
	}

	/// <summary>
	/// Random.Range(1, Level) excludes Level: Level 1 yields 1, Level 3 yields 1 or 2, and above 7
	/// any of 1-6.
	/// </summary>
	public Animales[] GetAnimals(){
		int Lvl;
		if (Level <= 7) {
			Lvl = UnityEngine.Random.Range (1, Level);
		} else {
			Lvl = UnityEngine.Random.Range (1, 7);
		}
		return (Animales[]) AnimalLevel ["Level_"+Lvl];
	}
	public Objetos[] GetObjetos(){
		int Lvl;
		// Every case is a one-value range: Level 3 gives Range(2,3) = 2, Level 7 gives 6, Levels
		// 1-2 give 1 and higher levels 6.
		switch (Level) {
		case 1:
			Lvl = UnityEngine.Random.Range (1, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		case 2:
			Lvl = UnityEngine.Random.Range (1, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		case 3:
			Lvl = UnityEngine.Random.Range (2, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		case 4:
			Lvl = UnityEngine.Random.Range (3, Level);
			return (Objetos[]) ObjetoLevel ["Level_" + Lvl];
		case 5:
			Lvl = UnityEngine.Random.Range (4, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		case 6:
			Lvl = UnityEngine.Random.Range (5, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		case 7:
			Lvl = UnityEngine.Random.Range (6, Level);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		default:
			Lvl = UnityEngine.Random.Range (6, 7);
			return (Objetos[]) ObjetoLevel ["Level_"+Lvl];
		}
	}

	private int ReturnPos(int pos1, int NuevaPos){
		// Validacion de busqueda de 2.
		if (pos1 == NuevaPos) {
			if (NuevaPos > 1) {
				NuevaPos--;
			} else if (NuevaPos < 6) {
				NuevaPos++;
			}
		}
		return NuevaPos;
	}
	/// <summary>
	/// The post-decrement compares the old value with the other slot i before stepping, so a
	/// mismatch moves two down and a match three; slots 1-2 move up likewise. Example: pos1 4, pos2
	/// 6, NuevaPos 4 returns 2.
	/// </summary>
	private int ReturnPos(int pos1, int pos2, int NuevaPos){
		int i = 0;
		// Validacion de busqueda de 2.
		if (pos1 == NuevaPos || pos2 == NuevaPos) {
			// Captura de la poscicio
			if(pos1 == NuevaPos){i = pos2;}else{i = pos1;}
			// Calculo nueva posicion
			if (NuevaPos > 2) {
				if(NuevaPos -- != i){ NuevaPos--;} else {NuevaPos = NuevaPos-2;}
			} else if (NuevaPos < 5) {
				if(NuevaPos ++ != i){ NuevaPos++;} else {NuevaPos = NuevaPos+2;}
			}
		}
		return NuevaPos;
	}

	public bool ValidaMovFed(int mov){
		return true;
	}

	// Valida que no exista ningun objeto en la posicion a remplazar, -
	public void ChangeFredPosition(int mov){
		// Clears the old slot only if it still holds the player marker, keeping an animal or
		// obstacle recorded there.
		if (PosObjetos [ActualPos] == 1) {
			PosObjetos [ActualPos] = 0;
		}
		if (PosObjetos [mov] != 4) {
			PosObjetos [mov] = 1;
		}
		ActualPos = mov;
	}

	IEnumerator ValidaPosCreate(int pos){
		int finalPos = pos;
		// Keeps a free guess, else takes the lowest free slot; if slots 1-6 are all taken, the
		// occupied guess is returned.
		if (PosObjetos [pos] != 0) {
			for (int i=1; i< PosObjetos.Length; i++) {
				if (PosObjetos [i] == 0) {
					finalPos = i;
					break;
				}
			}
		}
		PosDisponible = finalPos;
		// The caller resumes a frame later, so FreeCreacion stays false for that frame.
		yield return null;
	}
	IEnumerator ValidaPosCreateObjeto(int pos){
		int finalPos = pos;
		// Unlike the animal search, the player's slot is accepted, so an obstacle can spawn there.
		if (PosObjetos [pos] != 0 && PosObjetos [pos] != 1) {
			for (int i=1; i< PosObjetos.Length; i++) {
				if (PosObjetos [i] == 0) {
					finalPos = i;
					break;
				}
			}
		}
		PosDisponible = finalPos;
		yield return null;
	}

	public void ObjetoCollider(GameObject ObjetosC){
		// Pausing halts AnimalManage timers and parked spawns.
		OnPause ();


		Admob.IniciarBanner ();
		if(	PlayerPrefs.GetInt("BestScore")< Score){
			PlayerPrefs.SetInt("BestScore", Score);
			BestScoreLabelGameOverBestScore.text = ""+Score;
			GameOverBestScoreWindows.Play("Tutorial_In");
			if (PlayerPrefs.GetInt ("FaceBookActive") == 1) {
				GameObject.Find ("FaceBookManager").GetComponent<FaceBookManager> ().SaveScore (Score);
			}
		}else{
			ScoreLabelGameOver.text = ""+Score;
			BestScoreLabelGameOver.text = ""+PlayerPrefs.GetInt("BestScore") ;
			GameOverWindows.Play("Tutorial_In");

		}

		Debug.Log ("GameOVer");
	}

	IEnumerator AddObject(){
		yield return new WaitForSeconds (0.5f);
		CreationManage (2);
	}

	/// <summary>
	/// Lowers gravity by 0.2 every 0.5 s until it passes -1, -2 or -3; gravity already below is
	/// left unchanged, and other levels do nothing.
	/// </summary>
	IEnumerator UpGravity(int level){
		switch (level) {
		case 1:
			while (Physics.gravity.y > -1) {
				Physics.gravity = new Vector3 (0, Physics.gravity.y-0.2f, 0);
				yield return StartCoroutine (Sleep (0.5f));
			}
			break;
		case 2:
			while (Physics.gravity.y > -2) {
				Physics.gravity = new Vector3 (0, Physics.gravity.y-0.2f, 0);
				yield return StartCoroutine (Sleep (0.5f));
			}
			break;
		case 3:
			while (Physics.gravity.y > -3) {
				Physics.gravity = new Vector3 (0, Physics.gravity.y-0.2f, 0);
				yield return StartCoroutine (Sleep (0.5f));
			}	
			break;
		}
	}

	IEnumerator Sleep(float time){
		yield return new WaitForSeconds (time);
	}

	/// <summary>
	/// Same flag as OnPause plus the window animation; OnClickPlayPasueWindows reverses both.
	/// </summary>
	public void OnClickPause(){
		Pause = true;
		PauseWindows.Play ("Tutorial_In");
	}
	public void OnClickPlayPasueWindows(){
		PauseWindows.Play ("Tutorial_Out");
		Pause = false;
	}

	public void OnClickReiniciar(){
		Admob.DestroyBanner ();
		Application.LoadLevel ("GamePlay");
	}

	public void OnClickHome(){
		Admob.DestroyBanner ();
		Application.LoadLevel ("Menu");
	}
}
