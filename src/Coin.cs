/*
 * Runs a collectible coin. When a Player-tagged collider enters, the coin disables its collider,
 * marks itself collected, reports to CoinManager and runs MoveToPosition, which floats it up four
 * units while fading its sprite and then deactivates it. ResetCoin undoes all of that and calls
 * the virtual Init hook, which subclasses use to restart their own effects. The collected flag
 * also hides a collected coin again whenever it is re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    [HideInInspector] public bool collected;
    protected Vector3 startPosition = Vector3.zero;

    private IEnumerator moveCoroutine;
    private SpriteRenderer spr;

    public virtual void Init() {

    }

    // Start is called before the first frame update
    void Start()
    {
        // Created here so that ResetCoin has a handle to stop even before any collection; spr, set
        // next, is also needed by ResetCoin and MoveToPosition.
        moveCoroutine = MoveToPosition(transform.position + (Vector3.up * 4f), 0.75f);
        spr = gameObject.GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable() {
        // startPosition is recorded at the first enable and restored at each later one.
        if (startPosition == Vector3.zero) {
            startPosition = transform.position;
        }
        gameObject.transform.position = startPosition;
        if (collected) {
            gameObject.SetActive(false);
        }
    }

    public void ResetCoin() {
        StopCoroutine(moveCoroutine);
        transform.position = startPosition;
        GetComponentInChildren<SpinningCoin>().wasCollected = false;
        GetComponent<Collider2D>().enabled = true;
        spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 1);
        collected = false;
        gameObject.SetActive(true);
        Init();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (!collision.gameObject.tag.Equals("Player")) {
            return;
        }

        if (collected) { return; }

        GetComponent<Collider2D>().enabled = false;
        SoundManager.PlaySound("SFX_Coin");
        collected = true;
        GetComponentInChildren<SpinningCoin>().wasCollected = true;
        moveCoroutine = MoveToPosition(transform.position + (Vector3.up * 4f), 0.75f);
        StartCoroutine(moveCoroutine);
        CoinManager.instance.OnGoldCoinCollected();
    }

    public IEnumerator MoveToPosition(Vector3 targetPosition, float timeToMove)
    {
        var currentPos = transform.position;
        var t = 0f;
        while (t < 1)
        {
            // t reaches 1 after timeToMove seconds: with 0.75 at 60 frames per second, each frame
            // adds about 0.022, so the move takes about 34 frames.
            t += Time.deltaTime / timeToMove;
            transform.position = Vector3.Lerp(currentPos, targetPosition, t);
            // Each frame, alpha moves from its current value toward zero by t/2.5 of the remaining
            // gap, so the fade compounds rather than following a straight line.
            spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, Mathf.Lerp(spr.color.a, 0, (t/2.5f)));
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
