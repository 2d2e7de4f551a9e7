using UnityEngine;

// used on ninja's cubes when it explodes
public class NinjaMiniCubes : MonoBehaviour {

	private Rigidbody[] cubes;

	void Start () {
		cubes = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody c in cubes) {
			// Each rigidbody gets a random push of 1 to 20 per axis, all positive, so the pieces
			// scatter the same general way.
			c.AddForce(Random.Range(1.0f, 20.0f), Random.Range(1.0f, 20.0f), Random.Range(1.0f, 20.0f));
		}
	}
}
