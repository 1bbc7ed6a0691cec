/*
 * Runs the main menu: shows the stored best score, shows the policy window until it is accepted,
 * and loads the GamePlay scene on Play.
 */
using UnityEngine;


public class MenuManager : MonoBehaviour {
	public GameObject WindowsPoliticas;
	public UILabel BestScoreLabel;
	// Use this for initialization
	void Start () {
		// On first launch both keys are created. The best score is set to 0 with the label left as
		// it is, and the policy flag is set to 1 so the window stays.
		if(PlayerPrefs.HasKey("BestScore"))
		{
			BestScoreLabel.text = string.Empty+PlayerPrefs.GetInt("BestScore");
		}else
		{
			PlayerPrefs.SetInt("BestScore",0);
		}


		if(PlayerPrefs.HasKey("PoliticasActive"))
		{
			if(PlayerPrefs.GetInt("PoliticasActive")==0)
			{
				Destroy(WindowsPoliticas);
			}
		}else
		{
			PlayerPrefs.SetInt("PoliticasActive",1);
		}
	}
	
	public void OnClickPlay()
	{
		Application.LoadLevel("GamePlay");
	
	}

	public void OnClickPoliticasAccept()
	{
		PlayerPrefs.SetInt("PoliticasActive",0);
		Destroy(WindowsPoliticas);
	}
}
