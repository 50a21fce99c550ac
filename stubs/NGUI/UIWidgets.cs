// Stands in for NGUI's widgets (UIWidget, UISprite, UISlicedSprite, UILabel, UIPanel): they keep
// the colour, text and enabled state the scripts give them; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UISprite : UIWidget {
}

public class UISlicedSprite : UISprite {
}

public class UILabel : UIWidget, IDumpable {
	public string text = string.Empty;

	// What the label shows on screen: its text while enabled.
	public string DumpText() { return enabled ? text : null; }
}

public class UIPanel : MonoBehaviour {
}
