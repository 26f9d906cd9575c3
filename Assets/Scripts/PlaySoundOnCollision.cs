/*
 * Plays the sound effect named by sfxName through the audio manager whenever a 3D or 2D collision
 * begins on this object.
 */
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour {

    public string sfxName; //Can be overridden in Inspector

    public void OnCollisionEnter(Collision collision)
    {
        Scripts.GetAudioManager().PlaySFX(sfxName);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Scripts.GetAudioManager().PlaySFX(sfxName);
    }

}
