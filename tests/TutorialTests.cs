/*
 * Steps through the hint texts and tutorial animations at the start of the first Soldier and Beach
 * levels and times each with Play.Wait. Hint reads the tutorial label. Shown gives the index of
 * the single active animation and fails the test if more than one is active. Some hints advance on
 * a timer and others wait for a swipe or the aim button, so the tests perform those actions
 * between waits and first check that the hint has not moved on early.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 14: the tutorial of the first Soldier and Beach levels.</summary>
public class TutorialTests
{
    static string Hint { get { return TutorialManager.Instance.TutorialLabel.text; } }

    /// <summary>The index of the one tutorial animation shown, -1 for none.</summary>
    static int Shown
    {
        get
        {
            var All = TutorialManager.Instance.TutorialAnimations;
            // FindIndex returns -1 when no animation is active, which the tests use for "none
            // shown".
            Assert.True(All.Count(A => A.activeSelf) <= 1);
            return All.FindIndex(A => A.activeSelf);
        }
    }

    static void Swipe()
    {
        // A 30-unit horizontal drag on the camera area counts as the swipe, and two frames let it
        // register.
        Play.Run("drag UIDraggableCamera 30 0");
        Play.Frames(2);
    }

    [Fact]
    public void TheSoldierTutorialWaitsForASwipeAndTheScopeBetweenTimedHints()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Play.Wait(0.6f);
        Assert.Equal("Swipe the screen to move your sniper!", Hint);
        Assert.Equal(0, Shown);
        // The first hint is still shown 3.6 s in with no swipe, so it waits on the action rather
        // than a timer.
        Play.Wait(3f);
        Assert.Equal("Swipe the screen to move your sniper!", Hint);
        Swipe();
        Play.Wait(1.1f);
        Assert.Equal("Check your radar to locate your targets!", Hint);
        Assert.Equal(1, Shown);
        Play.Wait(4f);
        Assert.Equal("Turn the sniper to look at your target!", Hint);
        Assert.Equal(1, Shown);
        Play.Wait(2f);
        Assert.Equal("Tap the aim button to look down your scope", Hint);
        Assert.Equal(2, Shown);
        Play.Wait(2f);
        Assert.Equal(2, Shown);
        Play.Click("AimWeapon");
        Play.Frames(2);
        // Two frames let the scope open; after that the next hint follows 1.1 s later, as it did
        // after the swipe.
        Play.Wait(1.1f);
        Assert.Equal("Line up your shot and tap the fire button to make the shot!", Hint);
        Assert.Equal(3, Shown);
        Play.Wait(4f);
        Assert.Equal("The level will end when all targets have been taken down!", Hint);
        Assert.Equal(-1, Shown);
        Play.Wait(4f);
        // The closing hint clears after about 4 s and leaves the label empty.
        Assert.Equal("", Hint);

        // Only the first level teaches.
        Play.PM.PlayerTakeDamage(1f);
        Play.Click("MainMenu");
        Play.Enter(Modes.Soldier, 1);
        Play.Wait(1f);
        Swipe();
        Play.Wait(1.5f);
        Assert.Equal("", Hint);
        Assert.Equal(-1, Shown);
    }

    [Fact]
    public void TheBeachTutorialTeachesWalkingByTheChosenControlsAndTheZoomBar()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        Play.Wait(0.6f);
        Assert.Equal("Swipe the screen to move your sniper!", Hint);
        Swipe();
        Play.Wait(1.1f);
        Assert.Equal("The radar will help you find your targets", Hint);
        Assert.Equal(1, Shown);
        Play.Wait(4f);
        Assert.Equal("Drag the joystick to walk around", Hint);
        // Beach inserts the walking animation, index 4, between the radar and scope steps.
        Assert.Equal(4, Shown);
        Play.Wait(5f);
        Assert.Equal("Tap the aim button to look down your scope", Hint);
        Assert.Equal(2, Shown);
        Play.Click("AimWeapon");
        Play.Frames(3);
        // Opening the scope moves straight to the zoom bar hint within three frames.
        Assert.Equal("Drag this bar to adjust your zoom level", Hint);
        Assert.Equal(5, Shown);
        // Leaving the scope moves on at once instead of after 5 seconds.
        Play.Wait(1f);
        Assert.Equal(5, Shown);
        Play.Click("AimWeapon");
        Play.Frames(2);
        Assert.Equal("The level will end when all targets have been taken down!", Hint);
        Assert.Equal(-1, Shown);
        Play.Wait(5.1f);
        Assert.Equal("", Hint);

        // With the buttons chosen the walking hint says so.
        Play.Begin();
        // The control method is set between Begin and Enter so the level sees the choice when it
        // starts.
        Play.GM.SelectedControlMethod = GamemodeManager.ControlMethods.Buttons;
        Play.Enter(Modes.Beach, 0);
        Play.Wait(0.6f);
        Swipe();
        // 5.2 s after the swipe the radar hint's 4 s have passed, so the walking step is showing.
        Play.Wait(5.2f);
        Assert.Equal("Tap and hold these buttons to walk around", Hint);
        Assert.Equal(4, Shown);
    }
}
