/*
 * Copies UIManager's reference resolution into the CanvasScaler and, when dynamic scaling is on,
 * sets width or height matching now and on each UIManager orientation event, unsubscribing on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class DynamicCanvasScaler : MonoBehaviour
{
    private CanvasScaler scaler;

    [SerializeField]
    private bool isDynamicScale = true;

    private void Awake()
    {
        this.scaler = GetComponent<CanvasScaler>();
    }

    void Start()
    {
        this.scaler.referenceResolution = UIManager.Instance.referenceResolution;

        if (this.isDynamicScale)
        {
            UIManager.Instance.eventOrientation += this.SetResolution;
            SetResolution(UIManager.Instance.CurrentOrientationLandscapeOrPortrait);
        }
    }

    private void OnDestroy()
    {
        if (this.isDynamicScale)
        {
            UIManager.Instance.eventOrientation -= this.SetResolution;
        }
    }

    /// <summary>
    /// The orientation argument is unused; screen aspect against reference aspect decides.
    /// Reference 1080x1920 gives 0.5625; a 1080x2340 screen (about 0.46) is not wider, so it
    /// matches width (0), while a wider screen matches height (1).
    /// </summary>
    void SetResolution(ScreenOrientation orientation)
    {
        float mWidth = this.scaler.referenceResolution.x;
        float mHeight = this.scaler.referenceResolution.y;

        float screenRatio = mWidth / mHeight;

        if ((float)Screen.width / Screen.height > screenRatio)
        {
            this.scaler.matchWidthOrHeight = 1;
        }
        else
        {
            this.scaler.matchWidthOrHeight = 0;
        }
    }
}
