/*
 * A scene type that adds nothing to SceneClass and keeps its behaviour unchanged.
 */
using UnityEngine;

public class SceneTestSong : SceneClass
{
}
