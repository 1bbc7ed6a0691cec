// Stand-in for the game's link to the Facebook score service, a sign-in service that can't be had here:
// it logs the score it is given.
using UnityEngine;

public class FaceBookManager : MonoBehaviour {
	public void SaveScore (int score) {
		Debug.Log ("FaceBook score " + score);
	}
}
