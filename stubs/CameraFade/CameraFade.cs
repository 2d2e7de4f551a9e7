// Stand-in for CameraFade, the screen-fade script: nothing is drawn; once delay + time of real time
// are over, it calls the given action.
using System;
using UnityEngine;

public class CameraFade {
	public static void StartAlphaFade(Color color, bool isFadeIn, float time, float delay = 0, Action onFadeFinish = null) {
		float t = 0;
		Engine.tickers.Add(() => {
			if ((t += Engine.Step) < time + delay) return true;
			if (onFadeFinish != null) onFadeFinish();
			return false;
		});
	}
}
