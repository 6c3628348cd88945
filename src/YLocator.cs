using UnityEngine;

/// <summary>
/// Locates a position in relation to the player's position
/// </summary>
public class YLocator : MonoBehaviour
{
    private GameObject Player;

    // determines if the Y position of the position is locked or not
    public bool Locked;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //gets the players position
        if (!Locked)
        {
            if (Player)
            {
                // Z is forced to 0 while x is kept, so only the height follows the player.
                transform.position = new Vector3(transform.position.x, Player.transform.position.y, 0);

            }
            else
            {
                Player = GameObject.FindGameObjectWithTag("Player");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Once the player touches this trigger, following stops until the object is re-enabled.
        if (col.gameObject == Player)
            Locked = true;
    }

    private void OnEnable()
    {
        // Each enable unlocks the object again, so tracking resumes.
        Locked = false;
    }

}
