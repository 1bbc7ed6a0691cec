using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one animal on a floor tile: it eases into place, shows a countdown child, then frees its
/// tile and asks the manager for a replacement.
/// </summary>
public class AnimalManage : MonoBehaviour {

	public GameObject RunTime;

	public Material MyMaterial;

	public GameObject Animal;

	bool GoPosition = false;

	private Vector3 EndPosition;
	private bool GoTime = false;

	private int Points;
	private float TimeAmount;
	private float TimeStart;
	private float TimeEnd;
	private GameObject TimeR;
	private bool PrintTime = false;
	private int Position;
	private bool destruir = false;

	void Start () {
	
	}

	/// <summary>
	/// pos is 1-based: Floors uses pos-1 while PosObjetos is indexed by pos itself, so pos must be
	/// at least 1.
	/// </summary>
	public void SelectedAnimal(Vector3 endPos, int pos){
		Position = pos;
		EarthQuakeManager.Instance.Floors[Position-1].color = new Color(0f, 0.556f, 0f, 0.27f);

		Animales[] ListAnimales = EarthQuakeManager.Instance.GetAnimals();
		// genera Animal aleatorio
		int i = UnityEngine.Random.Range(0, ListAnimales.Length);
		// Imprime Material Animal
		MyMaterial.mainTexture = Resources.Load("Animales/"+ListAnimales[i].Name,  typeof(Texture2D)) as Texture2D;
		// Imprime Tiempo de Vida
		TimeAmount = ListAnimales[i].TimeOut;
		// Puntos del Animal
		Points = ListAnimales[i].Points;
		// Posicion del objeto
		EndPosition = endPos;
		// Validacion de movimiento 
		GoPosition = true;
	}

	// Imprime tiempo de recojo
	void StartTime() {
		// Activa el timer
		this.PrintTime = true;
		// Instancia hijo runTime
		TimeR = Instantiate(RunTime, new Vector3(this.transform.position.x, this.transform.position.y,this.transform.position.z+0.1f), this.transform.rotation) as GameObject;
		TimeR.transform.parent = this.transform;
		// cuenta el tiempo de vida del objeto
		TimeStart = Time.time;
		TimeEnd = TimeAmount;
		// activa la imprecion de tiempo en el objeto
		GoTime = true;
	}

	void Update () {
		// Valida que el juego no este en pausa
		if (!EarthQuakeManager.Instance.isPause ()) {
			// validacion y cuenta de tiempo de impresion.
			if (GoTime) {
				// Valida que el tiempo del timer
				if (Time.time - TimeStart <= TimeEnd) {
					// Cutoff grows from 0 to 1 over the lifetime; with TimeEnd 2 and 1 s elapsed,
					// 100/200 * 1 * 100/100 = 0.5.
					TimeR.transform.GetChild (0).renderer.material.SetFloat ("_Cutoff", (100 / (TimeEnd*100)) * (Time.time - TimeStart)*100/100);
				}else{
					// The argument-less Destroy() is this class's method, not Object.Destroy.
					Destroy();
				}
			}
			// Activa movimiento del objeto
			if (GoPosition) {
				// Each frame covers 4*deltaTime of the remaining distance, so the animal slows as
				// it nears the end; Vector3 == compares approximately, which is what lets the
				// movement stop.
				transform.position = Vector3.Lerp (transform.position, EndPosition, 4f * Time.deltaTime);
				if(transform.position == EndPosition){
					GoPosition = false;
				}
				// activa el timer al acercarse a la posicion final
				if (Vector3.Distance (transform.position, EndPosition) < 0.3f && !PrintTime) {
					StartTime();
				}
			}
		}
		// destruye el objeto pendiente al salir de la pausa
		if(destruir){
			Destroy();
		}
	}

	public int GetPoints(){
		return Points;
	}

	public void Destroy(){
		// Set first and cleared only when not paused, so a paused call is remembered for Update.
		destruir = true;
		// valida si esta en modo pausa el juego 
		if (!EarthQuakeManager.Instance.isPause()) {
			destruir = false;
			// Resetea color a 0.956f, 0.866f, 0.443f, 0.27f
			EarthQuakeManager.Instance.Floors[Position-1].color = new Color(0.956f, 0.866f, 0.443f, 0.27f);
			// Valida si en esta posicion hay un animal
			if(EarthQuakeManager.Instance.PosObjetos[Position] == 2){
				// libera la posicion
				EarthQuakeManager.Instance.PosObjetos[Position] = 0;
			}
			// Destroy del los animales
			if(TimeR){
				// The timer is a child and goes with this object later; hiding it now removes it
				// during the one-second wait.
				TimeR.SetActive(false);
			}
			GoPosition = false;
			if(Animal){
				Destroy(Animal);
			}
			// Coroutine creacion de un nuevo animal
			StartCoroutine (Creation ());
		}
	}

	/// <summary>
	/// Waits one second before requesting the next animal; CreationManage queues the request if
	/// another creation is running.
	/// </summary>
	IEnumerator Creation(){

		yield return new WaitForSeconds(1);
		//Genera un objeto
		EarthQuakeManager.Instance.CreationManage (1);
		Destroy (gameObject);
	}
}
