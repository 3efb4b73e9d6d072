/*
 * The lobby's tile button: it shows the selected tile, a notice mark while a newly unlocked tile
 * waits to be seen, and opens the tile picker.
 */
using UnityEngine;

public class LobbyManager : MonoSingleton<LobbyManager>
{
    public static bool showTileSelectNotice = false;

    [SerializeField]
    private TileIcon selectedTileIcon;
    [SerializeField]
    private GameObject selectButtonNotice;

    public void SetSelectedTileIcon()
    {
        this.selectedTileIcon.SetIcon(PlayerDataManager.Instance.GetSelectedTile());
    }

    public void SetSelectButtonNotice()
    {
        this.selectButtonNotice.SetActive(showTileSelectNotice);
    }

    public void OpenTileSelect()
    {
        showTileSelectNotice = false;
        SetSelectButtonNotice();
        PopupManager.Instance.Open(PopupType.PopupTileSelect);
    }
}
