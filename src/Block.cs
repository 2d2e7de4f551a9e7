/*
 * Places level segments in a chain and recycles them. MoveAfter puts the block's Begin marker on
 * the previous block's End marker. FixedUpdate measures the distance from End to the level
 * manager's transform. When that distance drops below 1.5 the block asks the manager for the next
 * block, and when it later grows past 4 the block releases itself to its starting position.
 * Placement broadcasts Prepare and release broadcasts Cleaning to child components.
 */
using UnityEngine;
using System.Collections;

public class Block : MonoBehaviour {
	public enum Difficulty {
		Starter=0,
		Easy=1,
		Medium=2,
		Hard=3,
		VeryHard=4,
		Reverse=10,
	};
	public Difficulty difficulty;
	public int blockNB;
	public bool used;
	
	private Transform myTransform;
	private Transform begin, end;
	private Vector3 startingPos;
	private bool isInverse;
	private bool isActive;

	
	void Start () {
		myTransform = transform;
		startingPos = transform.position;
		
		begin = transform.Find("Ground/Begin").transform;
		end = transform.Find("Ground/End").transform;
		isInverse = false;
		isActive = false;
		this.Release();
	}
	
	/// <summary>
	/// Reverse falls to the default, so it counts as 0 when endless selection compares
	/// difficulties.
	/// </summary>
	public int getDifficultyInt(){
		switch(difficulty){
			case Difficulty.Easy: return 1;
			case Difficulty.Medium: return 2;
			case Difficulty.Hard: return 3;
			case Difficulty.VeryHard: return 4;
			default: return 0;
		}
	}
	
	public Transform GetEnd()
	{
		return end;
	}
	
	public Transform GetBegin()
	{
		return begin;
	}
	
	public float getBlockSize()
	{
		return Vector3.Distance(end.position, begin.position);
	}
	
	/// <summary>
	/// Begin's local offset is scaled like the block, including a flipped Y, and subtracted from
	/// the previous End, so Begin lands exactly on that End.
	/// </summary>
	public void MoveAfter(Block previousBlock)
	{
		// On place le block en fonction du block précédent
		myTransform.position = previousBlock.end.position - Vector3.Scale(begin.localPosition, myTransform.localScale);
		used = true;
		gameObject.BroadcastMessage("Prepare", SendMessageOptions.DontRequireReceiver);
	}

	public void Release()
	{
		gameObject.BroadcastMessage("Cleaning", SendMessageOptions.DontRequireReceiver);

		if(gameObject.activeSelf)
		{
	
			myTransform.position = startingPos;
			used = false;
			isActive = false;
			if(isInverse)
			{
				InverseYin(false);
			}
			// Starter blocks stay active after release; every other block is deactivated at the
			// end of the frame instead of at once.
			if(difficulty != Difficulty.Starter)
				StartCoroutine(DeactivateEndOfFrame());
		}
	}
	protected IEnumerator DeactivateEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}
	
	public void InverseYin(bool inverse)
	{
		if(inverse)
		{
			myTransform.localScale = Vector3.Scale(transform.localScale, new Vector3(1f, -1f, 1f));
			isInverse = true;
		}
		else if(isInverse)
		{
			myTransform.localScale = Vector3.Scale(transform.localScale, new Vector3(1f, -1f, 1f));
			isInverse = false;
		}
	}
	
	void FixedUpdate()
	{
		// isActive makes the load fire once per placement; the gap between 1.5 and 4 keeps the
		// release from happening during the same approach that triggered the load.
		if(!isActive && Vector3.Distance(end.position, Singleton<LevelManager>.Instance.myTransform.position) < 1.5f)
		{
			isActive = true;
			Singleton<LevelManager>.Instance.LoadNextBlock();
		}
		if(isActive && Vector3.Distance(end.position, Singleton<LevelManager>.Instance.myTransform.position) > 4f)
		{
			Release();
		}
	}
}
