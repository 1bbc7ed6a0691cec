/*
 * Moves the player character over six spots in response to one-finger swipes, and reacts to
 * animals and falling objects. Spots run 1 to 6: spots 1–3 are row 1 and spots 4–6 are row 2. The
 * shared EarthQuakeManager holds the current spot and row, checks each move and records it. Update
 * reads the swipe, asks the manager to change the spot, then eases the transform toward the
 * matching Positions entry, so the manager must be ready before Start runs.
 */
using UnityEngine;

public class FredController : MonoBehaviour {

	/// <summary>
	/// The transform the character eases toward. It is set to Positions[ActualPos - 1] again after
	/// every accepted move.
	/// </summary>
	private Transform TargetPosition;
	/// <summary>
	/// Set when a touch begins and cleared after its first Moved frame, so one touch gives at most
	/// one step.
	/// </summary>
	private bool Swipe;
	private bool Pause = true;

	void Start () {
		// Positions is zero-based while spot numbers start at 1, hence the -1.
		TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
		gameObject.transform.GetChild(0).animation.Blend("Quieto");

		// Works out the row from the spot: 1–3 is row 1 and 4–6 is row 2. Any other value leaves
		// ActualFila unchanged.
		if(EarthQuakeManager.Instance.ActualPos<=3)
		{
			EarthQuakeManager.Instance.ActualFila = 1;
		
		}else if(EarthQuakeManager.Instance.ActualPos>3 && EarthQuakeManager.Instance.ActualPos <=6)
		{
			EarthQuakeManager.Instance.ActualFila = 2;
		}
    }
	void Update () {
		if(!EarthQuakeManager.Instance.isPause())
		{
	
		if(Input.touchCount > 0) {
		    Touch touch = Input.touches[0];
		    switch (touch.phase){
		    case TouchPhase.Began :
		        Swipe = true;
		        break;
		 
		    case TouchPhase.Moved :
		 	    if (Swipe){
		            Debug.Log ("Touch: " + touch.deltaPosition);
		            /* this is a swipe */

			         if(Mathf.Abs(touch.deltaPosition.x)>Mathf.Abs(touch.deltaPosition.y))
			        {
						if(touch.deltaPosition.x>0)
						{
							
							// Right swipes stay inside the row, where spots 3 and 6 are the right
							// edges.
							if(EarthQuakeManager.Instance.ActualPos<3 && EarthQuakeManager.Instance.ActualFila ==1)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos+1))
								{
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos+1);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
									gameObject.transform.GetChild(0).animation.Play("Derecha");
								}
							}else if(EarthQuakeManager.Instance.ActualPos<6 && EarthQuakeManager.Instance.ActualFila==2)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos+1))
								{
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos+1);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
				                	gameObject.transform.GetChild(0).animation.Play("Derecha");
								}
							}

						}
						else if(touch.deltaPosition.x<0)
						{
				
							// Left edges are spot 1 in row 1 and spot 4 in row 2.
							if(EarthQuakeManager.Instance.ActualPos>1  && EarthQuakeManager.Instance.ActualFila==1)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos-1))
								{
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos-1);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
									gameObject.transform.GetChild(0).animation.Play("Izquierda");
								}
							}else if(EarthQuakeManager.Instance.ActualPos>4  && EarthQuakeManager.Instance.ActualFila==2)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos-1))
								{
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos-1);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
									gameObject.transform.GetChild(0).animation.Play("Izquierda");
								}
							}
						}
					}else if(Mathf.Abs(touch.deltaPosition.x)<Mathf.Abs(touch.deltaPosition.y))
					{
						if(touch.deltaPosition.y>0)
						{

							// Up swipes jump three spots into row 2, so spot 2 becomes spot 5. The
							// row is set before the spot changes.
							if(EarthQuakeManager.Instance.ActualFila==1)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos+3))
								{
									EarthQuakeManager.Instance.ActualFila=2;
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos+3);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
									gameObject.transform.GetChild(0).animation.Play("Atras");
								}
							}
						}else if(touch.deltaPosition.y<0)
						{

							// Down swipes from row 2 go back three spots, so spot 5 becomes spot
							// 2.
							if(EarthQuakeManager.Instance.ActualFila ==2)
							{
								if(EarthQuakeManager.Instance.ValidaMovFed(EarthQuakeManager.Instance.ActualPos-3))
								{
									EarthQuakeManager.Instance.ActualFila=1;
									EarthQuakeManager.Instance.ChangeFredPosition(EarthQuakeManager.Instance.ActualPos-3);
									TargetPosition = EarthQuakeManager.Instance.Positions[EarthQuakeManager.Instance.ActualPos-1];
									gameObject.transform.GetChild(0).animation.Play("Adelante");
								}
							}
						}
					}

		 
		            Swipe = false;
		        }
		        break;
		 
		    case TouchPhase.Ended :
		        break;
		 
		    case TouchPhase.Stationary :
		        break;
		    }
		   
		}
		
			
			// Each frame the character covers 12 × deltaTime of the remaining distance, about 0.2
			// at 60 frames per second, so the approach slows as it nears the target.
			transform.position = Vector3.Lerp(transform.position,TargetPosition.position,12* Time.deltaTime);
			// Within 0.01 units the animation fades back to idle, and this repeats every frame
			// while the character stands still.
			if(Vector3.Distance(transform.position,TargetPosition.position)<=0.01f)
			{
				gameObject.transform.GetChild(0).animation.CrossFade("Quieto");
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag =="Animal"){
			gameObject.transform.GetChild(0).animation.Play("Coger");
			EarthQuakeManager.Instance.PickAnimal(other.gameObject);
		}
	}

	/// <summary>
	/// Hitting a tagged object plays the death animation and makes the body kinematic so physics no
	/// longer moves it. The object is then passed to the manager.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		if(other.transform.tag =="Objeto"){
			gameObject.transform.GetChild(0).animation.Play("Morir");
			gameObject.rigidbody.isKinematic = true;
			EarthQuakeManager.Instance.ObjetoCollider(other.gameObject);
		}
	}
}
