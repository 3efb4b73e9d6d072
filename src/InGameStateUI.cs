/*
 * Shows the running score with a short pop tween and swaps it for a tier popup for three seconds.
 * Start must run before SetScore, because the reusable tween sequence is built there.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class InGameStateUI : MonoBehaviour
{
    Sequence textTweenSequence;

    [SerializeField] TierUI tierUI;
    [SerializeField] Text textScore;
    IEnumerator currentCoroutine;
    private void Start()
    {
        textTweenSequence = DOTween.Sequence();
        textTweenSequence.Append(textScore.transform.DOScale(1.2f, 0.1f));
        textTweenSequence.Append(textScore.transform.DOScale(1.0f, 0.1f));
        // The sequence is kept after it finishes so SetScore can Restart it for every new score:
        // it scales to 1.2 over 0.1 s, then back to 1.0 over 0.1 s.
        textTweenSequence.SetAutoKill(false);
    }

    private void OnDestroy()
    {
        // Kept after it finishes, so it is killed with the score it scales.
        textTweenSequence.Kill();
    }

    public void ShowTier(int tier)
    {
        // Stopping the previous popup restarts the three seconds, so an older coroutine cannot
        // bring the score back early.
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);
        currentCoroutine = ShowTierCoroutine(tier);
        StartCoroutine(currentCoroutine);
    }

    public void ResetScore()
    {
        textScore.text = "0";
    }

    public void SetScore(int score)
    {
        textScore.text = score.ToString();
        textTweenSequence.Restart();
    }

    IEnumerator ShowTierCoroutine(int tier)
    {
        // The score is hidden while the tier shows and comes back after 3 s.
        textScore.gameObject.SetActive(false);
        tierUI.gameObject.SetActive(true);
        tierUI.ShowTier(tier, false);
        yield return new WaitForSeconds(3f);
        textScore.gameObject.SetActive(true);
        tierUI.gameObject.SetActive(false);
    }
}
