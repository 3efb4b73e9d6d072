/*
 * Runs one in-game session for the static currentSong. Init resets the counters, the UI, the
 * backgrounds and the board. GameStart records the play and starts a per-frame loop that moves the
 * board while isPlaying is set. Events reported by the board then drive the session: UpgradeTier
 * raises the tier, the target BPM and the background, SongClear starts the bonus tiles, and
 * BonusEnd either restarts the board for another pass or saves and shows the result. GameOver
 * stops the loop and scrolls to the failed row, and a restart or an app pause resumes play from a
 * few rows back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// Static, so it can be set before this scene loads; Start skips Init while it is null.
    /// </summary>
    public static SongData currentSong;
    public GameMode currentMode;

    public int currentTier;
    public int originTier;

    public int currentScore;
    public int collectedJewel;

    public int songPlayCount;
    public int restartCount;
    public int restartFreeCount;

    public int getPresentBoxCount = 0;

    public bool isPlaying;
    public bool isBonusTime;

    [SerializeField] private InGameStateUI ingameStateUI;
    [SerializeField] private Button homeButton;
    [SerializeField] private Image[] backgrounds;
    
    /// <summary>
    /// Handle to the running GameLoop, kept so that GameOver and GameLoopStart can stop it and only
    /// one loop runs at a time.
    /// </summary>
    IEnumerator gameLoopCoroutine;

    void Start()
    {
        if (currentSong == null)
            return;
        Init();
    }

    public void Init()
    {
        //기본 데이터 초기화
        currentTier = 0;
        currentScore = 0;
        // Read before any SetSongTier call in this session, so IsPlayedTier compares against the
        // best tier from earlier plays.
        originTier = PlayerDataManager.Instance.GetSongTier(currentSong.id);
        songPlayCount = 0;
        getPresentBoxCount = 0;

        restartCount = 0;
        restartFreeCount = 0;

        collectedJewel = 0;

        currentMode = null;

        isPlaying = false;
        isBonusTime = false;

        //UI 초기화
        ingameStateUI.ResetScore();
        homeButton.gameObject.SetActive(true);

        //배경 초기화
        backgrounds[0].gameObject.SetActive(true);
        backgrounds[0].color = Color.white;
        for(int i = 1; i < backgrounds.Length; i++)
            backgrounds[i].gameObject.SetActive(false);
        //게임 보드 초기화
        GameBoardManager.Instance.SetBoardData(currentSong.song, currentSong.song.modeList[ModeType.Star].line);
    }

    public void GameOver(int gameOverRow)
    {
        if (gameLoopCoroutine != null)
            StopCoroutine(gameLoopCoroutine);
        StartCoroutine(GameOverCoroutine(gameOverRow));
    }

    IEnumerator GameOverCoroutine(int gameOverRow)
    {
        isPlaying = false;
        GameBoardManager.Instance.currentBPM = 0.0f;
        SoundManager.Instance.PlaySFX("C1");
        // Offset that centres one tile vertically on screen, so the failed row is framed in the
        // middle before the popup opens.
        float posY = (Screen.height / UIManager.Instance.GetCanvasScale() - GameBoardManager.Instance.GetTileHeight()) / 2f;
        yield return StartCoroutine(GameBoardManager.Instance.MoveBoardToRow(gameOverRow, posY));
        yield return new WaitForSeconds(2.0f);
        PopupManager.Instance.Open(PopupType.PopupGameOver);
    }

    public void SetGameRestart()
    {
        GameBoardManager.Instance.RemoveClearedTile();
        // The board moves back to three rows before the current one, which gives the player a
        // run-up over the regenerated tiles.
        int generateRow = GameBoardManager.Instance.GetCurrentRow() - 3;
        GameBoardManager.Instance.GenerateReStartTile();
        StartCoroutine(GameBoardManager.Instance.MoveBoardToRow(generateRow, 0.0f, false));
    }

    //GameOver 대화창 이후 실행
    public void GameReStart()
    {
        isPlaying = true;
        GameLoopStart();
    }

    public void GameStart(GameMode mode)
    {
        isPlaying = true;
        currentMode = mode;
        GameBoardManager.Instance.currentBPM = 0.0f;
        GameBoardManager.Instance.SetGoalBPM(mode.bpm);
        PlayerDataManager.Instance.AddSongPlayCount(currentSong.id);
        AppEventManager.Instance.SendGameStartedAppEvent();
        homeButton.gameObject.SetActive(false);

        GameLoopStart();
    }

    public void UpgradeTier(int passedRow)
    {
        // Each tier within a step needs its own row count from tierUpgradeRowList, indexed by
        // currentTier modulo the step size.
        if (passedRow < currentSong.song.tierUpgradeRowList[currentTier % TierInfo.oneStepTierSize])
            return;

        // Entering a new step also needs enough completed passes. With a step size of 3, tier 3
        // gives 3 / 3 = 1, so SongClear must already have raised songPlayCount to 1.
        if (currentTier / TierInfo.oneStepTierSize > songPlayCount)
            return;

        currentTier++;
        // Every upgrade adds the mode's ppq to the target BPM, even past the max tier, where the
        // shown tier and the saved tier stop changing.
        GameBoardManager.Instance.goalBPM += currentMode.ppq;
        StartCoroutine(ChangeBackground(currentTier - 1, currentTier));

        if (currentTier <= TierInfo.GetMaxTier())
        {
            ingameStateUI.ShowTier(currentTier);
            PlayerDataManager.Instance.SetSongTier(currentSong.id, currentTier);
        }
    }

    public void AddScore(int addScore)
    {
        currentScore += addScore;
        ingameStateUI.SetScore(currentScore);
    }

    public void SongClear()
    {
        songPlayCount++;
        isBonusTime = true;
        SoundManager.Instance.PlaySFX("mcpt_ingame_bonus_time_start");

        GameBoardManager.Instance.GenerateBonusTiles();
    }

    public void BonusEnd()
    {
        isBonusTime = false;
        // Passes remain in this mode, so the board restarts instead of the session ending.
        if(songPlayCount < currentMode.songPlayCount)
        {
            GameBoardManager.Instance.ReStartBoard();
        }
        else
        {
            isPlaying = false;
            PlayerDataManager.Instance.SetSongClear(currentSong.id);
            ShowGameResult();
        }
    }

    public void ShowGameResult()
    {
        AdMobManager.Instance.ShowInterstitial();
        AppEventManager.Instance.SendGameEndedAppEvent();

        // Any gift boxes earned are opened first; OpenResultPopup is handed to the box popup
        // instead of being called here.
        if (getPresentBoxCount > 0)
        {
            PopupOpenPresentBox popupOpenPresentBox = PopupManager.Instance.Open(PopupType.PopupOpenPresentBox, OpenResultPopup) as PopupOpenPresentBox;
            popupOpenPresentBox.SetData(getPresentBoxCount);
        }
        else
            OpenResultPopup();
    }

    public void OpenResultPopup()
    {
        //게임 결과 창
        PopupGameResult popup = PopupManager.Instance.Open(PopupType.PopupGameResult) as PopupGameResult;
        popup.SetData();
        PlayerDataManager.Instance.SaveData();
    }

    public void ReturnToLobby()
    {
        SceneControlManager.Instance.LoadSceneAsync(SceneType.Lobby, LoadingType.Fade_Try_Other);
    }

    void GameLoopStart()
    {
        if (gameLoopCoroutine != null)
            StopCoroutine(gameLoopCoroutine);
        gameLoopCoroutine = GameLoop();
        StartCoroutine(gameLoopCoroutine);
    }

    IEnumerator GameLoop()
    {
        // Runs until stopped. While isPlaying is false (after a game over or a pause) it idles
        // each frame without moving the board, so GameReStart only needs to set the flag.
        while(true)
        {
            if (isPlaying)
            {
                GameBoardManager.Instance.MoveBoard();
            }
            yield return null;
        }
    }

    public bool IsPlayedTier(int tier)
    {
        // True when the tier is at or below the best tier saved before this session.
        if (tier > originTier)
            return false;

        return true;
    }

    public bool GetCanPresentBoxCreate(int tier)
    {
        int presentBoxProbability = GameDataManager.Instance.GetPresentBoxProbability(currentSong.difficulty, tier, IsPlayedTier(tier));
        // Range with int bounds yields 0–99, so a probability of 25 succeeds on 25 of the 100
        // values.
        int random = Random.Range(0, 100);
        if (random < presentBoxProbability)
            return true;
        return false;
    }

    IEnumerator ChangeBackground(int backgroundOut, int backgroundIn)
    {
        if (backgroundIn < 0 || backgroundOut < 0)
            yield break;
        if (backgroundIn >= backgrounds.Length || backgroundOut >= backgrounds.Length)
            yield break;

        backgrounds[backgroundOut].gameObject.SetActive(true);
        backgrounds[backgroundIn].gameObject.SetActive(true);

        backgrounds[backgroundIn].color = new Color(1, 1, 1, 0);

        // Alpha rises by deltaTime each frame, so the fade lasts about one second before the old
        // background is hidden.
        while(backgrounds[backgroundIn].color.a < 1)
        {
            backgrounds[backgroundIn].color += new Color(0, 0, 0, Time.deltaTime);
            yield return null;
        }
        backgrounds[backgroundOut].gameObject.SetActive(false);

    }

    public void RestartGame()
    {
        Init();
    }

    private void OnApplicationPause(bool pause)
    {
        // Only a pause during play stops the board and rebuilds the restart tiles; the loop then
        // idles until GameReStart.
        if (pause && isPlaying)
        {
            isPlaying = false;
            SetGameRestart();
        }
    }

    private void Update()
    {
        // GameStart hides the home button, so Escape returns to the lobby only before play starts.
        if (Input.GetKeyDown(KeyCode.Escape) && homeButton.gameObject.activeInHierarchy)
            ReturnToLobby();
    }

    public int GetRewardJewelCount()
    {
        // Reward by tier reached: 0→0, 1→5, 2→7, 3→10, 4→11, 5→13, 6 or more→17.
        if (currentTier >= 6)
            return 17;
        if (currentTier >= 5)
            return 13;
        if (currentTier >= 4)
            return 11;
        if (currentTier >= 3)
            return 10;
        if (currentTier >= 2)
            return 7;
        if (currentTier >= 1)
            return 5;

        return 0;
    }
}
