using UnityEngine;

public class CamTranslation : MonoBehaviour {
  private Vector3 position;
  public float translationSpeed;
  private float actualSpeed;
  private Transform camTransf;
  
  public bool doMove;
  
  // Use this for initialization
  void Start () {
    camTransf = transform;     
    position = camTransf.position;        
  }
  
  // Update is called once per frame
  void Update () {
    // Calcule la nouvelle position de la caméra
    if(doMove)
      actualSpeed = Mathf.Lerp(actualSpeed, translationSpeed, Time.deltaTime * 2);        
    else
      actualSpeed = Mathf.Lerp(actualSpeed, 0, Time.deltaTime * 2);                

    // The actual speed eases toward the target. If translationSpeed is 0 or below, the camera does
    // not move at all.
    if(translationSpeed > 0)
    {
      position.z += actualSpeed * Time.deltaTime; 
      camTransf.position = position;
    }
  }
}
