/*
 * Plays rounds on the playground screen with Play's helpers: ToPlayground skips the tutorial,
 * ToRound also waits out the 5.5 seconds of the opening, and NextItem steps frames until a falling
 * item that fits a test is free to touch. Each test then swipes, holds or taps at item positions,
 * often steps until a condition holds, and checks items, the character, the monkey, the pause
 * state, printed sound and ad lines and stored prefs. An item that compares equal to null is the
 * tests' sign that it was destroyed while the variable still holds it.
 */
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>Jobs in a round: targets, catching, gestures, the monkey, the box, the end, pause, help.</summary>
public class RoundTests : Play
{
    static int ActiveHelpers()
    {
        return ItemsController.Instance.helpers.Count(h => h.gameObject.activeSelf);
    }

    [Fact]
    public void ARoundShowsItsTargetsThenDropsItemsAndATargetInTheBasketIsCaught()
    {
        ToPlayground();
        // SecondScreen starts at y 0 with a TouchLocker present; by 5.6 seconds it has risen
        // 10.24, twice the default orthographicSize of 5.12, and the locker is gone.
        Assert.Equal(0, Find("SecondScreen").transform.position.y);
        Assert.NotNull(Find("TouchLocker"));
        Wait(2.2f);
        // By 2.2 seconds the first target's second renderer falls under physics, and by 4.6
        // seconds it is hidden.
        Assert.False(Find("Target1").GetComponent<TargetItem>().render_2.rigidbody2D.isKinematic);
        Wait(2.4f);
        Assert.False(Find("Target1").GetComponent<TargetItem>().render_2.enabled);
        Wait(1);
        Assert.Equal(10.24f, Find("SecondScreen").transform.position.y, 2);
        Assert.Null(Find("TouchLocker"));
        Assert.Equal(6, ActiveHelpers());

        Printed();
        Item item = CatchTarget();
        Sprite sprite = item.GetSprite();
        Assert.Contains("sound: Sounds/English/Fruits/" + sprite.name, Printed());
        // After the catch the sprite is no longer wanted, its target shows its second renderer
        // again, one helper is hidden and the caught item is destroyed.
        Assert.False(ItemsController.Instance.CheckCaughtItem(sprite));
        Assert.True(ItemsController.Instance.GetTargetItem(sprite).render_2.enabled);
        Assert.Equal(5, ActiveHelpers());
        Assert.True(item == null);
    }

    [Fact]
    public void ADecoyInTheBasketLiftsExplodesAndStunsTheCharacter()
    {
        ToRound();
        Item decoy = NextItem(i => !Wanted(i));
        SwipeDown(decoy);
        // Steps frame by frame until the decoy is below y -2.7, the depth this test takes as
        // inside the basket; it is then drawn at sorting order 1.
        while (decoy.GetPosition().y > -2.7f)
        {
            Host.Step();
        }
        Assert.Equal(1, decoy.render.sortingOrder);
        Wait(0.3f);
        Assert.True(InputManager.Instance.IsListenerLocked());
        Assert.True(decoy.GetPosition().y > -2);
        Assert.True(PlaygroundController.Instance.IsMustPaused() || PlaygroundController.Instance.IsPaused());
        Wait(1.5f);
        Assert.True(decoy == null);
        Assert.False(InputManager.Instance.IsListenerLocked());
        Assert.False(PlaygroundController.Instance.IsPaused());
        Assert.Contains("sound: folding\nsound: hurt\nsound: explosion", Printed());
    }

    [Fact]
    public void AnItemReachingTheGroundIsRemoved()
    {
        ToRound();
        Item item = NextItem(i => true);
        item.SetPosition(new Vector2(3.5f, -5.3f));
        Wait(0.1f);
        Assert.True(item == null);
        Assert.DoesNotContain(item, PlaygroundController.Instance.GetItems());

        // One that missed the basket, tapped once the character has nothing left to go for.
        NextItem(i => PlaygroundController.Instance.GetItems().Count >= 2);
        // Ordering by y and taking Last picks the highest item; every other item drops to y -5.3,
        // so after one Step it is the only item left.
        Item missed = PlaygroundController.Instance.GetItems().OrderBy(i => i.GetPosition().y).Last();
        missed.SetPosition(new Vector2(-3.5f, -4.3f));
        foreach (Item other in PlaygroundController.Instance.GetItems().Where(i => i != missed).ToList())
        {
            other.SetPosition(new Vector2(3.5f, -5.3f));
        }
        Host.Step();
        Session.Tap(missed.GetPosition());
        Wait(0.5f);
        Assert.True(missed == null);
    }

    [Fact]
    public void TheCharacterWalksUnderTheLowestItemAboveIt()
    {
        ToRound();
        // The second argument widens NextItem's window from y below 4 to below 6, and the
        // predicate waits for at least two uncaught items above y -3.
        NextItem(i => PlaygroundController.Instance.GetItems().Count(o => o.GetPosition().y > -3 && !o.IsCaught()) >= 2, 6);
        Item lowest = PlaygroundController.Instance.GetItems().Where(o => !o.IsCaught()).OrderBy(o => o.GetPosition().y).First();
        Wait(1);
        Assert.Equal(lowest.GetPosition().x, CharacterAI.Instance.character.transform.position.x, 3);
    }

    [Fact]
    public void AQuickSwipeDownSpeedsTheItemUpAndTheCharacterJumpsUnderIt()
    {
        ToRound();
        Item item = NextItem(i => true);
        SwipeDown(item);
        // No Wait follows the swipe, so the speed below -10, the jump under the item and the
        // removed hint all hold once Session.Swipe returns.
        Assert.True(item.IsAccelerated());
        Assert.True(item.rigidbody2D.velocity.y < -10);
        Assert.Equal(item.GetPosition().x, CharacterAI.Instance.character.transform.position.x, 3);
        Assert.True(item.hint_item == null);
    }

    [Fact]
    public void ASlowPressOrAReleaseAfterAShortMoveSpeedsTheItemUpOnce()
    {
        ToRound();
        Item held = NextItem(i => true);
        Session.Hold(held.GetPosition(), 0.4f);
        Assert.True(held.IsAccelerated());
        Wait(1.5f);

        Item tapped = NextItem(i => true);
        // A move of (0.4, -0.3) is too short for a flick and counts as a tap, which speeds the
        // item up without throwing it.
        Session.Swipe(tapped.GetPosition(), tapped.GetPosition() + new Vector2(0.4f, -0.3f));
        Assert.False(tapped.IsThrown());
        Assert.True(tapped.IsAccelerated());
        float speed = tapped.rigidbody2D.velocity.y;
        // A 1.5 sideways flick on an item already sped up neither throws it nor speeds it again;
        // its y velocity may only stay or become more negative.
        Session.Swipe(tapped.GetPosition(), tapped.GetPosition() + new Vector2(1.5f, 0));
        Assert.False(tapped.IsThrown());
        Assert.True(tapped.rigidbody2D.velocity.y <= speed);

        // Caught while the finger is still down: it leaves the focus, and the next swipe works.
        Wait(1.5f);
        // Holding for two seconds lets the wanted item be caught with the finger still down; it
        // must then drop out of the input focus.
        Session.Hold(NextItem(Wanted).GetPosition(), 2);
        Assert.False(InputManager.Instance.HasFocusedObjects());
        // No assertion follows: the swipe must only run without a script error, which Play's
        // Dispose checks through Host.Errors.
        SwipeDown(NextItem(i => true));
    }

    [Fact]
    public void ASideFlickThrowsADecoyAwayHappilyAndHintsFollowTheGesture()
    {
        ToRound();
        Item decoy = NextItem(i => !Wanted(i));
        Printed();
        Session.Swipe(decoy.GetPosition(), decoy.GetPosition() + new Vector2(-1.5f, 0));
        Assert.True(decoy.IsThrown());
        Assert.True(decoy.rigidbody2D.velocity.x < 0);
        Assert.Contains("sound: happy", Printed());
        // With 1 as the default only a stored 0 passes, so the key must have been written by the
        // flick.
        Assert.Equal(0, PlayerPrefs.GetInt("hint", 1));
        Assert.All(PlaygroundController.Instance.GetItems(), i => Assert.True(i.hint_item == null));
        Wait(1.1f);
        Assert.True(decoy == null);

        Item target = NextItem(Wanted);
        SwipeDown(target);
        Assert.True(target.hint_item == null);
    }

    [Fact]
    public void ASideFlickOnATargetSendsTheMonkeyFromThatSideUnlessItIsBusy()
    {
        ToRound();
        Item target = NextItem(Wanted);
        Session.Swipe(target.GetPosition(), target.GetPosition() + new Vector2(1.5f, 0));
        Assert.True(Monkey.Instance.IsBusy());
        Assert.Equal(-1, Monkey.Instance.transform.localScale.x);
        Assert.False(target.IsThrown());

        Wait(2);
        Item second = NextItem(Wanted);
        // HitMonkey is called directly to occupy the monkey; the second flick then throws the
        // target as it would a decoy.
        Monkey.Instance.HitMonkey(0, null);
        Session.Swipe(second.GetPosition(), second.GetPosition() + new Vector2(-1.5f, 0));
        Assert.True(second.IsThrown());
    }

    [Fact]
    public void AWantedItemInTheStealZoneIsCarriedOffByTheMonkeyAndStaysWanted()
    {
        ToRound();
        Item item = NextItem(Wanted);
        // Stepping stops on the first frame the item is parented to the Monkey object, the test's
        // sign that it was taken.
        while (item.transform.parent.name != "Monkey")
        {
            Host.Step();
        }
        Assert.True(Monkey.Instance.IsBusy());
        Vector3 caught = item.transform.position;
        Wait(0.5f);
        Assert.NotEqual(caught, item.transform.position);
        Assert.Contains("sound: monkey_take\nsound: monkey_laugh", Printed());
        Wait(2);
        Assert.True(item == null);
        Assert.False(Monkey.Instance.gameObject.activeSelf);
        Assert.True(ItemsController.Instance.CheckCaughtItem(item.GetSprite()));

        // An item lifted out of the swing's reach is missed and keeps falling.
        Item missed = NextItem(Wanted);
        while (!Monkey.Instance.IsBusy())
        {
            Host.Step();
        }
        // Moving the item up to y 4.8 while the monkey swings puts it out of reach; once the
        // monkey is done the item still exists and is not caught.
        missed.SetPosition(new Vector2(missed.GetPosition().x, 4.8f));
        while (Monkey.Instance.IsBusy())
        {
            Host.Step();
        }
        Assert.False(missed == null);
        Assert.False(missed.IsCaught());
    }

    [Fact]
    public void EveryFewCatchesTheBoxKnocksTheSwingingMonkeyAway()
    {
        ToRound();
        int catches = 0;
        while (Find("Box") == null)
        {
            CatchTarget();
            catches++;
        }
        Assert.InRange(catches, 3, 5);
        while (Find("MonkeyHurt") == null)
        {
            Host.Step();
        }
        Assert.True(Find("Box").GetComponent<Animator>().GetBool("Hit"));
        Assert.Equal(10, Mathf.Abs(Find("MonkeyHurt").GetComponent<Rigidbody2D>().velocity.x));
        string sounds = Printed();
        // The last monkey_show line must come before the last monkey_hurt line; a missing hurt
        // line gives -1 and fails the check.
        Assert.True(sounds.LastIndexOf("sound: monkey_show") < sounds.LastIndexOf("sound: monkey_hurt"));
        Wait(1.6f);
        Assert.Null(Find("Box"));
        Assert.Null(Find("MonkeyHurt"));
        Assert.False(Monkey.Instance.IsBusy());
    }

    /// <summary>
    /// Catches wanted items until the end-of-game flag is set, then waits four seconds for the
    /// winner screen.
    /// </summary>
    static void WinRound()
    {
        ToRound();
        while (!ItemsController.Instance.IsEndGame())
        {
            CatchTarget();
        }
        Wait(4);
    }

    [Fact]
    public void TheLastCatchEndsTheRoundWithTheWinnerScreenBalloonsAndTheRateDialog()
    {
        WinRound();
        Assert.NotNull(Find("WinnerScreen"));
        Assert.Equal(0, Find("SecondScreen").transform.position.y);
        // The text between the first and second monkey_hurt lines is cut at the first win line;
        // screen_down must lie in what remains.
        Assert.Contains("sound: screen_down", Printed().Split("sound: monkey_hurt")[1].Split("sound: win")[0]);
        Assert.NotNull(Find("Dialog"));
        GameObject balloon = Find("Balloon(Clone)");
        float y = balloon.transform.position.y;
        Wait(0.5f);
        Assert.True(balloon.transform.position.y > y + 0.5f);

        Tap("RateNow");
        Assert.Contains("url: market://details?id=com.example.catchitems", Printed());
        Assert.Equal(0, PlayerPrefs.GetInt("need_ask"));
        Assert.Null(Find("Dialog"));

        Tap("WinnerMenu");
        Wait(0.5f);
        Assert.True(balloon == null);
        Assert.Equal(GameManager.Scenes.Menu, GameManager.Instance.gSceneName);
    }

    [Fact]
    public void FacebookLogsInWithThePublishScopeAndPostsThenPostsAtOnce()
    {
        WinRound();
        Tap("RateLater");
        Assert.Null(Find("Dialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("need_ask"));
        Printed();
        Tap("Facebook");
        string first = Printed();
        // The first tap logs in with both scopes and then posts a link, caption, name and .png
        // picture; the second posts without logging in again.
        Assert.Contains("facebook: logged in with scope email,publish_actions", first);
        Assert.Matches(@"\nfacebook: post link=https://\S+ caption=https://\S+ name=\S.* picture=http://\S+\.png\n", first);
        Assert.True(FB.IsLoggedIn);
        Tap("Facebook");
        string second = Printed();
        Assert.DoesNotContain("logged in", second);
        Assert.Contains("facebook: post", second);
    }

    [Fact]
    public void TheCupAndRestartAfterAWinPlayTheNextItemSet()
    {
        WinRound();
        // The winning round played Fruits; the Cup moves on to Colors, and a restart from pause
        // keeps Colors rather than advancing again.
        Assert.Equal("icon_Fruits", ItemsController.Instance.gameplay_icon.sprite.name);
        Tap("RateLater");
        Tap("Cup");
        Wait(0.5f);
        Assert.Equal(GameManager.Scenes.Playground, GameManager.Instance.gSceneName);
        Assert.Equal("icon_Colors", ItemsController.Instance.gameplay_icon.sprite.name);
        Assert.Null(Find("WinnerScreen"));

        Wait(6);
        Tap("Pause");
        Tap("PauseRestart");
        Wait(0.5f);
        Assert.Equal("icon_Colors", ItemsController.Instance.gameplay_icon.sprite.name);
    }

    [Fact]
    public void PauseFreezesTheRoundUntilResumeAndMenuLeavesIt()
    {
        ToRound();
        Item item = NextItem(i => true);
        Tap("Pause");
        Assert.NotNull(Find("Resume"));
        Vector2 at = item.GetPosition();
        Wait(1);
        // While paused the item does not move over a full second; half a second after Resume it
        // has moved.
        Assert.Equal(at, item.GetPosition());
        Tap("Resume");
        Assert.Null(Find("PauseInterface"));
        Wait(0.5f);
        Assert.NotEqual(at, item.GetPosition());

        Session.Back();
        Wait(0.5f);
        Assert.True(PlaygroundController.Instance.IsGamePaused());
        Tap("PauseMenu");
        Wait(0.5f);
        Assert.Equal(GameManager.Scenes.Menu, GameManager.Instance.gSceneName);
    }

    [Fact]
    public void GoingToTheBackgroundFreezesTimeAndPausesTheRound()
    {
        ToRound();
        Host.ApplicationPause(true);
        Assert.Equal(0, Time.timeScale);
        Assert.True(PlaygroundController.Instance.IsGamePaused());
        // Returning from the background restores timeScale 1 but keeps the round paused with
        // Resume on screen.
        Host.ApplicationPause(false);
        Wait(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("Resume"));
        Assert.True(PlaygroundController.Instance.IsGamePaused());
    }

    [Fact]
    public void AForcedPauseRefusesEscape()
    {
        ToRound();
        PlaygroundController.Instance.DogPause(true);
        Assert.True(PlaygroundController.Instance.IsMustPaused());
        Session.Back();
        Wait(0.5f);
        Assert.Null(Find("PauseInterface"));
        Assert.False(PlaygroundController.Instance.IsGamePaused());
    }

    [Fact]
    public void TheHintScreenComesDownKnocksTargetsLooseAndBackLiftsIt()
    {
        ToRound();
        Tap("Hint");
        Wait(0.5f);
        // The hint screen comes down to y 0 and two seconds later frees the first target; Back
        // lifts it again to 10.24, ends help without pausing and makes the target kinematic again.
        Assert.Equal(0, Find("SecondScreen").transform.position.y);
        Assert.True(PlaygroundController.Instance.IsHelpEnabled());
        Assert.NotNull(Find("HintBack"));
        Wait(2);
        Assert.False(Find("Target1").GetComponent<TargetItem>().render_2.rigidbody2D.isKinematic);

        Session.Back();
        Wait(1.2f);
        Assert.Equal(10.24f, Find("SecondScreen").transform.position.y, 2);
        Assert.False(PlaygroundController.Instance.IsHelpEnabled());
        Assert.False(PlaygroundController.Instance.IsPaused());
        Assert.True(Find("Target1").GetComponent<TargetItem>().render_2.rigidbody2D.isKinematic);
    }

    [Fact]
    public void TappingAHelperSpinsAndScalesItAndSpeaksItsName()
    {
        ToRound();
        Tap("Hint");
        Wait(0.5f);
        Printed();
        Session.Tap("Helper2");
        Wait(0.5f);
        Transform helper = Find("Helper2").transform;
        // Half a second after the tap the helper is scaled to about 0.6 and turned between 90 and
        // 270 degrees; a second later it is back at 0.4.
        Assert.Equal(0.6f, helper.localScale.x, 1);
        Assert.InRange(helper.rotation.eulerAngles.z, 90, 270);
        Assert.Contains("sound: Sounds/English/Fruits/" + helper.GetComponent<HelpItem>().GetComponent<SpriteRenderer>().sprite.name, Printed());
        Wait(1);
        Assert.Equal(0.4f, helper.localScale.x, 2);
    }

    [Fact]
    public void LeavingARoundShowsAnInterstitialOnlyAfter90Seconds()
    {
        ToRound();
        Tap("Pause");
        Tap("PauseRestart");
        Assert.DoesNotContain("ads: show interstitial", Printed());
        // Time.time is scaled time since launch, so this waits until 90 seconds in total; with the
        // two taps' 1.2 seconds this restart comes just after 90.
        Wait(90 - Time.time);
        Tap("Pause");
        Tap("PauseRestart");
        Assert.Contains("ads: show interstitial", Printed());
        // Six seconds after an ad another restart gets none, so the 90-second gap applies again.
        Wait(6);
        Tap("Pause");
        Tap("PauseRestart");
        Assert.DoesNotContain("ads: show interstitial", Printed());
    }
}
