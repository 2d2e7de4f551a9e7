/*
 * Starts the parent MovingTile's motion when a collider tagged Lapin enters this trigger; nothing
 * happens if the parent has no MovingTile.
 */
using UnityEngine;

public class MovingTileTrigger : MonoBehaviour {
	private MovingTile parent;
	
	// Use this for initialization
	void Start () {
	parent = transform.parent.GetComponent<MovingTile>();
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Lapin" && parent != null)
		{
			parent.DoMove();
		}
	}
}
