/*
 * Sets the Text on the same object once, at start, from three strings set in the inspector and
 * picked by device language. Japanese and Korean each get their own string, and every other
 * language gets English.
 */
using UnityEngine;
using UnityEngine.UI;
public class TitleText : MonoBehaviour
{
    [SerializeField]
    string textKO;
    [SerializeField]
    string textEN;
    [SerializeField]
    string textJP;

    void Start()
    {
        Text text = GetComponent<Text>();
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                text.text = textJP;
                break;

            case SystemLanguage.Korean:
                text.text = textKO;
                break;
            default:
                text.text = textEN;
                break;
        }
    }
}
