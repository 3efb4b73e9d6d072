/*
 * On notch screens, Start moves this element's anchored position down by 80 without changing its
 * size.
 */
using UnityEngine;

public class NotchScreenPosition : MonoBehaviour
{
    void Start()
    {
        if (UIManager.Instance.IsNotchScreen())
        {
            this.SetNotchScreenPosition();
        }
    }

    private void SetNotchScreenPosition()
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.anchoredPosition = rect.anchoredPosition - new Vector2(0, 80.0f);
    }
}
