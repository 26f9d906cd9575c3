/*
 * Keeps the Animator switched off from Awake, then turns it on once, on the first frame after
 * startAfterSeconds of accumulated frame time.
 */
using UnityEngine;

public class AnimatorPlaySecond : MonoBehaviour {
	public float startAfterSeconds=1f;
	Animator animator;
	bool started;
	float elapsedTime;
	// Use this for initialization
	void Awake () {
		animator=GetComponent<Animator>();
		animator.enabled=false;
	}
	
	void Update () {
		elapsedTime+=Time.deltaTime;
		if(elapsedTime>startAfterSeconds&&!started){
			animator.enabled=true;
			started=true;
		}
	}
}
