/*
 * Runs the 3-2-1-Go countdown: each changeImage call raises a counter and swaps the texture. The
 * fourth call starts the game, turns the pause and time-machine buttons back on, and removes the
 * countdown object.
 */
using UnityEngine;

public class Go321 : MonoBehaviour {
	public UIButton ButtonPause;
	public UIButton ButtonTimeMachine;
	private int count;
	
	void Awake () {
		ButtonPause.enabled = false;
		ButtonTimeMachine.enabled = false;
	}
	
	void changeImage()
	{
		count++;
		if(count>=4)
		{
			EarthQuakeManager.Instance.Inicio();
			ButtonPause.enabled = true;
			ButtonTimeMachine.enabled = true;
			Destroy(gameObject);
		}
		switch(count)
		{
			case 1:
				transform.renderer.material.mainTexture = Resources.Load("321Go/UI_2",typeof(Texture2D)) as Texture2D;
			break;
			case 2:
				transform.renderer.material.mainTexture = Resources.Load("321Go/UI_1",typeof(Texture2D)) as Texture2D;
			break;
			case 3:
				transform.renderer.material.mainTexture = Resources.Load("321Go/UI_Go",typeof(Texture2D)) as Texture2D;
			break;
		}
	}
}
