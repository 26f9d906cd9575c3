using UnityEngine;

/// <summary>
/// What the race's pick-ups give, set in the scene; registers itself in Scripts on Awake.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
    public int coinAmount;
    public int extraTimeAmount;

    private void Awake()
    {
        Scripts.powerUpManager = this;
    }
}
