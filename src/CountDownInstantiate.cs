/*
 * Click handler that activates the countdown object and then starts its count.
 */
using UnityEngine;

public class CountDownInstantiate : MonoBehaviour 
{
	public CountDown countDown;

	public virtual void OnClick() {
		countDown.gameObject.SetActive(true);
		countDown.StartCountdown();
	}
}
