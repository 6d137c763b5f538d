using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spoken item names, loaded from Resources by sprite name: Sounds/KEY/NAME, or
/// Sounds/LANGUAGE/KEY/NAME for multilanguage sets.
/// </summary>
public class LanguageAudio : MonoBehaviour
{
    public static LanguageAudio Instance;

    Dictionary<string, AudioClip> sounds;
    // имена звуков, зависящих от языка
    List<string> language_sounds;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        sounds = new Dictionary<string, AudioClip>();
        language_sounds = new List<string>();
    }

    public void LoadSoundByName(string name, bool multilanguage, string key)
    {
        string path = "Sounds/" + key + "/" + name;
        if (multilanguage)
        {
            path = "Sounds/" + Languages.Instance.GetLanguage() + "/" + key + "/" + name;
            language_sounds.Add(name);
        }
        sounds[name] = Resources.Load<AudioClip>(path);
    }

    public AudioClip GetSoundByName(string name)
    {
        AudioClip clip;
        sounds.TryGetValue(name, out clip);
        return clip;
    }

    /// <summary>
    /// Forgets the multilanguage sounds, so they are loaded again for the new language.
    /// </summary>
    public void ReleaseLanguageSounds()
    {
        foreach (string name in language_sounds)
        {
            sounds.Remove(name);
        }
        language_sounds.Clear();
    }
}
