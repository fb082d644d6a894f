using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen and leads back to the menu scene.
/// </summary>
public class SceneController : MonoBehaviour
{
	public static SceneController Instance;

	public GameObject loadingScreen;
	public string menuScene = "Main";

	void Awake()
	{
		Instance = this;
	}

	public void ShowLoadingScreen()
	{
		if (loadingScreen != null) {
			loadingScreen.SetActive(true);
		}
		SceneManager.LoadSceneAsync(menuScene);
	}
}
