/*
 * Drives one falling object. SelectedObjeto places it at a spot, tints that floor tile red and
 * picks a random kind from the manager. Update drops it on each unpaused frame and fades it out
 * once its timer runs. Hitting the floor or running out of time removes it, which restores the
 * tile and frees the spot.
 */
using UnityEngine;

public class ObjetoManage : MonoBehaviour {
	public int Position;
	private float TimeAmount;
	private float TimeStart;
	private float TimeEnd;
	private bool GoTime;
	
	private bool destruir;
	private int Index;
	private Objetos[] Datos;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Must run before the first Update, since Position - 1 indexes Floors.
	/// </summary>
	public void SelectedObjeto(int pos)
	{
		Position = pos;
		EarthQuakeManager.Instance.Floors[Position-1].color = new Color(1,0,0,0.27f);
		Datos = EarthQuakeManager.Instance.GetObjetos();
		Index = Random.Range(0,Datos.Length);
		renderer.material.mainTexture = Resources.Load("Objetos/"+Datos[Index].Name,typeof(Texture2D)) as Texture2D;
		TimeAmount = Datos[Index].TimeOut;
	}
	
	
	void OnCollisionEnter(Collision other)
	{
		if(other.transform.tag =="Suelo")
		{
			EarthQuakeManager.Instance.PosObjetos[Position] = 3;
			transform.collider.isTrigger = true;
			Camera.main.GetComponent<CamaraManage>().Temblor();
			Destroy();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Marcador1")
		{
			EarthQuakeManager.Instance.CreationManage(2);
		}
	}
	
	void StartTime()
	{
		TimeStart = Time.time;
		TimeEnd = TimeAmount;
		GoTime = true;
	}
	
	
	
	void Update () {
		EarthQuakeManager.Instance.Floors[Position-1].color = new Color(1,0,0,0.27f);
		if(!EarthQuakeManager.Instance.isPause())
		{
			gameObject.rigidbody.isKinematic = false;
			// Falls 1/VelocityFactorObject units per frame, so a larger factor means a slower
			// fall.
			transform.Translate(new Vector3(0,-(1f/EarthQuakeManager.Instance.VelocityFactorObject),0));
			if(GoTime)
			{
				if(Time.time-TimeStart <=TimeEnd)
				{
					// Reduces to 1 - elapsed/TimeEnd. For example, TimeEnd 4 with 1 second elapsed
					// gives an alpha of 0.75.
					float alfa =1-100/(TimeEnd*100)*(Time.time-TimeStart)*100/100;
					gameObject.renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,alfa);
				}
				else
				{
					Destroy();
				}			
			}
		}else
		{
			gameObject.rigidbody.isKinematic = true;
		}
		if(destruir)
		{
			
			Destroy();
		}
	}
	
	/// <summary>
	/// While the game is paused, removal waits through destruir and Update retries it each frame
	/// until play resumes. Removal destroys the parent object.
	/// </summary>
	void Destroy()
	{
		destruir = true;
		if(!EarthQuakeManager.Instance.isPause())
		{
			destruir = false;
			EarthQuakeManager.Instance.Floors[Position-1].color = new Color( 0.956f, 0.866f, 0.443f, 0.27f );
			EarthQuakeManager.Instance.PosObjetos[Position] = 0;
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
}
