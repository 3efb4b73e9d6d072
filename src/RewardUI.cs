/*
 * Shows one reward in a slot by its type. Jewels get the jewel sprite and an "x" count, and tile
 * pieces get the tile icon for that piece and a count. Tile custom items hide both icons and leave
 * the count text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardUI : MonoBehaviour
{
    [SerializeField]
    Text textRewardCount;
    [SerializeField]
    Image itemIcon;
    [SerializeField]
    TileIcon tileIcon;

    public void SetRewardUI(RewardInfo rewardInfo)
    {
        switch (rewardInfo.reward)
        {
            case RewardType.Jewel:
                tileIcon.gameObject.SetActive(false);
                itemIcon.gameObject.SetActive(true);
                itemIcon.sprite = UIManager.Instance.UISpriteLink.jewel;
                // The image is resized to the jewel sprite's own pixel size.
                itemIcon.SetNativeSize();
                textRewardCount.text = string.Format("x{0}", rewardInfo.amount);
                break;

            case RewardType.TilePiece:
                tileIcon.gameObject.SetActive(true);
                itemIcon.gameObject.SetActive(false);
                // extraID is used directly as the index of the tile in the game data's tile list.
                tileIcon.SetIcon(GameDataManager.Instance.tiles[rewardInfo.extraID]);
                textRewardCount.text = string.Format("x{0}", rewardInfo.amount);
                break;

            case RewardType.TileCustomItem:
                tileIcon.gameObject.SetActive(false);
                itemIcon.gameObject.SetActive(false);
                break;
        }
    }


}
