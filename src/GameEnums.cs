/*
 * The game's enums. Values whose number the code uses (array indexes, the first tab shown,
 * sheet columns) keep that order.
 */

public enum SceneType { Title, Lobby, Game }
public enum LoadingType { Fade_Default, Fade_Title, Fade_Try_Other }
// Named after the Popup subclasses; PopupManager loads the prefab of the same name.
public enum PopupType { PopupGameOver, PopupGameResult, PopupGoToReview, PopupOpenPresentBox, PopupRewardAd, PopupTileBuy, PopupTileGet, PopupWarning, PopupCommon, PopupTileSelect, PopupTest }
// Indexes UISpriteLink.unlockImage and LockUI.spriteBackground.
public enum UnlockType { Free, Jewel, AD, Puzzle }
// Indexes UISpriteLink.tagImage; None shows no tag.
public enum TagType { None, New, Hot }
public enum RewardType { Jewel, TilePiece, TileCustomItem, SongUnlockCount }
// Indexes LobbySongButton.spritedifficultyTag.
public enum Difficulty { Easy, Normal, Hard }
public enum TileGenerateType { None, Normal, Normal_Double, Long, Long_Double, Normal_Big, Long_Big }
public enum TileType { Normal, Long, NormalBig, LongBig, Bonus, PresentBox, Start }
// Music is the first tab shown; the lobby's toggles are named after these values.
public enum TapType { Music, Recommend, Popular, Favorite }
public enum ConsumedBy { UnlockSong, Tile, Continue }
public enum EarnedBy { GameReward, RewardAD }
public enum CostType { Free, Jewel, AD, ETC }
// Indexes the key array of PopupWarning.
public enum WarningMessageType { Not_Enough_Jewel, Cant_Select_Tile_Jewel, Cant_Select_Tile_AD, Cant_Select_Tile_Puzzle }
// Indexes the key array of PopupCommon.
public enum QuestionMessageType { Quit_Game }
public enum SessionStartedAs { FirstLaunch, Relaunched }
public enum ScrollType { Vertical, Horizontal }
// Star is the slow mode and Crown the fast one (SongParser); they index the start tile sprites.
public enum ModeType { Star, Crown }
public enum EffectType { Spread_Move }
