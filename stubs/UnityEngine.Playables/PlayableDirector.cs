// Stand-in for Unity's UnityEngine.Playables.PlayableDirector and PlayState (the engine is not on this machine):
// Play() runs the timeline for a set length of game time; then it stops and its state is Paused again.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : MonoBehaviour
    {
        private const float Duration = 1f;

        private float playedTime;

        public PlayState state { get; private set; } = PlayState.Paused;

        public void Play()
        {
            state = PlayState.Playing;
            playedTime = 0f;
        }

        private void Update()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            playedTime += Time.deltaTime;
            if (playedTime >= Duration)
            {
                state = PlayState.Paused;
            }
        }
    }
}
