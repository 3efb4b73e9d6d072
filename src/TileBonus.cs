/*
 * Bonus gem tile. A tap while playing skips the current-tile check: it plays the bonus sound,
 * grants one jewel as a game reward, counts it in collectedJewel, hides the tile and briefly shows
 * the jewel counter. Missing it only marks it cleared, so the game goes on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TileBonus : Tile
{
    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        if (isClearTile || !GameManager.Instance.isPlaying)
            return;

		// Set first, so a second tap on the same tile returns early.
		isClearTile = true;

		SoundManager.Instance.PlaySFX("mcpt_ingame_bonus_time_tile_get");

		RewardInfo rewardInfo = new RewardInfo(RewardType.Jewel, 1, -1);
		PlayerDataManager.Instance.GetReward(rewardInfo, EarnedBy.GameReward);

		GameManager.Instance.collectedJewel++;
		

		tileImage.color = new Color(1f, 1f, 1f, 0f);
		UIManager.Instance.SetJewelCurrencyAwhile(1f, true);
	}

	/// <summary>
	/// A missed bonus tile costs nothing; it only stops counting as uncleared.
	/// </summary>
	public override void MissTile()
	{
		isClearTile = true;
	}

	public override bool IsIgnorableTile()
	{
		return true;
	}

	public override bool IsSameRowTouchGameOver()
	{
		return false;
	}
}
