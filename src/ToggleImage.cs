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
    Image toggleText;

    /// <summary>
    /// The Image is cached here, so SetColor only works once Awake has run.
    /// </summary>
    void Awake()
    {
        toggleText = GetComponent<Image>();
    }

    public void SetColor(bool isOn)
    {
        if (isOn)
        {
            toggleText.color = onColor;
        }
        else
        {
            toggleText.color = offColor;
        }
    }
}
