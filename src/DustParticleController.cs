/*
 * Shows the running dust only while the player is moving on the ground and spawns one-off jump
 * dust on request. Each frame Update scales the dust for the small power-up, then toggles it to
 * match grounded state.
 */
using UnityEngine;

public class DustParticleController : MonoBehaviour
{
    [SerializeField] private MovementController movementController;
    [SerializeField] private GameObject dustParticle;
    [SerializeField] private GameObject jumpDustParticle;
    [SerializeField] private Vector3 jumpRotation = new Vector3(0, 0, 0);
    [SerializeField] private Vector3 defaultScale = new Vector3(1f, 1f, 1f);
    [SerializeField] private Vector3 shrunkScale = new Vector3(0.25f, 0.25f,0.25f);

    [SerializeField] private PowerUpManager powerUpManager;

    void Start(){}

    void Update()
    {
        if (movementController.IsMoving)
        {
            if (powerUpManager.IsSmall)
            {
                dustParticle.transform.localScale = shrunkScale;
            }
            else
            {
                dustParticle.transform.localScale = defaultScale;
            }

            // Calls SetActive only when the state actually changes, not every frame.
            if (dustParticle.activeSelf != movementController.IsGrounded)
            {
                dustParticle.SetActive(movementController.IsGrounded);
            }
        }
        else
        {
            // Standing still hides the dust even when grounded.
            dustParticle.SetActive(false);
        }
    }

    public void CreateJumpDust()
    {
        var jumpDustEmitter = Instantiate(jumpDustParticle, transform.position, Quaternion.Euler(jumpRotation));
        if (powerUpManager.IsSmall)
        {
            // Otherwise the clone keeps the prefab's own scale.
            jumpDustEmitter.transform.localScale = shrunkScale;
        }
    }
}
