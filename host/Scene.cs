// The start (stands in for Unity's player with the game's scene and prefabs): see README.md.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Action = ButtonHandler.ButtonAction;
using Modes = GamemodeManager.Modes;

/// <summary>
/// The example scene: what Unity's scene and prefab files would hold, built in code (blank placeholder art).
/// Everything is built under an inactive root, wired, then activated: managers first, so their Awake sets
/// Instance before the panels' scripts read it. Scene.cs holds the managers, cameras, player and the whole
/// NGUI interface; SceneWorld.cs the maps, level data and world prefabs.
/// </summary>
public static partial class Scene
{
    /// <summary>The scene's root, inactive while building.</summary>
    public static GameObject Root;
    /// <summary>
    /// Made as a separate top-level object, not under Root, so activating Root at the end of Build
    /// leaves the prefabs alone.
    /// </summary>
    static GameObject PrefabHolder;
    /// <summary>
    /// Every component made through Add, in the order made; Get searches it front to back, and
    /// Build clears it before anything is added again.
    /// </summary>
    static readonly List<Component> Added = new List<Component>();

    /// <summary>A new GameObject under Parent (Root if null).</summary>
    public static GameObject Make(string Name, GameObject Parent = null)
    {
        // Make is used only after Build has made Root, so a null Parent always has a root to fall
        // back on.
        GameObject Go = new GameObject(Name);
        // Setting transform.parent keeps the world position, so callers set positions after Make,
        // as BuildDebug does with world coordinates.
        Go.transform.parent = (Parent ?? Root).transform;
        return Go;
    }

    /// <summary>AddComponent and remember it for Get.</summary>
    public static T Add<T>(GameObject Go) where T : Component
    {
        // The component is recorded as well as added, so the builders can later find the managers
        // with Get instead of passing them around.
        T C = Go.AddComponent<T>();
        Added.Add(C);
        return C;
    }

    /// <summary>The first T added through Add (the managers).</summary>
    public static T Get<T>() where T : Component
    {
        // Insertion order decides which match comes first. Get<Camera> returns the main camera
        // made in BuildManagers, not the skybox camera made after it, and Get<AudioSource> returns
        // the source on SetSFX.
        foreach (Component C in Added)
            if (C is T) return (T)C;
        // Null means no component of that type was added through Add; Get never searches the
        // scene.
        return null;
    }

    /// <summary>A blank one-second clip.</summary>
    public static AudioClip Clip(string Name) { return AudioClip.Create(Name, 44100, 1, 44100, false); }

    /// <summary>A prefab: made under the hidden prefab holder and marked as an asset.</summary>
    public static GameObject Prefab(string Name)
    {
        // A prefab goes under PrefabHolder, not Root, so it never becomes active with the scene;
        // the radar's blip template is made this way.
        GameObject Go = Make(Name, PrefabHolder);
        Engine.MarkPrefab(Go);
        return Go;
    }

    /// <summary>The mask of the named layers.</summary>
    public static LayerMask Mask(params string[] LayerNames)
    {
        // An empty name list gives 0, a mask that matches no layer.
        int Bits = 0;
        // With the layer table Build sets, "Ground" is layer 8, so Mask("Ground") is 1 << 8 = 256;
        // naming a layer twice sets the same bit twice, which changes nothing.
        foreach (string Name in LayerNames) Bits |= 1 << LayerMask.NameToLayer(Name);
        return Bits;
    }

    /// <summary>The panel of each ScreenManager.Screens value.</summary>
    static GameObject[] Panels;

    /// <summary>Builds the whole scene and activates it (the PlayerPrefs file named in Engine.PrefsFile is kept).</summary>
    public static void Build()
    {
        // Read before Reset and written back after it, so a file name set before Build, as Main
        // does, is kept whatever Reset does; a null name is not written back.
        string Prefs = Engine.PrefsFile;
        Engine.Reset();
        if (Prefs != null) Engine.PrefsFile = Prefs;
        // Makes number formatting and parsing inside the game's scripts use a dot for decimals,
        // whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // 32 layers, index = layer; the unnamed ones are empty.
        Engine.LayerNames = ("Default,TransparentFX,Ignore Raycast,,Water,UI,,,Ground,Enemy,Player,Bullet,Ladder,BarbedWire,Cover" + new string(',', 17)).Split(',');
        // Without this, Get would find components left over from an earlier Build.
        Added.Clear();
        Root = new GameObject("Scene");
        // Components added below an inactive root do not wake, so their Awake waits for the
        // SetActive(true) below, after all fields are wired.
        Root.SetActive(false);
        PrefabHolder = new GameObject("Prefabs");
        Engine.MarkPrefab(PrefabHolder);

        // BuildUI, BuildIngame and Build itself call Get on the managers, player and gun made
        // here, so BuildManagers must run first; BuildUI also fills Panels, which is read after
        // activation.
        BuildManagers();
        BuildUI();
        BuildDebug();
        BuildWorld();
        Root.SetActive(true);
        // The panels' scripts have woken; the brief is saved active under a hidden in-game panel, so it first
        // shows (drum and all) when a level opens that panel.
        Panels[(int)ScreenManager.Screens.Ingame].SetActive(false);
        // The brief was made inactive; setting it active while its in-game panel is hidden keeps
        // it invisible but active, ready for when the panel opens.
        Get<MissionBriefManager>().gameObject.SetActive(true);
    }

    static void BuildManagers()
    {
        // Made first, so it is first in Added and first to wake when Root activates.
        IAS_Manager Ias = Add<IAS_Manager>(Make("IAS_Manager"));
        Ias.BundleID = "com.example.snipershooter";
        Ias.AppVersion = "1.0";
        Add<GamemodeManager>(Make("GamemodeManager"));
        Add<ScreenManager>(Make("ScreenManager"));

        SetSFX Sfx = Add<SetSFX>(Make("SetSFX"));
        // The source sits on the SetSFX object itself and is also recorded, so Get<AudioSource>
        // returns this one.
        Sfx.SelfAudioSource = Add<AudioSource>(Sfx.gameObject);
        Sfx.Clips = new[] { Clip("Beep"), Clip("MissionStartDrum") };
        SetSoundscapeSFX Scape = Add<SetSoundscapeSFX>(Make("SetSoundscapeSFX"));
        Scape.SelfAudioSource = Add<AudioSource>(Scape.gameObject);
        Scape.Soundscapes = new[] { Clip("MenuAmbience"), Clip("SoldierAmbience"), Clip("ZombieAmbience"), Clip("BeachAmbience") };

        SkyboxManager Sky = Add<SkyboxManager>(Make("SkyboxManager"));
        // Three skyboxes, one for each name below, each a child of the manager with a renderer of
        // its own.
        Sky.Skyboxes = new GameObject[3];
        string[] Skies = { "NormalSky", "SpookySky", "BeachSky" };
        for (int i = 0; i < 3; i++)
        {
            Sky.Skyboxes[i] = Make(Skies[i], Sky.gameObject);
            Add<MeshRenderer>(Sky.Skyboxes[i]);
        }

        GameCameraManager Cams = Add<GameCameraManager>(Make("GameCameraManager"));
        Add<EnemyManager>(Make("EnemyManager"));

        // The player: eye at its transform, the capsule hanging below, the main camera and the rifle on it.
        GameObject Player = Make("Player");
        // Tag and layer are set on the player object only; its children, the camera and the gun,
        // keep the default layer.
        Player.tag = "Player";
        Player.layer = LayerMask.NameToLayer("Player");
        PlayerManager PM = Add<PlayerManager>(Player);
        PlayerMovementController PMC = Add<PlayerMovementController>(Player);
        PMC.SelfCharController = Add<CharacterController>(Player);
        PMC.SelfCollider = Add<CapsuleCollider>(Player);
        // The array is typed CapsuleCollider, so the character controller and the collider take
        // the same shape. A height of 1 centred at -0.5 spans y from -1 to 0, so the capsule hangs
        // below the transform, which is the eye.
        foreach (CapsuleCollider Capsule in new[] { PMC.SelfCharController, PMC.SelfCollider })
        {
            Capsule.height = 1f;
            Capsule.radius = 0.3f;
            Capsule.center = new Vector3(0f, -0.5f, 0f);
        }
        PMC.Speed = 5f;
        PMC.MaxHeadBob = 0.1f;
        PMC.HeadBobSpeed = 0.5f;
        // With Build's layer table this is 1 + 16 + 256 + 16384 = 16657: Default, Water, Ground
        // and Cover, but not Enemy or Player.
        PMC.RaycastHitLayers = Mask("Default", "Water", "Ground", "Cover");
        PMC.DirtFootsteps = new List<AudioClip> { Clip("DirtStep1"), Clip("DirtStep2") };
        PMC.WoodFootsteps = new List<AudioClip> { Clip("WoodStep1"), Clip("WoodStep2") };
        PMC.SandFootsteps = new List<AudioClip> { Clip("SandStep1"), Clip("SandStep2") };
        PM.SelfAudioSource = Add<AudioSource>(Player);
        PM.BulletWhistleSFX = Clip("BulletWhistle");
        PM.PlayerDamaged = Clip("PlayerDamaged");
        PM.FallDamage = new List<AudioClip> { Clip("FallDamage1"), Clip("FallDamage2") };

        GameObject MainCamera = Make("MainCamera", Player);
        // One Camera is shared by the camera manager and the player manager through the chained
        // assignment.
        Cams.MainCamera = PM.MainCamera = Add<Camera>(MainCamera);
        // A kinematic body without gravity does not fall; the menu's drag area and the sky
        // camera's follower are given this body, not the Camera.
        Rigidbody CamBody = Add<Rigidbody>(MainCamera);
        CamBody.isKinematic = true;
        CamBody.useGravity = false;
        PMC.CameraTransform = MainCamera.transform;

        GunManager Gun = Add<GunManager>(Make("GunManager", MainCamera));
        Add<MeshRenderer>(Gun.gameObject);
        Add<Animation>(Gun.gameObject);
        // The muzzle is a child of the gun, one unit ahead of it along local z, so bullets start
        // in front of the rifle wherever the camera turns.
        Gun.BulletSpawnTransform = Make("Muzzle", Gun.gameObject).transform;
        Gun.BulletSpawnTransform.localPosition = new Vector3(0f, 0f, 1f);
        Gun.WeaponFireSFX = Clip("WeaponFire");
        Gun.ReloadSFX = Clip("Reload");
        Gun.BulletHitSFX = Clip("BulletHit");
        // Default 1, Water 16, Ground 256, Enemy 512, BarbedWire 8192 and Cover 16384 sum to
        // 25361; Ground alone, 256, is the blocking mask below.
        Gun.BulletHitLayers = Mask("Default", "Water", "Ground", "Enemy", "Cover", "BarbedWire");
        Gun.BulletBlockingLayers = Mask("Ground");

        // Under Root, not under the player, so the player's movement does not carry it;
        // RealSkyCamFollow is given the main camera's body to follow its rotation.
        GameObject SkyCam = Make("SkyboxCamera");
        Cams.SkyboxCamera = Add<Camera>(SkyCam);
        Rigidbody SkyBody = Add<Rigidbody>(SkyCam);
        SkyBody.isKinematic = true;
        SkyBody.useGravity = false;
        Add<RealSkyCamFollow>(SkyCam).MainCamRotation = CamBody;

        Cams.CutsceneCamPos = Make("CutsceneCamPos").transform;
        // The cutscene pose, 30 up and 80 back, tilted 15 degrees down.
        Cams.CutsceneCamPos.position = new Vector3(0f, 30f, -80f);
        Cams.CutsceneCamPos.rotation = Quaternion.Euler(15f, 0f, 0f);
        // The camera is saved where the menu first shows it.
        MainCamera.transform.position = Cams.CutsceneCamPos.position;
        MainCamera.transform.rotation = Cams.CutsceneCamPos.rotation;
    }

    // ---- NGUI helpers ----

    /// <summary>A UI object (on the UI layer), optionally starting hidden.</summary>
    static GameObject UI(string Name, GameObject Parent, bool Active = true)
    {
        GameObject Go = Make(Name, Parent);
        // Every UI object goes on the UI layer, which is layer 5 in Build's table.
        Go.layer = LayerMask.NameToLayer("UI");
        // Set after parenting, so a hidden object is inactive from the start and wakes only when
        // something later activates it.
        Go.SetActive(Active);
        return Go;
    }

    static UISprite Sprite(string Name, GameObject Parent, string SpriteName = null, bool Active = true)
    {
        UISprite S = Add<UISprite>(UI(Name, Parent, Active));
        // With no sprite name given, the object's name is used, so Sprite("Radar", ...) shows the
        // sprite "Radar".
        S.spriteName = SpriteName ?? Name;
        return S;
    }

    static UILabel Label(string Name, GameObject Parent, string Text = "")
    {
        UILabel L = Add<UILabel>(UI(Name, Parent));
        L.text = Text;
        return L;
    }

    /// <summary>A touchable UI object: a widget of type T with NGUI's touch area.</summary>
    static T Touch<T>(string Name, GameObject Parent) where T : Component
    {
        // The object is named for what it does, so command lines can reach it by that name through
        // GameObject.Find.
        GameObject Go = UI(Name, Parent);
        // Commands.Touch sends touch events only to an object with an enabled Collider2D, so this
        // collider is what makes the widget touchable from the command line.
        Add<BoxCollider2D>(Go);
        return Add<T>(Go);
    }

    /// <summary>A button: sprite, touch area and ButtonHandler.</summary>
    static ButtonHandler Button(string Name, GameObject Parent, Action Do, Modes Mode = Modes.None, int Param = 0)
    {
        UISprite S = Touch<UISprite>(Name, Parent);
        // Overrides the "FireWeapon"-style default that the object name would give; BuildIngame
        // changes it again for the fire button.
        S.spriteName = "Button";
        ButtonHandler B = Add<ButtonHandler>(S.gameObject);
        B.SelectedAction = Do;
        B.SelectedMode = Mode;
        // The level buttons pass their zero-based index here; other buttons keep 0.
        B.AdditionalParam = Param;
        return B;
    }

    static void BuildUI()
    {
        GameCameraManager Cams = Get<GameCameraManager>();
        GamemodeManager GM = Get<GamemodeManager>();
        PlayerManager PM = Get<PlayerManager>();
        PlayerMovementController PMC = Get<PlayerMovementController>();
        UIRoot UIRoot = Add<UIRoot>(UI("UIRoot", null));
        GameObject UIRootGo = UIRoot.gameObject;
        // One panel per Screens value, named by casting the index to the enum, so panel i belongs
        // to screen i.
        Panels = new GameObject[11];
        for (int i = 0; i < Panels.Length; i++) Panels[i] = UI(((ScreenManager.Screens)i).ToString(), UIRootGo);
        // The same array, not a copy. Commands.Show indexes ScreenPanels by (int)CurrentScreen, so
        // the order must stay the enum's.
        Get<ScreenManager>().ScreenPanels = Panels;

        // Main menu: Play, Options, More games, the menu camera's drag area and NGUI's inventory example.
        GameObject Menu = Panels[(int)ScreenManager.Screens.MainMenu];
        Button("EnterModeSelection", Menu, Action.EnterModeSelection);
        Button("Options", Menu, Action.Options);
        Button("MoreGames", Menu, Action.MoreGames);
        DragMoveCam Drag = Touch<DragMoveCam>("DragMoveCam", Menu);
        Drag.SelfUIRoot = UIRoot;
        // The drag area is given the main camera's kinematic Rigidbody, not its transform or
        // Camera.
        Drag.MainCamera = Cams.MainCamera.GetComponent<Rigidbody>();
        BuildInventory(Menu);

        GameObject ModeMenu = Panels[(int)ScreenManager.Screens.ModeSelection];
        Button("Soldier", ModeMenu, Action.EnterLevelSelect, Modes.Soldier);
        Button("Zombie", ModeMenu, Action.EnterLevelSelect, Modes.Zombie, 0);
        Button("Beach", ModeMenu, Action.EnterLevelSelect, Modes.Beach);
        Button("MainMenu", ModeMenu, Action.MainMenu);

        GameObject Select = Panels[(int)ScreenManager.Screens.LevelSelection];
        LevelselectManager Levels = Add<LevelselectManager>(UI("LevelselectManager", Select));
        Levels.LevelButtonSprites = new List<UISprite>();
        Levels.LevelLockSprites = new List<UISprite>();
        Levels.UnlockedColor = Color.white;
        Levels.LockedColor = new Color(0.4f, 0.4f, 0.4f, 1f);
        // Twenty-five buttons, Level1 to Level25, each passing its index: Level1 passes 0, Level25
        // passes 24. The sprite and lock lists are filled in the same loop, so entry i of each
        // belongs to the same level.
        for (int i = 0; i < 25; i++)
        {
            ButtonHandler B = Button("Level" + (i + 1), Levels.gameObject, Action.LevelSelected, Modes.None, i);
            Levels.LevelButtonSprites.Add(B.GetComponent<UISprite>());
            // The lock sprite is a child of its button, named Lock1 and so on, but shows the
            // shared sprite "Lock".
            Levels.LevelLockSprites.Add(Sprite("Lock" + (i + 1), B.gameObject, "Lock"));
        }
        Add<ResetScrollViewOnEnable>(Touch<UIScrollBar>("ResetScrollViewOnEnable", Select).gameObject);
        Button("MainMenu", Select, Action.MainMenu);

        BuildIngame(Panels[(int)ScreenManager.Screens.Ingame], Cams, GM, PM, PMC);

        GameObject Complete = Panels[(int)ScreenManager.Screens.LevelComplete];
        ChangeLabelFinalLevel Final = Add<ChangeLabelFinalLevel>(UI("ChangeLabelFinalLevel", Complete));
        // Both fields refer to one button object; its label is made as its child on the next line.
        Final.ButtonNext = Final.ButtonFinal = Button("NextLevel", Complete, Action.NextLevel).gameObject;
        Final.ButtonLabel = Label("ButtonLabel", Final.ButtonNext, "Next Level");
        Final.ReplayButton = Button("RetryLevel", Complete, Action.RetryLevel).gameObject;
        Final.MoreGames = Button("MoreGames", Complete, Action.MoreGames).gameObject;
        Final.MoreNewButton = Button("MoreGames", Complete, Action.MoreGames).gameObject;
        // The second more-games button starts hidden; the first stays visible.
        Final.MoreNewButton.SetActive(false);
        Button("MainMenu", Complete, Action.MainMenu);

        GameObject Failed = Panels[(int)ScreenManager.Screens.LevelFailed];
        UpdateFailureReason Reason = Add<UpdateFailureReason>(UI("UpdateFailureReason", Failed));
        // The label is a child of the UpdateFailureReason object, which writes the failure text
        // into it.
        Reason.SelfLabel = Label("SelfLabel", Reason.gameObject);
        Button("RetryLevel", Failed, Action.RetryLevel);
        Button("MainMenu", Failed, Action.MainMenu);

        GameObject ZombieEnd = Panels[(int)ScreenManager.Screens.ZombieModeEnd];
        Button("RetryLevel", ZombieEnd, Action.RetryLevel);
        Button("TwitterShare", ZombieEnd, Action.TwitterShare);
        Button("MainMenu", ZombieEnd, Action.MainMenu);

        GameObject Back = Panels[(int)ScreenManager.Screens.Backscreen];
        Button("BackscreenNo", Back, Action.BackscreenNo);
        Button("BackscreenYes", Back, Action.BackscreenYes);
        Button("BackscreenRate", Back, Action.BackscreenRate);

        GameObject Rate = Panels[(int)ScreenManager.Screens.AskRate];
        Button("AskRateYes", Rate, Action.AskRateYes);
        Button("CloseAskRate", Rate, Action.CloseAskRate);

        // Options: control method switch, axis inversion, sensitivity, momentum and their reset buttons.
        GameObject Options = Panels[(int)ScreenManager.Screens.Options];
        ControlSwitchHandler Switch = Touch<ControlSwitchHandler>("ControlSwitchHandler", Options);
        // The slider sits on the same touchable object as the switch handler, with the label as
        // its child.
        Add<UISlider>(Switch.gameObject);
        Switch.SelectedControlLabel = Label("SelectedControlLabel", Switch.gameObject);
        InvertXAxisHandler InvertX = Touch<InvertXAxisHandler>("InvertXAxisHandler", Options);
        UIToggle ToggleX = Add<UIToggle>(InvertX.gameObject);
        // Commands.Set sets a toggle's value, which runs its onChange, so "set InvertXAxisHandler
        // true" reaches OptionChanged through this list.
        ToggleX.onChange.Add(InvertX.OptionChanged);
        InvertYAxisHandler InvertY = Touch<InvertYAxisHandler>("InvertYAxisHandler", Options);
        Add<UIToggle>(InvertY.gameObject).onChange.Add(InvertY.OptionChanged);
        MovementSensitivtyHandler Sense = Touch<MovementSensitivtyHandler>("MovementSensitivtyHandler", Options);
        UISlider SenseSlider = Add<UISlider>(Sense.gameObject);
        // The handler is not yet on onChange when this 0.5 is set; it is added on the next line.
        SenseSlider.value = 0.5f;
        SenseSlider.onChange.Add(Sense.SensitivityChanged);
        MovementMomentumAmount Momentum = Touch<MovementMomentumAmount>("MovementMomentumAmount", Options);
        UISlider MomentumSlider = Add<UISlider>(Momentum.gameObject);
        MomentumSlider.value = 0.5f;
        MomentumSlider.onChange.Add(Momentum.MomentumChanged);
        // Only the sensitivity slider and the X-axis toggle get reset buttons; momentum and the
        // Y-axis toggle have none.
        Touch<ResetSliderValue>("ResetSliderValue", Options).TargetSlider = SenseSlider;
        Touch<ResetCheckboxValue>("ResetCheckboxValue", Options).TargetToggle = ToggleX;
    }

    /// <summary>The in-game screen: the HUD (IngameUI), blood screen, warning bar and mission brief.</summary>
    static void BuildIngame(GameObject Ingame, GameCameraManager Cams, GamemodeManager GM, PlayerManager PM, PlayerMovementController PMC)
    {
        // The HUD object is both the player manager's IngameUI and the parent of everything built
        // below it.
        GameObject Hud = PM.IngameUI = UI("IngameUI", Ingame);
        UIDraggableCamera Look = PM.DraggableCamera = Touch<UIDraggableCamera>("UIDraggableCamera", Hud);
        // The script is disabled but its touch area stays enabled, so Commands.Touch still sends
        // it events.
        Look.enabled = false;

        GunManager Gun = Get<GunManager>();
        // The fire button is built like any other, then its sprite is changed to "FireButton",
        // with its label as a child.
        Gun.FireButton = Button("FireWeapon", Hud, Action.FireWeapon).GetComponent<UISprite>();
        Gun.FireButton.spriteName = "FireButton";
        Gun.FireLabel = Label("FireLabel", Gun.FireButton.gameObject, "Fire");
        Button("AimWeapon", Hud, Action.AimWeapon);
        Cams.AimZoomScrollBar = Touch<UIScrollBar>("AimZoomScrollBar", Hud);
        // Unlike the sensitivity slider, the handler is added before the value is set, so
        // UpdateAimZoom is already on onChange when the 0.5 arrives.
        Cams.AimZoomScrollBar.onChange.Add(Cams.UpdateAimZoom);
        Cams.AimZoomScrollBar.value = 0.5f;
        // Hidden at start; the camera manager holds it to show while aiming, with the joystick
        // colours set below.
        Cams.AimOverlay = Sprite("AimOverlay", Hud, null, false).gameObject;
        Cams.JoystickBGStandard = Color.white;
        Cams.JoystickBGAimOverlay = new Color(1f, 1f, 1f, 0.3f);
        Button("Turn180", Hud, Action.Turn180);
        Button("Options", Hud, Action.Options);
        Button("MainMenu", Hud, Action.MainMenu);

        // Stances and jump (Beach).
        Button("SetStand", Hud, Action.SetStand);
        Button("SetCrouch", Hud, Action.SetCrouch);
        Button("SetProne", Hud, Action.SetProne);
        ButtonHandler NextPos = Button("SetNextPos", Hud, Action.SetNextPos);
        // The stance sprite is a child of SetNextPos and starts on the standing sprite.
        PMC.MultiPositionButton = Sprite("MultiPositionButton", NextPos.gameObject, "SoldierStanding");
        ButtonHandler Jump = Button("Jump", Hud, Action.Jump);
        // The gamemode manager gets the jump object, the movement controller its sprite: two views
        // of one button.
        GM.JumpBtn = Jump.gameObject;
        PMC.JumpButton = Jump.GetComponent<UISprite>();

        // Movement: the joystick (its base takes the drags, the stick is its child) and the four buttons.
        JoystickButtonAlpha Alpha = Add<JoystickButtonAlpha>(UI("JoystickButtonAlpha", Hud));
        GM.Joystick = Alpha.gameObject;
        MovementJoystick Stick = Touch<MovementJoystick>("MovementJoystick", Alpha.gameObject);
        // The joystick base sprite sits on the touchable MovementJoystick object, which takes the
        // drags, and is shared by JoystickButtonAlpha and the camera manager.
        Alpha.JoystickBG = Cams.JoystickBG = Add<UISprite>(Stick.gameObject);
        Alpha.JoystickBG.spriteName = "JoystickBG";
        Alpha.JoystickBG.width = 180;
        Alpha.JoystickBG.height = 113;
        Alpha.JoystickButton = Sprite("JoystickButton", Stick.gameObject);
        Alpha.JoystickButton.width = 180;
        Alpha.JoystickButton.height = 113;
        // The stick moves the JoystickButton child, which has the same 180 by 113 size as the
        // base.
        Stick.JoystickObject = Alpha.JoystickButton.gameObject;
        GameObject Walk = GM.Buttons = UI("MovementButtons", Hud);
        // Each button is named by its value and shows "Arrow" plus that name, e.g. FWD shows
        // "ArrowFWD".
        foreach (MovementButtonHandler.Buttons Way in new[] { MovementButtonHandler.Buttons.FWD, MovementButtonHandler.Buttons.BWD, MovementButtonHandler.Buttons.LFT, MovementButtonHandler.Buttons.RGT })
        {
            UISprite WaySprite = Touch<UISprite>(Way.ToString(), Walk);
            WaySprite.spriteName = "Arrow" + Way;
            Add<MovementButtonHandler>(WaySprite.gameObject).SelectedButton = Way;
        }

        // Radar: blips are made as children of RadarManager from the template prefab.
        RadarManager Radar = Add<RadarManager>(UI("RadarManager", Hud));
        Add<UISprite>(Radar.gameObject).spriteName = "Radar";
        Radar.RadarInner = Sprite("RadarInner", Radar.gameObject);
        Radar.RadarPlayer = Sprite("RadarPlayer", Radar.gameObject);
        Radar.RadarOfflineLabel = Label("RadarOfflineLabel", Radar.gameObject, "Radar offline");
        // The template is a prefab, so it lives outside Root; Prefab uses Make rather than UI, so
        // the UI layer is set by hand.
        Radar.BlipTemplate = Prefab("RadarBlip");
        Radar.BlipTemplate.layer = LayerMask.NameToLayer("UI");
        Add<UISprite>(Radar.BlipTemplate).spriteName = "MinimapDot";
        Radar.DeadBlipColor = new Color(0.3f, 0.3f, 0.3f, 1f);
        Radar.IdleBlipColor = new Color(0f, 1f, 0f, 1f);
        Radar.SuspectBlipColor = new Color(1f, 1f, 0f, 1f);
        Radar.SeenBlipColor = new Color(1f, 0f, 0f, 1f);

        PM.HealthDisplay = Label("HealthDisplay", Hud);
        PM.TargetsDisplay = Label("TargetsDisplay", Hud);
        PM.LevelNumberDisplay = Label("LevelNumberDisplay", Hud);
        PM.NewWaveCountdown = UI("NewWaveCountdown", Hud);
        PM.NextWaveLabel = Label("NextWaveLabel", PM.NewWaveCountdown);
        // Hidden only after its label is made inside it, so the label waits with it.
        PM.NewWaveCountdown.SetActive(false);

        TutorialManager Tutorial = Add<TutorialManager>(UI("TutorialManager", Hud));
        Tutorial.TutorialLabel = Label("TutorialLabel", Tutorial.gameObject);
        // In the order the steps show them: swipe, radar, aim, fire, walk, zoom.
        foreach (string Hint in new[] { "TutorialSwipe", "TutorialRadar", "TutorialAim", "TutorialFire", "TutorialWalk", "TutorialZoom" })
            Tutorial.TutorialAnimations.Add(Sprite(Hint, Tutorial.gameObject, null, false).gameObject);

        BloodScreenManager Blood = Add<BloodScreenManager>(UI("BloodScreenManager", Ingame));
        Blood.BloodScreen = Sprite("BloodScreen", Blood.gameObject);
        // Alpha 0 makes the blood screen fully transparent until the manager raises it.
        Blood.BloodScreen.alpha = 0f;

        WarningBarManager Warning = Add<WarningBarManager>(UI("WarningBarManager", Ingame));
        // The bar container is 400 wide and starts hidden; its inner background and time label are
        // its children.
        UISprite Bar = Sprite("WarningBarContainer", Warning.gameObject, null, false);
        Bar.width = 400;
        Warning.WarningBarContainer = Bar.gameObject;
        Warning.WarningBarInnerBG = Sprite("WarningBarInnerBG", Bar.gameObject);
        Warning.WarningBarTimeRem = Label("WarningBarTimeRem", Bar.gameObject);

        // The mission brief shows each time the in-game screen opens; HideMissionBrief is its close button's event.
        MissionBriefManager Brief = Add<MissionBriefManager>(UI("MissionBriefManager", Ingame, false));
        TweenAlpha BriefTween = Add<TweenAlpha>(Brief.gameObject);
        // Half a second, which is 30 host frames of 1/60 s each.
        BriefTween.duration = 0.5f;
        Brief.BriefTween = BriefTween;
        Brief.BriefLabel = Label("BriefLabel", Brief.gameObject);
        // The close button is a child of the brief, so hiding the brief hides its button too.
        Button("ForceStartMission", Brief.gameObject, Action.ForceStartMission);
    }

    /// <summary>NGUI's inventory example: a database of three items, equipment filled on start (one ID unknown),
    /// a random-equip button, an equipment slot and a storage slot.</summary>
    static void BuildInventory(GameObject Parent)
    {
        InvDatabase Items = Add<InvDatabase>(UI("InvDatabase", Parent));
        // Item ids 0, 1 and 2 are the lookup keys; EquipItems refers to items by id.
        Items.items.Add(new InvBaseItem { id = 0, name = "Sniper Rifle", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10 });
        Items.items.Add(new InvBaseItem { id = 1, name = "Helmet", slot = InvBaseItem.Slot.Head, minItemLevel = 1, maxItemLevel = 5 });
        Items.items.Add(new InvBaseItem { id = 2, name = "Vest", slot = InvBaseItem.Slot.Body, minItemLevel = 1, maxItemLevel = 5 });
        EquipItems Equip = Add<EquipItems>(UI("EquipItems", Parent));
        InvEquipment Equipment = Add<InvEquipment>(Equip.gameObject);
        // Ids 0 and 2 match the rifle and the vest; 99 matches no item in the database.
        Equip.itemIDs = new[] { 0, 2, 99 };
        // The random-equip button, the equipment slot and EquipItems all share the same
        // InvEquipment.
        Touch<EquipRandomItem>("EquipRandomItem", Parent).equipment = Equipment;
        UIEquipmentSlot Slot = Touch<UIEquipmentSlot>("UIEquipmentSlot", Parent);
        Slot.equipment = Equipment;
        // This slot shows the weapon slot of that shared equipment.
        Slot.slot = InvBaseItem.Slot.Weapon;
        Slot.label = Label("EquipmentLabel", Slot.gameObject);
        UIStorageSlot Store = Touch<UIStorageSlot>("UIStorageSlot", Parent);
        Store.storage = Add<UIItemStorage>(UI("UIItemStorage", Parent));
        // The storage slot shows entry 0 of its UIItemStorage.
        Store.slot = 0;
        Store.label = Label("StorageLabel", Store.gameObject);
    }

    /// <summary>The debug scripts: fly-through camera on its waypoints, arrow-key mover, T-pose key.</summary>
    static void BuildDebug()
    {
        GameObject Path = Make("WaypointCam");
        Add<WaypointCam>(Path);
        // The path starts at (0, 40, -100); with the waypoints below, the four points are 100 from
        // the origin at height 40, a quarter turn apart.
        Path.transform.position = new Vector3(0f, 40f, -100f);
        Vector3[] Points = { new Vector3(100f, 40f, 0f), new Vector3(0f, 40f, 100f), new Vector3(-100f, 40f, 0f) };
        // Waypoint1 to Waypoint3 are children of the path object; their positions are world
        // positions set after parenting.
        for (int i = 0; i < Points.Length; i++) Make("Waypoint" + (i + 1), Path).transform.position = Points[i];
        GameObject Fly = Make("FlyCam");
        Add<FlyCam>(Fly);
        // The fly camera starts where the waypoint path starts.
        Fly.transform.position = Path.transform.position;
        Add<SimpleController>(Make("SimpleController"));
        // The T-pose script sits on an object with its own Animation component.
        GameObject Pose = Make("DebugTestAnimations");
        Add<Animation>(Pose);
        Add<DebugTestAnimations>(Pose);
    }
}
