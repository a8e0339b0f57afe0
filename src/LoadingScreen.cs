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

    IEnumerator HideAfterLoad()
    {
        yield return null;
        gameObject.SetActive(false);
    }
}
