/*
 * Checks the radar's enemy blips: each blip's place for the player's offset and the zoom, its
 * colour for the enemy's state, its depth, its size while firing, and that blips go away with
 * their level. Spot works out where a blip should be, and BlipOf fails the test when no blip lies
 * within 0.05 of that spot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Modes = GamemodeManager.Modes;

/// <summary>Job 13: the radar.</summary>
public class RadarTests
{
    static RadarManager Radar { get { return RadarManager.Instance; } }

    static List<UISprite> Blips()
    {
        // Blips are the radar's child sprites whose names start with the template's name.
        return Radar.GetComponentsInChildren<UISprite>().Where(S => S.name.StartsWith(Radar.BlipTemplate.name)).ToList();
    }

    /// <summary>Where the enemy's blip belongs: its flat offset times the zoom, pinned to the rim past 220 units.</summary>
    static Vector2 Spot(EnemyHandler E, float Zoom)
    {
        Vector3 Off = E.transform.position - Play.PM.PlayerPosition;
        // Height is dropped: world x and z become the blip's x and y. The distance is capped at
        // 220 before zooming, so a far enemy at zoom 0.5 sits 110 out.
        Vector3 On = Off.normalized * Mathf.Min(Off.magnitude, 220f) * Zoom;
        return new Vector2(On.x, On.z);
    }

    static UISprite BlipOf(EnemyHandler E, float Zoom)
    {
        Vector2 Want = Spot(E, Zoom);
        UISprite Blip = Blips().FirstOrDefault(B => ((Vector2)B.transform.localPosition - Want).magnitude < 0.05f);
        Assert.True(Blip != null, "no blip at " + Want);
        return Blip;
    }

    [Fact]
    public void BlipsShowTheEnemiesByDistanceZoomAndStateAndStickToTheRimBeyondRange()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        EnemyHandler First = Play.Enemies[0], Second = Play.Enemies[1];
        Assert.Equal(Play.Enemies.Count, Blips().Count);
        Assert.Equal(Radar.IdleBlipColor, BlipOf(First, 0.5f).color);
        // Blips within range draw at depth 3, and those pinned to the rim at 2.
        Assert.Equal(3, BlipOf(First, 0.5f).depth);

        // One ZoomOut moves from 0.5 to 1. Three more reach the 2.0 limit, and four ZoomIn bring
        // it back to 0.5.
        Play.Run("call RadarManager ZoomOut");
        Play.Frames(1);
        BlipOf(First, 1f);
        // Zoom steps by 0.5 within 0.5..2.0 (RadarManager's summary).
        Play.Run("call RadarManager ZoomOut");
        Play.Run("call RadarManager ZoomOut");
        Play.Run("call RadarManager ZoomOut");
        Play.Frames(1);
        BlipOf(First, 2f);
        for (int i = 0; i < 4; i++) Play.Run("call RadarManager ZoomIn");
        Play.Frames(1);
        BlipOf(First, 0.5f);

        // Colours follow the state (a wall keeps the suspicious one from seeing the player).
        Play.Box(new Vector3(20f, 5f, 50f), new Vector3(400f, 10f, 1f), 0);
        Second.AlertEnemy();
        Play.Frames(2);
        Assert.Equal(Radar.SuspectBlipColor, BlipOf(Second, 0.5f).color);
        First.AlertEnemyFull();
        Play.Frames(2);
        Assert.Equal(Radar.SeenBlipColor, BlipOf(First, 0.5f).color);
        First.KillAI();
        Play.Frames(2);
        Assert.Equal(Radar.DeadBlipColor, BlipOf(First, 0.5f).color);

        // The offset (300, 0, 40) is about 302.7 long, past 220, so the blip is pinned at 220 ×
        // 0.5 = 110.
        Second.transform.position = Play.PM.PlayerPosition + new Vector3(300f, 0f, 40f);
        Play.Frames(1);
        UISprite Far = BlipOf(Second, 0.5f);
        Assert.Equal(110f, ((Vector2)Far.transform.localPosition).magnitude, 2);
        Assert.Equal(2, Far.depth);
    }

    [Fact]
    public void AFiringEnemysBlipSwellsAndShrinksBackAndAnOfflineRadarShowsNone()
    {
        Play.Begin();
        Play.Enter(Modes.Soldier, 0);
        // The tutorial soldiers fire their drill: each shot swells the blip to twice its size.
        int Largest = 0, Smallest = 100;
        // Six hundred frames make ten seconds: blips are 15 wide at rest and 30 at a shot.
        for (int i = 0; i < 600; i++)
        {
            Play.Frames(1);
            foreach (UISprite B in Blips())
            {
                Largest = Mathf.Max(Largest, B.width);
                Smallest = Mathf.Min(Smallest, B.width);
            }
        }
        Assert.Equal(30, Largest);
        Assert.Equal(15, Smallest);

        UISprite[] Shown = Blips().ToArray();
        Play.Click("MainMenu");
        Play.Enter(Modes.Soldier, 11);
        Assert.Empty(Blips());
        // Blips from the earlier level compare equal to null once they have been destroyed.
        Assert.All(Shown, B => Assert.True(B == null, "a blip outlived its level"));
    }
}
