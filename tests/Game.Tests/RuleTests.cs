/*
 * Tests that drive the game through the Play base helpers and check the rules the game's jobs
 * depend on: which item set plays, how timed GEffects transitions fire their callbacks, the
 * fold-and-stun sequence, back-button handling in a round, and the rate dialog. Each test first
 * brings the game to the menu or a round. It then steps simulated time with Wait and checks object
 * state or the printed log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules the jobs rest on: item-set choice, transitions, tutorial-free branches.</summary>
public class RuleTests : Play
{
    [Fact]
    public void RandNeverPlaysAsASetAndTheNextSetSkipsRandAndWraps()
    {
        ToMenu();
        ItemsController items = ItemsController.Instance;
        // With Rand selected, 200 draws make it very likely that every one of the nine non-Rand
        // sets shows up, so the count check expects exactly nine icons and none of them Rand.
        items.SetItemsType(ItemsController.ItemType.Rand);
        HashSet<string> seen = new HashSet<string>();
        for (int i = 0; i < 200; i++)
        {
            items.GenerateItemsType();
            items.Init();
            seen.Add(items.gameplay_icon.sprite.name);
        }
        Assert.DoesNotContain("icon_Rand", seen);
        Assert.Equal(9, seen.Count);

        // Clothing is expected to step past Rand and wrap to the first set, so the icon after
        // NextItemType must be Animals.
        items.SetItemsType(ItemsController.ItemType.Clothing);
        items.GenerateItemsType();
        items.NextItemType();
        items.Init();
        Assert.Equal("icon_Animals", items.gameplay_icon.sprite.name);
    }

    [Fact]
    public void TransitionsRunStartAfterTheDelayAndEndLastAndDropADestroyedObject()
    {
        ToMenu();
        GameObject box = new GameObject("box");
        List<string> calls = new List<string>();
        // Timeline traced below: nothing at 0.4 s, only the start callback at 0.6 s, and both
        // callbacks by 1.6 s, with x settled at 2 to three decimal places.
        GEffects.Move(box, 1, 2, 0, 0.5f, () => calls.Add("start"), () => calls.Add("end"));
        Wait(0.4f);
        Assert.Empty(calls);
        Wait(0.2f);
        Assert.Equal(new[] { "start" }, calls);
        Wait(1);
        Assert.Equal(new[] { "start", "end" }, calls);
        Assert.Equal(2, box.transform.position.x, 3);

        GameObject gone = new GameObject("gone");
        // The object is destroyed before its transition ends, so its end callback must never run.
        GEffects.Rotate(gone, 1, 90, 0, null, () => calls.Add("gone"));
        Object.Destroy(gone);
        Wait(1.2f);
        Assert.DoesNotContain("gone", calls);
    }

    [Fact]
    public void PausedTransitionsWaitCompletedOnesEndAtOnceAndReleasedOnesNeverCallBack()
    {
        ToMenu();
        GameObject monkey = new GameObject("monkey");
        List<string> calls = new List<string>();
        GEffects.Rotate(monkey, 2, 120, 0, null, () => calls.Add("swing"));
        // While paused for 3 s the rotation must stay at zero.
        GEffects.PauseTransition(monkey, true);
        Wait(3);
        Assert.Equal(0, monkey.transform.rotation.eulerAngles.z);
        GEffects.PauseTransition(monkey, false);
        // After resuming, 0.5 s of a 2 s, 120° turn gives about 30°, hence the 25–35 range.
        Wait(0.5f);
        Assert.InRange(monkey.transform.rotation.eulerAngles.z, 25, 35);
        // Completing jumps straight to 120° and fires the end callback exactly once.
        GEffects.CompleteTransition(monkey);
        Assert.Equal(120, monkey.transform.rotation.eulerAngles.z, 3);
        Assert.Equal(new[] { "swing" }, calls);

        GEffects.HideItem(monkey, 0.1f, () => calls.Add("hidden"));
        // Release drops the pending hide, so its callback never adds "hidden".
        GTransitions.Release();
        Wait(0.3f);
        Assert.Equal(new[] { "swing" }, calls);
    }

    [Fact]
    public void AFadeStartCallbackChainsTheStunAndAnEndCallbackFollows()
    {
        ToRound();
        // This bare Printed call comes before the action, so the later Printed check covers only
        // the folding output.
        Printed();
        CharacterAI.Instance.EnableFolding();
        Wait(0.05f);
        Assert.Contains("sound: folding\nsound: hurt", Printed());
        Assert.True(InputManager.Instance.IsListenerLocked());
        Wait(0.3f);
        // By about 0.35 s the head is fully faded out, and by about 0.95 s it is visible again,
        // input is unlocked and folding is inactive.
        Assert.Equal(0, CharacterAI.Instance.head.GetComponent<SpriteRenderer>().color.a);
        Wait(0.6f);
        Assert.Equal(1, CharacterAI.Instance.head.GetComponent<SpriteRenderer>().color.a);
        Assert.False(InputManager.Instance.IsListenerLocked());
        Assert.False(CharacterAI.Instance.folding.activeSelf);
    }

    [Fact]
    public void EscapeInARoundClosesTheHintScreenFirstThenTogglesPause()
    {
        ToRound();
        Tap("Hint");
        Wait(0.5f);
        // With the hint open, Back closes it without pausing; only the next Back pauses.
        Session.Back();
        Wait(1.2f);
        Assert.False(PlaygroundController.Instance.IsHelpEnabled());
        Assert.False(PlaygroundController.Instance.IsGamePaused());
        Session.Back();
        Wait(0.3f);
        Assert.True(PlaygroundController.Instance.IsGamePaused());
        // A third Back unpauses and removes the pause interface.
        Session.Back();
        Wait(0.3f);
        Assert.False(PlaygroundController.Instance.IsGamePaused());
        Assert.Null(Find("PauseInterface"));
    }

    [Fact]
    public void AfterRateNowTheDialogIsNoLongerAskedForButAfterRateLaterItIs()
    {
        ToMenu();
        RateMeDialog.Instance.AskRate();
        Tap("RateLater");
        RateMeDialog.Instance.AskRate();
        Assert.True(RateMeDialog.Instance.IsEnabled());
        // RateLater still lets the dialog be asked again, but RateNow stops it, and Init does not
        // bring it back.
        Tap("RateNow");
        RateMeDialog.Instance.AskRate();
        Assert.False(RateMeDialog.Instance.IsEnabled());
        RateMeDialog.Instance.Init();
        RateMeDialog.Instance.AskRate();
        Assert.False(RateMeDialog.Instance.IsEnabled());
    }
}
