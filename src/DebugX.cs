/*
 * The game's log call, passed on to the engine's log.
 */
using UnityEngine;

public static class DebugX
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
