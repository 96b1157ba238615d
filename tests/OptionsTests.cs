/*
 * Checks the options overlay: the control-method switch, which slides while the game is paused and
 * saves its choice, and the sensitivity, momentum and axis-inversion controls with their resets.
 * The first test runs on its own PlayerPrefs file, so its second Begin reads back what was saved.
 */
using UnityEngine;
using Xunit;
using Methods = GamemodeManager.ControlMethods;
using Modes = GamemodeManager.Modes;

/// <summary>Job 12: the options overlay.</summary>
public class OptionsTests
{
    static void Open()
    {
        Play.Click("Options");
        // Runs one frame after opening, before any of the overlay's widgets are used.
        Play.Frames(1);
    }

    [Fact]
    public void TheControlSwitchSlidesWhilePausedThenSavesAndAppliesTheChoice()
    {
        Play.WithPrefsFile(Prefs =>
        {
            Play.Begin(7, Prefs);
            Assert.Equal(Methods.Joystick, Play.GM.SelectedControlMethod);
            Open();
            UISlider Switch = Play.Get<UISlider>("ControlSwitchHandler");
            // A slider value of 1 means Joystick, and 0 means Buttons.
            Assert.Equal(1f, Switch.value);
            Assert.Equal("(Joystick)", Play.Label("SelectedControlLabel"));
            Play.Tap("ControlSwitchHandler");
            Play.Frames(6);
            Assert.Equal(0f, Time.timeScale);
            // Six frames in, the switch is about halfway, moving even though timeScale is 0.
            Assert.InRange(Switch.value, 0.4f, 0.6f);
            Play.Wait(0.2f);
            Assert.Equal(0f, Switch.value);
            Assert.Equal("(Buttons)", Play.Label("SelectedControlLabel"));
            // GetInt's default of 1 here means a 0 can only come from a real save.
            Assert.Equal(0, PlayerPrefs.GetInt("ControlMethod", 1));
            Assert.Equal(Methods.Buttons, Play.GM.SelectedControlMethod);

            // Dragged past halfway, the switch goes to that end on release, and the click that follows leaves it there.
            Play.Run("press ControlSwitchHandler down");
            Play.Run("set ControlSwitchHandler 0.6");
            Play.Run("press ControlSwitchHandler up");
            Play.Click("ControlSwitchHandler");
            Play.Wait(0.3f);
            Assert.Equal(1f, Switch.value);
            Assert.Equal(1, PlayerPrefs.GetInt("ControlMethod", 0));
            // A full tap flips the switch back to Buttons.
            Play.Tap("ControlSwitchHandler");
            Play.Wait(0.3f);
            Assert.Equal(Methods.Buttons, Play.GM.SelectedControlMethod);

            // Started again, the game loads the saved choice and shows the buttons in play.
            Play.Begin(7, Prefs);
            Assert.Equal(Methods.Buttons, Play.GM.SelectedControlMethod);
            Play.Enter(Modes.Beach, 0);
            Assert.True(Play.GM.Buttons.activeSelf);
            Assert.False(Play.GM.Joystick.activeSelf);
            Open();
            Assert.Equal(0f, Play.Get<UISlider>("ControlSwitchHandler").value);
            Assert.Equal("(Buttons)", Play.Label("SelectedControlLabel"));
        });
    }

    [Fact]
    public void SlidersAndTogglesSetSensitivityMomentumAndInversionAndTheResetsPutThemBack()
    {
        Play.Begin();
        GameCameraManager Cams = GameCameraManager.Instance;
        float Sense = Play.GM.MovementSensitivity, Momentum = Cams.MomentumAmount;
        Open();
        // The sensitivity slider scales the starting value from 0.1 times at 0 to 2.1 times at 1.
        // The reset puts it at 0.5, which gives 1.1 times.
        Play.Run("set MovementSensitivtyHandler 0");
        Assert.Equal(Sense * 0.1f, Play.GM.MovementSensitivity, 4);
        Play.Run("set MovementSensitivtyHandler 1");
        Assert.Equal(Sense * 2.1f, Play.GM.MovementSensitivity, 4);
        // Momentum runs from 0 at slider 0 to twice its starting value at 1.
        Play.Run("set MovementMomentumAmount 0");
        Assert.Equal(0f, Cams.MomentumAmount);
        Play.Run("set MovementMomentumAmount 1");
        Assert.Equal(Momentum * 2f, Cams.MomentumAmount, 4);
        Play.Run("set InvertXAxisHandler true");
        Play.Run("set InvertYAxisHandler true");
        Assert.True(Cams.InvertX);
        Assert.True(Cams.InvertY);

        Play.Click("ResetSliderValue");
        Assert.Equal(0.5f, Play.Get<UISlider>("MovementSensitivtyHandler").value);
        Assert.Equal(Sense * 1.1f, Play.GM.MovementSensitivity, 4);
        Play.Click("ResetCheckboxValue");
        ResetCheckboxValue Reset = Play.Get<ResetCheckboxValue>("ResetCheckboxValue");
        Assert.False(Reset.TargetToggle.value);
        Assert.False(Cams.InvertX);
    }
}
