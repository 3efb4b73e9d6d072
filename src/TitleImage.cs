/*
 * Picks the title artwork by device language: Korean systems get the Korean sprite, and every
 * other language gets the English one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleImage : MonoBehaviour
{
    [SerializeField]
    Sprite spriteKO;

    [SerializeField]
    Sprite spriteEN;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an Image on the same GameObject; the sprite is chosen once in Start and is not
        // updated if the language changes later.
        Image image = GetComponent<Image>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean :
            {
                image.sprite = spriteKO;
                break;
            }
            default:
            {
                image.sprite = spriteEN;
                break;
            }
        }
    }
}
