// Stand-in for NGUI, the menus' toolkit: widgets, panels, buttons and an input field. What the player
// would see is printed: a panel when it shows, a label when its text is set.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public float alpha = 1;
	public Color color = Color.white;
}

// Printed once it is active and not faded out.
public class UIPanel : UIWidget {
	bool shown;
	void LateUpdate() {
		if (!shown && alpha > 0) Console.WriteLine("[panel] " + gameObject.name);
		shown = alpha > 0;
	}
	void OnDisable() { shown = false; }
}

public class UILabel : UIWidget {
	string value;
	public string text {
		get { return value; }
		set { this.value = value; Console.WriteLine("[label] " + gameObject.name + ": " + value); }
	}
}

public class UISprite : UIWidget {}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
}

// Typed text reaches it as an OnInput message.
public class UIInput : MonoBehaviour {
	public string text = "";
	void OnInput(string typed) { text += typed; }
}

public class TweenAlpha {
	public static void Begin(GameObject go, float duration, float alpha) {
		var widget = go.GetComponent<UIWidget>();
		float from = widget.alpha, t = 0;
		Engine.tickers.Add(() => {
			if (widget == null) return false;
			t += Engine.Step;
			widget.alpha = Mathf.Lerp(from, alpha, t / duration);
			return t < duration;
		});
	}
}
