using UnityEngine;


/// <summary>
/// Holds the spot transforms and animal points, reachable through the instance set in Awake.
/// </summary>
public class GlobalVars : MonoBehaviour {
	public Transform[] Positions;
	public int AnimalsPoints;
	
	
	public static GlobalVars Instance { get; private set; }
	
	void Awake()
	{
		Instance = this;
	}
}
