/*
 * Checks turning the camera by drag, both in a level and on the main menu, covering sensitivity,
 * momentum glide, axis inversion, scope scaling, pitch limits and the skybox camera following the
 * main one. Yaw reads the main camera directly, and Pitch reads it as signed degrees. Options
 * opens the options screen, applies set commands and returns to play.
 */
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 6: looking around in a level and on the main menu.</summary>
public class LookTests
{
    static float Yaw { get { return Play.Cam.transform.eulerAngles.y; } }
    static float Pitch { get { return Mathf.DeltaAngle(0f, Play.Cam.transform.eulerAngles.x); } }

    /// <summary>Yaw turned by one drag (no glide).</summary>
    static float DragYaw(float DX)
    {
        float Before = Yaw;
        Play.Run("drag UIDraggableCamera " + DX + " 0");
        // DeltaAngle gives the shortest signed change, so turning past 0/360 still reads as a
        // small turn.
        return Mathf.DeltaAngle(Before, Yaw);
    }

    static void Options(params string[] Sets)
    {
        Play.Click("Options");
        Play.Frames(1);
        foreach (string S in Sets) Play.Run("set " + S);
        Play.Back();
        Assert.Equal("Ingame", Play.Screen());
    }

    [Fact]
    public void DraggingTurnsTheViewAndTheTurnGlidesOn()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        // Dragging right turns left, by the drag times the sensitivity (0.5).
        Assert.Equal(-5f, DragYaw(10f), 3);
        float Before = Yaw;
        Play.Wait(2f);
        // With default momentum the turn glides on by 1.5 to 3 more degrees over 2 s. With
        // momentum at 0, it stops dead.
        Assert.InRange(Mathf.DeltaAngle(Before, Yaw), -3f, -1.5f);

        Options("MovementMomentumAmount 0");
        Assert.Equal(-5f, DragYaw(10f), 3);
        Before = Yaw;
        Play.Wait(1f);
        Assert.Equal(Before, Yaw, 3);
        Assert.Equal(Play.Cam.transform.rotation, GameCameraManager.Instance.SkyboxCamera.transform.rotation);

        Play.Click("Turn180");
        Assert.Equal(180f, Mathf.Abs(Mathf.DeltaAngle(Before, Yaw)), 2);
    }

    [Fact]
    public void SensitivityInversionZoomAndThePitchLimitsShapeTheTurn()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        Options("MovementMomentumAmount 0", "MovementSensitivtyHandler 1");
        // At sensitivity 1 each drag unit turns 1.05 degrees: 10 units turn 10.5.
        Assert.Equal(-10.5f, DragYaw(10f), 2);
        float Before = Pitch;
        Play.Run("drag UIDraggableCamera 0 10");
        Assert.Equal(10.5f, Pitch - Before, 2);
        Play.Run("drag UIDraggableCamera 0 1000");
        Assert.Equal(35f, Pitch, 2);
        Play.Run("drag UIDraggableCamera 0 -1000");
        // Pitch is clamped between -80 (up) and 35 (down).
        Assert.Equal(-80f, Pitch, 2);

        Options("InvertXAxisHandler true", "InvertYAxisHandler true");
        // Inversion flips the sign of both axes.
        Assert.Equal(10.5f, DragYaw(10f), 2);
        Before = Pitch;
        Play.Run("drag UIDraggableCamera 0 -10");
        Assert.Equal(10.5f, Pitch - Before, 2);

        // Through the scope the turn shrinks by zoom / normal field of view.
        Play.Click("AimWeapon");
        Play.Run("set AimZoomScrollBar 1");
        // At full zoom, 10 over 60 scales the turn: 60 units × 1.05 = 63 degrees becomes 10.5.
        Assert.Equal(1.05f * 60f * 10f / 60f, DragYaw(60f), 2);
    }

    [Fact]
    public void TheMenuCameraTurnsByDragWithinItsPitchLimits()
    {
        Play.Begin();
        float Before = Yaw, Tilt = Pitch;
        Play.Run("drag DragMoveCam 10 0");
        // The menu camera turns one degree per drag unit, within the same pitch limits.
        Assert.Equal(-10f, Mathf.DeltaAngle(Before, Yaw), 3);
        Assert.Equal(Tilt, Pitch, 2);
        Play.Run("drag DragMoveCam 0 -1000");
        Assert.Equal(-80f, Pitch, 2);
        Play.Run("drag DragMoveCam 0 2000");
        Assert.Equal(35f, Pitch, 2);
        // A cutscene pose that looks up keeps its pitch when the menu's drag starts from it.
        GameCameraManager.Instance.CutsceneCamPos.rotation = Quaternion.Euler(-20f, 0f, 0f);
        Play.Click("EnterModeSelection");
        Play.Click("MainMenu");
        Play.Run("drag DragMoveCam 1 0");
        Assert.Equal(-20f, Pitch, 2);
        // The level's drag area is not there on the menu.
        Assert.False(Play.PM.DraggableCamera.gameObject.activeInHierarchy);
        Play.Frames(3);
        // After a few frames the skybox camera matches the main camera's rotation on the menu as
        // well.
        Assert.Equal(Play.Cam.transform.rotation, GameCameraManager.Instance.SkyboxCamera.transform.rotation);
    }
}
