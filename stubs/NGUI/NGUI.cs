// Replaces the NGUI widgets the scripts use: just the members they read and write.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
	/// <summary>
	/// Unlike Unity's default ToString, which gives the object's name and type, this shows the
	/// label's text.
	/// </summary>
	public override string ToString() { return "UILabel \"" + text + "\""; }
}

public class UISlider : MonoBehaviour {
	float mValue;
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp(value, 0, 1); } }
	public override string ToString() { return "UISlider " + sliderValue.ToString("F2"); }
}

public class UICheckbox : MonoBehaviour {
	public bool isChecked;
	public override string ToString() { return "UICheckbox " + (isChecked ? "on" : "off"); }
}

public class UIPanelAlpha : MonoBehaviour {
	public float alpha = 1;
	public override string ToString() { return "UIPanelAlpha " + alpha.ToString("F2"); }
}

public class UIAtlas : MonoBehaviour {
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour {
	public UIFont replacement;
}
