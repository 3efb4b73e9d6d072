/*
 * Shows how far a rank moved: a change of zero hides both the number and the arrow. Any other
 * change shows its size with an up or down arrow, so -3 shows "3" with the down sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankChangeUI : MonoBehaviour
{
    [SerializeField]
    Text textRankChange;
    [SerializeField]
    Image imageRankChange;

    public void SetRankChange(int deltaChange)
    {
        if(deltaChange == 0)
        {
            textRankChange.gameObject.SetActive(false);
            imageRankChange.gameObject.SetActive(false);
            return;
        }

        textRankChange.gameObject.SetActive(true);
        imageRankChange.gameObject.SetActive(true);

        textRankChange.text = Mathf.Abs(deltaChange).ToString();

        if(deltaChange > 0)
        {
            imageRankChange.sprite = UIManager.Instance.UISpriteLink.rankUp;
        }
        else
        {
            imageRankChange.sprite = UIManager.Instance.UISpriteLink.rankDown;
        }
    }
}
