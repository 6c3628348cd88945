/*
 * Shows a GameObject only while a VideoPlayer is playing. It is hidden in Awake, then toggled each
 * time the polled playing state differs from the last one seen.
 */
using UnityEngine;
using UnityEngine.Video;

public class EnableGoDuringVideo : MonoBehaviour
{
    [SerializeField]
    private VideoPlayer _player;

    [SerializeField]
    private GameObject _go;

    private bool _isPlaying = false;

    private void Awake()
    {
        this._go.SetActive(false);
    }

    private void Update()
    {
        if (this._isPlaying != this._player.isPlaying)
        {
            this._isPlaying = this._player.isPlaying;
            this._go.SetActive(this._isPlaying);
            
        }
    }
}
