// Stand-in for the iTween tweening library (not on this machine): MoveTo adds a tween to the
// object that moves it to "position" over "time" seconds (eased in and out), then sends the
// "onComplete" message to "onCompleteTarget" (or to the moved object).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutQuad
    }

    private Vector3 from;
    private Vector3 to;
    private float duration;
    private float elapsed;
    private string onComplete;
    private GameObject onCompleteTarget;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        foreach (DictionaryEntry entry in args)
        {
            switch (((string)entry.Key).ToLowerInvariant())
            {
                case "position":
                    tween.to = (Vector3)entry.Value;
                    break;
                case "time":
                    tween.duration = System.Convert.ToSingle(entry.Value);
                    break;
                case "oncomplete":
                    tween.onComplete = (string)entry.Value;
                    break;
                case "oncompletetarget":
                    tween.onCompleteTarget = (GameObject)entry.Value;
                    break;
            }
        }
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        // easeInOutQuad
        float eased = t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        transform.position = from + (to - from) * eased;
        if (t < 1f)
        {
            return;
        }
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete))
        {
            (onCompleteTarget != null ? onCompleteTarget : gameObject).SendMessage(onComplete);
        }
    }
}
