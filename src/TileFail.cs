/*
 * Blink effect for a failed tile. On Start it runs a coroutine that, four times, waits 0.2 seconds
 * and shows the image's starting colour, then waits 0.2 seconds and hides it, ending hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TileFail : MonoBehaviour
{
    [SerializeField]
    private Image tileImage;
    private Color originColor;

    private void Start()
    {
        StartCoroutine(FailAnimation());
        // Reading originColor after StartCoroutine works because the coroutine first waits 0.2
        // seconds before using it.
        originColor = tileImage.color;
    }

    private IEnumerator FailAnimation()
    {
        Color disableColor = new Color(1f, 1f, 1f, 0f);

        int twincleCount = 0;
        while (twincleCount < 4)
        {
            yield return new WaitForSeconds(0.2f);
            tileImage.color = originColor;
            yield return new WaitForSeconds(0.2f);
            tileImage.color = disableColor;
            twincleCount++;
        }
    }
}
