/*
 * Passes an on-screen button's press state to ControlManager, so reverse gravity holds while the
 * button is pressed.
 */
using UnityEngine;

public class JumpButton : MonoBehaviour {
	void OnPress(bool press) {
		Singleton<ControlManager>.Instance.ReverseGravity(press);
	}
}
