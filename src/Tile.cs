/*
 * Base falling tile driven by pointer presses. A tap counts only while playing and on the tile the
 * board reports as current. It plays the tile's notes, dims the tile, scores one point, and
 * upgrades the tier once no uncleared tile is left in its row. MissTile ends the game at the
 * tile's row and makes the tile blink. SetData runs Init before storing the notes and grid
 * position, so a tile given new data starts uncleared and fully opaque. Subclasses change
 * behaviour through the virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Tile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]
	public List<Note> noteList;
	[HideInInspector]
	public TileType type = TileType.Normal;
	[HideInInspector]
	public bool isClearTile = false;
	[HideInInspector]
	public bool isUpgradeTile = false;
	[HideInInspector]
	public int col;
	[HideInInspector]
	public int row;
	[HideInInspector]
	public int length;

	[SerializeField]
	protected Image tileImage;
	//=========================================================
	//MonoBehaviour
	//=========================================================
	public virtual void Start()
	{
		//얘는 스폰할 시 쓰일 가능성 있는 함수룰.
		Init();
	}
	//=========================================================
	//Public Methods
	//=========================================================
	//Tile Init
	public virtual void Init()
	{
		// Init runs from Start and again from SetData, clearing the hit flag and any dimmed or
		// blinking colour.
		this.SetImage();
		isClearTile = false;
		tileImage.color = Color.white;
	}

	public virtual void SetData(List<Note> notes, int col, int row, int length)
	{
		this.Init();
		this.noteList = notes;
		this.row = row;
		this.col = col;
		this.length = length;

	}
	//=========================================================
	//Virtual Methods
	//=========================================================
	//= = = = = = = = = = =
	//SetImg
	//= = = = = = = = = = =
	public virtual void SetImage()
	{
	}

	//=========================================================
	//Override Methods
	//=========================================================
	public virtual void OnPointerDown(PointerEventData pointerEventData)
	{
		// Taps on cleared tiles, taps outside play, and taps on a tile IsCurrentTile rejects do
		// nothing.
		if (isClearTile || !GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
			return;

		// A tile without notes still clears and scores, just silently.
		if (noteList != null)
			SongPlayManager.Instance.PlayChord_InGame(noteList);
				
		// Alpha 0.3 shows the hit while leaving the tile faintly visible; isClearTile then makes
		// later taps and MissTile return early.
		tileImage.color = new Color(1f, 1f, 1f, 0.3f);
		isClearTile = true;

		GameManager.Instance.AddScore(1);

		// Only the tap that clears the last uncleared tile in the row, as
		// isNotClearedTileInSameRow reports, upgrades the tier.
		if(!GameBoardManager.Instance.isNotClearedTileInSameRow(this))
			GameManager.Instance.UpgradeTier(this.row);
	}

	public virtual void OnPointerUp(PointerEventData pointerEventData)
	{
	}

	public virtual void MissTile()
	{
		// Cleared tiles, and misses once isPlaying is false, do not end the game.
		if (isClearTile || !GameManager.Instance.isPlaying)
			return;

		// GameOver is called before the blink coroutine starts on this tile.
		GameManager.Instance.GameOver(this.row);
		StartCoroutine(GameOverTileAnimation());
	}

	public virtual int GetTileLength()
	{
		return this.length;
	}

	public virtual void SetTileSize(float tileWidth, float tileHeight, float tileLength)
	{
		// Height scales with the length in rows, e.g. a tile height of 200 and a length of 2 give
		// a tile 400 units tall.
		GetComponent<RectTransform>().sizeDelta = new Vector2(tileWidth, tileHeight * tileLength);
	}

	public virtual void SetTilePosition(float tileWidth, float tileHeight, int col, int row)
	{
		// Col and row are multiplied by the cell width and height, e.g. col 2 with width 180 sits
		// at x = 360.
		transform.localPosition = new Vector2(tileWidth * col, tileHeight * row);
	}
	/// <summary>
	/// Base tiles answer true; TileBonus answers false.
	/// </summary>
	public virtual bool IsSameRowTouchGameOver()
	{
		return true;
	}
	public virtual bool IsIgnorableTile()
	{
		return false;
	}
	public virtual IEnumerator GameOverTileAnimation()
	{
		Color disableColor = new Color(1f, 1f, 1f, 0f);

		// Four cycles of 0.2 s visible, then 0.2 s hidden and back to white, take 1.6 s and leave
		// the tile shown.
		int twincleCount = 0;
		while (twincleCount < 4)
		{
			yield return new WaitForSeconds(0.2f);
			tileImage.color = disableColor;
			yield return new WaitForSeconds(0.2f);
			tileImage.color = Color.white;
			twincleCount++;
		}
	}
}
