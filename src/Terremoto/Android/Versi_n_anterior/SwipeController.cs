/*
 * Logs the movement delta of the first finger once per touch, using the legacy iPhone input API. A
 * touch sets the flag when it begins, and the first move uses it up.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour {
	private bool Swipe;
	// Update is called once per frame
	void Update () {
	
		if(iPhoneInput.touchCount > 0) {
		    iPhoneTouch touch = iPhoneInput.touches[0];
		    switch (touch.phase){
		    case iPhoneTouchPhase.Began :
		        Swipe = true;
		        break;
		 
		    case iPhoneTouchPhase.Moved :
		 
		        if (Swipe){
		            Debug.Log ("Touch: " + touch.deltaPosition);
		        }
		        Swipe = false;
		        break;
		 
		    case iPhoneTouchPhase.Ended :
		        break;
		 
		    case iPhoneTouchPhase.Stationary :
		        break;
		    }
		   
		}
	}
}
