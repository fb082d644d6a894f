/*
 * Link button. A click opens andoidURL. When the android flag is off, Start hides this object, or
 * its parent if disableParent is set.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour 
{
	public string andoidURL;
	public string iosURL;
	public string wp8URL;
	public bool disableParent;
	public bool android = true;
	public bool IOS = true;
	public bool WP8 = true;

    void Start () 
	{
         if (!android) {
			if (disableParent) {
				this.transform.parent.gameObject.SetActive(false);
			} else {
				this.gameObject.SetActive(false);
			}
		}  
	}

    void OnClick()
    {
        Application.OpenURL(andoidURL);
    }
}
