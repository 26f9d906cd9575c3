/*
 * Picks one of two horn sound names at random on Start, then plays that horn through the audio
 * manager each time an object tagged Player hits this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficCarDamageHorn : MonoBehaviour
{
    string horn;
    List<string> sounds = new List<string>();

    // Use this for initialization
    void Start()
    {
        sounds.Add("CarHorn1");
        sounds.Add("CarHorn2");

        horn = sounds[Random.Range(0, sounds.Count)];
    }

    public void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            Scripts.GetAudioManager().PlaySFX(horn);
        }
    }
}
