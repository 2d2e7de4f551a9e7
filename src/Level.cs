using UnityEngine;

/// <summary>
/// The blocks of one story level, in order.
/// </summary>
public class Level : MonoBehaviour {
	public Block[] levels;
}
