/*
 * Checkpoint flag that reacts when a Player-tagged collider enters it. After SetCheckpoint accepts
 * the position, it raises the checkpoint event, plays a sound and particles, switches to the pug
 * skin and hit animation, and returns to idle one second later. It then saves the active profile.
 */
using UnityEngine;

public class LevelCheckpoint : MonoBehaviour {
    public string checkpointSound = "SFX_Bark_0";
    public CreatureRenderer cr;

    [SerializeField]
    private GameObject particle;

    [SerializeField] private string pugSkinString = "Pug_White";
    [SerializeField] private string skerSkinString = "Sker_White";

    private void OnEnable() {
        LevelDataEventManager.OnPlayerRetriedLevelFromStart += OnPlayerRetriedLevelFromStart;
    }

    private void OnDisable() {
        LevelDataEventManager.OnPlayerRetriedLevelFromStart -= OnPlayerRetriedLevelFromStart;
    }

    void Awake() {
        InitialiseSkin();
    }

    /// <summary>
    /// Starts with the sker skin; the pug skin replaces it once the checkpoint is taken.
    /// </summary>
    public void InitialiseSkin() {
        cr.EnableSkinSwap(skerSkinString, true);
    }

    private void OnPlayerRetriedLevelFromStart() {
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (!other.CompareTag("Player")) {
            return;
        }
        // When SetCheckpoint returns false, nothing after this runs: no effects and no save.
        if (!GameManager.instance.SetCheckpoint(transform.position)) {
            return;
        }

        LevelDataEventManager.CheckpointTriggered();
        SoundManager.PlaySound(checkpointSound);
        cr.EnableSkinSwap(pugSkinString, true);
        cr.BlendToAnimation("Flag_Hit", 0.1f);

        particle.SetActive(true);
        particle.GetComponent<ParticleSystem>().Play();

        // Invoke finds the method by its name, so renaming ResetAnimation stops the animation from
        // reverting.
        Invoke("ResetAnimation", 1f);
        SaveLoad.SaveActivePlayerProfile();
    }

    void ResetAnimation() {
        cr.BlendToAnimation("Flag_Idle", 0.1f);
    }

}
