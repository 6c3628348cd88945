/*
 * A static front end to Master Audio that plays sound effects and drives playlists using the
 * active player profile's volumes. Sound and music calls first require a loaded profile and most
 * calls also require a Master Audio instance; if either is missing they return without doing
 * anything, so they can be called before setup finishes. Most music calls write the profile's
 * music volume into the playlist master volume before acting, so a changed profile volume takes
 * effect on the next such call or on ApplyMusicVolume. CheckPauseVolume applies a temporary
 * pause-time music level on top of this.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Both gates depend only on a profile being loaded, because every playback call reads its
    /// volume from that profile.
    /// </summary>
    public static bool CanPlaySound => PlayerProfile.activeProfile != null;
    public static bool CanPlayMusic => PlayerProfile.activeProfile != null;

    /// <summary>
    /// A call that passes only a name binds to this overload rather than the one with default pitch
    /// and delay, because C# prefers a candidate that needs no default arguments. It returns false
    /// when gated out or when Master Audio returns no controller.
    /// </summary>
    public static bool PlaySound(string soundName)
    {
        if (!CanPlaySound || string.IsNullOrEmpty(soundName))
        {
            return false;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return false;
        }

        var controller = MasterAudio.PlaySound(soundName, PlayerProfile.activeProfile.FSoundVolume);
        return controller != null;
    }

    /// <summary>
    /// This overload is reached only when a pitch or delay is passed explicitly, and it reports no
    /// result.
    /// </summary>
    public static void PlaySound(string soundName, float pitch = 1, float delay = 0)
    {
        if (!CanPlaySound || string.IsNullOrEmpty(soundName))
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaySound(soundName, PlayerProfile.activeProfile.FSoundVolume, pitch, delay);
    }

    /// <summary>
    /// The Vector2 converts implicitly to a Vector3 with z = 0, so the sound plays on the z = 0
    /// plane.
    /// </summary>
    public static void PlaySound(string soundName, Vector2 position)
    {
        if (!CanPlaySound || string.IsNullOrEmpty(soundName))
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaySound3DAtVector3AndForget(soundName, position, PlayerProfile.activeProfile.FSoundVolume);
    }

    public static void PlayBGMusic(string playlist = "Game")
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        // The volume is set before starting, so the playlist begins at the profile's level.
        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.StartPlaylist(playlist);
    }

    public static void SetPlaylistClip(string clip)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.TriggerPlaylistClip(clip);
    }

    public static void SetPlaylistClip(string controllerName, string clip)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.TriggerPlaylistClip(controllerName, clip);
    }

    public static void SetPlaylist(string name)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.ChangePlaylistByName(name, false);
    }

    public static void PlayPlaylist(string name)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.StartPlaylist(name);
    }

    public static void StartPlaylistControllerAndPlay(string controllerName, string playlist)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        // Unlike the other playlist calls, this one does not reapply the profile's music volume.
        MasterAudio.StartPlaylist(controllerName, playlist);
    }

    public static void StopPlaylist(string controllerName)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.StopPlaylist(controllerName);
    }

    public static void PausePlaylist(string controllerName)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.PausePlaylist(controllerName);
    }

    public static void UnpausePlaylist(string controllerName)
    {
        if (!CanPlayMusic)
        {
            return;
        }

        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
        MasterAudio.UnpausePlaylist(controllerName);
    }

    /// <summary>
    /// This method checks only for a profile, not for a Master Audio instance.
    /// </summary>
    public static void ApplyMusicVolume()
    {
        if (PlayerProfile.activeProfile == null)
        {
            return;
        }

        MasterAudio.PlaylistMasterVolume = PlayerProfile.activeProfile.FMusicVolume;
    }

    public static void PauseMusic()
    {
        if (MasterAudio.SafeInstance == null)
        {
            return;
        }
        
        MasterAudio.PauseAllPlaylists();
    }

    public static void PauseAllAudio()
    {
        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        // StopEverything stops all sounds and playlists; nothing in this class resumes them
        // afterwards.
        MasterAudio.StopEverything();
    }

    public static void StopAllSounds()
    {
        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        MasterAudio.StopMixer();
    }

    public static void StopAllSounds(string soundName)
    {
        if (MasterAudio.SafeInstance == null)
        {
            return;
        }

        // Stops every playing instance of one named sound, for example a repeating effect whose
        // object was disabled.
        MasterAudio.StopAllOfSound(soundName);
    }

    /// <summary>
    /// While paused, musicVol is used as a temporary playlist volume, but only if it does not
    /// exceed the profile's level. With the profile at 0.8, the call (true, 0.9) returns without
    /// any change, (true, 0.3) sets 0.3, and (false, any value) restores 0.8. It reads
    /// activeProfile directly, so a profile must be loaded before calling it.
    /// </summary>
    public static void CheckPauseVolume(bool isPaused, float musicVol)
    {
        if (isPaused && musicVol > PlayerProfile.activeProfile.FMusicVolume)
        {
            return;
        }

        if (!isPaused)
        {
            ApplyMusicVolume();
        }
        else
        {
            MasterAudio.PlaylistMasterVolume = musicVol;
        }
    }
}
