/*
 * Frame rates: the full one for a run, the low one for the lobby.
 */

public static class GlobalSetting
{
    public const int FPS = 60;
    public const int LOW_FPS = 30;
}
