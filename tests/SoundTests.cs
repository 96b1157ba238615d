/*
 * Checks the game's audio: menu and per-mode ambience, the mission drum on each level start,
 * footstep clips chosen by the ground under the player, and a rule where a hurt sound is not cut
 * off by lesser sounds. The ambience and drum come from two singleton sources, and the player's
 * sounds come from the player's own source. Each check reads play counts and the last clip and
 * pitch from these sources.
 */
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 19: the mission drum, each mode's ambience, footsteps by ground and the player's sound rule.</summary>
public class SoundTests
{
    [Fact]
    public void EachLevelOpensWithTheDrumAndTheAmbienceFollowsTheMode()
    {
        Play.Begin();
        AudioSource Scape = SetSoundscapeSFX.Instance.SelfAudioSource, Sfx = SetSFX.Instance.SelfAudioSource;
        Assert.Equal("MenuAmbience", Scape.clip.name);
        Assert.True(Scape.loop && Scape.isPlaying);
        // Drums is pre-incremented on each pass, so each level entry must add exactly one play to
        // the count taken at the menu.
        int Drums = Sfx.playCount;
        foreach (Modes Mode in new[] { Modes.Soldier, Modes.Zombie, Modes.Beach })
        {
            Play.Enter(Mode);
            // The ambience clip is named after the mode, for example Beach gives BeachAmbience.
            Assert.Equal(Mode + "Ambience", Scape.clip.name);
            Assert.True(Scape.isPlaying);
            Assert.Equal(++Drums, Sfx.playCount);
            Assert.Equal("MissionStartDrum", Sfx.lastClip);
            Assert.Equal(1f, Sfx.lastPitch);
            Play.Click("MainMenu");
            Assert.Equal("MenuAmbience", Scape.clip.name);
        }
    }

    [Fact]
    public void FootstepsSoundOfTheGroundUnderfoot()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        AudioSource Ears = Play.PM.SelfAudioSource;
        // A 50-unit upward drag on the joystick walks forward for half a second so that a step
        // sound plays on the spawn sand.
        Play.Run("drag MovementJoystick 0 50");
        Play.Wait(0.5f);
        Assert.StartsWith("SandStep", Ears.lastClip);
        Play.Run("dragend MovementJoystick");

        // Up on the wooden tower.
        BoxCollider Tower = Play.MapPart("Ground", "Wood");
        // Places the mover 1 unit above the top of the wooden box and 1 unit inside its near z
        // edge, so it lands on wood and then walks onto more wood.
        Play.Mover.transform.position = Tower.transform.position + new Vector3(0f, Tower.size.y / 2f + 1f, -Tower.size.z / 2f + 1f);
        Play.Wait(1f);
        Play.Run("drag MovementJoystick 0 50");
        Play.Wait(0.5f);
        Play.Run("dragend MovementJoystick");
        Assert.StartsWith("WoodStep", Ears.lastClip);

        // Back from the spawn, inland, the sand gives way to dirt.
        Play.Mover.transform.position = Play.PM.LevelStartPosition;
        // Holding S walks back from the level start until a dirt step plays, which must happen
        // within 15 s.
        Play.Run("key S down");
        Assert.True(Play.Until(() => Ears.lastClip.StartsWith("DirtStep"), 15f), "no dirt underfoot");
        Play.Run("key S up");
    }

    [Fact]
    public void AHurtSoundPlaysOutWhileLesserSoundsWait()
    {
        Play.Begin();
        Play.Enter(Modes.Beach, 0);
        AudioSource Ears = Play.PM.SelfAudioSource;
        Play.PM.PlayerTakeDamage(0.01f);
        Assert.Equal("PlayerDamaged", Ears.clip.name);
        int Count = Ears.playCount;
        Play.PM.PlaySFX(Play.PM.BulletWhistleSFX);
        Assert.Equal("PlayerDamaged", Ears.clip.name);
        // The count is unchanged, so the whistle was not started at all while the hurt clip
        // played.
        Assert.Equal(Count, Ears.playCount);
        // Another waiting sound may cut in.
        Play.PM.PlayerTakeDamage(0.01f);
        // A second hurt sound counts as a new play even while the first is still sounding.
        Assert.Equal(Count + 1, Ears.playCount);
        Play.Wait(0.5f);
        Play.PM.PlaySFX(Play.PM.BulletWhistleSFX);
        Assert.Equal("PlayerDamaged", Ears.clip.name);
        // The whistle is refused 0.5 s after the hurt sound but accepted 1.1 s after it, so the
        // hurt sound's hold ends within that window.
        Play.Wait(0.6f);
        Play.PM.PlaySFX(Play.PM.BulletWhistleSFX);
        Assert.Equal("BulletWhistle", Ears.clip.name);
        // Sounds that don't wait cut each other off.
        Play.PM.PlaySFX(Play.PM.PlayerDamaged);
        Assert.Equal("PlayerDamaged", Ears.clip.name);
        Play.PM.PlaySFX(Play.PM.BulletWhistleSFX);
        Assert.Equal("BulletWhistle", Ears.clip.name);
    }
}
