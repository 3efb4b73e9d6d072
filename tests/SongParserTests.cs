/*
 * Parses a small chart and checks its modes, chords and tier rows. It then checks that
 * GetTilePosList, over 20 draws from one seed, never gives a long tile's column to the tile that
 * follows it.
 */
using System.Linq;
using Xunit;

public class SongParserTests
{
    [Fact]
    public void ChartBecomesModesChordsAndTierRows()
    {
        Song song = SongParser.ParseSong(@"{""header"":{""name"":""Demo"",""slow"":""120,10"",""fast"":""150,15""},
            ""tracks"":[{""notes"":[
            {""name"":""C0"",""time"":0,""duration"":0.25}, {""name"":""C4"",""time"":0,""duration"":0.25},
            {""name"":""E0"",""time"":0.25,""duration"":0.5}, {""name"":""G4"",""time"":0.25,""duration"":0.25},
            {""name"":""A4"",""time"":0.5,""duration"":0.25}, {""name"":""C-1"",""time"":0.75,""duration"":0.25},
            {""name"":""D0"",""time"":1.0,""duration"":0.25}, {""name"":""C5"",""time"":1.0,""duration"":0.25},
            {""name"":""E5"",""time"":1.0,""duration"":0.25}]}]}");

        // The "slow" header gives Star mode its bpm.
        Assert.Equal(120, song.modeList[ModeType.Star].bpm);
        // Crown plays the song twice.
        Assert.Equal(2, song.modeList[ModeType.Crown].songPlayCount);
        Assert.Equal(new[] { TileGenerateType.Normal, TileGenerateType.Long, TileGenerateType.Normal_Double },
            song.chordList.ConvertAll(c => c.tileGenerateType).ToArray());
        // Nine notes become three chords, and the second one, a long tile, holds G4 and A4.
        Assert.Equal(new[] { "G4", "A4" }, song.chordList[1].noteList.ConvertAll(n => n.key).ToArray());
        // The first tier is raised at row 6.
        Assert.Equal(6, song.tierUpgradeRowList[0]);

        // Three lanes: the second double has no free pair and takes the first one's columns; when
        // both end, the column the long tile then takes is not offered to the next tile.
        UnityEngine.Random.InitState(1);
        // Each tuple is (generate type, start row, length).
        var chords = new[] { (TileGenerateType.Normal_Double, 0, 2), (TileGenerateType.Normal_Double, 0, 2), (TileGenerateType.Normal, 3, 1),
            (TileGenerateType.Long, 4, 3), (TileGenerateType.Normal, 5, 1) }
            .Select(c => new Chord { tileGenerateType = c.Item1, startRow = c.Item2, length = c.Item3 }).ToList();
        // Seeded once before the loop, so each of the 20 calls draws new columns; the second
        // argument gives three lanes.
        for (int i = 0; i < 20; i++)
        {
            int[] cols = SongParser.GetTilePosList(chords, 3);
            Assert.NotEqual(cols[3], cols[4]);
        }
    }
}
