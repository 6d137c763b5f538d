/*
 * Tests for the tutorial's two entry points. From Play, a downward swipe on the dog item followed
 * by a tap or a flick on the monkey item opens the round and sets the "training" preference to 0.
 * From Training, the scene stays HowToPlay, the dog item comes back after each throw, and the
 * preference is never written.
 */
using UnityEngine;
using Xunit;

/// <summary>The tutorial: the dog's swipe, the monkey's tap, the flick.</summary>
public class TutorialTests : Play
{
    /// <summary>
    /// Swipes 1.5 units down from the origin, then waits 1 s for the dog item to leave before the
    /// monkey item is used.
    /// </summary>
    static void SwipeDogItem()
    {
        Session.Swipe(Vector2.zero, new Vector2(0, -1.5f));
        Wait(1);
    }

    [Fact]
    public void BeforeAGameTheSwipeAndTheTapSendTheMonkeyThenTheRoundOpens()
    {
        ToMenu();
        Tap("Play");
        Wait(0.5f);
        SwipeDogItem();
        Assert.Null(Find("DogItem"));
        Assert.NotNull(Find("MonkeyItem"));

        Printed();
        // The tap is expected to play monkey_show and then monkey_take, and to move the item under
        // TutorialMonkey before the round opens about 2 s later.
        Session.Tap("MonkeyItem");
        Wait(1);
        Assert.Contains("sound: monkey_show\nsound: monkey_take", Printed());
        Assert.Equal("TutorialMonkey", Find("MonkeyItem").transform.parent.name);
        Wait(2);
        Assert.Equal(GameManager.Scenes.Playground, GameManager.Instance.gSceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("training"));
    }

    [Fact]
    public void FromTheTrainingButtonTheDogItemComesBackAFlickThrowsTheItemAwayAndTheMenuButtonLeadsOut()
    {
        ToMenu();
        Tap("Training");
        Wait(0.5f);
        Assert.False(HowToPlayController.Instance.IsBeforeGame());
        SwipeDogItem();
        Session.Tap("MonkeyItem");
        Wait(2.5f);
        Assert.NotNull(Find("DogItem"));
        Assert.Equal(GameManager.Scenes.HowToPlay, GameManager.Instance.gSceneName);

        SwipeDogItem();
        // A rightward flick must carry the monkey item past x = 3 within 0.5 s.
        Session.Swipe(Vector2.zero, new Vector2(1.5f, 0));
        Wait(0.5f);
        Assert.True(Find("MonkeyItem").transform.position.x > 3);
        Wait(1);
        Assert.NotNull(Find("DogItem"));
        Assert.False(PlayerPrefs.HasKey("training"));

        Printed();
        // Leaving through TutorialMenu switches to Menu at once and logs menu music and the screen
        // event. Re-entering Training resets the dog item to the origin and leaves no monkey item
        // or body.
        Tap("TutorialMenu");
        Assert.Equal(GameManager.Scenes.Menu, GameManager.Instance.gSceneName);
        Assert.Contains("music: play menu_music\nanalytics: screen Menu", Printed());
        Wait(0.5f);
        Tap("Training");
        Wait(0.5f);
        Assert.Equal(GameManager.Scenes.HowToPlay, GameManager.Instance.gSceneName);
        Assert.Equal(Vector3.zero, Find("DogItem").transform.position);
        Assert.Null(Find("MonkeyItem"));
        Assert.Null(Find("TutorialMonkeyBody"));
    }

    [Fact]
    public void BeforeAGameAFlickOnTheMonkeysItemOpensTheRound()
    {
        ToMenu();
        Tap("Play");
        Wait(0.5f);
        SwipeDogItem();
        // A leftward flick ends the before-game tutorial just as the tap does.
        Session.Swipe(Vector2.zero, new Vector2(-1.5f, 0));
        Wait(2);
        Assert.Equal(GameManager.Scenes.Playground, GameManager.Instance.gSceneName);
        Assert.Equal(0, PlayerPrefs.GetInt("training"));
    }
}
