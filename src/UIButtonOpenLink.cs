/*
 * Opens the URI field when the button is clicked; the other link fields are not read here.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIButtonOpenLink : MonoBehaviour {

	public string URI;
	public string SlideURI;
	public string AmazonURI;
	public string AppleURI;
	
	public virtual void OnClick(){
		Application.OpenURL(URI);
	}
}
