/*
 * Handles a tappable sprite button: it swaps the pressed and released sprites as a touch moves
 * over it. When a touch that began on it is released inside its collider, it plays a click and
 * dispatches on its type to the matching game action. Radio buttons also show an on or off state
 * by choosing between two sprite pairs. Touch handling takes input focus through InputManager on
 * press and gives it back on release.
 */
using UnityEngine;

public class ButtonController : InputBase
{
    public enum Button { Sounds, Music, Play, Settings, Pause, Resume, Menu,
        Restart, Purchase, Languages, Items, Facebook, Hint, Back, Training, Rate,
        RateNow, RateLater }

    public Button type;
    /// <summary>
    /// The released and pressed sprites sit at 0 and 1. Radio buttons also need 2 and 3, the
    /// released and pressed sprites shown when disabled.
    /// </summary>
    public Sprite[] sprites;
    public bool radio = false;
    public AudioClip click_sound;

    private SpriteRenderer button_renderer;
    /// <summary>
    /// For radio buttons this is the on/off state that picks the sprite pair; other buttons keep
    /// it, but their sprites ignore it.
    /// </summary>
    public bool is_enabled = true;

    /* Called when script is loaded. */
    void Awake()
    {
        button_renderer = gameObject.GetComponent<SpriteRenderer>();
    }
    // Use this for initialization
    void Start () 
    {
        // Sound and music radios start out matching the current audio settings, and ButtonUp then
        // shows the released sprite for that state.
        if (radio)
        {
            if (type == Button.Music)
            {
                SwitchRadio(AudioController.IsMusicEnabled());
            }
            else if (type == Button.Sounds)
            {
                SwitchRadio(AudioController.IsSoundsEnabled());
            }
        }
        ButtonUp();
    }

    public void SetButtonState(bool enable)
    {
        is_enabled = enable;
        ButtonUp();
    }

    private void SwitchRadio(bool enable)
    {
        is_enabled = enable;
    }

    public void SoundsButton()
    {
    	// Toggles sounds, then reads the setting back so the radio sprite shows the new state.
    	AudioController.EnableSounds(!AudioController.IsSoundsEnabled());
    	SetButtonState(AudioController.IsSoundsEnabled());
    }
	public void MusicButton()
    {
    	AudioController.EnableMusic(!AudioController.IsMusicEnabled());
    	SetButtonState(AudioController.IsMusicEnabled());
    }
	public void PlayButton()
    {
        // A missing "training" key counts as a first game: the key is stored as 1 and the tutorial
        // runs. A stored 1 also means training, and any other value goes straight to the
        // playground.
        bool training_mode = true;
        if (PlayerPrefs.HasKey("training"))
        {
            training_mode = (PlayerPrefs.GetInt("training") == 1);
        }
        else
        {
            PlayerPrefs.SetInt("training", 1);
        }
        ItemsController.Instance.GenerateItemsType();
        if (training_mode)
        {
            HowToPlayController.Instance.TrainingBeforeGame();
            GameManager.Instance.LayoutTransition(GameManager.Scenes.HowToPlay);
        }
        else
        {
            ItemsController.Instance.GenerateItemsType();
            GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
        }
    }
	public void SettingsButton()
    {
        if (!SettingsController.Instance.IsAnimating()) SettingsController.Instance.EnableSettings(true);
    }
	public void MenuButton()
    {
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
    }
	public void PauseButton()
    {
        if (!PlaygroundController.Instance.IsScreenAnimating() && !PlaygroundController.Instance.IsMustPaused())
            PlaygroundController.Instance.EnablePause(true);
    }
	public void ResumeButton()
    {
        if (!PlaygroundController.Instance.IsScreenAnimating()) PlaygroundController.Instance.EnablePause(false);
    }
	public void RestartButton()
    {
        // After a finished game, the next item type is chosen before the playground reloads;
        // otherwise the same type is replayed.
        if (ItemsController.Instance.IsEndGame())
        {
            ItemsController.Instance.NextItemType();
        }
        GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);
    }
	public void PurchaseButton()
    {
    	BillingManager.Instance.Purchase("admob");
	}
    public void LanguagesButton()
    {
        if (!SettingsController.Instance.IsAnimating()) SettingsController.Instance.EnableLanguages();
    }
    public void ItemsButton()
    {
        if (!SettingsController.Instance.IsAnimating()) SettingsController.Instance.EnableItems();
    }
    public void BackButton()
    {
        // Back closes one layer per press: the help screen on the playground, and elsewhere the
        // choice panel before the settings panel. It does nothing while that screen animates.
        if (GameManager.Instance.gSceneName == GameManager.Scenes.Playground)
        {
            if (!PlaygroundController.Instance.IsScreenAnimating()) PlaygroundController.Instance.EnableHelpScreen(false);
        }
        else
        {
            if (!SettingsController.Instance.IsAnimating())
            {
                if (SettingsController.Instance.IsChoosenEnabled())
                {
                    SettingsController.Instance.EnableChoosen(false);
                }
                else if (SettingsController.Instance.IsSettingEnabled())
                {
                    SettingsController.Instance.EnableSettings(false);
                }
            }
        }
    }
	public void FacebookButton()
    {
        ManagerGoogle.Instance.FacebookButton();
    }
	public void HintButton()
    {
        if (!PlaygroundController.Instance.IsScreenAnimating())
        {
            PlaygroundController.Instance.EnableHelpScreen(true);
        }
    }
    public void TrainingButton()
    {
        GameManager.Instance.LayoutTransition(GameManager.Scenes.HowToPlay);
    }
    /* Button press. */
    public void OnButtonPress()
    {

        /* Play sound. */
        if (click_sound != null)
        {
            AudioController.PlaySound(click_sound, Vector3.zero);
        }
        else
        {
            // A missing click sound only prints a warning, and the button action below still runs.
            print("WARNING: Click sound is not attached to button '" + gameObject.name + "'");
        }

        /* Press button. */
        switch (type)
        {
            case Button.Sounds: SoundsButton(); break;
            case Button.Music: MusicButton(); break;
            case Button.Play: PlayButton(); break;
            case Button.Settings: SettingsButton(); break;
            case Button.Menu: MenuButton(); break;
            case Button.Pause: PauseButton(); break;
            case Button.Resume: ResumeButton(); break;
            case Button.Restart: RestartButton(); break;
            case Button.Purchase: PurchaseButton(); break;
            case Button.Languages: LanguagesButton(); break;
            case Button.Items: ItemsButton(); break;
            case Button.Facebook: FacebookButton(); break;
            case Button.Hint: HintButton(); break;
            case Button.Back: BackButton(); break;
            case Button.Training: TrainingButton(); break;
            case Button.Rate: RateMeDialog.Instance.GoToRate(); break;
            case Button.RateNow: RateMeDialog.Instance.RateNow(); break;
            case Button.RateLater: RateMeDialog.Instance.RateLater(); break;
        }
    }

    /* Change sprite when touching. */
    public void ButtonDown()
    {
        if (radio == false)
        {
            button_renderer.sprite = sprites[1];
        }
        else
        {
            // Disabled radio buttons use the second sprite pair.
            button_renderer.sprite = is_enabled ? sprites[1] : sprites[3];
        }
    }

    public void ButtonUp()
    {
        if (radio == false)
        {
            button_renderer.sprite = sprites[0];
        }
        else
        {
            button_renderer.sprite = is_enabled ? sprites[0] : sprites[2];
        }
    }

    /// <summary>
    /// Pressing marks the button focused and registers it with InputManager, so the later move and
    /// release of the same touch are handled here.
    /// </summary>
    public override bool OnTouchDown(Vector2 point)
    {
        focus = true;
        InputManager.Instance.SetFocus(GetComponent<InputBase>());
        ButtonDown();
        return true;
    }

    public override bool OnTouchUp(Vector2 point)
    {
        if (focus)
        {
            focus = false;
            InputManager.Instance.RemoveFocus(GetComponent<InputBase>());
            ButtonUp();
            // The action fires only when the focused touch is released over the button's collider,
            // so sliding off and releasing cancels it.
            if(collider2D.OverlapPoint(point)) OnButtonPress();
        }
        return true;
    }

    public override bool OnTouchMove(Vector2 point)
    {
        if (focus)
        {
            // While the touch is held, the sprite tracks whether it is still over the collider,
            // showing the pressed look only inside it.
            if (collider2D.OverlapPoint(point))
            {
                ButtonDown();
            }
            else
            {
                ButtonUp();
            }
        }
        return true;
    }

    public override bool OnTouchExit(Vector2 point)
    {
        // Leaving the button drops focus and resets the sprite, so a later release no longer
        // triggers the action.
        focus = false;
        ButtonUp();
        return true;
    }
}
