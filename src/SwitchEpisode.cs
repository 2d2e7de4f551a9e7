/*
 * On click, passes decalage to the Episode on the parent transform.
 */
using UnityEngine;

public class SwitchEpisode : MonoBehaviour
{

	public int decalage;

	private Episode episode;

	private void Start ()
	{
		// Requires an Episode component on the direct parent.
		episode = transform.parent.GetComponent<Episode>();
	}

	public virtual void OnClick ()
	{
		episode.ChangeEpisode(decalage);
	}

}
