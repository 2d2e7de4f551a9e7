using UnityEngine;

public class ChangeSpeed : MonoBehaviour {
	public float deltaTimeScale;
	private bool taken;
	private float previousSpeed;
	private BoomGlass[] glasses;
	
	// Gestion de la couleur de la lumière
	public Color lightColor = new Color(1, 0.8f, 0.8f);
	
	
	// Called when the collider encounters a trigger
	void OnTriggerEnter(Collider other)
	{
		// taken makes sure the speed is scaled only once per pass. With deltaTimeScale 0.5, a
		// speed of 10 becomes 15.
		if (other.tag == "Player" && !taken)
		{
			taken = true;
			previousSpeed = Singleton<LevelManager>.Instance.CamTranslationSpeed();
			Singleton<LevelManager>.Instance.CamTranslationSpeed((1 + deltaTimeScale) * previousSpeed);
			
			// Change la couleur de la lumiere
			Singleton<LevelManager>.Instance.ColorizeLight(lightColor);
			
			glasses = GetComponentsInChildren<BoomGlass>();
			
		}
	}
	
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player" && taken)
		{
			taken = false;
			
			// Remet la lumière blanche
			Singleton<LevelManager>.Instance.ColorizeLight(Color.white);
			
			// Restores the speed read on entry instead of dividing the current one.
			Singleton<LevelManager>.Instance.CamTranslationSpeed(previousSpeed);
		}
	}
	
	
	void Cleaning()
	{
		if(glasses != null)
			foreach(BoomGlass glass in glasses)
				glass.Cleaning();
	}
}
