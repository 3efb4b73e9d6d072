/*
 * The lane separators of the game board: one line between each two lanes, evenly spread over the
 * reference width.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLine : MonoSingleton<GameLine>
{
    public void SetLine(int lineCount)
    {
        while (this.transform.childCount < lineCount - 1)
        {
            new GameObject("Line").AddComponent<Image>().transform.SetParent(this.transform, false);
        }

        float width = UIManager.Instance.referenceResolution.x;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            RectTransform line = this.transform.GetChild(i) as RectTransform;
            line.gameObject.SetActive(i < lineCount - 1);
            line.anchoredPosition = new Vector2(width * (i + 1) / lineCount - width / 2, 0);
        }
    }
}
