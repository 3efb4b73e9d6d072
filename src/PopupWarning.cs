/*
 * Shows a warning whose localization key is picked from a fixed table by the integer value of
 * WarningMessageType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PopupWarning : Popup
{
    [Header("PopupWarning")]
    [SerializeField]
    Text textWarning;

    /// <summary>
    /// The order must match WarningMessageType's values; a value past the fourth entry throws an
    /// index error.
    /// </summary>
    string[] warningMessage = new string[]{"Popup_Warning_Not_Enough_Jewel"
    ,"Popup_Warning_Cant_Select_Tile_Jewel", "Popup_Warning_Cant_Select_Tile_AD", "Popup_Warning_Cant_Select_Tile_Puzzle"};

    public void SetData(WarningMessageType warningType)
    {
        LocalizingStringManager.Instance.SetLangValue(textWarning, warningMessage[(int)warningType]);
    }
}
