using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The loading screen that MainMenu activates: it loads Settings.sceneToLoad, survives the load and
/// puts itself away, so the next activation loads again.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    void OnEnable()
    {
        SceneManager.LoadScene(Settings.sceneToLoad);
        StartCoroutine(HideAfterLoad());
    }

    /// <summary>
    /// The load finishes at the end of a frame; the screen stays over the new level until the
    /// frame after that.
    /// </summary>
    IEnumerator HideAfterLoad()
    {
        yield return null;
        while (Application.loadedLevel != Settings.sceneToLoad)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
