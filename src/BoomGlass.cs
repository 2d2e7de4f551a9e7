using UnityEngine;

/// <summary>
/// Glass in a speed zone. The player bursts it, and Cleaning puts it back when the block is reused.
/// </summary>
public class BoomGlass : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			AudioManager.PlaySound(AudioManager.Glass);
			gameObject.SetActive(false);
		}
	}

	public void Cleaning() {
		gameObject.SetActive(true);
	}
}
