/*
 * Passes episode changes, offset from this object's id, to the parent's ManageEpisodes.
 */
using UnityEngine;

public class Episode : MonoBehaviour {
	public int id;
	private ManageEpisodes manager;

	void Start () {
		manager = transform.parent.GetComponent<ManageEpisodes>();
	}

	public void ChangeEpisode(int delta) {
		// Example: with id 3 and delta -1, the manager receives episode 2.
		manager.ChangeEpisode(id+delta);
	}


}
