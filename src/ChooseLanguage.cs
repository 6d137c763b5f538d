/*
 * Tapping this choice switches the language, updates the settings icon, closes the choice panel,
 * refreshes the menu's play button and has ItemsController preload sounds. Taps are ignored while
 * settings animate.
 */
using UnityEngine;

public class ChooseLanguage : InputBase
{
    public Languages.Language language;
    public AudioClip click;

    public override bool OnTouchDown(Vector2 point)
    {
        if (!SettingsController.Instance.IsAnimating())
        {
            AudioController.PlaySound(click, Vector3.zero);
            Languages.Instance.SetLanguage(language);
            SettingsController.Instance.SetLanguagesIcon(language);
            SettingsController.Instance.EnableChoosen(false);
            MenuController.Instance.SetupPlayButton();
            ItemsController.Instance.PreloadMultilanguageSounds();
        }
        return true;
    }
}
