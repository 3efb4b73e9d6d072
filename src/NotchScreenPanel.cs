/*
 * On notch screens, Awake shrinks this panel by moving its top edge down 80, or with
 * resizeByReduction off lowers its bottom edge by 80.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotchScreenPanel : MonoBehaviour
{
    [SerializeField]
    private bool resizeByReduction = true;

    void Awake()
    {
        if (UIManager.Instance.IsNotchScreen())
        {
            this.SetNotchScreenPanel();
        }
    }

    private void SetNotchScreenPanel()
    {
        RectTransform rect = this.GetComponent<RectTransform>();

        if (this.resizeByReduction)
        {
            rect.offsetMax = rect.offsetMax - new Vector2(0, 80.0f);
        }
        else
        {
            // Here the panel grows downward instead.
            rect.offsetMin = rect.offsetMin - new Vector2(0, 80.0f);
        }
    }
}
