/*
 * Opens the Android gallery through AndroidGallery, passing ImageLoaded as the callback. Once the
 * chosen image has loaded, it is shown as the sprite of frame, and Exit quits the application.
 */
using LukeWaffel.AndroidGallery;
using UnityEngine;
using UnityEngine.UI;

public class DemoScript : MonoBehaviour
{
    [Header("Refrences")]
    public Image frame;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OpenGalleryButton ()
    {
        AndroidGallery.Instance.OpenGallery(ImageLoaded);
    }

    public void ImageLoaded ()
    {
        Debug.Log("The image has succesfully loaded!");
        frame.sprite = AndroidGallery.Instance.GetSprite();
    }

    public void Exit ()
    {
        Application.Quit();
    }
}
