/*
 * Confirm popup that shows a localized question and runs a stored action when the player confirms.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCommon : Popup 
{
    /// <summary>
    /// Indexed by the QuestionMessageType value; there is one entry, so only value 0 has a key.
    /// </summary>
    string[] questionMessage = new string[]
    {
        "Popup_Common_Quit_Game"
    };

    [Header ("PopupCommon")]
    [SerializeField] Text textQuestion;
    System.Action callback;

    public void SetData (QuestionMessageType questionType, System.Action callback)
    {
        LocalizingStringManager.Instance.SetLangValue(textQuestion, questionMessage[(int)questionType]);
        this.callback = callback;
    }

    public void UseCallback ()
    {
        // Closes the popup before invoking; a null callback only closes it.
        OnPopupClose();
        if (callback != null) 
            callback.Invoke();
    }
}
