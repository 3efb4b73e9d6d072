/*
 * Long tile spanning several rows that the player holds rather than taps. SetData places a marker
 * on soundLine for each distinct note time. OnPointerDown starts the chord and the Touching
 * coroutine. OnPointerUp stops the chord and clears isTouching, so Touching leaves its loop,
 * scores the hold and dims the tile. isTouching is the flag shared by the pointer handlers and the
 * coroutine, and playChordCoroutine carries the chord from press to release.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 타일 긴 곡 타입(2칸)
public class TileLong : Tile
{
    [SerializeField] CanvasGroup canvas;
    [SerializeField] Text textScore;
    [SerializeField] RectTransform soundLine;
    [SerializeField] RectTransform touchImage;
    [SerializeField] GameObject touchEffect;
    [SerializeField] Animator footPrintStartAnim;
    [SerializeField] GameObject soundSpotPrefeb;

    bool isTouching;
    /// <summary>
    /// Font size and image width are captured in Awake, before any resize, so each SetTileSize call
    /// scales from these values.
    /// </summary>
    int originFontSize;
    float originTileWidth;
    /// <summary>
    /// Holds the enumerator returned by PlayChord_InGame, so OnPointerUp can hand the same object
    /// to StopChord.
    /// </summary>
    IEnumerator playChordCoroutine;
    private void Awake()
    {
        originTileWidth = tileImage.transform.GetComponent<RectTransform>().rect.width;
        originFontSize = textScore.fontSize;
    }

    public override void Init()
    {
        base.Init();
        // Returns the tile to its untouched look: full alpha, empty hold fill, touch effect off,
        // score text hidden and footprint glow off.
        canvas.alpha = 1;
        touchImage.sizeDelta = new Vector2(touchImage.sizeDelta.x, 0);
        touchEffect.SetActive(false);
        textScore.gameObject.SetActive(false);
        footPrintStartAnim.SetBool("glowStart", false);
        isTouching = false;
    }

    public override void SetImage()
    {
        tileImage.sprite = PlayerDataManager.Instance.GetSelectedTile().spriteLong;
    }

    public override void SetData(System.Collections.Generic.List<Note> notes, int col, int row, int length)
    {
        base.SetData(notes, col, row, length);

        CreateSoundSpot();
    }

    // 싱크 포인트 생성
    private void CreateSoundSpot()
    {
        if (noteList == null)
            return;

        for (int i = 0; i < noteList.Count; i++)
        {
            // A note with the same delay as the note before it is part of a chord, so the chord
            // gets one marker; only neighbouring equal delays are merged.
            if (i >= 1 && noteList[i].delay == noteList[i - 1].delay)
                continue;

            float arivalTime = noteList[i].delay * 4;                // 싱크 시간 값은 노트 길이에 따라 보정된 소리 플레이 타임
            // Example with length 3: delay 0.25 gives arivalTime 1 and ratio 0.5, the middle of
            // soundLine, and delay 0.5 gives ratio 1, the top.
            float ratio = arivalTime / (length -1);                  // 싱크 포인트는 타일의 길이에 맞춰서 보정된 노테이션 비식을 토대로 계산
            // With length 3, delay 0.75 gives arivalTime 3, which is past length - 1, so the loop
            // stops and no later note gets a marker.
            if (arivalTime > (length - 1))
                break;

            RectTransform spotLine = ObjectGenerator.Instance.GenerateObject(soundSpotPrefeb, soundLine).GetComponent<RectTransform>();
            // Setting anchorMin and anchorMax to the same ratio pins the marker at that fraction
            // of soundLine's height, centred across it; the zero anchoredPosition removes any
            // prefab offset.
            spotLine.anchorMax = new Vector2(0.5f, ratio);
            spotLine.anchorMin = new Vector2(0.5f, ratio);
            spotLine.anchoredPosition = new Vector2(0, 0);
        }
    }

    private void UnActiveSoundSpot()
    {
        for (int i = 0; i < soundLine.transform.childCount; i--, i++)
            ObjectGenerator.Instance.UnActiveObject(soundLine.GetChild(i).gameObject);
    }

    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        // A press counts only once per tile, only while a game is playing, and only on the tile
        // GameBoardManager reports as current.
        if (isClearTile || !GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
            return;

        playChordCoroutine = SongPlayManager.Instance.PlayChord_InGame(noteList);
        StartCoroutine(Touching());
        // UpgradeTier runs only when isNotClearedTileInSameRow returns false for this tile.
        if (!GameBoardManager.Instance.isNotClearedTileInSameRow(this))
            GameManager.Instance.UpgradeTier(row);
        isClearTile = true;
    }

    public override void OnPointerUp(PointerEventData pointerEventData)
    {
        // Clearing isTouching makes Touching leave its loop on the next frame and award points for
        // the time held so far.
        SongPlayManager.Instance.StopChord(playChordCoroutine);
        isTouching = false;
    }

    IEnumerator Touching()
    {
        isTouching = true;
        touchEffect.SetActive(true);
        footPrintStartAnim.SetBool("glowStart", true);
        float totalTileHeight = tileImage.GetComponent<RectTransform>().rect.height;
        float tileHeight = GameBoardManager.Instance.GetTileHeight();

        // The fill starts at half a row and then grows each frame by GetBoardSpeed toward the full
        // image height.
        touchImage.sizeDelta = new Vector2(touchImage.sizeDelta.x, tileHeight * 0.5f);
        float passedTime = 0;                                         // 타일이 타일라인에 터치 중인 시간
        // At 120 BPM currentSpeed is 1, so passedTime counts seconds. For length 3, totalTime is
        // 0.25 * 2 + 0.125 = 0.625, and at 240 BPM it is reached twice as fast.
        float totalTime = (0.25f) * (length - 1) + 0.125f;            // 모든 싱크포인트를 측정하기 위한 반음표 길이 + 반음표의 1/2
        float currentSpeed = GameBoardManager.Instance.currentBPM / 120f;    // 현재 타일이 움직이는 속도
        
        // 노트가 펼혀지는 시간 총 계산
        while (isTouching && passedTime <= totalTime)
        {
            // 터치되는 타일을 만들기
            float sizeY = Mathf.MoveTowards(touchImage.sizeDelta.y, totalTileHeight, GameBoardManager.Instance.GetBoardSpeed());
            touchImage.sizeDelta = new Vector2(touchImage.sizeDelta.x, sizeY);
            passedTime += Time.deltaTime * currentSpeed;

            yield return null;
        }

        // This is also reached when time runs out while the pointer is still down, so the hold is
        // marked as ended in that case too.
        isTouching = false;

        // 점수 계산
        int score = (int)(passedTime * 4) + 1;
        // Score is (int)(passedTime * 4) + 1. A release right away gives 1, and a full length-3
        // hold just passes 0.625, giving (int)2.5 + 1 = 3.
        GameManager.Instance.AddScore(score);
        textScore.gameObject.SetActive(true);
        textScore.text = string.Format("+{0}", score);

        UnActiveSoundSpot();
        touchEffect.SetActive(false);
        canvas.alpha = 0.3f;
    }

    /// <summary>
    /// Blinks four times, 0.2 s hidden and then 0.2 s shown, for 1.6 s in all, and ends fully
    /// visible.
    /// </summary>
    public override IEnumerator GameOverTileAnimation()
    {
        int twincleCount = 0;
        while(twincleCount < 4)
        {
            yield return new WaitForSeconds(0.2f);
            canvas.alpha = 0;
            yield return new WaitForSeconds(0.2f);
            canvas.alpha = 1;
            twincleCount++;
        }
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        base.SetTileSize(tileWidth, tileHeight, tileLength);

        // Insets soundLine by half a tile height at the top and at the bottom, so the ratios 0 and
        // 1 from CreateSoundSpot land half a row in from each end.
        float soundLinePosMinusPer = tileHeight * 0.5f;
        soundLine.offsetMin = new Vector2(soundLine.offsetMin.x, soundLinePosMinusPer);
        soundLine.offsetMax = new Vector2(soundLine.offsetMax.x, -soundLinePosMinusPer);

        // Example: originTileWidth 100 and tileWidth 150 give scale 1.5, so a font size of 40
        // becomes 60.
        float scale = tileWidth / originTileWidth;
        textScore.fontSize = (int)(Mathf.Round(originFontSize * scale));
        touchEffect.transform.localScale = Vector3.one * scale;
        RectTransform footPrintStartRect = footPrintStartAnim.transform.GetComponent<RectTransform>();
        // The footprint sits a quarter tile height above its anchor and grows with the tile width.
        footPrintStartRect.anchoredPosition = new Vector2(0, tileHeight * 0.25f);
        footPrintStartRect.localScale = Vector3.one * scale;
    }
}
