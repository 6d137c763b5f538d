/*
 * Init reads both switches from PlayerPrefs, defaulting to on, and EnableSounds or EnableMusic
 * change them and write them back. PlayMusic records the source it was last given, and the music
 * switch and Release act on that source.
 */
using UnityEngine;

/// <summary>
/// Sound and music switches, kept in PlayerPrefs and on until switched off. One-shots play only
/// while sounds are on; the last music player is remembered so the music switch can stop it.
/// </summary>
public static class AudioController
{
    static bool sounds_enabled = true;
    static bool music_enabled = true;
    static AudioSource music_player;

    public static void Init()
    {
        sounds_enabled = (PlayerPrefs.GetInt("sounds", 1) == 1);
        music_enabled = (PlayerPrefs.GetInt("music", 1) == 1);
        // Dropping the remembered player means EnableMusic leaves alone any source set up before
        // Init.
        music_player = null;
    }

    public static void PlaySound(AudioClip clip)
    {
        PlaySound(clip, Vector3.zero);
    }

    public static void PlaySound(AudioClip clip, Vector3 position)
    {
        if (sounds_enabled && clip != null)
        {
            AudioSource.PlayClipAtPoint(clip, position);
        }
    }

    public static void PlayMusic(AudioSource player, AudioClip clip, bool loop)
    {
        // The player is remembered and given its clip even while music is off, so
        // EnableMusic(true) later plays this clip.
        music_player = player;
        player.clip = clip;
        player.loop = loop;

        if (music_enabled)
        {
            player.Play();
        }
    }

    public static void EnableSounds(bool enable)
    {
        sounds_enabled = enable;
        PlayerPrefs.SetInt("sounds", enable ? 1 : 0);
    }

    public static void EnableMusic(bool enable)
    {
        music_enabled = enable;
        PlayerPrefs.SetInt("music", enable ? 1 : 0);

        // With no player yet, only the flag and pref change; the next PlayMusic follows them.
        if (music_player != null)
        {
            if (enable)
            {
                music_player.Play();
            }
            else
            {
                music_player.Stop();
            }
        }
    }

    public static bool IsSoundsEnabled()
    {
        return sounds_enabled;
    }

    public static bool IsMusicEnabled()
    {
        return music_enabled;
    }

    // между лайоутами
    public static void Release()
    {
        if (music_player != null)
        {
            music_player.Stop();
        }
        // Once forgotten, a later EnableMusic(true) does not restart the stopped music.
        music_player = null;
    }
}
