/*
 * Plays sound effects and the songs' notes by clip name, looked up in SFXList.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    private AudioSource audioSource;

    public void PlaySFX(string name)
    {
        AudioClip clip = SFXList.Instance.GetSFX(name);
        if (clip == null)
        {
            return;
        }
        if (this.audioSource == null)
        {
            this.audioSource = this.gameObject.AddComponent<AudioSource>();
        }
        this.audioSource.PlayOneShot(clip);
    }
}
