/*
 * Turns input into two static flags that other code reads. Space drives reverseGravity and Right
 * Control drives sliding, but the keyboard is not polled while an on-screen button set through
 * ReverseGravity or Slide is held. Escape or R reloads the scene.
 */
using UnityEngine;

public class ControlManager : Singleton<ControlManager> {
  	public static bool reverseGravity;
	public static bool sliding;
	
	public static float jumpingSpeed = 1200;
	public Animator camAnimator;
	private bool btnJumpPress, btnSlidePress;

	void Start () {
		Time.timeScale = 1;
	}

	void Update () {
		
		if(!btnJumpPress)
		{
			if(Input.GetKey(KeyCode.Space))
			{
				reverseGravity = true;
			}
			else
			{
				reverseGravity = false;
			}
		}
		
		if(!btnSlidePress)
		{
			if(Input.GetKey(KeyCode.RightControl))
			{
				sliding = true;
			}
			else
			{
				sliding = false;
			}
		}
		
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.R))
			Application.LoadLevel("proto");
	}
	
	public void ReverseGravity(bool value)
	{
		btnJumpPress = value;
		reverseGravity = value;
	}
	public void Slide(bool value)
	{
		btnSlidePress = value;
		sliding = value;
	}
}
