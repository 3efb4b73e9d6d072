/*
 * Fades one of three full-screen CanvasGroup panels, chosen by LoadingType, in or out as
 * coroutines that advance alpha once per frame. FadeOut leaves the chosen panel active and opaque;
 * FadeIn starts it opaque, clears it and then deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour
{
    /// <summary>
    /// Seconds for a full alpha change: each frame steps by deltaTime / 0.5, so at 60 fps about 30
    /// frames.
    /// </summary>
    private float fadeDuration = 0.5f;

    [SerializeField]
    private CanvasGroup defaultPanel;
    [SerializeField]
    private CanvasGroup titlePanel;
    [SerializeField]
    private CanvasGroup tryOtherPanel;

    public IEnumerator FadeOut(LoadingType type)
    {
        CanvasGroup fader = null;
        switch (type)
        {
            case LoadingType.Fade_Default: fader = this.defaultPanel; break;
            case LoadingType.Fade_Title: fader = this.titlePanel; break;
            case LoadingType.Fade_Try_Other: fader = this.tryOtherPanel; break;
        }

        // An unassigned panel or unmatched type ends the coroutine without any fade.
        if (fader == null)
        {
            yield break;
        }

        fader.gameObject.SetActive(true);

        // The title panel starts fully opaque, so the loop below exits at once and no fade is
        // visible.
        if (type == LoadingType.Fade_Title)
        {
            fader.alpha = 1.0f;
        }
        else
        {
            fader.alpha = 0.0f;
        }

        while (fader.alpha < 1.0f)
        {
            fader.alpha = Mathf.MoveTowards(fader.alpha, 1.0f, Time.deltaTime / fadeDuration);
            yield return null;
        }
    }

    public IEnumerator FadeIn(LoadingType type)
    {
        CanvasGroup fader = null;
        switch (type)
        {
            case LoadingType.Fade_Default: fader = this.defaultPanel; break;
            case LoadingType.Fade_Title: fader = this.titlePanel; break;
            case LoadingType.Fade_Try_Other: fader = this.tryOtherPanel; break;
        }

        if (fader == null)
        {
            yield break;
        }

        fader.gameObject.SetActive(true);

        fader.alpha = 1.0f;
        while (fader.alpha > 0.0f)
        {
            fader.alpha = Mathf.MoveTowards(fader.alpha, 0.0f, Time.deltaTime / fadeDuration);
            yield return null;
        }
        fader.gameObject.SetActive(false);
    }
}
