/*
 * One playable mode of a song, made by SongParser from the chart's header: its speed (bpm), the
 * speed added at each tier (ppq), the lane count and the passes through the song it takes.
 */

public class GameMode
{
    public ModeType type;
    public int bpm;
    public int ppq;
    public int line;
    public int songPlayCount;

    public GameMode(ModeType type, int bpm, int ppq, int line, int songPlayCount)
    {
        this.type = type;
        this.bpm = bpm;
        this.ppq = ppq;
        this.line = line;
        this.songPlayCount = songPlayCount;
    }
}
