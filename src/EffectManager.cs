/*
 * Reward effects: Spread_Move scatters the reward's icons around the start and flies them to the
 * end, both given as viewport positions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EffectManager : MonoSingleton<EffectManager>
{
    /// <summary>
    /// Canvas units per second. The scatter leg moves at a quarter of this (500), the flight to the
    /// end at the full speed.
    /// </summary>
    private float speed = 2000f;
    /// <summary>
    /// Each icon's scatter point lies up to 150 units from the start on each axis, inside a 300 by
    /// 300 square.
    /// </summary>
    private float spread = 150f;

    public void PlayEffect(RewardType reward, EffectType effect, int count, Vector2 startViewportPos, Vector2 endViewportPos)
    {
        Vector2 size = UIManager.Instance.referenceResolution;
        // Viewport coordinates become positions from the canvas centre. x 0.75 on a 1080-wide
        // reference gives (0.75 - 0.5) * 1080 = 270.
        Vector2 start = new Vector2((startViewportPos.x - 0.5f) * size.x, (startViewportPos.y - 0.5f) * size.y);
        Vector2 end = new Vector2((endViewportPos.x - 0.5f) * size.x, (endViewportPos.y - 0.5f) * size.y);
        for (int i = 0; i < count; i++)
        {
            Image icon = new GameObject(reward.ToString()).AddComponent<Image>();
            // Passing false keeps the icon's local values instead of preserving its world position
            // under the new parent.
            icon.transform.SetParent(this.transform, false);
            icon.sprite = UIManager.Instance.UISpriteLink.jewel;
            Vector2 spreadPos = start + new Vector2(Random.Range(-spread, spread), Random.Range(-spread, spread));
            StartCoroutine(SpreadMove(icon.transform, start, spreadPos, end));
        }
    }

    private IEnumerator SpreadMove(RectTransform icon, Vector2 start, Vector2 spreadPos, Vector2 end)
    {
        icon.anchoredPosition = start;
        // MoveTowards lands exactly on the target once a step covers the remaining distance, so
        // these exact comparisons end. While Time.deltaTime is 0 the icon waits in place.
        while (icon.anchoredPosition != spreadPos)
        {
            icon.anchoredPosition = Vector2.MoveTowards(icon.anchoredPosition, spreadPos, speed * 0.25f * Time.deltaTime);
            yield return null;
        }
        while (icon.anchoredPosition != end)
        {
            icon.anchoredPosition = Vector2.MoveTowards(icon.anchoredPosition, end, speed * Time.deltaTime);
            yield return null;
        }
        Destroy(icon.gameObject);
    }
}
