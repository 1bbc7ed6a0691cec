/*
 * Runs the time-machine power-up. A click raises VelocityFactorObject by 60, which slows falling
 * objects for 5 seconds while the bar drains from 1 to 0. The boost is then removed and the bar
 * refills over 10 seconds before the button is turned back on.
 */
using UnityEngine;

public class PowerUpsManager : MonoBehaviour {
	public UISlider BarTimeMachine;
	public UIButton TimeMachine;
	public GameObject Camera3D;
	private float StartTime;
	private float DurationTimeMachine;
	private float DurationTimeMachineDelay;
	private bool ActiveTimeMachine;
	private bool DelayTimeMachine;

	// Use this for initialization
	void Start () {
		ActiveTimeMachine = false;
		DelayTimeMachine = false;
		DurationTimeMachine =5;
		DurationTimeMachineDelay =10;
	}
	
	// Update is called once per frame
	void Update () {
		if(ActiveTimeMachine && !DelayTimeMachine)
		{
			if(Time.time-StartTime <=DurationTimeMachine)
			{
				Debug.Log("DurationTime : "+(1-100/(DurationTimeMachine*100)*(Time.time-StartTime)*100/100));
				// Reduces to 1 - elapsed/5, so the bar reads 0.5 after 2.5 seconds.
				BarTimeMachine.value = 1-100/(DurationTimeMachine*100)*(Time.time-StartTime)*100/100;
			}
			else
			{
				// Undoes the +60 from the click, so the fall speed goes back to normal.
				EarthQuakeManager.Instance.VelocityFactorObject-=60;
				StartTime = Time.time;
				DelayTimeMachine = true;
			}			
		}else if(ActiveTimeMachine && DelayTimeMachine)
		{
			if(Time.time-StartTime <=DurationTimeMachineDelay)
			{
				// Reduces to elapsed/10, so the bar reads 0.3 after 3 seconds.
				BarTimeMachine.value = 100/(DurationTimeMachineDelay*100)*(Time.time-StartTime)*100/100;
			}else{
				TimeMachine.isEnabled = true;
				DelayTimeMachine = false;
				ActiveTimeMachine = false;
			}
		}
	}
	
	public void OnClickTimeMachine()
	{
		EarthQuakeManager.Instance.VelocityFactorObject+=60;
		TimeMachine.isEnabled = false;
		StartTime = Time.time;
		ActiveTimeMachine = true;
	}
}
