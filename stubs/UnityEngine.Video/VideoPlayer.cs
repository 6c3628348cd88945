// Stand-in for Unity's UnityEngine.Video.VideoPlayer (the engine is not on this machine): Play() runs the video for
// a set length of frame-loop time (unscaled, as a video is not slowed by Time.timeScale), then it stops and raises
// loopPointReached. Nothing is shown; the start and the end are printed as Video lines.
namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private const float Length = 3f;

        private float playedTime;

        public event EventHandler loopPointReached;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (isPlaying)
            {
                return;
            }
            isPlaying = true;
            playedTime = 0f;
            HostLog.Print("Video", name + " plays");
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            playedTime += Time.unscaledDeltaTime;
            if (playedTime >= Length)
            {
                isPlaying = false;
                HostLog.Print("Video", name + " ended");
                loopPointReached?.Invoke(this);
            }
        }
    }
}
