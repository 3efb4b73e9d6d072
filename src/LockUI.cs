/*
 * Lock badge on a shop item. It is hidden when the item is free or already paid for, and otherwise
 * shows the price or progress with the icon and background for the unlock type.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockUI : MonoBehaviour
{
    [SerializeField] Text textPrice;
    [SerializeField] Image imageLockType;
    [SerializeField] Image imageBackground;
    [SerializeField] Sprite[] spriteBackground;
    public void SetLockUI(UnlockType unlock, int value, int price)
    {
        // value at or above price counts as unlocked; 5 of 5 puzzles hides the badge.
        if(unlock == UnlockType.Free || value >= price)
        {
            this.gameObject.SetActive(false);
            return;
        }

        switch(unlock)
        {
            case UnlockType.Jewel:
                textPrice.text = price.ToString();
                break;

            case UnlockType.Puzzle:
                // Puzzle and AD show progress such as 2 / 5, and Jewel shows only the price; any
                // other type keeps the text already there.
                textPrice.text = string.Format("{0} / {1}", value, price);
                break;

            case UnlockType.AD:
                textPrice.text = string.Format("{0} / {1}", value, price);
                break;
        }
        // The icon and background arrays are both indexed by the UnlockType value.
        imageLockType.sprite = UIManager.Instance.UISpriteLink.unlockImage[(int)unlock];
        imageLockType.SetNativeSize();
        imageBackground.sprite = spriteBackground[(int)unlock];
        
    }
}
