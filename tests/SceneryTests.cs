/*
 * Drives the game frame by frame through the Play harness to check scenery and debug behaviours: a
 * waypoint fly-through camera, an arrow-key mover, a T-pose key, a ragdoll's starting velocity,
 * and Beach mode's water, rotors, helicopter removal, ropes and bobbing alert. Each test calls
 * Play.Begin first. Input is sent as text commands through Play.Run. Time moves only through
 * Play.Frames, Play.Wait and Play.Until, so each assertion reads state after a known amount of
 * simulated time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 17: scenery and debug scripts.</summary>
public class SceneryTests
{
    [Fact]
    public void TheFlyThroughCameraArrowKeyMoverAndTPoseKeyWork()
    {
        Play.Begin();
        Transform Fly = Play.Find("FlyCam").transform;
        Transform Target = WaypointCam.waypoints[1];
        // Off is the starting angle to the second waypoint; the later check needs it at least
        // halved, which proves the camera turns and does not only move.
        float Off = Vector3.Angle(Fly.forward, Target.position - Fly.position), Path = 0f;
        // The 30-unit total at 10 units a second implies 3 seconds across 180 frames, that is 1/60
        // s per frame.
        for (int i = 0; i < 180; i++)
        {
            Vector3 Was = Fly.position;
            Play.Frames(1);
            // Summing the step taken each frame measures the length of the path, so a curving
            // flight still totals 30 rather than its straight-line chord.
            Path += Vector3.Distance(Was, Fly.position);
        }
        // 10 units a second along its own heading, turning toward the next waypoint.
        Assert.Equal(30f, Path, 1);
        Assert.True(Vector3.Angle(Fly.forward, Target.position - Fly.position) < Off / 2f);

        Transform Mover = Play.Find("SimpleController").transform;
        Vector3 From = Mover.position;
        float Speed = Mover.GetComponent<SimpleController>().Speed;
        // Both keys are held together for one second, so each axis must advance by the full Speed;
        // a move scaled down along the diagonal would fail both checks.
        Play.Run("key UpArrow down");
        Play.Run("key RightArrow down");
        Play.Wait(1f);
        Play.Run("key UpArrow up");
        Play.Run("key RightArrow up");
        Assert.Equal(From.z + Speed, Mover.position.z, 1);
        Assert.Equal(From.x + Speed, Mover.position.x, 1);

        Animation Pose = Play.Get<Animation>("DebugTestAnimations");
        Play.Run("key T down");
        Play.Frames(2);
        Play.Run("key T up");
        Assert.Equal("T-pose", Pose.playingClip);
    }

    [Fact]
    public void TheRagdollSetsOffAsOneBody()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        RagdollForce Ragdoll = Play.GM.MapZone1.GetComponentInChildren<RagdollForce>();
        Rigidbody[] Parts = Ragdoll.GetComponentsInChildren<Rigidbody>();
        // More than one body is required so that matching velocities show the whole ragdoll moving
        // together.
        Assert.True(Parts.Length > 1);
        Assert.All(Parts, P => Assert.Equal(Ragdoll.startingVelocity, P.velocity));
    }

    [Fact]
    public void BeachSceneryMovesWaterRotorsRopesAndTheAlertAndKeepsTheBuoyUp()
    {
        Play.Begin();
        // The Beach level's objects are then read from MapZone2.
        Play.Enter(Modes.Beach, 3);
        GameObject Map = Play.GM.MapZone2;

        Material Water = Map.GetComponentInChildren<MovingWater>().GetComponent<Renderer>().material;
        float Shade = Water.GetFloat("_OverlayTrans");
        Vector2 Offset = Water.GetTextureOffset("_OverlayTex");
        Play.Wait(1f);
        // After one second the overlay transparency must lie in 0.6 ± 0.074 and differ from its
        // start, so it varies over time.
        Assert.InRange(Water.GetFloat("_OverlayTrans"), 0.526f, 0.674f);
        Assert.NotEqual(Shade, Water.GetFloat("_OverlayTrans"));
        Assert.NotEqual(Offset, Water.GetTextureOffset("_OverlayTex"));

        Assert.Equal(0f, Vector3.Angle(Vector3.up, Map.GetComponentInChildren<KeepUpright>().transform.up), 2);

        // Only a rotor spinning about Y is picked, and its local rotation must change within a
        // single frame.
        HeliRotorSpin Rotor = Map.GetComponentsInChildren<HeliRotorSpin>().First(R => R.SelectedAxis == HeliRotorSpin.Axis.Y);
        Quaternion Turn = Rotor.transform.localRotation;
        Play.Frames(1);
        Assert.NotEqual(Turn, Rotor.transform.localRotation);
        Assert.True(Rotor.ParentHelicopter.velocity.y != 0f);
        // Once 2000 units from the player the helicopter goes.
        GameObject Heli = Map.GetComponentInChildren<RemoveSelfAltitude>().RootParent;
        Heli.transform.position = Play.PM.PlayerPosition + new Vector3(0f, 0f, 2000f);
        // Unity's == null is true for a destroyed object, so this passes once the helicopter root
        // is destroyed.
        Play.Frames(2);
        Assert.True(Heli == null);

        UpdateSelfRopePositions Ropes = Play.PM.ActiveShips[0].GetComponentInChildren<UpdateSelfRopePositions>();
        // The ramps may take up to 25 s to open; one more frame then lets the line renderers pick
        // up the final rope transforms.
        Assert.True(Play.Until(() => Play.PM.ActiveShips[0].AreRampsFullyOpen(), 25f));
        Play.Frames(1);
        for (int i = 0; i < Ropes.LeftRopeTransforms.Count; i++)
        {
            Assert.Equal(Ropes.LeftRopeTransforms[i].position, Ropes.LeftLineRenderer.GetPosition(i));
            Assert.Equal(Ropes.RightRopeTransforms[i].position, Ropes.RightLineRenderer.GetPosition(i));
        }

        // The bunker's alert bobs up to 3 units and turns to face the player.
        Transform Alert = Play.GM.AlertObj.transform;
        float Low = float.MaxValue, High = float.MinValue;
        // The lowest and highest heights over 240 frames give the bob range: above 0.05 proves it
        // moves, and at most 6 allows 3 units either way.
        for (int i = 0; i < 240; i++)
        {
            Play.Frames(1);
            Low = Mathf.Min(Low, Alert.position.y);
            High = Mathf.Max(High, Alert.position.y);
        }
        Assert.True(High - Low > 0.05f && High - Low <= 6f, "bob " + (High - Low));
        Vector3 Look = Play.PM.PlayerPosition - Alert.position;
        // Height is dropped so only the horizontal facing is compared, within 1 degree.
        Look.y = 0f;
        Assert.True(Vector3.Angle(Alert.forward, Look) < 1f);
    }
}
