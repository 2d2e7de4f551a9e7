/*
 * Passes presses and releases of this widget to the ControlManager singleton's Slide.
 */
using UnityEngine;

public class SlideButton : MonoBehaviour {
    void OnPress(bool press) {
		Singleton<ControlManager>.Instance.Slide(press);
	}
}
