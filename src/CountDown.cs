/*
 * Shows a countdown that pauses the game. StartCountdown sets the time scale to 0, and each number
 * shrinks to zero over one unscaled second. The tween's completion calls NextTweenNumber again
 * until the count reaches zero, which restores the saved time scale and hides the object.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
	
	public int StartFrom = 3;
	private UILabel label;
	private int current;
	private Vector3 previousScale = Vector3.zero;
	private float previousTimeScale;

	void Start () {
		
	}

	public void StartCountdown()
	{
		label = GetComponentInChildren<UILabel>();

		// The scale is recorded only on the first call, because later calls begin after the tween
		// has shrunk it to zero.
		if(previousScale == Vector3.zero)
		{
			previousScale = transform.localScale;
		}

		previousTimeScale = Time.timeScale;
		Time.timeScale = 0;

		current = StartFrom;
		NextTweenNumber();
	}

	void Update () {
		label.alpha = Mathf.Lerp(label.alpha, 0, Time.unscaledDeltaTime);
	}

	void NextTweenNumber()
	{
		if(current == 0)
		{
			Time.timeScale = previousTimeScale;
			gameObject.SetActive(false);
		}
		else
		{
			label.text = current + "";
			label.alpha = 1;
			transform.localScale = previousScale;
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "oncomplete", "NextTweenNumber", "oncompletetarget", gameObject, "time", 1f, "ignoretimescale", true, "easetype",iTween.EaseType.linear));
			--current;
		}
	}
}
