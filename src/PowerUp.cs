using UnityEngine;

/// <summary>
/// A pickup tagged "PowerUp". Touching it hands its type to the player's PowerUpManager and hides
/// it until ResetPowerUp brings it back when the level is retried.
/// </summary>
public class PowerUp : MonoBehaviour
{
    public PowerUpType powerUpType;

    [HideInInspector] public bool collected;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.gameObject.tag.Equals("Player"))
        {
            return;
        }

        // A second trigger in the same frame must not apply the power-up twice.
        if (collected) { return; }

        PowerUpManager powerUpManager = collision.gameObject.GetComponent<PowerUpManager>();
        if (powerUpManager == null)
        {
            return;
        }

        collected = true;
        powerUpManager.ActivatePowerUp(powerUpType);
        gameObject.SetActive(false);
    }

    public void ResetPowerUp()
    {
        collected = false;
        gameObject.SetActive(true);
    }
}
