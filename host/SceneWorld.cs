// The start (stands in for Unity's player with the game's scene and prefabs): see README.md.
using UnityEngine;

/// <summary>The world half of the example scene: the world's prefabs, both maps, the level data of every mode, cover
/// spots, ship destinations, the boss target and the alert, wired into the managers.</summary>
public static partial class Scene
{
    /// <summary>Middle of the Beach battle zone (PlayerMovementController keeps the player within 150 units of it).</summary>
    static readonly Vector3 BeachCenter = new Vector3(-240f, 0f, -1342f);

    /// <summary>Where the four landing craft head for (x), on the water just off the shore at z -1300.</summary>
    static readonly float[] ShipX = { -285f, -255f, -225f, -195f };
    const float ShipStartZ = -1150f, ShipStopZ = -1290f;

    static GameObject LevelHolder;

    static void BuildWorld()
    {
        // Prefabs of the world.
        GunManager Gun = Get<GunManager>();
        Gun.BulletPrefab = Projectile("BulletHandler", false);
        Gun.BulletPrefab.AddComponent<BulletHandler>();
        Gun.ShellPrefab = Projectile("Shell", true);
        Gun.BulletHolePrefab = Prefab("BulletHole");
        Gun.BulletDustPrefab = Effect("BulletDust");
        Gun.BloodSprayPrefab = Effect("BloodSpray");
        Gun.BulletImpactParticle = Effect("BulletImpactParticle");

        PlayerManager Player = Get<PlayerManager>();
        Player.AIPrefab = new GameObject[] { Enemy(false), Enemy(false), Enemy(false) };
        Player.AIZombiePrefab = Enemy(true);
        Player.ShipPrefab = Ship();

        EnemyManager Enemies = Get<EnemyManager>();
        for (int i = 1; i <= 3; i++)
        {
            Enemies.Taunts.Add(Clip("Taunt" + i));
            Enemies.ZombieTaunts.Add(Clip("ZombieTaunt" + i));
        }
        Enemies.BossLevelTarget = At("BossLevelTarget", null, BeachCenter + new Vector3(0f, 0f, -98f)).transform;

        // The boss-level alert floats over the bunker the soldiers rush for.
        GameObject Alert = At("AnimatedAlert", null, Enemies.BossLevelTarget.position + new Vector3(0f, 12f, 0f));
        Rigidbody AlertBody = Alert.AddComponent<Rigidbody>();
        AlertBody.isKinematic = true;
        AlertBody.useGravity = false;
        Alert.AddComponent<AnimatedAlert>();
        Alert.SetActive(false);
        Get<GamemodeManager>().AlertObj = Alert;

        Engine.RegisterResource("Map 1", MapOne());
        Engine.RegisterResource("Map 2", MapTwo());

        ShipDestinationManager Destinations = Add<ShipDestinationManager>(Make("ShipDestinationManager"));
        Destinations.Destinations = new Transform[ShipX.Length];
        for (int i = 0; i < ShipX.Length; i++)
        {
            Destinations.Destinations[i] = At("ShipDestination" + (i + 1), Destinations.gameObject, new Vector3(ShipX[i], 0f, ShipStopZ)).transform;
        }

        // Three rows of cover on the sand between the shore and the player, a sandbag wall (in the map) before each.
        CoverManager Covers = Add<CoverManager>(Make("CoverManager"));
        for (int i = 0; i < 27; i++)
        {
            GameObject Spot = At("Cover" + (i + 1), Covers.gameObject, new Vector3(-300f + 15f * (i % 9), 0f, -1310f - 15f * (i / 9)));
            Covers.CoverInfo.Add(new CoverData { CoverTransform = Spot.transform });
        }

        LevelDataManager Levels = Add<LevelDataManager>(Make("LevelDataManager"));
        LevelHolder = Levels.gameObject;
        LevelDataModes Soldier = new LevelDataModes(), Zombie = new LevelDataModes(), Beach = new LevelDataModes();
        Levels.LevelDataStore.AddRange(new[] { Soldier, Zombie, Beach });

        // Soldier: the player at ground level looking along +Z, 2 + L/3 soldiers ahead facing back. On level 1 the
        // first one stands 100 units straight ahead (its head at the player's eye height), the second off to the side.
        for (int L = 0; L < 25; L++)
        {
            LevelDataLevels Level = NewLevel(Soldier);
            Vector3 Spawn = new Vector3(20f + 6f * (L % 5), 0f, -6f * (L / 5));
            Marker(Level, "Soldier" + (L + 1) + "_Player", Spawn, 0f).IsPlayerSpawn = true;
            for (int k = 0; k < 2 + L / 3; k++)
            {
                Vector3 Offset = k == 0 ? new Vector3(0f, 0f, 100f + 4f * L) : new Vector3((k % 2 == 1 ? 1f : -1f) * (35f + 15f * k), 0f, 90f + 10f * k + 4f * L);
                Marker(Level, "Soldier" + (L + 1) + "_" + (k + 1), Spawn + Offset, 180f);
            }
        }
        for (int i = 0; i < 15; i++)
        {
            Patrol(Soldier, "Soldier" + (i + 1), new Vector3(-120f + 80f * (i % 5), 0f, 120f + 80f * (i / 5)), false);
        }
        for (int i = 0; i < 3; i++)
        {
            Patrol(Soldier, "SoldierHiding" + (i + 1), new Vector3(-80f + 100f * i, 0f, 340f), true);
        }

        // Zombie: one level, the player in the middle of a ring of eight spawn points 50 units out.
        LevelDataLevels Wave = NewLevel(Zombie);
        Vector3 Arena = new Vector3(-150f, 0f, -200f);
        Marker(Wave, "Zombie_Player", Arena, 0f).IsPlayerSpawn = true;
        for (int i = 0; i < 8; i++)
        {
            Quaternion Turn = Quaternion.Euler(0f, 45f * i, 0f);
            Marker(Wave, "Zombie_" + (i + 1), Arena + Turn * new Vector3(0f, 0f, 50f), 45f * i + 180f);
            Patrol(Zombie, "Zombie" + (i + 1), Arena + Turn * new Vector3(0f, 0f, 25f), i % 4 == 0);
        }

        // Beach: the player on the sand inside the battle zone, looking out to sea (+Z); 1 + L/8 landing craft out at
        // sea, each followed by its 3 + (L % 8) / 3 soldiers standing on its deck.
        for (int L = 0; L < 25; L++)
        {
            LevelDataLevels Level = NewLevel(Beach);
            string Name = "Beach" + (L + 1);
            Marker(Level, Name + "_Player", BeachCenter + new Vector3(12f * ((L + 2) % 5 - 2), 0f, -20f + 4f * (L / 5)), 0f).IsPlayerSpawn = true;
            for (int s = 0; s < 1 + L / 8; s++)
            {
                Vector3 ShipPos = new Vector3(ShipX[s % ShipX.Length], 0f, ShipStartZ);
                Marker(Level, Name + "_Ship" + (s + 1), ShipPos, 180f).IsShipSpawn = true;
                for (int k = 0; k < 3 + (L % 8) / 3; k++)
                {
                    // Deck-local (±1.2, 1, 3 - 2 row), turned with the ship (heading -Z).
                    Marker(Level, Name + "_Ship" + (s + 1) + "_" + (k + 1), ShipPos + new Vector3(k % 2 == 0 ? 1.2f : -1.2f, 1f, 2f * (k / 2) - 3f), 180f).ParentShipID = s;
                }
            }
        }
        for (int i = 0; i < 6; i++)
        {
            Patrol(Beach, "Beach" + (i + 1), BeachCenter + new Vector3(-75f + 30f * i, 0f, 10f), i % 3 == 2);
        }
    }

    /// <summary>An empty object at a local position, turned Yaw degrees about Y (Root when Parent is null).</summary>
    static GameObject At(string Name, GameObject Parent, Vector3 Position, float Yaw = 0f)
    {
        GameObject Go = Make(Name, Parent);
        Go.transform.localPosition = Position;
        Go.transform.localRotation = Quaternion.Euler(0f, Yaw, 0f);
        return Go;
    }

    /// <summary>An object with a box collider of that size on the layer, with the tag.</summary>
    static GameObject Box(string Name, GameObject Parent, Vector3 Position, Vector3 Size, string Layer, string Tag = "Untagged")
    {
        GameObject Go = At(Name, Parent, Position);
        Go.AddComponent<BoxCollider>().size = Size;
        Go.layer = LayerMask.NameToLayer(Layer);
        Go.tag = Tag;
        return Go;
    }

    /// <summary>A box that drifts when shot and is put back when the player leaves the level.</summary>
    static void Resettable(MapObjectResetManager Map, string Name, Vector3 Position, string Tag)
    {
        GameObject Go = Box(Name, Map.gameObject, Position, Vector3.one, "Default", Tag);
        Go.AddComponent<Rigidbody>().useGravity = false;
        Map.ObjectsToReset.Add(Go.AddComponent<ResetObjectPerLevel>());
    }

    /// <summary>A bullet or shell prefab: a small body on the Bullet layer, which no cast looks for.</summary>
    static GameObject Projectile(string Name, bool Falls)
    {
        GameObject Go = Prefab(Name);
        Go.layer = LayerMask.NameToLayer("Bullet");
        Go.AddComponent<SphereCollider>().radius = 0.02f;
        Go.AddComponent<Rigidbody>().useGravity = Falls;
        return Go;
    }

    static GameObject Effect(string Name)
    {
        GameObject Go = Prefab(Name);
        Go.AddComponent<ParticleSystem>();
        return Go;
    }

    /// <summary>A soldier or zombie prefab. The model (which tilts to the ground) holds the ragdoll parts: the body
    /// and, 2 units up, the head (tag hit_head), both on the Enemy layer.</summary>
    static GameObject Enemy(bool IsZombie)
    {
        GameObject Go = Prefab("EnemyHandler");
        Go.layer = LayerMask.NameToLayer("Enemy");
        EnemyHandler E = Go.AddComponent<EnemyHandler>();
        E.SelfAnimation = Go.AddComponent<Animation>();
        E.SelfAudioSource = Go.AddComponent<AudioSource>();
        E.SelfGunAudioSource = Go.AddComponent<AudioSource>();
        E.SelfAgent = Go.AddComponent<NavMeshAgent>();
        E.SelfAgent.speed = 2f;
        E.SelfAgent.stoppingDistance = IsZombie ? 2.5f : 2f;
        E.AIGunFire = Clip("AIGunFire");
        E.AIGunReload = Clip("AIGunReload");
        E.LineOfSightLayerMask = Mask("Default", "Water", "Ground", "Cover", "Player");
        GameObject Model = At("RotateToGroundNormal", Go, Vector3.zero);
        E.SelfRotateToGroundNormal = Model.AddComponent<RotateToGroundNormal>();
        E.SelfRotateToGroundNormal.GroundLayers = Mask("Water", "Ground");
        E.GroundAlignmentTransform = Model.transform;
        RagdollPart("Body", Model, new Vector3(0f, 0.85f, 0f), new Vector3(0.6f, 1.5f, 0.4f), "Untagged");
        E.HeadTransform = RagdollPart("Head", Model, new Vector3(0f, 2f, 0f), new Vector3(0.5f, 0.5f, 0.5f), "hit_head").transform;
        if (!IsZombie)
        {
            GameObject Flash = At("vp_MuzzleFlash", Model, new Vector3(0.25f, 1.5f, 0.9f));
            Flash.AddComponent<MeshRenderer>();
            E.MuzzleFlash = Flash.AddComponent<vp_MuzzleFlash>();
        }
        return Go;
    }

    static GameObject RagdollPart(string Name, GameObject Parent, Vector3 Position, Vector3 Size, string Tag)
    {
        GameObject Go = Box(Name, Parent, Position, Size, "Enemy", Tag);
        Go.AddComponent<Rigidbody>();
        return Go;
    }

    /// <summary>The landing craft: a 5 x 12 wooden deck (top 1 above the waterline), a bow ramp that lowers forward,
    /// the exit point past it, and two ropes from the hull to the ramp's tip.</summary>
    static GameObject Ship()
    {
        GameObject Go = Prefab("ShipHandler");
        ShipHandler Handler = Go.AddComponent<ShipHandler>();
        Box("Deck", Go, new Vector3(0f, 0.5f, 0f), new Vector3(5f, 1f, 12f), "Ground", "Wood");
        GameObject Ramp = At("Ramp", Go, new Vector3(0f, 1f, 6f));
        Handler.Ramps = new[] { Ramp.transform };
        Handler.ExitPosition = At("ExitPosition", Go, new Vector3(0f, 0f, 10f)).transform;
        GameObject Ropes = At("UpdateSelfRopePositions", Go, new Vector3(0f, 1f, 0f));
        Ropes.AddComponent<MeshRenderer>();
        UpdateSelfRopePositions Rope = Ropes.AddComponent<UpdateSelfRopePositions>();
        Rope.LeftLineRenderer = At("LeftRope", Ropes, Vector3.zero).AddComponent<LineRenderer>();
        Rope.RightLineRenderer = At("RightRope", Ropes, Vector3.zero).AddComponent<LineRenderer>();
        foreach (float Side in new[] { -2f, 2f })
        {
            string Name = Side < 0f ? "Left" : "Right";
            var List = Side < 0f ? Rope.LeftRopeTransforms : Rope.RightRopeTransforms;
            List.Add(At(Name + "RopePost", Go, new Vector3(Side, 3f, 3f)).transform);
            List.Add(At(Name + "RampTip", Ramp, new Vector3(Side, 3f, 0f)).transform);
        }
        return Go;
    }

    /// <summary>Map 1 (Soldier and Zombie): flat dirt with a few props.</summary>
    static GameObject MapOne()
    {
        GameObject Map = Prefab("Map 1");
        MapObjectResetManager Reset = Map.AddComponent<MapObjectResetManager>();
        Box("Ground", Map, new Vector3(0f, -5f, 0f), new Vector3(1400f, 10f, 1400f), "Ground", "Dirt");
        for (int i = 0; i < 3; i++)
        {
            Resettable(Reset, "ResetObjectPerLevel" + (i + 1), new Vector3(-40f + 50f * i, 0.5f, 60f), "Wood");
        }
        GameObject Ragdoll = At("RagdollForce", Map, new Vector3(-20f, 0f, 40f));
        Ragdoll.AddComponent<RagdollForce>().startingVelocity = new Vector3(0f, 0f, 1f);
        foreach (string Part in new[] { "RagdollBody", "RagdollHead" })
        {
            Box(Part, Ragdoll, new Vector3(0f, Part == "RagdollHead" ? 1.8f : 0.9f, 0f), new Vector3(0.5f, 0.5f, 0.5f), "Default").AddComponent<Rigidbody>().useGravity = false;
        }
        Box("CheckForBlocks", Map, new Vector3(-60f, 1.5f, 30f), new Vector3(10f, 3f, 1f), "Default").AddComponent<CheckForBlocks>();
        GameObject Road = At("RoadCreator", Map, new Vector3(0f, 0f, -40f));
        Road.AddComponent<RoadCreator>();
        Box("RoadTrig", Road, Vector3.zero, new Vector3(8f, 2f, 40f), "Ignore Raycast").AddComponent<RoadTrig>().GetComponent<BoxCollider>().isTrigger = true;
        At("T4MPlantObjSC", Map, new Vector3(60f, 0f, 20f)).AddComponent<T4MPlantObjSC>();
        return Map;
    }

    /// <summary>Map 2 (Beach): sea (z above -1300), sand, dirt inland; a tower with a ladder, barbed wire, sandbags,
    /// a buoy and a helicopter that flies off.</summary>
    static GameObject MapTwo()
    {
        GameObject Map = Prefab("Map 2");
        MapObjectResetManager Reset = Map.AddComponent<MapObjectResetManager>();
        Vector3 C = BeachCenter;
        GameObject Sea = Box("MovingWater", Map, C + new Vector3(0f, -5f, 342f), new Vector3(520f, 10f, 600f), "Water", "Water");
        Sea.AddComponent<MeshRenderer>().sharedMaterial = new Material("Water", ("_OverlayTrans", 0.6f));
        Sea.AddComponent<MovingWater>();
        // Dirt from 80 units behind the beach centre, inside the battle zone.
        Box("Sand", Map, C + new Vector3(0f, -5f, -19f), new Vector3(520f, 10f, 122f), "Ground", "Sand");
        Box("Dirt", Map, C + new Vector3(0f, -5f, -230f), new Vector3(520f, 10f, 300f), "Ground", "Dirt");
        Box("T4MPartSC", Map, C + new Vector3(-80f, 0.25f, -110f), new Vector3(20f, 0.5f, 20f), "Ground", "Sand").AddComponent<T4MPartSC>();
        // Behind-left of the level-1 spawn: a wooden platform 10 up, reached by the ladder on its +X side.
        Box("Tower", Map, C + new Vector3(-10f, 9.75f, -30f), new Vector3(6f, 0.5f, 6f), "Ground", "Wood");
        Box("Ladder", Map, C + new Vector3(-6.25f, 6f, -30f), new Vector3(1.5f, 12f, 2f), "Ladder").GetComponent<BoxCollider>().isTrigger = true;
        Box("TouchDamage", Map, C + new Vector3(6f, 0.75f, -20f), new Vector3(1f, 1.5f, 4f), "BarbedWire").AddComponent<TouchDamage>();
        for (int i = 0; i < 3; i++)
        {
            Box("Sandbags" + (i + 1), Map, C + new Vector3(0f, 0.3f, 30f - 15f * i), new Vector3(130f, 0.6f, 1f), "Cover", "Sand");
        }
        for (int i = 0; i < 2; i++)
        {
            Resettable(Reset, "ResetObjectPerLevel" + (i + 1), C + new Vector3(20f + 10f * i, 0.5f, 20f), "Wood");
        }
        GameObject Buoy = At("KeepUpright", Map, C + new Vector3(40f, 0.5f, 90f));
        Buoy.transform.localRotation = Quaternion.Euler(15f, 0f, 10f);
        Buoy.AddComponent<KeepUpright>();
        // Hovers where the main rotor's lift meets gravity (y 186) while the tail rotor spins up and pushes it out to sea
        // (+Z); some 45 s later, 2000 units from the player, it removes itself.
        GameObject Heli = At("RemoveSelfAltitude", Map, C + new Vector3(-60f, 186f, 80f));
        Rigidbody Body = Heli.AddComponent<Rigidbody>();
        Heli.AddComponent<RemoveSelfAltitude>().RootParent = Heli;
        foreach (HeliRotorSpin.Axis Axis in new[] { HeliRotorSpin.Axis.Y, HeliRotorSpin.Axis.X })
        {
            HeliRotorSpin Rotor = At(Axis == HeliRotorSpin.Axis.Y ? "HeliRotorSpin" : "HeliRotorSpinTail", Heli, new Vector3(0f, 2f, Axis == HeliRotorSpin.Axis.Y ? 0f : -6f)).AddComponent<HeliRotorSpin>();
            Rotor.SelectedAxis = Axis;
            Rotor.InitialSpeed = Axis == HeliRotorSpin.Axis.Y ? Rotor.MaxSpeed : 0f;
            Rotor.ParentHelicopter = Body;
        }
        return Map;
    }

    static LevelDataLevels NewLevel(LevelDataModes Mode)
    {
        LevelDataLevels Level = new LevelDataLevels();
        Mode.GetLevel.Add(Level);
        return Level;
    }

    /// <summary>A level's spawn marker (its mesh is hidden on Awake).</summary>
    static LevelDataHandler Marker(LevelDataLevels Level, string Name, Vector3 Position, float Yaw)
    {
        GameObject Go = At("LevelDataHandler_" + Name, LevelHolder, Position, Yaw);
        Go.AddComponent<MeshRenderer>();
        LevelDataHandler Handler = Go.AddComponent<LevelDataHandler>();
        Level.GetSpawn.Add(Handler);
        return Handler;
    }

    static void Patrol(LevelDataModes Mode, string Name, Vector3 Position, bool Hiding)
    {
        AIPatrolHandler Point = At("AIPatrolHandler_" + Name, LevelHolder, Position).AddComponent<AIPatrolHandler>();
        Point.isHidingSpot = Hiding;
        Mode.GetPatrolData.Add(Point);
    }
}
