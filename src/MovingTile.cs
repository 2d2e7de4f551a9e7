/*
 * Moves a child rigidbody back and forth between its placed position and an offset. Prepare,
 * broadcast when the block is placed, resets the body and computes the end point. DoMove, called
 * by a trigger, starts a ping-pong tween that plays a sound at its start. Cleaning, broadcast on
 * release, stops the tween, clears the velocities and restores the local pose.
 */
using UnityEngine;

public class MovingTile : MonoBehaviour {
	public float delay = 1f;
	public Vector3 translation;
	public float speed;
	public bool doMove;
	
	public bool debug;
	private float awakeDistance;
	private Vector3 startingPos;
	private Vector3 endPos;
	private Vector3 localStartingPos;
	private Quaternion localRotation;
	public bool isforward;
	private Rigidbody tileBody;
	AudioSource audio;
	
	
	void Awake () {	
		doMove = false;
		audio = GetComponentInChildren<AudioSource>();
		tileBody = GetComponentInChildren<Rigidbody>();
		localStartingPos = tileBody.transform.localPosition;
		localRotation = tileBody.transform.localRotation;
		debug = false;
	}
	
	public void Prepare()
	{
		tileBody.transform.localPosition = localStartingPos;
		tileBody.transform.localRotation = localRotation;
		startingPos = tileBody.position;
		// Scaling by the parent's scale makes the motion follow a flipped block: with a y scale of
		// -1, a translation of (0,2,0) becomes (0,-2,0).
		endPos = tileBody.position + Vector3.Scale(translation, transform.parent.localScale);
		isforward = true;
	}
	
	public void Cleaning()
	{
		if(!debug)
		{
			doMove = false;
			isforward = true;
			iTween.Stop(tileBody.gameObject);
			tileBody.velocity = Vector3.zero;
			tileBody.angularVelocity = Vector3.zero;
			tileBody.transform.localPosition = localStartingPos;
			tileBody.transform.localRotation = localRotation;
		}
	}
	
	public void DoMove()
	{
		doMove = true;

		// Mouvement unilatéral
		iTween.MoveTo(tileBody.gameObject, iTween.Hash("delay", delay, "position", endPos, "time", speed, "looptype",iTween.LoopType.pingPong,
		                "easetype",iTween.EaseType.linear, "onstart", "playsound", "onstarttarget", gameObject, "oncomplete", "stopsound", "oncompletetarget", gameObject));
	}
		
	void playsound()
	{
		if(audio != null)
		{
			audio.volume = 0.6f;
			// Pitch falls as the tween time rises: a time of 1 gives a pitch of 1.5.
			audio.pitch =  2.5f - speed;
			audio.Play();
		}
	}
	
	void stopsound()
	{
		if(audio != null)
		{
			audio.Stop();
		}
	}
	
	
	void FixedUpdate()
	{
	}
	
	void SwitchDirection()
	{
		if(isforward)
		{
			isforward = false;
			endPos = startingPos;

		}
		else
		{
			isforward = true;
			endPos = startingPos + translation;	
		}
	}	
}
