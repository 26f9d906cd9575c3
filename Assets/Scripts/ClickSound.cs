/*
 * At Start, loads the ButtonClick clip from Resources, adds an AudioSource to this object and
 * hooks the button's click event so that each click plays the clip as a one-shot.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class ClickSound : MonoBehaviour {


	AudioClip sound;
	Button button {
		get { return GetComponent<Button>(); }
	}
	AudioSource source {
		get { return GetComponent<AudioSource>(); }
	}
	// Use this for initialization
	void Start () {
		sound = Resources.Load("ButtonClick", typeof(AudioClip)) as AudioClip;
		gameObject.AddComponent<AudioSource>();
		source.clip = sound;
		source.playOnAwake=false;
		button.onClick.AddListener(()=> {PlaySound();});
	}

	void PlaySound(){
		source.PlayOneShot(sound);
	}
}
