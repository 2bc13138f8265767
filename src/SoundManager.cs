/*
 * Plays the background music and the sound effects by name from Resources/Sounds. Both volumes are
 * kept in PlayerPrefs as "volumeBGM" and "volumeSFX" (1 when never set), which PopupSetting reads
 * to show its toggles.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource bgmPlayer;
    public AudioSource sfxPlayer;

    private void Awake()
    {
        if (SoundManager.instance == null)
        {
            SoundManager.instance = this;
        }

        bgmPlayer.volume = PlayerPrefs.GetFloat("volumeBGM", 1.0f);
        sfxPlayer.volume = PlayerPrefs.GetFloat("volumeSFX", 1.0f);
    }

    public void ChangeBGM(string bgmName)
    {
        bgmPlayer.clip = Resources.Load<AudioClip>("Sounds/" + bgmName);
        bgmPlayer.loop = true;
        bgmPlayer.Play();
    }

    public void StopBGM()
    {
        bgmPlayer.Stop();
    }

    /// <summary>
    /// A looped effect takes over the effect source; the others are played over each other at
    /// volume times the effect volume.
    /// </summary>
    public void PlaySFX(string sfxName, bool isLoop, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + sfxName);
        if (isLoop)
        {
            sfxPlayer.clip = clip;
            sfxPlayer.loop = true;
            sfxPlayer.Play();
        }
        else
        {
            sfxPlayer.PlayOneShot(clip, volume);
        }
    }

    public void changeBGMVolume(float volume)
    {
        PlayerPrefs.SetFloat("volumeBGM", volume);
        bgmPlayer.volume = volume;
    }

    public void changeSFXVolume(float volume)
    {
        PlayerPrefs.SetFloat("volumeSFX", volume);
        sfxPlayer.volume = volume;
    }
}
