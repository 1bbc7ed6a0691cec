using UnityEngine;

/// <summary>
/// Groups the user, score and position labels and the avatar texture of one displayed entry.
/// </summary>
public class ItemPropiedades : MonoBehaviour {
	public UILabel User;
	public 	UILabel Score;
	public 	UILabel Position;
	public UITexture Avatar;
}
