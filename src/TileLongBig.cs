/*
 * Hold tile two columns wide that spans several rows. SetData marks each distinct note time along
 * soundLine. A valid press starts the chord and the Touching coroutine, and release or timeout
 * ends the coroutine, which then adds points, shows them and dims the tile. The pointer handlers
 * and the coroutine share the isTouching flag, and the chord enumerator is kept from press to
 * release. Unlike most tiles, it sizes itself without calling the base class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 타일 긴 곡 타입(2칸)
public class TileLongBig : Tile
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
    /// These originals are read in Awake, so repeated resizing always scales from the prefab
    /// values.
    /// </summary>
    int originFontSize;
    float originTileWidth;
    /// <summary>
    /// Kept so that OnPointerUp stops the same chord that OnPointerDown started.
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
        // Resets alpha, hold fill, effect, score text and glow, so a reused tile looks untouched.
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
            // Neighbouring notes with equal delays sound together, so only the first of them gets
            // a marker.
            if (i >= 1 && noteList[i].delay == noteList[i - 1].delay)
                continue;

            float arivalTime = noteList[i].delay * 4;                // 싱크 시간 값은 노트 길이에 따라 보정된 소리 플레이 타임
            // Example with length 4: delay 0.5 gives arivalTime 2 and ratio 2 / 3, two thirds of
            // the way up soundLine.
            float ratio = arivalTime / (length - 1);                  // 싱크 포인트는 타일의 길이에 맞춰서 보정된 노테이션 비식을 토대로 계산
            // Any note whose arivalTime goes past length - 1 ends the loop, so it and every note
            // after it get no marker.
            if (arivalTime > (length - 1))
                break;

            RectTransform spotLine = ObjectGenerator.Instance.GenerateObject(soundSpotPrefeb, soundLine).GetComponent<RectTransform>();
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
        // Ignored after the first valid press, while no game is playing, or when this is not the
        // current tile.
        if (isClearTile || !GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
            return;

        playChordCoroutine = SongPlayManager.Instance.PlayChord_InGame(noteList);
        StartCoroutine(Touching());
        // The tier goes up only when isNotClearedTileInSameRow returns false for this tile.
        if (!GameBoardManager.Instance.isNotClearedTileInSameRow(this))
            GameManager.Instance.UpgradeTier(row);
        isClearTile = true;
    }

    public override void OnPointerUp(PointerEventData pointerEventData)
    {
        // Ending the hold here lets Touching finish on its next frame and score the time held so
        // far.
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

        // The fill begins at half a row and moves by GetBoardSpeed per frame toward the full image
        // height.
        touchImage.sizeDelta = new Vector2(touchImage.sizeDelta.x, tileHeight * 0.5f);
        float passedTime = 0;                                         // 타일이 타일라인에 터치 중인 시간
        // For length 4, totalTime is 0.25 * 3 + 0.125 = 0.875. At 120 BPM currentSpeed is 1, so
        // this is about 0.875 s of holding.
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

        isTouching = false;

        // 점수 계산
        int score = (int)(passedTime * 4) + 1;
        GameManager.Instance.AddScore(score);
        textScore.gameObject.SetActive(true);
        textScore.text = string.Format("+{0}", score);

        UnActiveSoundSpot();
        touchEffect.SetActive(false);
        // Lowered alpha shows that the tile is cleared.
        canvas.alpha = 0.3f;
    }

    /// <summary>
    /// Four blinks of 0.2 s off and 0.2 s on take 1.6 s and end with the tile visible.
    /// </summary>
    public override IEnumerator GameOverTileAnimation()
    {
        int twincleCount = 0;
        while (twincleCount < 4)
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
        // The tile is two tile widths wide and tileLength rows tall; width 100, height 200 and
        // length 3 give 200 x 600.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tileWidth * 2, tileHeight * tileLength);
        // Half a tile height is cut from each end of soundLine, so the marker ratios run from the
        // middle of the first row to the middle of the last row.
        float soundLinePosMinusPer = tileHeight * 0.5f;
        soundLine.offsetMin = new Vector2(soundLine.offsetMin.x, soundLinePosMinusPer);
        soundLine.offsetMax = new Vector2(soundLine.offsetMax.x, -soundLinePosMinusPer);

        // Scale is doubled for the double width: originTileWidth 100 and tileWidth 100 give 2, so
        // a font size of 40 becomes 80.
        float scale = tileWidth / originTileWidth * 2;
        textScore.fontSize = (int)(Mathf.Round(originFontSize * scale));
        touchEffect.transform.localScale = Vector3.one * scale;
        RectTransform footPrintStartRect = footPrintStartAnim.transform.GetComponent<RectTransform>();
        footPrintStartRect.anchoredPosition = new Vector2(0, tileHeight * 0.25f);
        footPrintStartRect.localScale = Vector3.one * scale;
    }
}
