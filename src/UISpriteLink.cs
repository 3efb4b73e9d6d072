/*
 * A ScriptableObject asset, made from the editor's Create menu, that holds sprite references for
 * the interface, all filled in through the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UISpriteLink", menuName = "CreateUISpriteLink")]
public class UISpriteLink : ScriptableObject
{
    public Sprite jewel;
    public Sprite[] rankTop;
    public Sprite rankUp;
    public Sprite rankDown;
    public Sprite[] tierImageOff;
    public Sprite[] tierImageOn;
    public Sprite[] tagImage;
    public Sprite[] unlockImage;
}
