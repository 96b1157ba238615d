/*
 * Checks Beach movement: the joystick, the on-screen buttons and the keys, stances and jumps, fall
 * damage, the ladder, barbed wire, the water reset and the battle-zone edge. The helpers read the
 * mover's position and speed and place the player by setting its transform directly. Keys are held
 * for a span of game time, so each expected distance is speed times seconds times input strength.
 */
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 11: walking the Beach (joystick, buttons, keys), stances, jumps, falls, the ladder, wire, water and zone.</summary>
public class MovementTests
{
    static Vector3 At { get { return Play.Mover.transform.position; } }
    static Vector2 Stick { get { return MovementJoystick.Instance.PercentMovement; } }
    /// <summary>
    /// Speed is in units per second, so one second of full input should move the player V.
    /// </summary>
    static float V { get { return Play.Mover.Speed; } }

    /// <summary>Puts the player at a spot (x, eye height, z), as a walk there would.</summary>
    static void Put(float X, float Y, float Z) { Play.Mover.transform.position = new Vector3(X, Y, Z); }

    static Vector3 Spawn { get { return Play.PM.LevelStartPosition; } }

    static void Beach()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        // Enters Beach level index 0, then runs half a second of game time before any checks.
        Play.Wait(0.5f);
    }

    /// <summary>
    /// Holds the key for the given game time and then releases it.
    /// </summary>
    static void Key(string Name, float Seconds)
    {
        Play.Run("key " + Name + " down");
        Play.Wait(Seconds);
        Play.Run("key " + Name + " up");
    }

    /// <summary>The player moved this far on the ground since From.</summary>
    static void Moved(Vector3 From, float DX, float DZ)
    {
        // Only the ground position is compared, to one decimal place, so small height changes do
        // not matter.
        Assert.Equal(From.x + DX, At.x, 1);
        Assert.Equal(From.z + DZ, At.z, 1);
    }

    static void Stance(float Height, string Sprite)
    {
        Assert.Equal(Height, Play.Mover.SelfCharController.height, 3);
        Assert.Equal(Sprite, Play.Mover.MultiPositionButton.spriteName);
    }

    [Fact]
    public void TheJoystickTheButtonsAndTheKeysWalkThePlayer()
    {
        Beach();
        Vector3 P = At;
        // The stick's reading is the drag offset over a 50-unit radius: 25 gives 0.5.
        Play.Run("drag MovementJoystick 0 25");
        Assert.Equal(new Vector2(0f, 0.5f), Stick);
        Play.Wait(2f);
        // At half input for 2 seconds the player covers 0.5 × V × 2 = V.
        Moved(P, 0f, V);
        Play.Run("dragend MovementJoystick");
        Assert.Equal(Vector2.zero, Stick);
        P = At;
        Key("D", 1f);
        Moved(P, V, 0f);
        // Two keys at once go at half speed each way, as two buttons do.
        P = At;
        Play.Run("key W down");
        Key("D", 1f);
        Play.Run("key W up");
        Moved(P, V / 2f, V / 2f);

        // The options' switch to buttons hides the joystick.
        Play.Click("Options");
        // One frame passes before the switch inside the overlay is tapped.
        Play.Frames(1);
        Play.Tap("ControlSwitchHandler");
        Play.Wait(0.3f);
        Play.Back();
        Assert.True(Play.GM.Buttons.activeSelf);
        Assert.False(Play.GM.Joystick.activeSelf);
        P = At;
        Play.Run("press FWD down");
        // The pressed button is tinted from white to a pale yellow.
        Assert.Equal(new Color(1f, 1f, 0.39f), Play.Get<UISprite>("FWD").color);
        Play.Wait(1f);
        Moved(P, 0f, V);
        // Sliding the finger onto a neighbour adds it, each way at half speed; off the first leaves the other.
        Play.Run("dragover RGT FWD");
        P = At;
        Play.Wait(1f);
        Moved(P, V / 2f, V / 2f);
        Play.Run("dragout FWD RGT");
        Assert.Equal(Color.white, Play.Get<UISprite>("FWD").color);
        P = At;
        Play.Wait(1f);
        Moved(P, V, 0f);
        // A finger from another widget is ignored; lifting it stops all.
        Play.Run("dragover LFT FireWeapon");
        Assert.Equal(Color.white, Play.Get<UISprite>("LFT").color);
        Play.Run("dragend RGT");
        P = At;
        Play.Wait(1f);
        Moved(P, 0f, 0f);
    }

    [Fact]
    public void TheStickStaysInsideItsCircleAndItsGraphicPulsesThenFades()
    {
        Beach();
        Transform Knob = MovementJoystick.Instance.JoystickObject.transform;
        UISprite Look = Knob.GetComponent<UISprite>();
        float Small = 2f, Large = 0f;
        // Sixty frames of 1/60 s make one second, enough to see the knob's scale pulse between 1
        // and 1.1.
        for (int i = 0; i < 60; i++)
        {
            Play.Frames(1);
            Small = Mathf.Min(Small, Knob.localScale.x);
            Large = Mathf.Max(Large, Knob.localScale.x);
        }
        Assert.Equal(1f, Small, 2);
        Assert.Equal(1.1f, Large, 2);

        // A drag of 100 is held at the 50-unit rim: the stick reads 1 and the pulse stops at scale
        // 1.
        Play.Run("drag MovementJoystick 100 0");
        Assert.Equal(new Vector2(1f, 0f), Stick);
        Assert.Equal(new Vector3(50f, 0f, 0f), Knob.localPosition);
        Assert.Equal(340f, Knob.localEulerAngles.z, 2);
        Assert.Equal(Vector3.one, Knob.localScale);
        // Overshooting the rim has to be undone before the stick comes off it.
        Play.Run("drag MovementJoystick -50 0");
        Assert.Equal(new Vector2(1f, 0f), Stick);
        // The drag back of -50 brings the finger to 50, still on the rim. A further -10 leaves it
        // at 40, which reads 40/50 = 0.8.
        Play.Run("drag MovementJoystick -10 0");
        Assert.Equal(0.8f, Stick.x, 3);
        Play.Run("dragend MovementJoystick");
        // A fresh drag of (30, -40) has length exactly 50, so it reads (0.6, -0.8).
        Play.Run("drag MovementJoystick 30 -40");
        Assert.Equal(0.6f, Stick.x, 3);
        Assert.Equal(-0.8f, Stick.y, 3);
        // Past the rim both axes shrink onto the circle: (30, -80) becomes its direction.
        Play.Run("drag MovementJoystick 0 -40");
        // (30, -80) has length √7300 ≈ 85.4, so each axis is divided by that.
        Assert.Equal(30f / Mathf.Sqrt(7300f), Stick.x, 3);
        Assert.Equal(-80f / Mathf.Sqrt(7300f), Stick.y, 3);
        Assert.Equal(1f, Look.alpha);

        Play.Run("dragend MovementJoystick");
        Assert.Equal(Vector2.zero, Stick);
        // After release the knob fades from 1: after 0.6 s it is between 0.65 and 0.75, and by 1.6
        // s both knob and background rest at 0.4.
        Play.Wait(0.6f);
        Assert.InRange(Look.alpha, 0.65f, 0.75f);
        Play.Wait(1f);
        Assert.Equal(0.4f, Look.alpha, 3);
        Assert.Equal(0.4f, JoystickButtonAlpha.Instance.JoystickBG.alpha, 3);
        Assert.Equal(Vector3.one, Knob.localScale);
    }

    [Fact]
    public void StancesSetTheBodyHeightByModeAndOnlyAStandingPlayerOnTheGroundJumps()
    {
        Beach();
        // Ground is the eye height minus the standing body height of 1.
        float Ground = At.y - 1f;
        Stance(1f, "SoldierStanding");
        // SetNextPos cycles standing, crouching, prone and back to standing. Crouching greys out
        // the jump button.
        Play.Click("SetNextPos");
        Stance(0.5f, "SoldierCrouching");
        Assert.Equal("GrayRedButton", Play.Mover.JumpButton.spriteName);
        Play.Wait(1.5f);
        // The eye settles at the new body height over the 1.5 s wait.
        Assert.Equal(Ground + 0.5f, At.y, 1);
        Play.Click("SetNextPos");
        Stance(0.2f, "SoldierProne");
        Play.Wait(1.5f);
        Assert.Equal(Ground + 0.2f, At.y, 1);
        // A jump from prone does not lift the player.
        Play.Click("Jump");
        Play.Wait(0.3f);
        Assert.Equal(Ground + 0.2f, At.y, 1);
        Play.Click("SetNextPos");
        Stance(1f, "SoldierStanding");
        Assert.Equal("RedButton", Play.Mover.JumpButton.spriteName);
        Play.Wait(1.5f);

        // In the air the stance stays.
        Play.Click("Jump");
        float Top = 0f;
        // Thirty frames cover half a second, in which the peak must pass 2 above the ground.
        for (int i = 0; i < 30; i++) { Play.Frames(1); Top = Mathf.Max(Top, At.y); }
        Assert.True(Top > Ground + 2f, "jumped to " + Top);
        Play.Click("SetNextPos");
        Stance(1f, "SoldierStanding");
        Play.Wait(2f);
        Assert.Equal(Ground + 1f, At.y, 1);
        // Landing from a jump this high costs no health.
        Assert.Equal(1f, Play.PM.PlayerHealth);

        CharacterController Body = Play.Mover.SelfCharController;
        // X, C and Z set crouch, prone and stand directly.
        Key("X", 0.1f);
        Assert.Equal(0.5f, Body.height, 3);
        Key("C", 0.1f);
        Assert.Equal(0.2f, Body.height, 3);
        Key("Z", 0.1f);
        Assert.Equal(1f, Body.height, 3);

        // Soldier mode doubles the body.
        Play.Click("MainMenu");
        Play.Enter(Modes.Soldier, 0);
        // In Soldier mode every stance height is doubled: 2, 1 and 0.4.
        Assert.Equal(2f, Body.height, 3);
        Play.Click("SetCrouch");
        Assert.Equal(1f, Body.height, 3);
        Play.Click("SetProne");
        Assert.Equal(0.4f, Body.height, 3);
    }

    [Fact]
    public void FallsOfFiveUnitsOrMoreHurtByTheirHeightAndLesserOnesOnlyThud()
    {
        Beach();
        // Up on the wooden tower, then off its far edge: (drop / 20) / 10 of health.
        BoxCollider Tower = Play.MapPart("Ground", "Wood");
        Vector3 T = Tower.transform.position;
        float Top = T.y + Tower.size.y / 2f;
        Put(T.x, Top + 1f, T.z);
        Play.Wait(1f);
        Assert.Equal(Top + 1f, At.y, 1);
        Put(T.x - Tower.size.x / 2f - 3f, Top + 1f, T.z);
        Assert.True(Play.Until(() => At.y < 1.1f, 5f), "no landing");
        Play.Wait(0.5f);
        // Worked example: a tower top at 10 loses 10/200 = 0.05, leaving 0.95. The range allows
        // 0.2 of slack in the measured drop.
        Assert.InRange(Play.PM.PlayerHealth, 1f - Top / 200f, 1f - (Top - 0.2f) / 200f);
        Assert.StartsWith("FallDamage", Play.PM.SelfAudioSource.lastClip);

        float Health = Play.PM.PlayerHealth;
        // A crate 3 high.
        Play.Box(new Vector3(Spawn.x + 10f, 1.5f, Spawn.z), new Vector3(4f, 3f, 4f), LayerMask.NameToLayer("Ground"), "Wood");
        Put(Spawn.x + 10f, 4.5f, Spawn.z);
        Play.Wait(1f);
        Assert.Equal(4f, At.y, 1);
        // Four units along x is the crate's far edge (half width 2 from its centre), so the drop
        // is 3: under 5, no damage, only a step sound.
        Put(Spawn.x + 14f, 4f, Spawn.z);
        Assert.True(Play.Until(() => At.y < 1.1f, 5f), "no landing");
        Play.Wait(0.5f);
        Assert.Equal(Health, Play.PM.PlayerHealth);
        Assert.StartsWith("SandStep", Play.PM.SelfAudioSource.lastClip);
    }

    [Fact]
    public void TheLadderTakesAStandingPlayerUpAndLetsGoNearTheGround()
    {
        Beach();
        UISprite Stance = Play.Mover.MultiPositionButton;
        // Crouched, the ladder can't be grabbed.
        Play.Click("SetCrouch");
        Play.Wait(1.5f);
        Vector3 Ladder = Play.MapPart("Ladder").transform.position;
        Put(Ladder.x, At.y, Ladder.z);
        Key("W", 1f);
        Assert.Equal(1f, Stance.alpha);
        // Staying below 1 shows the crouched player never climbed.
        Assert.True(At.y < 1f);

        Put(Spawn.x, At.y, Spawn.z);
        Play.Click("SetStand");
        Play.Wait(1.5f);
        Put(Ladder.x, At.y, Ladder.z);
        Play.Frames(2);
        // On the ladder the stance button dims to half alpha and refuses clicks.
        Assert.Equal(0.5f, Stance.alpha);
        Assert.Contains("SetNextPos takes no touches", Play.Run("click SetNextPos"));
        float Foot = At.y;
        Key("W", 1f);
        // One second of W climbs V, checked to whole units. Letting go holds the height.
        Assert.Equal(Foot + V, At.y, 0);
        Play.Wait(1f);
        Assert.Equal(Foot + V, At.y, 0);
        Key("S", 1f);
        // Climbing down near the ground lets go of the ladder and brings the stance button back to
        // full alpha.
        Assert.Equal(1f, Stance.alpha);
        Play.Wait(2f);
        Assert.InRange(At.y, Foot - 0.2f, Foot + 0.2f);
        Assert.Equal(1f, Play.PM.PlayerHealth);
    }

    [Fact]
    public void BarbedWireCutsOnceASecondWaterPutsThePlayerBackAndTheZoneEdgeWarns()
    {
        Beach();
        BoxCollider Wire = Play.MapPart("BarbedWire");
        // Crawling through the wire cuts once a second; lying still in it does not.
        Play.Click("SetProne");
        Play.Wait(1.5f);
        // The player starts 0.2 short of the wire's near edge, so holding D crawls into it.
        Put(Wire.transform.position.x - Wire.size.x / 2f - 0.2f, At.y, Wire.transform.position.z);
        Play.Run("key D down");
        Play.Frames(3);
        // The first cut of 0.03 comes within three frames of entering the wire.
        Assert.Equal(0.97f, Play.PM.PlayerHealth, 3);
        Play.Wait(0.5f);
        Assert.Equal(0.97f, Play.PM.PlayerHealth, 3);
        Play.Wait(0.6f);
        // The second cut lands once a full second has passed: 1.1 s in, health is 0.94.
        Assert.Equal(0.94f, Play.PM.PlayerHealth, 3);
        Play.Run("key D up");
        Play.Wait(1.5f);
        Assert.Equal(0.94f, Play.PM.PlayerHealth, 3);
        Play.Click("SetStand");
        Play.Wait(1.5f);

        BoxCollider Sea = Play.MapPart("Water", "Water");
        // Five units inside the sea's near edge along z.
        Put(Spawn.x, At.y, Sea.transform.position.z - Sea.size.z / 2f + 5f);
        Play.Frames(2);
        // The player is sent back to the spawn's x and z.
        Moved(Spawn, 0f, 0f);
        Assert.True(Play.PM.NewWaveCountdown.activeSelf);
        Assert.Equal("You somehow fell out of the map! We've reset you back spawn and logged this event", Play.Label("NextWaveLabel"));
        Assert.Contains(Play.Requests(), R => R.ToUpperInvariant().Contains("&EC=FELL+OUT+OF+MAP&EA=BEACHMODE+LEVEL%3A+1&"));
        // The countdown overlay carrying the message hides again after 5 seconds.
        Play.Wait(5.1f);
        Assert.False(Play.PM.NewWaveCountdown.activeSelf);

        // 140 units from the zone's middle, walking on outward is slowed and warned; turning back clears it.
        Put(-240f, At.y, -1342f - 140f);
        Play.Frames(2);
        float Z = At.z;
        Key("S", 1f);
        // One second of S covers only 0.3 to 0.8 of V instead of a full V.
        Assert.InRange(Z - At.z, 0.3f * V, 0.8f * V);
        Assert.True(Play.Mover.OutRangeWarningActive);
        Assert.Equal("You can't leave the battle zone! [dd6666]Turn back now[-]", Play.Label("NextWaveLabel"));
        Key("W", 0.2f);
        Assert.False(Play.Mover.OutRangeWarningActive);
        Assert.False(Play.PM.NewWaveCountdown.activeSelf);
    }
}
