/*
 * Marks the root of the Prefabs/FirstLoadObjects prefab, which SceneClass instantiates once: it
 * holds the managers that live across scenes.
 */
using UnityEngine;

public class FirstLoadObject : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
