/*
 * Trigger pickup: when an object tagged Player enters, it grants money or extra time using amounts
 * from the shared power-up manager, plays the matching sound, then hides itself and removes its
 * parent.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    public enum Type
    {
        ExtraTime,
        Money
    };

    public PowerUp.Type type;

    void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (type == PowerUp.Type.Money)
            {
                Scripts.gameManager.AddExtraMoney(Scripts.powerUpManager.coinAmount);
                Scripts.GetAudioManager().PlaySFX("GameCoinCollect");
            }

            if (type == PowerUp.Type.ExtraTime)
            {
                Scripts.gameManager.AddExtraTime(Scripts.powerUpManager.extraTimeAmount);
                Scripts.GetAudioManager().PlaySFX("GameTimeCollect");
            }

            // Hiding the mesh makes the pickup vanish at once while its parent waits out the
            // one-second destroy delay.
            GetComponent<MeshRenderer>().enabled = false;

            if (transform.childCount > 0)
            {
                Destroy(transform.GetChild(0).gameObject);
            }

            Destroy(gameObject.transform.parent.gameObject, 1f);
        }
    }
}
