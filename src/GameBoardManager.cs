/*
 * Scrolls a pooled tile board downward and keeps createdTile as the ordered list of live tiles
 * that spawning, miss checks, touch checks and recycling all read. SetBoardData must run first: it
 * sizes tiles from the line count, warms the object pool, and places start tiles and the first
 * screenful of chords. After that, each MoveBoard call eases currentBPM toward goalBPM, shifts the
 * board, lets the front tile be missed or recycled, and spawns at most one further chord. Touches
 * are mapped to integer col/row cells measured against the board offset. Bonus rows, gift boxes
 * and restart tiles are added when outside code asks for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBoardManager : MonoSingleton<GameBoardManager>
{
    /// <summary>
    /// Height-to-width ratio of a tile; tileHeight is tileWidth times this value.
    /// </summary>
    private const float tileRatio = 1.76551f; //타일 : 너비*높이
    /// <summary>
    /// Row where a gift box is spawned beside that row's chord; -1 means no gift box for this run.
    /// </summary>
    private int presentBoxRow = -1;
    /// <summary>
    /// Rows of lookahead used for spawning; SetBoardData recomputes it as the visible rows plus
    /// one.
    /// </summary>
    private float maxTileRow = 6; //한번에 생성되는 타일의 최대 row 수 변수
    /// <summary>
    /// Live tiles in spawn order. Index 0 is the front tile that is checked for misses and
    /// recycling, and several scans below stop early once they reach a larger row.
    /// </summary>
    private List<Tile> createdTile = new List<Tile>(); //만들어진 타일들 보관
    private RectTransform board;
    private List<Chord> chordList;
    /// <summary>
    /// Column for each chord, parallel to chordList by index.
    /// </summary>
    private int[] putTilePosList;
    /// <summary>
    /// Number of bonus tiles for a tier not yet played; also the pool size warmed for bonus tiles.
    /// </summary>
    private int bonusTileCountMax = 18;
    /// <summary>
    /// Number of bonus tiles when the current tier was already played.
    /// </summary>
    private int bonusTileCountMin = 5;
    public float goalBPM;
    public float currentBPM;
    private int totalLine; //차선수
    private float tileWidth;
    private float tileHeight;
    /// <summary>
    /// Next chordList index to spawn; it equals chordList.Count once every chord has been placed.
    /// </summary>
    private int createChordIndex; //만들어진 chord 의 인덱스

    [SerializeField] private GameObject tileStartPrefab;
    [SerializeField] private GameObject tileReStartPrefab;
    [SerializeField] private GameObject tileFailPrefab;
    [SerializeField] private GameObject tileBonusPrefab;
    [SerializeField] private GameObject tilePresentBoxPrefab;
    [SerializeField] private GameObject tileNormalPrefab;
    [SerializeField] private GameObject tileLongPrefab;
    [SerializeField] private GameObject tileNormalBigPrefab;
    [SerializeField] private GameObject tileLongBigPrefab;
    [SerializeField] private Camera gameCamera;

    public override void Awake()
    {
        base.Awake();
        board = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The run ends only while playing, once every chord has been spawned and every tile recycled;
    /// the method then reports a bonus end or a song clear and skips scrolling.
    /// </summary>
    public void MoveBoard()
    {
        //해당 라인의 리스트 중 마지막까지 턴 상태
        if (GameManager.Instance.isPlaying && createdTile.Count == 0 && createChordIndex >= chordList.Count)
        {
            if (GameManager.Instance.isBonusTime)
            {
                GameManager.Instance.BonusEnd();
            }
            else
            {
                GameManager.Instance.SongClear();
            }
            return;
        }
        // Eases toward the goal tempo, more slowly for targets of 100 BPM or more. For example, at
        // 60 fps moving from 120 toward 150, the first step adds about 30 * 0.0083 ≈ 0.25 BPM.
        if (goalBPM >= 100)
        {
            currentBPM = Mathf.Lerp(currentBPM, goalBPM, Time.deltaTime * 0.5f);
        }
        else
        {
            currentBPM = Mathf.Lerp(currentBPM, goalBPM, Time.deltaTime * 0.666f);//BPM을 점차 변화 시킨다.
        }
        // The board moves first, so the miss/recycle test and the spawn threshold both use this
        // frame's position.
        board.anchoredPosition -= new Vector2(0, GetBoardSpeed());///DeltaTime을 BPM조절 해서 곱해준다.
        DeleteOutChord();
        CreateNewChord();
    }

    /// <summary>
    /// Gives four tile heights per second at 120 BPM, scaled linearly with tempo. For example,
    /// tileHeight 500, currentBPM 90 and deltaTime 0.02 give 0.02 * 500 * 4 * 0.75 = 30 units this
    /// frame.
    /// </summary>
    public float GetBoardSpeed()
    {
        return Time.deltaTime * tileHeight * 4 * (currentBPM / 120);
    }

    public void SetGoalBPM(float BPM)
    {
        goalBPM = BPM;
    }

    /// <summary>
    /// Only the front tile is examined, so at most one tile is missed or recycled per call.
    /// </summary>
    private void DeleteOutChord()//안에 있는 타일이 첫 타일인지 비교한다.
    {
        if (createdTile.Count == 0)
        {
            return;
        }
        //부과 보드 밖으로 나간 타일의 y()값 + 보드의 현재 anchor Y 좌표
        if (!createdTile[0].isClearTile && board.anchoredPosition.y + createdTile[0].transform.localPosition.y < -tileHeight)
        {
            // A tile that was not stepped on is a miss once its bottom drops more than one tile
            // height below the board's origin.
            createdTile[0].MissTile();//타일은 미스 처리
        }
        else if (createdTile[0].isClearTile && board.anchoredPosition.y + createdTile[0].transform.localPosition.y < -tileHeight * createdTile[0].GetTileLength())
        {
            //타일을 비활성화 보관객체에 보관시킨다.
            ObjectGenerator.Instance.UnActiveObject(createdTile[0].gameObject);
            // A cleared tile is recycled only after its whole length has passed. For example, a
            // 3-row long tile waits until its bottom is below -3 * tileHeight. The next tile then
            // becomes the front one.
            createdTile.RemoveAt(0);
        }
    }
    /// <summary>
    /// Spawns at most one chord per call, so chords enter one frame at a time as the board scrolls.
    /// </summary>
    private void CreateNewChord()
    {
        if(createChordIndex >= chordList.Count)
        {
            return;
        }
        //시작 row +1 : 화면 밖에서 생성시키고
        int currentChordCreateRow = chordList[createChordIndex].startRow + 1;
        // The chord's top row (startRow + 1) must lie within maxTileRow rows above the visible
        // bottom. For example, board y -1000, tileHeight 500 and maxTileRow 5 give a limit of
        // 3500, so a chord at startRow 5 (6 * 500 = 3000) is spawned.
        if (tileHeight * currentChordCreateRow < (-board.anchoredPosition.y + tileHeight * maxTileRow))
        {
            GenerateChord(chordList[createChordIndex],putTilePosList[createChordIndex]);
            createChordIndex++;
            //한번에 최대 maxTileRow 개까지 생성시키고 
        }
    }

    /// <summary>
    /// Rewinds spawning: columns and the gift box row are chosen again, and the board is placed one
    /// board height up. This method does not touch createdTile.
    /// </summary>
    public void ReStartBoard()
    {
        putTilePosList = SongParser.GetTilePosList(chordList, totalLine);

        SetPresentBoxRow();
        board.anchoredPosition = new Vector2(0, board.rect.height);
        createChordIndex = 0;
    }

    /// <summary>
    /// Picks the gift box row at random among Normal and Long chords whose startRow lies between
    /// the last two tier upgrade rows, inclusive.
    /// </summary>
    private void SetPresentBoxRow()
    {
        int totalTierCount = GameManager.currentSong.song.tierUpgradeRowList.Count;
        if (totalTierCount < 2)
        {
            presentBoxRow = -1;
            return;
        }

        //선물 상자 행 생성 가능 여부
        int createableTier = GameManager.Instance.currentTier < 3 ? 2 : 5;
        //선물상자가 생성 가능한 Tier인지
        if (!GameManager.Instance.GetCanPresentBoxCreate(createableTier))
        {
            presentBoxRow = -1;
            return;
        }

        // For example, tierUpgradeRowList [10, 40, 80] gives candidate rows from 40 to 80.
        int lastTier = GameManager.currentSong.song.tierUpgradeRowList[totalTierCount - 2];
        int clearTier = GameManager.currentSong.song.tierUpgradeRowList[totalTierCount - 1];
        List<int> canCreateRowList = new List<int>();

        for (int i = 0; i < chordList.Count; i++)
        {
            if(chordList[i].startRow < lastTier)
            {
                continue;
            }
            else if(chordList[i].startRow > clearTier)
            {
                // Stops at the first chord past clearTier, so chords listed after it are not
                // considered.
                break;
            }

            if (chordList[i].tileGenerateType == TileGenerateType.Normal ||
                chordList[i].tileGenerateType == TileGenerateType.Long)
            {
                canCreateRowList.Add(chordList[i].startRow);
            }
        }

        if(canCreateRowList.Count > 0)
        {
            presentBoxRow = canCreateRowList[Random.Range(0, canCreateRowList.Count)];
        }
        else
        {
            presentBoxRow = -1;
        }
    }
    /// <summary>
    /// Full reset for a new song and line count. It must run before MoveBoard, because it sets
    /// chordList, the tile sizes and maxTileRow.
    /// </summary>
    public void SetBoardData(Song song, int lineCount)
    {
        // The i--, i++ step leaves i at 0, so each pass recycles and removes the first tile until
        // the list is empty.
        for (int i = 0; i < createdTile.Count; i--, i++)
        {
            ObjectGenerator.Instance.UnActiveObject(createdTile[i].gameObject);
            createdTile.RemoveAt(i);
        }

        chordList = song.chordList;
        
        //reset
        createChordIndex = 0;

        totalLine = lineCount;
        // For example, a reference width of 1080 on 4 lines gives tileWidth 270 and tileHeight
        // about 476.7, and a 1920-high board then gives maxTileRow about 5.03.
        tileWidth = UIManager.Instance.referenceResolution.x / totalLine;
        tileHeight = tileWidth * tileRatio;
        maxTileRow = (board.rect.height / tileHeight) + 1;
        board.anchoredPosition = Vector2.zero;
        GameLine.Instance.SetLine(lineCount);
        // Warms the pool with one screenful plus a spare (6 when maxTileRow is 5.03). Normal tiles
        // get twice as many because a Normal_Double chord spawns two of them.
        int inAdvaceCount = (int)maxTileRow + 1;
        ObjectGenerator.Instance.GenerateInAdvance(tileNormalPrefab, inAdvaceCount * 2);
        ObjectGenerator.Instance.GenerateInAdvance(tileLongPrefab, inAdvaceCount);
        ObjectGenerator.Instance.GenerateInAdvance(tileNormalBigPrefab, inAdvaceCount);
        ObjectGenerator.Instance.GenerateInAdvance(tileLongBigPrefab, inAdvaceCount);
        ObjectGenerator.Instance.GenerateInAdvance(tileBonusPrefab, bonusTileCountMax);
        ObjectGenerator.Instance.GenerateInAdvance(tilePresentBoxPrefab, 1);
        // Columns must be ready before the initial spawn below indexes into them.
        putTilePosList = SongParser.GetTilePosList(chordList, totalLine);
        SetPresentBoxRow();
        GenerateStartTile(song);
        //타일 생성
        while (createChordIndex < chordList.Count)
        {
            // Pre-spawns chords up to maxTileRow; CreateNewChord adds the rest once scrolling
            // starts.
            if (chordList[createChordIndex].startRow > maxTileRow)
            {
                break;
            }
            GenerateChord(chordList[createChordIndex],putTilePosList[createChordIndex]);
            createChordIndex++;
        }
    }

    /// <summary>
    /// Each Generate*Tile follows the same steps: take a pooled object under the board, set its
    /// data and type, append it to createdTile, size and place it, then make it the first sibling
    /// so it draws behind tiles already shown.
    /// </summary>
    private void GenerateNormalTile(List<Note> noteList, int col, int row)
    {
        TileNormal tile = ObjectGenerator.Instance.GenerateObject(tileNormalPrefab, board.transform).GetComponent<TileNormal>();
        tile.SetData(noteList, col, row, 1);
        tile.type = TileType.Normal;
        createdTile.Add(tile);
        SetTileTransform(tile, 1, col, row);
        tile.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Splits notes alternately between two tiles two columns apart. For example, five notes give
    /// indices 0, 2 and 4 to the left tile and 1 and 3 to the right.
    /// </summary>
    private void GenerateDoubleNormalTile(List<Note> noteList, int col, int row)
    {
        List<Note> firstNote = new List<Note>();
        List<Note> secondNote = new List<Note>();
        for (int i = 0; i < noteList.Count; i++)
        {
            if (i % 2 == 0)
            {
                firstNote.Add(noteList[i]);
            }
            else
            {
                secondNote.Add(noteList[i]);
            }
        }
        GenerateNormalTile(firstNote, col, row);
        GenerateNormalTile(secondNote, col + 2, row);
    }

    private void GenerateLongTile(List<Note> noteList, int col, int row, int length)
    {
        TileLong tile = ObjectGenerator.Instance.GenerateObject(tileLongPrefab, board.transform).GetComponent<TileLong>();
        tile.SetData(noteList, col, row, length);
        tile.type = TileType.Long;
        createdTile.Add(tile);
        SetTileTransform(tile, length, col, row);
        tile.transform.SetAsFirstSibling();
    }

    private void GenerateDoubleLongTile(List<Note> noteList, int col, int row, int length)
    {
        List<Note> firstNote = new List<Note>();
        List<Note> secondNote = new List<Note>();
        for (int i = 0; i < noteList.Count; i++)
        {
            if (i % 2 == 0)
            {
                firstNote.Add(noteList[i]);
            }
            else
            {
                secondNote.Add(noteList[i]);
            }
        }
        GenerateLongTile(firstNote, col, row, length);
        GenerateLongTile(secondNote, col + 2, row, length);
    }

    private void GenerateNormalBigTile(List<Note> noteList, int col, int row, int length)
    {
        TileNormalBig tile = ObjectGenerator.Instance.GenerateObject(tileNormalBigPrefab, board.transform).GetComponent<TileNormalBig>();
        tile.SetData(noteList, col, row, length);
        tile.type = TileType.NormalBig;
        createdTile.Add(tile);
        SetTileTransform(tile, length, col, row);
        tile.transform.SetAsFirstSibling();
    }

    private void GenerateLongBigTile(List<Note> noteList, int col, int row, int length)
    {
        TileLongBig tile = ObjectGenerator.Instance.GenerateObject(tileLongBigPrefab, board.transform).GetComponent<TileLongBig>();
        tile.SetData(noteList, col, row, length); 
        tile.type = TileType.LongBig;
        createdTile.Add(tile);
        SetTileTransform(tile, length, col, row);
        tile.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Generate types not listed spawn no tile but can still trigger the gift box below.
    /// </summary>
    private void GenerateChord(Chord chord, int col)
    {
        switch (chord.tileGenerateType)
        {
            case TileGenerateType.Normal:
                GenerateNormalTile(chord.noteList, col, chord.startRow);
                break;
            case TileGenerateType.Normal_Double:
                GenerateDoubleNormalTile(chord.noteList, col, chord.startRow);
                break;
            case TileGenerateType.Long:
                GenerateLongTile(chord.noteList, col, chord.startRow, chord.length);
                break;
            case TileGenerateType.Long_Double:
                GenerateDoubleLongTile(chord.noteList, col, chord.startRow, chord.length);
                break;
            case TileGenerateType.Normal_Big:
                GenerateNormalBigTile(chord.noteList, col, chord.startRow, chord.length);
                break;
            case TileGenerateType.Long_Big:
                GenerateLongBigTile(chord.noteList, col, chord.startRow, chord.length);
                break;
        }

        //선물상자 행이 있다면 생성한다.
        if(chord.startRow == presentBoxRow)
        {
            // The gift box sits two columns to the right, wrapping around: column 3 on 4 lines
            // puts it in column 1.
            GeneratePresentBoxTile((col + 2) % totalLine, chord.startRow);
        }
    }

    private void GeneratePresentBoxTile(int col, int row)
    {
        TilePresentBox tile = ObjectGenerator.Instance.GenerateObject(tilePresentBoxPrefab, board.transform).GetComponent<TilePresentBox>();
        tile.SetData(null, col, row, 1);
        tile.type = TileType.PresentBox;
        createdTile.Add(tile);
        SetTileTransform(tile, 1, col, row);
        tile.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Lays bonus tiles row by row from the lookahead edge. Each cell is filled with a 90% chance
    /// until 5 tiles (tier already played) or 18 tiles exist.
    /// </summary>
    public void GenerateBonusTiles()
    {
        // For example, board y -2000 and tileHeight 500 give -(int)(-4) = 4; adding maxTileRow
        // 5.03 gives row 9.
        int startRow = (int)(-(int)(board.anchoredPosition.y / tileHeight) + maxTileRow);//보드 위치로 부터의 높이

        //선물상자 생성 가능한지
        bool canPresentBoxCreate = GameManager.Instance.GetCanPresentBoxCreate(GameManager.Instance.currentTier);

        int bonusTileCreateCount = 0;
        int tileCount = GameManager.Instance.IsPlayedTier(GameManager.Instance.currentTier) ? bonusTileCountMin : bonusTileCountMax;

        while (bonusTileCreateCount < tileCount)
        {
            for (int i = 0; i < totalLine; i++)
            {
                if (Random.Range(0, 10) < 9 && bonusTileCreateCount < tileCount)
                {
                    TileBonus tile = ObjectGenerator.Instance.GenerateObject(tileBonusPrefab, board.transform).GetComponent<TileBonus>();
                    tile.SetData(null, i, startRow, 1);
                    tile.type = TileType.Bonus;
                    createdTile.Add(tile);
                    SetTileTransform(tile, 1, i, startRow);
                    tile.transform.SetAsFirstSibling();
                    bonusTileCreateCount++;
                }
                else
                {
                    // Reached on a failed roll and also for cells left over once the count is met,
                    // so the single gift box can land in any empty cell, including cells on the
                    // last row.
                    if (canPresentBoxCreate)
                    {
                        canPresentBoxCreate = false;
                        GeneratePresentBoxTile(i, startRow);
                    }
                }
            }
            startRow++;
        }

        //알까기 실패시 보너스 타일을 전부 생성시켰지만 선물상자 생성이 불가능한 경우
        if (canPresentBoxCreate)
        {
            // If no cell became a gift box, one is placed a row past the bonus rows in a random
            // column.
            GeneratePresentBoxTile(Random.Range(0, totalLine), startRow);
        }
    }

    /// <summary>
    /// 알까기에 실패하여 맨 앞에 ReStart 발판을 생성시킨다.
    /// </summary>
    public void GenerateReStartTile()
    {
        // Two rows before the front tile. With an empty list, GetCurrentRow returns -1, which
        // gives row -3.
        int reStartRow = GetCurrentRow() - 2;
        int col = Random.Range(0, totalLine);
        TileReStart tile = ObjectGenerator.Instance.GenerateObject(tileReStartPrefab, board.transform).GetComponent<TileReStart>();
        tile.SetData(null, col , reStartRow , 1);
        // Inserted at index 0 so it becomes the front tile for DeleteOutChord and the in-order
        // scans.
        createdTile.Insert(0, tile);
        SetTileTransform(tile, 1, col, reStartRow);
        tile.transform.SetAsFirstSibling();
    }
    private void GenerateStartTile(Song song) //Song의 차선 수에 맞는 시작 블록을 생성시킨다.
    {
        int index = 0;
        foreach (GameMode gameMode in song.modeList.Values)
        {
            if (totalLine == gameMode.line) 
            {
                TileStart tile = ObjectGenerator.Instance.GenerateObject(tileStartPrefab, board.transform).GetComponent<TileStart>();
                // Matching modes take columns 0, 2, 4 and so on in row 1, in the order
                // modeList.Values yields them.
                tile.SetData(null, index * 2, 1, 1);
                tile.SetStartData(gameMode);
                tile.type = TileType.Start;
                SetTileTransform(tile, 1, index * 2, 1);
                tile.transform.SetAsFirstSibling();
                // Start tiles are added before any chord, so they lead createdTile.
                createdTile.Add(tile);
                index++;
            }
        }
    }
    //가장 아래에 있는 타일인지
    public bool IsCurrentTile(Tile tile)
    {
        // A tile not in the list gets -1 here, so the loop is skipped and the tile counts as
        // current.
        int index = createdTile.IndexOf(tile);
        for (int i = 0; i < index; i++)
        {
            if (createdTile[i].IsIgnorableTile())//타일 타입 체크 - 타일라인이 겹치는 Miss타일, ReStart타일 같은 경우 -> 예외
            {
                continue;
            }
            // Any earlier tile that is uncleared, not ignorable and on a lower row means this tile
            // is not yet the next one to step on.
            if (!createdTile[i].isClearTile && createdTile[i].row < createdTile[index].row)
            {
                return false;
            }
        }
        return true;
    }

    public List<Tile> GetCurrentTiles() //점수 연계성을 가진 타일 배열 반환
    {
        int currentRow = -1;
        List<Tile> tileList = new List<Tile>();
        // Collects uncleared tiles that share the row of the first uncleared tile, stopping at the
        // first uncleared tile on another row. The result depends on createdTile staying ordered
        // by row.
        for (int i = 0; i < createdTile.Count; i++)
        {
            if (!createdTile[i].isClearTile)
            {
                if (currentRow == -1) // 비어 있다면
                {
                    tileList.Add(createdTile[i]);
                    currentRow = createdTile[i].row;
                }
                else
                {
                    if (createdTile[i].row != currentRow)
                    {
                        break;
                    }
                    tileList.Add(createdTile[i]);
                }
            }
        }
        return tileList;
    }

    private void SetTileTransform(Tile tile, float tileLength, int col, int row) //col - 열 , row - 행
    {
        tile.SetTileSize(tileWidth, tileHeight, tileLength);
        tile.SetTilePosition(tileWidth, tileHeight, col, row);
    }

    /// <summary>
    /// Removes every other tile of the same type on the same row; i-- keeps the index on the
    /// element that shifted into the removed slot.
    /// </summary>
    public void DeleteOtherSameTypeTile_SameRow(Tile tile)
    {
        for (int i = 0; i < createdTile.Count; i++)
        {
            if (createdTile[i] != tile)
            {
                if (createdTile[i].row == tile.row && createdTile[i].type == tile.type)
                {
                    ObjectGenerator.Instance.UnActiveObject(createdTile[i].gameObject);
                    createdTile.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    //자신과 行이 같으며 정상적으로 밟아 클리어 되지 않은 타일이 있는지 확인
    public bool isNotClearedTileInSameRow(Tile tile)
    {
        // The break on a larger row treats createdTile as ordered by row.
        for (int i = 0; i < createdTile.Count; i++)
        {
            if (createdTile[i].row > tile.row)
            {
                break;
            }
            if (createdTile[i] == tile)
            {
                continue;
            }

            if (createdTile[i].row == tile.row && !createdTile[i].isClearTile)
            {
                return true;
            }
        }
        return false;
    }

    //타일이 아닌 부분 터치
    public void TouchOtherSpace() //인트형 연산으로 인해 y 값 정확성 떨어짐 0,0은 아래 왼쪽에 있다고 간주
    {
        if (!GameManager.Instance.isPlaying)
        {
            return;
        }
        Vector2 touchPos = new Vector2(0,0);
        bool isOtherSpaceTouched = false;
        float canvasScale = UIManager.Instance.GetCanvasScale();
        // Uses the first touch whose cell holds no tile, in canvas units like the tile sizes; with
        // none, nothing is judged.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (GetTouchTile(Input.GetTouch(i).position / canvasScale) == null)
            {
                //화면 터치 좌표 변환 계산
                touchPos = Input.GetTouch(i).position / canvasScale;
                isOtherSpaceTouched = true;
                break;
            }
        }
        if (!isOtherSpaceTouched)
        {
            return;
        }
        //터치한 곳의 블록 col,row 계산
        int col = (int)(touchPos.x / tileWidth);
        // Truncates to whole cells, with the row measured from the board origin. For example,
        // tileWidth 270 and touch x 600 give column 2; board y -1000, touch y 300 and tileHeight
        // 500 give row (300 + 1000) / 500 = 2.
        int row = (int)((touchPos.y - board.anchoredPosition.y) / tileHeight);
        

        int[] touchBlockPos = new int[2] { col, row };

        // The game ends only when IsTouchGameOver finds a qualifying tile; the fail marker is
        // placed at the touched cell and GameOver receives its row.
        if (IsTouchGameOver(touchBlockPos))
        {
            //게임 오버 오브젝트를 만든다.
            GameObject failObject = ObjectGenerator.Instance.GenerateObject(tileFailPrefab, board);
            failObject.GetComponent<RectTransform>().sizeDelta = new Vector2(tileWidth, tileHeight);
            failObject.transform.localPosition = new Vector2(tileWidth * col, tileHeight * row);
            GameManager.Instance.GameOver(row);
        }
    }
    //터치 된 타일을 리턴
    private Tile GetTouchTile(Vector2 touchPos)
    {
        // Compares only each tile's col and starting row with the touched cell, using the same
        // mapping as TouchOtherSpace.
        int col = (int)(touchPos.x / tileWidth);
        int row = (int)((touchPos.y - board.anchoredPosition.y) / tileHeight);

        int[] touchBlockPos = new int[2] { col, row };
        for (int i = 0; i < createdTile.Count; i++)
        {
            if (createdTile[i].col == touchBlockPos[0])
            {
                if (createdTile[i].row == touchBlockPos[1])
                {
                    return createdTile[i];
                }
            }
        }
        return null;
    }

    private bool IsTouchGameOver(int[] touchBlockPos)
    {
        // Checks uncleared tiles whose span covers the touched row; for example, a tile at row 7
        // with length 3 covers rows 7 to 9. IsSameRowTouchGameOver then decides the result. The
        // scan stops at the first tile past that row.
        for (int i = 0; i < createdTile.Count; i++)
        {
            if (createdTile[i].row > touchBlockPos[1])
            {
                break;
            }
            if (createdTile[i].isClearTile)
            {
                continue;
            }
            if (createdTile[i].row <= touchBlockPos[1] && createdTile[i].row + createdTile[i].GetTileLength() > touchBlockPos[1])
            {
                if (createdTile[i].IsSameRowTouchGameOver())
                {
                    return true;
                }
            }
        }
        return false;
    }

    //(한개의 타일 높이)*row -> y 위치 구해서 타일 이동  + (offset Y)
    public IEnumerator MoveBoardToRow(int row, float OffsetY = 0, bool playAnimation = true)
    {
        // For example, row 10, tileHeight 500 and OffsetY 0 give y -5000.
        Vector2 goalPosition = new Vector2(0, -(row * tileHeight) + OffsetY); //제한적인 위치 이동 코루틴 + 오프셋 보정
        if (!playAnimation)
        {
            board.anchoredPosition = goalPosition;
            yield break;
        }

        // Only moves the board upward, at 3000 units per second. If the board is already at or
        // above the goal, it is not moved.
        while (board.anchoredPosition.y < goalPosition.y)
        {
            board.anchoredPosition = Vector2.MoveTowards(board.anchoredPosition, goalPosition, Time.deltaTime * 3000); // 보드 솔솔 올라가다가 3000 -> 순간이동
            yield return null;
        }
    }

    /// <summary>
    /// i-- compensates for each removal, so no tile is skipped.
    /// </summary>
    public void RemoveClearedTile()
    {
        for (int i = 0; i < createdTile.Count; i++)
        {
            //Clear된 블록을 전부 삭제 시킨다.
            if (createdTile[i].isClearTile)
            {
                ObjectGenerator.Instance.UnActiveObject(createdTile[i].gameObject);
                createdTile.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Row of the front tile, or -1 when no tile is live.
    /// </summary>
    public int GetCurrentRow()
    {
        if (createdTile.Count == 0)
        {
            return -1;
        }
        return createdTile[0].row;
    }

    public float GetTileHeight()
    {
        return tileHeight;
    }
}
