/*
 * Static registry for the game's managers; the audio manager is created on first request, and
 * DefaultSettings applies the player's saved sound and music mute states.
 */
using UnityEngine;

public class Scripts
{

    private static AudioManager audioManager;
    public static GameManager gameManager;
    public static UIManager uiManager;
    public static PowerUpManager powerUpManager;
    public static AdManager adManager;

    public static AudioManager GetAudioManager()
    {
        if (audioManager == null)
        {
            audioManager = new AudioManager();
            return audioManager;
        }
        else
        {
            return audioManager;
        }
    }

    public static void Initialize()
    {
        audioManager = GetAudioManager();
    }

    public static void DefaultSettings()
    {
        // Reads the field directly, so Initialize or GetAudioManager must run first.
        audioManager.MuteSFX(!Player.Instance.SfxStatus);
        audioManager.MuteMusic(!Player.Instance.MusicStatus);
    }

}
