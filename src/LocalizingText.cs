/*
 * Fills the Text on the same object with the string for key once Start runs; Localizing is public,
 * so it can be called again to apply the text anew.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizingText : MonoBehaviour
{
    private Text localizingText;
    public string key;

    private void Awake()
    {
        // Cached in Awake so the Text is ready when Start calls Localizing.
        localizingText = GetComponent<Text>();
    }

    private void Start()
    {
        Localizing();
    }

    public void Localizing()
    {
        LocalizingStringManager.Instance.SetLangValue(localizingText, key);
    }
}
