// Stand-in for DarkTonic's Master Audio (the audio package is not on this machine): nothing is
// heard; each sound, playlist change and volume asked of it is printed through HostLog
// ("Sound", "Playlist", "Volume"). SafeInstance is the MasterAudio object in the loaded scenes.
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
    }

    public class MasterAudio : MonoBehaviour
    {
        private static MasterAudio instance;
        private static float playlistMasterVolume = 1f;

        public static MasterAudio SafeInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<MasterAudio>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Only stored and printed when it changes; in Master Audio this value scales the volume of
        /// every playlist.
        /// </summary>
        public static float PlaylistMasterVolume
        {
            get { return playlistMasterVolume; }
            set
            {
                if (value == playlistMasterVolume)
                {
                    return;
                }
                playlistMasterVolume = value;
                HostLog.Print("Volume", "playlist master " + Format(value));
            }
        }

        /// <summary>
        /// Master Audio plays a variation of the named sound group; here the call is only printed,
        /// and the result is an empty object, or null when no MasterAudio is in the scene.
        /// </summary>
        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            if (SafeInstance == null)
            {
                return null;
            }
            string text = sType + " volume " + Format(volumePercentage);
            if (pitch.HasValue && pitch.Value != 1f)
            {
                text += " pitch " + Format(pitch.Value);
            }
            if (delaySoundTime > 0f)
            {
                text += " delay " + Format(delaySoundTime);
            }
            HostLog.Print("Sound", text);
            return new PlaySoundResult();
        }

        public static void PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition, float volumePercentage = 1f)
        {
            if (SafeInstance == null)
            {
                return;
            }
            HostLog.Print("Sound", sType + " volume " + Format(volumePercentage)
                + " at (" + Format(sourcePosition.x) + ", " + Format(sourcePosition.y) + ")");
        }

        /// <summary>
        /// Only printed; Master Audio stops every playing voice of the named sound group.
        /// </summary>
        public static void StopAllOfSound(string sType)
        {
            HostLog.Print("Sound", "stop " + sType);
        }

        public static void StopMixer()
        {
            HostLog.Print("Sound", "stop all sounds");
        }

        public static void StopEverything()
        {
            HostLog.Print("Sound", "stop everything");
        }

        public static void StartPlaylist(string playlistName)
        {
            HostLog.Print("Playlist", "start " + playlistName);
        }

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            HostLog.Print("Playlist", "start " + playlistName + " on " + playlistControllerName);
        }

        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
        {
            HostLog.Print("Playlist", "change to " + playlistName + (playFirstClip ? " and play" : ""));
        }

        public static void TriggerPlaylistClip(string clipName)
        {
            HostLog.Print("Playlist", "clip " + clipName);
        }

        public static void TriggerPlaylistClip(string playlistControllerName, string clipName)
        {
            HostLog.Print("Playlist", "clip " + clipName + " on " + playlistControllerName);
        }

        public static void StopPlaylist(string playlistControllerName)
        {
            HostLog.Print("Playlist", "stop " + playlistControllerName);
        }

        public static void PausePlaylist(string playlistControllerName)
        {
            HostLog.Print("Playlist", "pause " + playlistControllerName);
        }

        public static void UnpausePlaylist(string playlistControllerName)
        {
            HostLog.Print("Playlist", "unpause " + playlistControllerName);
        }

        public static void PauseAllPlaylists()
        {
            HostLog.Print("Playlist", "pause all");
        }

        private static string Format(float value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
