/*
 * Recolours the Text on the same object to an on or off colour, both set in the inspector, each
 * time SetColor receives the toggle state.
 */
using UnityEngine;
using UnityEngine.UI;


public class ToggleText : MonoBehaviour
{
    [SerializeField]
    Color onColor;
    [SerializeField]
    Color offColor;
    Text toggleText;

    /// <summary>
    /// The Text is cached here, so SetColor only works once Awake has run.
    /// </summary>
    void Awake()
    {
        toggleText = GetComponent<Text>();
    }

    public void SetColor(bool isOn)
    {
        if(isOn)
        {
            toggleText.color = onColor;
        }
        else
        {
            toggleText.color = offColor;
        }
    }
}
