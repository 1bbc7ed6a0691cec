/*
 * Shakes the camera through chained Invoke calls. Temblor starts Der if no shake is running. Der
 * shifts right, Cent recenters and Izq shifts left, each step 0.03 s apart, for five cycles. The
 * camera then returns to the EndPos position captured in Start. Calling Temblor mid-shake restarts
 * the count.
 */
using UnityEngine;

public class CamaraManage : MonoBehaviour {

	public Transform Camara;
	public Transform EndPos;
	public Transform IniPos;

	private int ciclos;
	private int currentCiclo;
	private Vector3 iniPos;
	private bool Play = true;
	private bool Active = true;
	private float TemblorForce = 0.02f;

	void Start () {
		iniPos = EndPos.position;
	}
	public void Temblor(){
		currentCiclo = 0;
		ciclos = 5;
		if (Active) {
			Active = false;
			Der ();
		}
	}
	private void Der(){
		if (currentCiclo < ciclos) {
			currentCiclo++;
			Camara.position = new Vector3(iniPos.x + TemblorForce,iniPos.y, iniPos.z);
			Invoke("Cent", .03f);
		}else{
			Camara.position = new Vector3(iniPos.x,iniPos.y, iniPos.z);
			Active = true;
		}
	}
	private void Cent(){
		Camara.position = new Vector3(iniPos.x,iniPos.y, iniPos.z);
		Invoke("Izq", .03f);
	}
	private void Izq(){
		Camara.position = new Vector3(iniPos.x - TemblorForce, iniPos.y, iniPos.z);
		Invoke("Der", .03f);
	}

	void Update () {
		
	}

	public void OnPlay(){
		this.Play = true;
	}
}
