using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clicks play the first two clips the Animation component holds.
/// </summary>
public class PlayAnimation : MonoBehaviour {

	Animation animGameobject;
	List<AnimationState> animList = new List<AnimationState> ();

	// Use this for initialization
	void Start () {
		
		//to make anim the same with gameobject;
		animGameobject = gameObject.GetComponent <Animation> ();

		//to playanimation,name class animList and then add it through animation component
		foreach (AnimationState state in animGameobject) {
			animList.Add (state);
		
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		// Left click plays clip 0, right click clip 1; clicks are ignored while a clip is playing.
		if (Input.GetMouseButtonDown (0) && !GetComponent<Animation> ().isPlaying) {
			GetComponent<Animation> ().clip = animList [0].clip;
			GetComponent<Animation> ().Play ();
		
		}
		if (Input.GetMouseButtonDown (1) && !GetComponent<Animation> ().isPlaying) {
			GetComponent<Animation> ().clip = animList [1].clip;
			GetComponent<Animation> ().Play ();

		}

	}
}
