/*
 * A coin variant that reports itself to CoinManager by coinID, matches the player by object name
 * rather than by tag, and swaps an attracting particle effect for a collection effect when taken.
 */
using UnityEngine;

public class SpecialCoin : Coin
{
    public string coinID;
    [SerializeField] private GameObject attractParticle;
    [SerializeField] private GameObject collectParticle;

    public override void Init() {
        base.Init();
        attractParticle.SetActive(true);
        // Stopping before playing restarts the effect from its beginning after a reset.
        attractParticle.GetComponent<ParticleSystem>().Stop();
        attractParticle.GetComponent<ParticleSystem>().Play();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (!collision.gameObject.name.Equals("Player")) {
            return;
        }

        if (collected) { return; }

        GetComponent<Collider2D>().enabled = false;
        SoundManager.PlaySound("SFX_PurpleCoin");
        collected = true;
        GetComponentInChildren<SpinningCoin>().wasCollected = true;
        StartCoroutine(MoveToPosition(transform.position + (Vector3.up * 4f), 0.75f));
        CoinManager.instance.OnPurpleCoinCollected(coinID);
        attractParticle.SetActive(false);
        collectParticle.SetActive(true);
    }
}
