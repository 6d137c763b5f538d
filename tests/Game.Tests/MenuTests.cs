/*
 * Drives launch and the menu through Play's helpers: each test starts from the built scene, moves
 * simulated time on with Wait, taps objects by name, then checks printed lines, stored
 * PlayerPrefs, sprite names and which objects exist. Printed empties its buffer, so a bare
 * Printed() call before an action leaves the next check with only that action's output. Play
 * disables parallel test runs, and the Console output and PlayerPrefs these tests read are static.
 */
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>Jobs on the launch and the menu: launch, settings, switches, choosers, play, rate, ads, dog, analytics.</summary>
public class MenuTests : Play
{
    [Fact]
    public void LaunchInitsEverythingThenOpensSplashAndTwoSecondsLaterTheMenu()
    {
        Wait(0.6f);
        string launch = Printed();
        // Contains on the joined text checks that billing maps its SKU on the line just before it
        // initialises.
        Assert.Contains("billing: sku admob mapped\nbilling: init", launch);
        Assert.Contains("analytics: event StartApplication/StartApplication", launch);
        Assert.Contains("analytics: screen Splash", launch);
        Assert.True(FB.IsInitialized);
        Assert.Null(Find("Menu"));
        // Names resolve per item set: animals from a folder shared by all languages, zodiac signs
        // under the English folder at launch.
        Assert.Equal("Sounds/Animals/cat", LanguageAudio.Instance.GetSoundByName("cat").name);
        Assert.Equal("Sounds/English/Zodiac/leo", LanguageAudio.Instance.GetSoundByName("leo").name);

        // At 2.8 seconds in total the menu screen is not yet logged and at 3.2 it is, so the
        // switch from splash falls between; ToMenu's 3.6 waits beyond it.
        Wait(2.2f);
        Assert.DoesNotContain("screen Menu", Printed());
        Wait(0.4f);
        string menu = Printed();
        Assert.Contains("analytics: screen Menu", menu);
        Assert.Contains("music: play menu_music", menu);
        Assert.Null(Find("Splash"));
        Assert.Equal("play_English", SpriteOf("Play"));

        Wait(2);
        Assert.Contains("ads: init", Printed());
    }

    [Fact]
    public void SettingsPanelFadesInAndBackClosesTheChooserThenThePanelThenEscapeTwiceQuits()
    {
        ToMenu();
        // Session.Tap is used instead of Tap, which would wait 0.6 seconds and let the fade
        // finish; at 0.25 seconds alpha lies between 0.3 and 0.7, and 0.4 seconds later it is 1.
        Session.Tap("Settings");
        Wait(0.25f);
        float half = Find("Sounds").GetComponent<SpriteRenderer>().color.a;
        Assert.InRange(half, 0.3f, 0.7f);
        Wait(0.4f);
        Assert.Equal(1, Find("Sounds").GetComponent<SpriteRenderer>().color.a);

        Tap("Items");
        // With the chooser open, Back closes only the chooser and leaves the settings panel.
        Session.Back();
        Wait(0.6f);
        Assert.Null(Find("ChooserPanel"));
        Assert.NotNull(Find("SettingsPanel"));
        Tap("Languages");
        Tap("ChooserBack");
        Assert.Null(Find("ChooserPanel"));
        Tap("SettingsBack");
        Assert.Null(Find("SettingsPanel"));

        Printed();
        // Presses 1.1 seconds apart do not quit, as the second press is treated as a first again;
        // the third press, 0.5 seconds after it, does.
        Session.Back();
        Wait(1.1f);
        Session.Back();
        Assert.False(Host.QuitRequested);
        Wait(0.5f);
        Session.Back();
        Assert.True(Host.QuitRequested);
        // The lines come in order: prefs saved, the quit printed by Application.Quit, then the
        // close event.
        Assert.Contains("prefs: saved\napplication: quit\nanalytics: event CloseApplication", Printed());
    }

    [Fact]
    public void SoundAndMusicSwitchesAreStoredAndObeyed()
    {
        ToMenu();
        Tap("Settings");
        Tap("Sounds");
        Assert.Equal(0, PlayerPrefs.GetInt("sounds"));
        Assert.Equal("button_sounds_off", SpriteOf("Sounds"));
        Tap("SettingsBack");
        // Clears the settings taps' output, so the check below sees only what the dog tap printed:
        // no sound line while sounds are off.
        Printed();
        Tap("Dog");
        Assert.DoesNotContain("sound:", Printed());

        Tap("Settings");
        Tap("Music");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal("button_music_off", SpriteOf("Music"));
        Assert.Contains("music: stop menu_music", Printed());
        Tap("Music");
        Assert.Contains("music: play menu_music", Printed());
    }

    [Fact]
    public void StoredSwitchesAreReadAtLaunch()
    {
        // Both switches are stored before the first frame runs, so launch reads them as off and
        // the menu music never starts.
        PlayerPrefs.SetInt("sounds", 0);
        PlayerPrefs.SetInt("music", 0);
        ToMenu();
        Tap("Settings");
        Assert.Equal("button_sounds_off", SpriteOf("Sounds"));
        Assert.Equal("button_music_off", SpriteOf("Music"));
        Assert.DoesNotContain("music: play", Printed());
        Tap("SettingsBack");
        Tap("Dog");
        Assert.DoesNotContain("sound:", Printed());
    }

    [Fact]
    public void ChoosingALanguageStoresItSwapsThePlayButtonAndReloadsSpokenNames()
    {
        ToMenu();
        Tap("Settings");
        Tap("Languages");
        Tap("Russian");
        Assert.Equal((int)Languages.Language.Russian, PlayerPrefs.GetInt("language"));
        Assert.Equal("flag_Russian", SpriteOf("LanguageIcon"));
        Assert.Null(Find("ChooserPanel"));
        Assert.Equal("play_Russian", SpriteOf("Play"));
        Assert.Equal("Sounds/Russian/Fruits/apple", LanguageAudio.Instance.GetSoundByName("apple").name);
        Assert.Equal("Sounds/Music/drum", LanguageAudio.Instance.GetSoundByName("drum").name);
    }

    [Fact]
    public void ALanguageWithoutItsOwnPlayButtonFallsBackToEnglish()
    {
        ToMenu();
        Tap("Settings");
        Tap("Languages");
        Tap("Spanish");
        Assert.Equal("flag_Spanish", SpriteOf("LanguageIcon"));
        Assert.Equal("play_English", SpriteOf("Play"));
    }

    [Fact]
    public void ChoosingAnItemSetStoresItAndTheNextRoundPlaysIt()
    {
        // A stored training value of 0 makes Play open a round, as in ToPlayground, instead of the
        // tutorial.
        PlayerPrefs.SetInt("training", 0);
        ToMenu();
        Tap("Settings");
        Tap("Items");
        Tap("Zodiac");
        Assert.Equal((int)ItemsController.ItemType.Zodiac, PlayerPrefs.GetInt("ItemType"));
        Assert.Equal("icon_Zodiac", SpriteOf("ItemsIcon"));
        Assert.Null(Find("ChooserPanel"));

        Tap("SettingsBack");
        Tap("Play");
        Wait(0.5f);
        Assert.Equal("icon_Zodiac", ItemsController.Instance.gameplay_icon.sprite.name);
        // The round's first target must be one of the first six zodiac signs.
        Assert.Contains(Find("Target1").GetComponent<TargetItem>().GetSprite().name,
            new[] { "aries", "taurus", "gemini", "cancer", "leo", "virgo" });
    }

    [Fact]
    public void AStoredItemSetAbove9FallsBackToRand()
    {
        // 10 lies outside the item types; the menu shows the Rand icon and writes Rand back over
        // it.
        PlayerPrefs.SetInt("ItemType", 10);
        ToMenu();
        Tap("Settings");
        Assert.Equal("icon_Rand", SpriteOf("ItemsIcon"));
        Assert.Equal((int)ItemsController.ItemType.Rand, PlayerPrefs.GetInt("ItemType"));
    }

    [Fact]
    public void FirstPlayRunsTheTutorialAndOnceTrainedPlayOpensTheRound()
    {
        ToMenu();
        Tap("Play");
        Wait(0.5f);
        Assert.Equal(GameManager.Scenes.HowToPlay, GameManager.Instance.gSceneName);
        Assert.Equal(1, PlayerPrefs.GetInt("training"));
        Assert.True(HowToPlayController.Instance.IsBeforeGame());

        // Rebuilding the scene replays the launch; ToPlayground then stores training as 0 and
        // plays, and the output shows splash, menu music and menu again in that order.
        Scene.Build(1);
        ToPlayground();
        Assert.Equal(GameManager.Scenes.Playground, GameManager.Instance.gSceneName);
        Assert.Contains("analytics: screen Splash\nmusic: play menu_music\nanalytics: screen Menu", Printed());
    }

    [Fact]
    public void RateButtonOpensTheStorePageAndKeepsAsking()
    {
        ToMenu();
        Tap("Settings");
        Tap("Rate");
        // Unlike RateNow on the winner dialog, which stores 0, this button leaves need_ask at 1,
        // so the request comes again.
        Assert.Contains("url: market://details?id=com.example.catchitems", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("need_ask"));
    }

    [Fact]
    public void PurchaseAsksBillingForAdmobAndTheUnpaidAnswerChangesNothing()
    {
        ToMenu();
        Tap("Settings");
        Tap("Purchase");
        Assert.Contains("billing: purchase admob not paid", Printed());
        Assert.False(ManagerGoogle.Instance.IsAdmobDisabled());
        Assert.NotNull(Find("Purchase"));
    }

    [Fact]
    public void TappingTheDogBarks()
    {
        ToMenu();
        Printed();
        Tap("Dog");
        Assert.Matches("sound: bark_[12]", Printed());
    }

    [Fact]
    public void QuittingLogsCloseApplication()
    {
        ToMenu();
        Assert.False(Session.Execute("quit"));
        Assert.Contains("analytics: event CloseApplication/CloseApplication", Printed());
    }

    [Fact]
    public void InputIsIgnoredWhileLockedAndAPressDraggedOffAButtonIsCancelled()
    {
        ToMenu();
        InputManager.Instance.LockListener(true);
        Tap("Settings");
        Assert.Null(Find("SettingsPanel"));

        InputManager.Instance.LockListener(false);
        // (3, 4.5) lies on the Settings button, as its pressed sprite after one step shows; moving
        // to (0, 2) and releasing there must not open the panel and leaves nothing focused.
        Host.SetMouse(true, new Vector2(3, 4.5f));
        Host.Step();
        Assert.Equal("button_settings_down", SpriteOf("Settings"));
        Host.SetMouse(true, new Vector2(0, 2));
        Host.Step();
        Host.SetMouse(false, new Vector2(0, 2));
        Wait(0.6f);
        Assert.Null(Find("SettingsPanel"));
        Assert.False(InputManager.Instance.HasFocusedObjects());
    }
}
