// Stand-in for NGUI, Tasharen's UI asset, which can't be had here: the widgets' members that the scripts call.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	// The handler the scene wires to the button's click.
	public Action onClick;
}

public class UISlider : MonoBehaviour {
	public float value = 1;
}

public class UITexture : MonoBehaviour {
}
