/*
 * Recolours the Image on the same object to an on or off colour, both set in the inspector, each
 * time SetColor receives the toggle state.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleImage : MonoBehaviour
{
    [SerializeField]
    Color onColor;
    [SerializeField]
    Color offColor;
    Image toggleImage;

    /// <summary>
    /// The Image is cached here, so SetColor only works once Awake has run.
    /// </summary>
    void Awake()
    {
        toggleImage = GetComponent<Image>();
    }

    public void SetColor(bool isOn)
    {
        if (isOn)
        {
            toggleImage.color = onColor;
        }
        else
        {
            toggleImage.color = offColor;
        }
    }
}
