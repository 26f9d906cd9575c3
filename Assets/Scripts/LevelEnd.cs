/*
 * When a collider tagged Player enters this trigger, reports the win and destroys itself.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour {

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            Scripts.gameManager.Results();
            Destroy(gameObject);
        }
    }
}
