/*
 * Shows one tile skin in a selection list and lets the player select or unlock it. SetData applies
 * the fixed tile visuals once, while Refresh redoes only the lock and selection state, which
 * change as the player acts. Selecting writes the choice to PlayerDataManager and asks the parent
 * scroll to refresh all items, so the highlight also leaves the previously selected tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileSelectButton : DynamicScrollItem<TileData>
{
    private TileData tileData;

    [SerializeField] private Image imageTile;
    [SerializeField] private Image imageTag;
    [SerializeField] private Image imageLock;
    [SerializeField] private Image imageSelect;

    [SerializeField] private LockUI lockUI;

    public override void SetData(TileData tileData, int index, DynamicScroll<TileData> parentScroll)
    {
        base.SetData(tileData, index, parentScroll);
        this.tileData = tileData;

        imageTile.sprite = tileData.spriteNormal;

        if (tileData.tag == TagType.None)
        {
            imageTag.enabled = false;
        }
        else
        {
            imageTag.enabled = true;

            // The tag sprite array is indexed by the tag enum value.
            imageTag.sprite = UIManager.Instance.UISpriteLink.tagImage[(int)tileData.tag];
        }

        SetLock();
        SetSelect();
    }

    /// <summary>
    /// The sprite and tag come from static data, so only player-dependent state is redone.
    /// </summary>
    public override void Refresh()
    {
        SetLock();
        SetSelect();
    }

    public void SelectTile()
    {
        SoundManager.Instance.PlaySFX("mcpt_common_click");

        // Tapping the tile that is already selected plays the click and stops.
        if (PlayerDataManager.Instance.GetSelectedTileID() == tileData.id)
        {
            return;
        }

        if (PlayerDataManager.Instance.IsUnLockedTile(tileData))
        {
            // Read before SelectTile changes it, so the event carries both the old and new tile
            // id.
            int prevTileID = PlayerDataManager.Instance.GetSelectedTileID();
            PlayerDataManager.Instance.SelectTile(tileData.id);
            AppEventManager.Instance.SendTileChangedAppEvent(prevTileID, tileData.id);

            // The tile name updates only when the current popup is the tile selection popup.
            var currentPopup = PopupManager.Instance.GetCurrentPopup() as PopupTileSelect;

            if (currentPopup)
            {
                currentPopup.ShowTileName(tileData);
            }

            parentScroll.RefreshAllItem();
        }
        else
        {
            var warningPopup = PopupManager.Instance.Open(PopupType.PopupWarning) as PopupWarning;

            if (warningPopup)
            {
                // Unlock types other than these three open the warning popup without setting a
                // message.
                switch (tileData.unlock)
                {
                    case UnlockType.Jewel: warningPopup.SetData(WarningMessageType.Cant_Select_Tile_Jewel); break;
                    case UnlockType.AD: warningPopup.SetData(WarningMessageType.Cant_Select_Tile_AD); break;
                    case UnlockType.Puzzle: warningPopup.SetData(WarningMessageType.Cant_Select_Tile_Puzzle); break;
                }                
            }
        }
    }

    public void SetSelect()
    {
        if (PlayerDataManager.Instance.GetSelectedTileID() == tileData.id)
        {
            imageSelect.enabled = true;
        }
        else
        {
            imageSelect.enabled = false;
        }
    }

    public void SetLock()
    {                
        if (PlayerDataManager.Instance.IsUnLockedTile(tileData))
        {
            imageTile.color = Color.white;
            imageLock.gameObject.SetActive(false);
            lockUI.gameObject.SetActive(false);
        }
        else
        {
            // Locked tiles are tinted gray and show collected progress against the price.
            imageTile.color = Color.gray;
            imageLock.gameObject.SetActive(true);
            lockUI.gameObject.SetActive(true);
            lockUI.SetLockUI(tileData.unlock, PlayerDataManager.Instance.GetTileCollect(tileData.id), tileData.price);
        }
    }

    public void UnlockTile()
    {
        if (PlayerDataManager.Instance.IsUnLockedTile(tileData)) return;

        switch (tileData.unlock)
        {
            case UnlockType.Jewel:
                // Jewel tiles go through a purchase popup instead of spending here.
                var popup = PopupManager.Instance.Open(PopupType.PopupTileBuy) as PopupTileBuy;
                popup.SetData(tileData);
                break;
            case UnlockType.AD:
                // Each ad grants one tile piece, then SetLock redraws the progress or the unlocked
                // state.
                AdMobManager.Instance.ShowRewardAd(new RewardInfo(RewardType.TilePiece, 1, tileData.id), SetLock);
                break;
            // Puzzle tiles cannot be unlocked from here.
            case UnlockType.Puzzle: break;
        }
    }
}
