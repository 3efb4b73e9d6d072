/*
 * Plays song previews and chords as coroutines on a clock that runs at bpm/120 times real time.
 * Each chord fires at its start time and each note after its delay, through SoundManager. Starting
 * a song stops the previous song coroutine. Each chord runs in its own coroutine, which PlayChord
 * returns so that StopChord can end it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SongPlayManager : MonoSingleton<SongPlayManager>
{
    IEnumerator songCoroutine;

    public void StopSong()
    {
        if(songCoroutine != null)
            StopCoroutine(songCoroutine);
    }

    public void PlaySong(Song song)
    {
        if(songCoroutine != null)
            StopCoroutine(songCoroutine);

        int bpm = -1;
        // Keeps the BPM of the last mode enumerated; when the song has no modes it is not played.
        foreach(GameMode mode in song.modeList.Values)
        {
            bpm = mode.bpm;
        }

        if (bpm == -1)
            return;

        songCoroutine = PlaySongCoroutine(song.chordList, bpm);
        StartCoroutine(songCoroutine);
    }

    IEnumerator PlaySongCoroutine(List<Chord> chordList, float bpm)
    {
        float time = 0;
        int Index = 0;
        while(Index < chordList.Count)
        {
            // Plays every chord whose start time has been reached this frame, so several chords
            // can start together.
            while (Index < chordList.Count && time >= chordList[Index].startTime)
            {
                PlayChord(chordList[Index].noteList, bpm);
                Index++;
            }
            // At 240 BPM this clock runs twice as fast as real time; at 60 BPM it runs half as
            // fast.
            time += Time.deltaTime * (bpm / 120);
            yield return null;
        }
    }

    public IEnumerator PlayChord(List<Note> noteList, float bpm)
    {
        IEnumerator coroutine = PlayChordCoroutine(noteList, bpm);
        StartCoroutine(coroutine);
        return coroutine;
    }

    IEnumerator PlayChordCoroutine(List<Note> noteList, float bpm)
    {
        float time = 0;
        int Index = 0;
        while (Index < noteList.Count)
        {
            while (Index < noteList.Count && time >= noteList[Index].delay)
            {
                SoundManager.Instance.PlaySFX(noteList[Index].key);
                Index++;
            }
            time += Time.deltaTime * (bpm / 120);
            yield return null;
        }
    }

    public void StopChord(IEnumerator coroutine)
    {
        if(coroutine != null)
            StopCoroutine(coroutine);
    }

    public IEnumerator PlayChord_InGame(List<Note> noteList)
    {
        IEnumerator coroutine = PlayChordCoroutine_InGame(noteList);
        StartCoroutine(coroutine);
        return coroutine;
    }

    IEnumerator PlayChordCoroutine_InGame(List<Note> noteList)
    {
        float time = 0;
        int Index = 0;
        while (Index < noteList.Count)
        {
            while (Index < noteList.Count && time >= noteList[Index].delay)
            {
                SoundManager.Instance.PlaySFX(noteList[Index].key);
                Index++;
            }
            // Reads the board's current BPM every frame, so the notes follow speed changes; at
            // zero BPM the remaining notes wait.
            time += Time.deltaTime * (GameBoardManager.Instance.currentBPM / 120);
            yield return null;
        }
    }
}
