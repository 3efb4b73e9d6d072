/*
 * Turns a song's JSON into a Song and later places its tiles on the lanes. ParseSong reads the
 * header into two game modes, then walks the last track's notes in order. Notes named with a
 * trailing -1 become tier-upgrade rows; tile markers become chords that absorb the plain notes
 * right after them. Times and durations are scaled by four and rounded into rows. GetTilePosList
 * then picks a column for each chord, keeping a free-column list that it updates as earlier tiles
 * end and new ones are placed.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SongParser
{
	//song.json을 변환시켜주는 클래스
	//Note_key 와 note time으로 되어있는것을,
	//타일을 만들기 사용하기 편하게 Note_key 와 화면에서의 row 로 변환시킴
	//이외에 발생할 수 있는 문제점을 해결 하는 것 까지 모두 합니다.

	//============================================================================
	//Structs
	//============================================================================
	private struct TilePosData
	{
		/// <summary>
		/// Record of one placed tile, kept only so its columns can be freed once it has ended.
		/// </summary>
		public TileGenerateType tileGenerateType;
		public int row;
		public int col;
		public int length;
	}
	//============================================================================
	//Methods
	//============================================================================
	public static Song ParseSong(string songJson)
	{
		Song song = new Song();
		JsonData songRawData = JsonMapper.ToObject(songJson);

		SetSongData(song, songRawData["header"]);
		// The notes come from the last track; an empty tracks array leaves the song with no chords
		// or upgrade rows.
		int trackCount = songRawData["tracks"].Count;
		if (songRawData["tracks"].Count > 0)
		{
			//와 그냥 보통 보면됨 여러개 track 있는 이유는 신경 안써도됨
			SetTrackData(song, songRawData["tracks"][trackCount - 1]["notes"]);
		}
		return song;
	}

	private static TileGenerateType GetTileType(string key, float duration)
	{
		// Counts whole quarter units by truncation, e.g. a duration of 0.25 gives 1 (Normal) and
		// 0.5 gives 2 (Long); a duration of 0 also gives the short type.
		int length = (int)(duration / 0.25f);

		switch (key)
		{
			case "E0":
			case "C0":
				if (length <= 1)
					return TileGenerateType.Normal;
				else
					return TileGenerateType.Long;
			case "D0":
				if (length <= 1)
					return TileGenerateType.Normal_Double;
				else
					return TileGenerateType.Long_Double;
			case "F0":
				if (length <= 1)
					return TileGenerateType.Normal_Big;
				else
					return TileGenerateType.Long_Big;
			// Any other key, including plain notes and -1 markers, gives None, which the caller
			// does not turn into a chord.
			default: return TileGenerateType.None;
		}
	}

	private static bool IsNoteKey(string key)
	{
		// Keys ending in -1 (tier markers) or 0 (tile markers) are not playable notes, so a
		// chord's note run stops at the next marker.
		if (key.EndsWith("-1") || key.EndsWith("0"))
			return false;
		else
			return true;
	}

	private static void SetTrackData(Song song, JsonData trackData)
	{
		int i = 0;
		// i only moves forward: by one for markers and unknown keys, or past a chord's whole note
		// run.
		while (i < trackData.Count)
		{
			string noteKey = trackData[i]["name"].ToString();
			float dur = float.Parse(trackData[i]["duration"].ToString());
			float time = float.Parse(trackData[i]["time"].ToString());
			// Row length rounds duration times four, e.g. 0.5 becomes 2 rows.
			int length = (int)Mathf.Round(dur * 4f);
			//float -> int 로 변환할때 Mathf.Floor를 사용하지 않고 사용하는 이유는,
			//인게임 Tile의 떨어질 때 float차이로 인해 Tile의 start time으로 예상되는 position 보다 조금더 내려가게되는데, 
			//그 거리가 blockHeight가 되버림. 여서에서 100.00001f와 99.999999f등이 차이가 김.
			//이로 인해 TierUpgrade되어야 할 row가 upgrade 되지 않아 row에서 시작한 타일이 길이가 2개로 보이는 no root 라는 곡에서 문제가 생김.

			int startRow = (int)Mathf.Round(time * 4f) + 3;

			TileGenerateType genType = GetTileType(noteKey, dur);

			// Tier markers record only their row and never start a chord.
			if (noteKey.EndsWith("-1"))
			{
				i++;
				song.tierUpgradeRowList.Add(startRow);
			}
			else if (genType != TileGenerateType.None)
			{
				int j = i + 1;

				Chord chord = new Chord();
				chord.startTime = time;
				chord.startRow = startRow;
				chord.length = length;
				chord.tileGenerateType = genType;

				// Collects the plain notes that follow the tile marker until the next marker or
				// the end of the track. A marker with no notes after it still becomes a chord with
				// an empty note list.
				while (j < trackData.Count && IsNoteKey(trackData[j]["name"].ToString()))
				{
					Note note = new Note();
					note.key = trackData[j]["name"].ToString();
					// The delay is relative to the chord's start, e.g. a note at 1.25 under a
					// chord at 1.0 gets 0.25.
					note.delay = float.Parse(trackData[j]["time"].ToString()) - time;
					chord.noteList.Add(note);

					j++;
				}
				song.chordList.Add(chord);
				// Jumps past the consumed notes so they are not read again as possible chord
				// starts.
				i = j;
			}
			else
			{
				// Plain notes with no tile marker in front of them, and keys ending in 0 other
				// than the four tile keys, are dropped.
				i++;
			}
		}
	}

	private static void SetSongData(Song song, JsonData headerData)
	{
		song.name = headerData["name"].ToString();

		string ppmSlowStr = headerData["slow"].ToString();
		string ppmFastStr = headerData["fast"].ToString();
		// Each header value must be two comma-separated integers; a missing part or non-numeric
		// text makes the parsing below throw.
		string[] slowSplit = ppmSlowStr.Split(','); //분 또 초에 따른 비트수 (4분음표기준)
		string[] fastSplit = ppmFastStr.Split(',');
		int slowPpm = int.Parse(slowSplit[0]);
		int slowP = int.Parse(slowSplit[1]);
		int fastPpm = int.Parse(fastSplit[0]);
		int fastP = int.Parse(fastSplit[1]);

		// Star takes the slow pair and Crown the fast pair, e.g. a slow value of "120,2" gives
		// slowPpm 120 and slowP 2.
		song.modeList.Add(ModeType.Star, new GameMode(ModeType.Star, slowPpm, slowP, 4, 1));
		song.modeList.Add(ModeType.Crown, new GameMode(ModeType.Crown, fastPpm, fastP, 4, 2));
	}

	public static int[] GetTilePosList(List<Chord> chords, int totalLine)
	{
		//전제 조건 : Bonus나 AD_Tile 이 떠 있으면 안된다.
		//return : 타일 위치들
		int[] tilePosArray = new int[chords.Count];
		// Placed tiles whose columns are still held.
		List<TilePosData> tilePosDataList = new List<TilePosData>();
		// Columns currently free; it starts as 0 through totalLine - 1.
		List<int> emptyPosList = new List<int>();


		for (int i = 0; i < totalLine; i++)
		{
			emptyPosList.Add(i);
		}
		for (int i = 0; i < tilePosArray.Length; i++)
		{
			// The column is chosen from the free list as it stood after the previous chord was
			// added. So, while a fitting free column exists, it does not reuse a column of the
			// previous chord.
			int pos = GetPutTilePos(chords[i].tileGenerateType, emptyPosList, totalLine, chords, i);
			tilePosArray[i] = pos;

			TilePosData posData;
			posData.tileGenerateType = chords[i].tileGenerateType;
			posData.row = chords[i].startRow;
			posData.col = pos;
			posData.length = chords[i].length;

			// Freeing happens only after the choice: tiles that end at or before this chord's row
			// give their columns back for the next chord. With 4 lanes and one-row Normal chords
			// at rows 3, 4 and 5: row 3 takes column 2; row 4 picks from {0,1,3}; column 2 is then
			// freed because 3 + 1 < 5, so row 5 may use column 2 but not row 4's column.
			RemoveTileDataList(tilePosDataList, emptyPosList, chords[i].startRow + 1);
			AddTileDataList(emptyPosList, tilePosDataList, posData);
		}
		return tilePosArray;
	}

	private static void RemoveTileDataList(List<TilePosData> tilePosDataList, List<int> emptyPosList, int nowrow)
	{
		for (int i = 0; i < tilePosDataList.Count; i++)
		{
			// A tile has ended when row + length < nowrow, e.g. row 3 with length 2 is freed once
			// nowrow reaches 6.
			if (tilePosDataList[i].row + tilePosDataList[i].length < nowrow)
			{
				// Double tiles hold col and col + 2, big tiles col and col + 1, so both cells go
				// back to the free list; a fallback column that two tiles held is listed there only once.
				switch (tilePosDataList[i].tileGenerateType)
				{
					case TileGenerateType.Normal:
					case TileGenerateType.Long:
						if (!emptyPosList.Contains(tilePosDataList[i].col)) emptyPosList.Add(tilePosDataList[i].col);
						break;
					case TileGenerateType.Normal_Double:
					case TileGenerateType.Long_Double:
						if (!emptyPosList.Contains(tilePosDataList[i].col)) emptyPosList.Add(tilePosDataList[i].col);
						if (!emptyPosList.Contains(tilePosDataList[i].col + 2)) emptyPosList.Add(tilePosDataList[i].col + 2);
						break;
					case TileGenerateType.Normal_Big:
					case TileGenerateType.Long_Big:
						if (!emptyPosList.Contains(tilePosDataList[i].col)) emptyPosList.Add(tilePosDataList[i].col);
						if (!emptyPosList.Contains(tilePosDataList[i].col + 1)) emptyPosList.Add(tilePosDataList[i].col + 1);
						break;
				}
				tilePosDataList.RemoveAt(i);
				// Steps back so the entry shifted into index i is still checked.
				i--;
			}
		}
	}
	private static void AddTileDataList(List<int> emptyPosList, List<TilePosData> tilePosDataList, TilePosData addTileData)
	{
		switch (addTileData.tileGenerateType)
		{
			case TileGenerateType.Normal:
			case TileGenerateType.Long:
				// List.Remove takes out one matching entry and does nothing if the column is not
				// in the list.
				emptyPosList.Remove(addTileData.col);
				break;
			case TileGenerateType.Normal_Double:
			case TileGenerateType.Long_Double:
				emptyPosList.Remove(addTileData.col);
				emptyPosList.Remove(addTileData.col + 2);
				break;
			case TileGenerateType.Normal_Big:
			case TileGenerateType.Long_Big:
				emptyPosList.Remove(addTileData.col);
				emptyPosList.Remove(addTileData.col + 1);
				break;
		}
		tilePosDataList.Add(addTileData);
	}

	private static int GetPutTilePos(TileGenerateType generateType, List<int> emptyPosList, int totalLine, List<Chord> cordList, int curIndex)
	{
		if (generateType == TileGenerateType.Normal || generateType == TileGenerateType.Long)
		{
			// Needs at least one free column; with an empty list the index is out of range.
			return emptyPosList[UnityEngine.Random.Range(0, emptyPosList.Count)];
		}
		else if (generateType == TileGenerateType.Normal_Double || generateType == TileGenerateType.Long_Double)
		{
			// A double start c qualifies only if c + 2 is free too; the checks read emptyPosList,
			// not the shrinking copy.
			List<int> candidatePosList = new List<int>(emptyPosList);

			for (int i = 0; i < candidatePosList.Count; i++)
			{
				if (!emptyPosList.Contains(candidatePosList[i] + 2))
				{
					candidatePosList.RemoveAt(i);
					// Steps back after RemoveAt so the shifted entry is still checked.
					i--;
				}
			}
			if (candidatePosList.Count == 0)
			{
				// With no free pair, any start from 0 to totalLine - 3 is returned even if
				// occupied, e.g. 0 or 1 with four lanes.
				return UnityEngine.Random.Range(0, totalLine - 2);
			}
			else
			{
				return candidatePosList[UnityEngine.Random.Range(0, candidatePosList.Count)];
			}
		}
		else if (generateType == TileGenerateType.Normal_Big || generateType == TileGenerateType.Long_Big)
		{
			// A big start c qualifies only if c + 1 is free too.
			List<int> candidatePosList = new List<int>(emptyPosList);

			for (int i = 0; i < candidatePosList.Count; i++)
			{
				if (!emptyPosList.Contains(candidatePosList[i] + 1))
				{
					candidatePosList.RemoveAt(i);
					i--;
				}
			}
			//1-2번 칸과 3-4번칸이 동시에 큰 타일로 나올 수 없다는 조건 추가
			if (totalLine == 4 && curIndex < cordList.Count - 1)
			{
				if (cordList[curIndex + 1].tileGenerateType == TileGenerateType.Normal_Big || cordList[curIndex + 1].tileGenerateType == TileGenerateType.Long_Big)
				{
					// When the next chord is also big, start column 1 is dropped, so on four lanes
					// this tile can only start at 0 or 2.
					candidatePosList.Remove(1);
				}
			}
			if (candidatePosList.Count == 0)
			{
				if (totalLine == 4)
				{
					// The fallback ignores occupancy: it gives 0 or 2 on four lanes, otherwise any
					// start from 0 to totalLine - 2.
					return UnityEngine.Random.Range(0, totalLine / 2) * 2; //big인 경우 0또는 2
				}
				return UnityEngine.Random.Range(0, totalLine - 1);
			}
			else
			{
				return candidatePosList[UnityEngine.Random.Range(0, candidatePosList.Count)];
			}
		}
		// Returned for any other type, such as None; chords built by SetTrackData never have None.
		return -1;
	}
}
