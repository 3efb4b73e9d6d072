/*
 * Switches scenes: fades out with the chosen loading panel, hides the old scene, loads the new one
 * by its SceneType name, closing the popups left open, shows it and fades back in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControlManager : MonoSingleton<SceneControlManager>
{
    public SceneClass currentScene;
    public SceneType currentSceneType;
    public SceneType oldSceneType;

    public void LoadSceneAsync(SceneType sceneType, LoadingType loadingType)
    {
        StartCoroutine(LoadScene(sceneType, loadingType));
    }

    private IEnumerator LoadScene(SceneType sceneType, LoadingType loadingType)
    {
        SceneLoading sceneLoading = FindObjectOfType<SceneLoading>();
        if (sceneLoading != null)
        {
            yield return sceneLoading.FadeOut(loadingType);
        }

        this.oldSceneType = this.currentSceneType;
        if (this.currentScene != null)
        {
            this.currentScene.OnSceneHide();
        }

        // Popups belong to the scene they were opened over.
        while (PopupManager.Instance.GetCurrentPopup() != null)
        {
            PopupManager.Instance.Close();
        }

        // The new scene's SceneClass.Awake registers it as currentScene and currentSceneType.
        SceneManager.LoadScene(sceneType.ToString());
        yield return null;
        this.currentScene.OnSceneShow();

        if (sceneLoading != null)
        {
            yield return sceneLoading.FadeIn(loadingType);
        }
    }
}
