/*
 * Model for a parsed song. A Song holds its game modes, the rows where the tier upgrades, and an
 * ordered chord list. Each chord starts at a row, spans some rows and carries notes that play at
 * delays after it. SongData wraps a Song together with its table metadata.
 */
using System.Collections.Generic;

public class Note
{
	public string key;
	/// <summary>
	/// Seconds after the owning chord's start time, as SongParser fills it.
	/// </summary>
	public float delay;
}
public class Chord
{
	public TileGenerateType tileGenerateType = TileGenerateType.None;
	public float startTime;
	/// <summary>
	/// Screen row, set by SongParser as the chord's time times four, rounded, plus three.
	/// </summary>
	public int startRow;
	public int length; //4분음표가 1줄임. 따라서 4면 4줄차지
	public List<Note> noteList = new List<Note>();
}
public class Song
{
	public string name;
	//<ModeType, GameMode>
	public Dictionary<ModeType, GameMode> modeList = new Dictionary<ModeType, GameMode>();
	public List<int> tierUpgradeRowList = new List<int>();
	public List<Chord> chordList = new List<Chord>();
}
public class SongData
{
	public Song song;
	public int id;
	public string infoKey;
	public Difficulty difficulty;
	public TagType tag;
	public UnlockType unlock;
	public int price;

	public SongData(Song song, int id, string infoKey, Difficulty difficulty, TagType tag, UnlockType unlock, int price)
	{
		this.song = song;

		this.id = id;
		this.infoKey = infoKey;
		this.difficulty = difficulty;
		this.tag = tag;
		this.unlock = unlock;
		this.price = price;
	}
}
