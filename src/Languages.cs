/*
 * Holds the chosen language. Init reads the stored int under the "language" key and falls back to
 * English, and SetLanguage writes it, so the choice outlasts a restart. Awake sets the static
 * Instance.
 */
using UnityEngine;

/// <summary>
/// The chosen language, kept in PlayerPrefs; English until another is chosen.
/// </summary>
public class Languages : MonoBehaviour
{
    public enum Language { English, Russian, German, Spanish }

    public static Languages Instance;

    string language_key = "language";
    Language language;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        language = Language.English;
        if (PlayerPrefs.HasKey(language_key))
        {
            language = (Language)PlayerPrefs.GetInt(language_key);
        }
    }

    public Language GetLanguage()
    {
        return language;
    }

    public void SetLanguage(Language lang)
    {
        language = lang;
        PlayerPrefs.SetInt(language_key, (int)language);
    }
}
