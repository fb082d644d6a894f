using System.Collections;
using UnityEngine;

/// <summary>
/// Allows you to load scene when current scene is completely loaded.
/// </summary>
public class LoadLevelOnStartAsync : MonoBehaviour 
{
    /// <summary>
    /// Reference to scene, you want to load.
    /// </summary>
    public string levelName;

    // Use this for initialization
    void Start ()
    {
        if (!string.IsNullOrEmpty(levelName))
        {
            StartCoroutine(LoadNewLevel());
        }
    }

    /// <summary>
    /// The loading label only animates, and the coroutine only waits, when a LoadingScreen exists;
    /// the scene load has already started either way.
    /// </summary>
    private IEnumerator LoadNewLevel()
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        if (LoadingScreen.Instance)
        {
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
    }
}
