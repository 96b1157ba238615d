/*
 * Runs the player's side of a level. PlayerEnterLevel resets counters and health, builds enemies,
 * ships and the player start from the current level's spawn list, and then sets the in-game flag
 * that lets Update run. PlayerExitLevel clears that flag and tears the level down. While the level
 * runs, Update advances the level clock, redraws the timer and, in Zombie mode, spawns enemies and
 * starts waves. Kills and damage arrive through AIKilled and PlayerTakeDamage, and the display
 * methods check them for completion, time-out or death. A bullet-follow mode slows time and puts
 * the camera on a bullet until ExitFollowBulletMode restores the saved camera state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one PlayerManager exists, the last one to wake is the one reached
    /// through this.
    /// </summary>
    public static PlayerManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public AudioSource SelfAudioSource;
    public AudioClip BulletWhistleSFX;
    /// <summary>
    /// Set to the spawn point 1.5 units above the player spawn marker, and again on a map-fall
    /// reset.
    /// </summary>
    public Vector3 PlayerPosition { get; set; }
    public bool IsFollowingBullet { get; private set; }
    private BulletHandler FollowingBullet;

    public UILabel HealthDisplay;
    public UILabel TargetsDisplay;
    public UILabel LevelNumberDisplay;
    public AudioClip PlayerDamaged;
    public List<AudioClip> FallDamage = new List<AudioClip>();
    public Vector3 LevelStartPosition { get; private set; }
    public Quaternion LevelStartRotation { get; private set; }
    /// <summary>
    /// 1.0 is full health, shown as 100%; at or below zero, UpdateHealthDisplay ends the level.
    /// </summary>
    public float PlayerHealth { get; private set; }
    public int CurLevelScore { get; private set; }
    /// <summary>
    /// Count of enemies spawned this level, kept as a float; only PlayerEnterLevel resets it, and
    /// every spawn path adds to it.
    /// </summary>
    public float TotalAITargets { get; private set; }
    public int TotalAIKilled { get; private set; }
    /// <summary>
    /// Kills in the current Zombie wave; Update compares it with twice the wave number and
    /// DelayedNextWave zeroes it.
    /// </summary>
    private int TotalKilledCurWave;

    public GameObject[] AIPrefab;
    public GameObject AIZombiePrefab;
    public GameObject ShipPrefab;

    public UIDraggableCamera DraggableCamera;
    public GameObject IngameUI;
    public Camera MainCamera;

    public List<ShipHandler> ActiveShips { get; private set; }

    /// <summary>
    /// Seconds left to show the map-fall message; Update counts it down and hides the panel when it
    /// reaches zero.
    /// </summary>
    private float MapFallMessageTimer = 0;

    /// <summary>
    /// Set as soon as a completion is pending, so the time-out and death checks no longer fail the
    /// level during the completion delay.
    /// </summary>
    private bool LevelMarkedAsCompleted = false;
    private float TotalTimeInLevel;

    public void AddScore(int ScoreInc)
    {
        CurLevelScore += ScoreInc;
    }

    public void PlayerExitLevel()
    {
        // Soldier and Zombie levels share the first zone's reset objects and Beach uses the
        // second; either is skipped when its manager is null.
        if ((GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Soldier ||
        GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Zombie) && GamemodeManager.Instance.MapZone1ResetManager != null)
        {
            GamemodeManager.Instance.MapZone1ResetManager.ResetObjects();
        }
        else if (GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Beach && GamemodeManager.Instance.MapZone2ResetManager != null)
        {
            GamemodeManager.Instance.MapZone2ResetManager.ResetObjects();
        }
        DraggableCamera.enabled = false;
        SetSoundscapeSFX.Instance.UpdateSFXSoundscape();
        // With isInGame false, Update returns early, so the clock and Zombie spawning stop.
        GamemodeManager.Instance.isInGame = false;
        BloodScreenManager.Instance.ClearScreen();
        EnemyManager.Instance.ClearEnemies();
        GameCameraManager.Instance.SetAimMode(false);
        TotalTimeInLevel = 0f;
    }

    public void PlayerEnterLevel()
    {
        // A wave countdown or level completion still pending from the last level ends here.
        StopAllCoroutines();
        NewWaveCountdown.SetActive(false);
        GunManager.Instance.RecreatePools();

        GameCameraManager.Instance.ResetCamera();

        // isInGame stays false while the level is rebuilt, so Update neither ticks the clock nor
        // spawns against half-reset state; the last line sets it back to true.
        GamemodeManager.Instance.isInGame = false;
        CurLevelScore = 0;
        TotalAIKilled = 0;
        TotalAITargets = 0;
        TotalKilledCurWave = 0;
        BloodScreenManager.Instance.ClearScreen();
        EnemyManager.Instance.ClearEnemies();
        WarningBarManager.Instance.ResetWarningBar();
        GameCameraManager.Instance.SetAimMode(false);

        // Disable Radars
        RadarManager.Instance.SetRadarState(GamemodeManager.Instance.CurrentLevel != 11);

        TutorialManager.Instance.ResetTutorial();

        // Runs before UpdateAIKilledDisplay, so TotalAITargets already holds this level's enemy
        // count; a Soldier or Beach level with no enemy entries then completes at once as 0 / 0.
        UpdateSpawnPositions();

        PlayerHealth = 1.00f;
        // Wave and counter values must be reset before UpdateLevelDisplay and
        // UpdateAIKilledDisplay below read them.
        CurZombieWave = 1;
        TotalSpawnedCurWave = 0;
        TotalTimeInLevel = 0;
        HasHintedCloseSoldiers = false;
        TimeSinceCloseSoldiers = 0;
        LevelMarkedAsCompleted = false;
        // WaveReady set here lets Zombie spawning begin immediately for wave 1, with no countdown.
        WaveReady = true;
        UpdateHealthDisplay();
        UpdateLevelDisplay();
        UpdateAIKilledDisplay();
        DraggableCamera.enabled = true;
        SetSoundscapeSFX.Instance.UpdateSFXSoundscape();
        GamemodeManager.Instance.isInGame = true;
    }
    
    public void ResetPlayerPosition()
    {
        // The wave countdown panel and label double as the map-fall message; Update hides them
        // once the 5 seconds set below run out.
        Instance.NewWaveCountdown.SetActive(true);
        Instance.NextWaveLabel.text = "You somehow fell out of the map! We've reset you back spawn and logged this event";
        MapFallMessageTimer = 5.00f;

        // Returns the player to the start stored by UpdateSpawnPositions.
        transform.position = LevelStartPosition;
        transform.rotation = LevelStartRotation;
        PlayerPosition = transform.position;

        if (GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Beach)
        {
            // The level index is logged plus one, matching the level number the display shows.
            GoogleAnalytics.Instance.LogEvent("Fell out of map", "BeachMode Level: " + (GamemodeManager.Instance.CurrentLevel + 1), "", 0);
        }
        else
        {
            GoogleAnalytics.Instance.LogEvent("Fell out of map", "OtherMode Level: " + (GamemodeManager.Instance.CurrentLevel + 1), "", 0);
        }
    }

    public void AIKilled()
    {
        TotalAIKilled += 1;
        TotalKilledCurWave += 1;
        // Redrawing also runs the Soldier and Beach completion check.
        UpdateAIKilledDisplay();
    }

    public void PlayerTakeDamage(float Amount, bool IsFallDamage = false)
    {
        PlayerHealth -= Amount;
        UpdateHealthDisplay();
        // Fall damage picks a random clip from FallDamage, which therefore needs at least one
        // entry; passing true keeps this sound from being cut off by later ordinary PlaySFX calls.
        PlaySFX((IsFallDamage ? FallDamage[Random.Range(0, FallDamage.Count)] : PlayerDamaged), true);
        BloodScreenManager.Instance.BloodScreenHit();
    }

    public void UpdateAIKilledDisplay()
    {
        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.Soldier:
                TargetsDisplay.text = "Targets: " + TotalAIKilled + " / " + TotalAITargets;
                // Completion is reached when kills meet the target count, for example 5 / 5.
                if (TotalAIKilled >= TotalAITargets)
                {
                    StartCoroutine(DelayedLevelComplete());
                }
                break;
            case GamemodeManager.Modes.Zombie:
                TargetsDisplay.text = "Undead Slain: " + TotalAIKilled + " - Score: " + CurLevelScore;
                break;
            case GamemodeManager.Modes.Beach:
                TargetsDisplay.text = "Targets: " + TotalAIKilled + " / " + TotalAITargets;
                if (TotalAIKilled >= TotalAITargets)
                {
                    StartCoroutine(DelayedLevelComplete());
                }
                break;
        }
    }

    /// <summary>
    /// Marks the level complete before waiting, so it cannot fail by time-out or death during the 2
    /// seconds; WaitForSeconds uses scaled time, so in bullet-follow slow motion the wait lasts
    /// longer in real time.
    /// </summary>
    IEnumerator DelayedLevelComplete()
    {
        LevelMarkedAsCompleted = true;
        yield return new WaitForSeconds(2.00f);
        ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelComplete);
    }

    public void UpdateLevelDisplay()
    {
        string Seconds = "0";
        string Minutes = "0";
        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.Beach:
                // The Beach time limit grows with the level index as 180 + 200 × index / 25
                // seconds, so index 5 gives 220 s. Remaining time is rounded up and then split:
                // after 100.3 s, 119.7 rounds to 120, giving 2 minutes and 0 seconds, shown as
                // 02:00.
                int IntSeconds = (Mathf.CeilToInt((180.00f + (200.00f * (GamemodeManager.Instance.CurrentLevel / 25.00f))) - TotalTimeInLevel)) % 60;
                int IntMinutes = Mathf.FloorToInt(Mathf.CeilToInt((180.00f + (200.00f * (GamemodeManager.Instance.CurrentLevel / 25.00f))) - TotalTimeInLevel) / 60);
                // A zero or negative part shows as "00", so an overrun never displays negative
                // numbers.
                Seconds = (IntSeconds > 0 ? IntSeconds.ToString() : "00");
                Minutes = (IntMinutes > 0 ? IntMinutes.ToString() : "00");
                if (Seconds.Length == 1) { Seconds = "0" + Seconds; }
                if (Minutes.Length == 1) { Minutes = "0" + Minutes; }
                LevelNumberDisplay.text = "Level " + (GamemodeManager.Instance.CurrentLevel + 1).ToString() + " - Time: " + Minutes + ":" + Seconds;

                // Time Elapsed
                if (((180.00f + (200.00f * (GamemodeManager.Instance.CurrentLevel / 25.00f))) - TotalTimeInLevel) < 0 && !LevelMarkedAsCompleted)
                {
                    // Fails once the remaining time drops below zero, unless a completion is
                    // already pending.
                    GamemodeManager.Instance.LastMissionFailedReason = "You ran out of time!";
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelFailed);
                }
                break;
            case GamemodeManager.Modes.Soldier:
                // Soldier levels have a fixed 120-second limit, formatted the same way: after 0.4
                // s, 119.6 rounds to 120 and shows 02:00.
                IntSeconds = (Mathf.CeilToInt(120.00f - TotalTimeInLevel)) % 60;
                IntMinutes = Mathf.FloorToInt(Mathf.CeilToInt(120.00f - TotalTimeInLevel) / 60);
                Seconds = (IntSeconds > 0 ? IntSeconds.ToString() : "00");
                Minutes = (IntMinutes > 0 ? IntMinutes.ToString() : "00");
                if (Seconds.Length == 1) { Seconds = "0" + Seconds; }
                if (Minutes.Length == 1) { Minutes = "0" + Minutes; }
                LevelNumberDisplay.text = "Level " + (GamemodeManager.Instance.CurrentLevel + 1).ToString() + " - Time: " + Minutes + ":" + Seconds;

                // Time Elapsed
                if (120.00f - TotalTimeInLevel < 0 && !LevelMarkedAsCompleted)
                {
                    GamemodeManager.Instance.LastMissionFailedReason = "You ran out of time!";
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelFailed);
                }
                break;
            case GamemodeManager.Modes.Zombie:
                // Zombie mode counts elapsed time upward with no limit, and shows the wave in
                // place of the level number.
                Seconds = (Mathf.CeilToInt(TotalTimeInLevel) % 60).ToString();
                Minutes = (Mathf.FloorToInt(Mathf.CeilToInt(TotalTimeInLevel) / 60)).ToString();
                if (Seconds.Length == 1) { Seconds = "0" + Seconds; }
                if (Minutes.Length == 1) { Minutes = "0" + Minutes; }
                LevelNumberDisplay.text = "Wave " + CurZombieWave + " - Time: " + Minutes + ":" + Seconds;
                break;
        }
    }
    
    public void UpdateHealthDisplay()
    {
        // Health is rounded up for display, so 0.004 shows as 1%.
        HealthDisplay.text = "Health: " + Mathf.CeilToInt(PlayerHealth * 100).ToString() + "%";

        // Death goes to the Zombie end screen in Zombie mode and to the failed screen in the other
        // modes.
        if (PlayerHealth <= 0 && !LevelMarkedAsCompleted)
        {
            GamemodeManager.Instance.LastMissionFailedReason = "You died!";
            switch (GamemodeManager.Instance.CurrentMode)
            {
                case GamemodeManager.Modes.Soldier:
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelFailed);
                    break;
                case GamemodeManager.Modes.Zombie:
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.ZombieModeEnd);
                    break;
                case GamemodeManager.Modes.Beach:
                    ScreenManager.Instance.SetScreen(ScreenManager.Screens.LevelFailed);
                    break;
            }
        }

    }
    

    public void UpdateSpawnPositions()
    {
        // Ships from the previous build are destroyed before new ones are made; enemies are not
        // touched here.
        if(ActiveShips == null) { ActiveShips = new List<ShipHandler>(); }

        if (ActiveShips.Count > 0)
        {
            for (int i = 0; i < ActiveShips.Count; i++)
            {
                Destroy(ActiveShips[i].gameObject);
            }
        }

        ActiveShips.Clear();


        // Randomize the X Coordinates of the ship destinations to give some more variety in the battles.
        ShipDestinationManager.Instance.RandomizeXCoords();

        switch (GamemodeManager.Instance.CurrentMode)
        {
            case GamemodeManager.Modes.Soldier:
                // Reset AI Targets
                foreach (LevelDataHandler LevelData in LevelDataManager.Instance.GetCurrentLevelTransforms())
                {
                    if (!LevelData.IsPlayerSpawn)
                    {
                        // Regular Spawn
                        int AIPrefabID = UnityEngine.Random.Range(0, 3);
                        // Range with int bounds excludes the upper bound, so IDs run from 0 to 2
                        // and AIPrefab needs at least three entries.
                        GameObject SpawnedEnemy = Instantiate(AIPrefab[AIPrefabID], LevelData.transform.position, LevelData.transform.rotation) as GameObject;

                        EnemyManager.Instance.SpawnEnemies(SpawnedEnemy);
                        TotalAITargets += 1;
                    }
                    else
                    {
                        // Player Spawn
                        PlayerPosition = LevelData.transform.position + (LevelData.transform.up * 1.50f);
                        // The start is 1.5 units above the marker along the marker's own up axis;
                        // ResetPlayerPosition returns the player to these values.
                        LevelStartPosition = PlayerPosition;
                        LevelStartRotation = LevelData.transform.rotation;

                        PlayerMovementController.Instance.SetSpawn(LevelStartPosition, LevelStartRotation);
                    }
                }
                break;
            // Zombie mode places only the player here; its enemies come later from SpawnNextPos.
            case GamemodeManager.Modes.Zombie:
                foreach (LevelDataHandler LevelData in LevelDataManager.Instance.GetCurrentLevelTransforms())
                {
                    if (LevelData.IsPlayerSpawn)
                    {
                        PlayerPosition = LevelData.transform.position + (LevelData.transform.up * 1.50f);
                        LevelStartPosition = PlayerPosition;
                        LevelStartRotation = LevelData.transform.rotation;

                        PlayerMovementController.Instance.SetSpawn(LevelStartPosition, LevelStartRotation);
                    }
                }
                break;
            case GamemodeManager.Modes.Beach:
                // Reset AI Targets
                foreach (LevelDataHandler LevelData in LevelDataManager.Instance.GetCurrentLevelTransforms())
                {
                    if (LevelData.IsPlayerSpawn)
                    {
                        PlayerPosition = LevelData.transform.position + (LevelData.transform.up * 1.50f);
                        LevelStartPosition = PlayerPosition;
                        LevelStartRotation = LevelData.transform.rotation;

                        PlayerMovementController.Instance.SetSpawn(LevelStartPosition, LevelStartRotation);
                    }
                    else if (LevelData.IsShipSpawn)
                    {
                        GameObject SpawnedShip = Instantiate(ShipPrefab, LevelData.transform.position, LevelData.transform.rotation) as GameObject;
                        ShipHandler SpawnedShipHandler = SpawnedShip.GetComponent<ShipHandler>();
                        // A ship's ID is its index in ActiveShips, so ParentShipID counts ship
                        // entries in list order; for example, the third ship met gets 2.
                        SpawnedShipHandler.ShipID = ActiveShips.Count;
                        ActiveShips.Add(SpawnedShipHandler);
                    }
                    else
                    {
                        // Regular Spawn
                        int AIPrefabID = UnityEngine.Random.Range(0, 3);
                        GameObject SpawnedEnemy = Instantiate(AIPrefab[AIPrefabID], LevelData.transform.position, LevelData.transform.rotation) as GameObject;
                        // If an enemy's ship has not been met earlier in the list, or the ID is
                        // out of range, the enemy spawns without a parent and a log line is
                        // written.
                        if (LevelData.ParentShipID >= 0)
                        {
                            if (ActiveShips.Count > LevelData.ParentShipID)
                            {
                                // Parenting makes the enemy move with its ship.
                                SpawnedEnemy.transform.parent = ActiveShips[LevelData.ParentShipID].transform;
                                EnemyManager.Instance.SpawnEnemies(SpawnedEnemy, ActiveShips[LevelData.ParentShipID]);
                            }
                            else
                            {
                                Debug.Log("Invalid ship ID! Cannot assign ship parent! (Tried to use: " + LevelData.ParentShipID + " when there was only " + ActiveShips.Count + " ships!");
                                EnemyManager.Instance.SpawnEnemies(SpawnedEnemy);
                            }
                        }
                        else
                        {
                            EnemyManager.Instance.SpawnEnemies(SpawnedEnemy);
                        }
                        // Every enemy counts toward the target total, whether or not it rides a
                        // ship.
                        TotalAITargets += 1;

                    }
                }
                break;
        }

    }

    /// <summary>
    /// Index into the current level's spawn list, carried across calls.
    /// </summary>
    private int CurSpawnID = 0;
    private int TotalSpawnedCurWave;
    private void SpawnNextPos()
    {
        // CurSpawnID is not reset between levels or waves, so spawning carries on from the point
        // where the last spawn ended, taken within the current level's list. It wraps back to zero
        // at the end of the list.
        LevelDataHandler LevelData = LevelDataManager.Instance.GetCurrentLevelTransforms()[CurSpawnID % LevelDataManager.Instance.GetCurrentLevelTransforms().Count];

        CurSpawnID += 1;

        if (CurSpawnID >= LevelDataManager.Instance.GetCurrentLevelTransforms().Count)
        {
            CurSpawnID = 0;
        }

        // Player spawn entries are skipped by recursing to the next entry, so the list needs at
        // least one non-player entry or this never returns.
        if (LevelData.IsPlayerSpawn)
        {
            SpawnNextPos();
        }
        else
        {
            GameObject SpawnedEnemy = Instantiate(AIZombiePrefab, LevelData.transform.position, LevelData.transform.rotation) as GameObject;

            EnemyManager.Instance.SpawnEnemies(SpawnedEnemy);
            TotalSpawnedCurWave += 1;
            // TotalAITargets grows in Zombie mode too, although that mode's display shows kills
            // and score instead.
            TotalAITargets += 1;
        }
    }

    /// <summary>
    /// Starts at 1 in PlayerEnterLevel; Update raises it each time a wave's kill count is met.
    /// </summary>
    public int CurZombieWave { get; private set; }

    public GameObject NewWaveCountdown;
    public UILabel NextWaveLabel;

    /// <summary>
    /// Blocks Zombie spawning from the end of a wave until DelayedNextWave's countdown finishes.
    /// </summary>
    private bool WaveReady = false;

    /// <summary>
    /// Shows a three-second countdown. Counters reset only at its end, so kills made meanwhile are
    /// still counted, and any enemies left alive are cleared when the new wave opens.
    /// </summary>
    IEnumerator DelayedNextWave()
    {
        NewWaveCountdown.SetActive(true);
        NextWaveLabel.text = "Next wave starting in [dd6666]3[-]";
        yield return new WaitForSeconds(1.00f);
        NextWaveLabel.text = "Next wave starting in [dd6666]2[-]";
        yield return new WaitForSeconds(1.00f);
        NextWaveLabel.text = "Next wave starting in [dd6666]1[-]";
        yield return new WaitForSeconds(1.00f);
        // Pools are rebuilt at the start of each wave, as they are at level entry.
        GunManager.Instance.RecreatePools();
        WaveReady = true;
        TotalSpawnedCurWave = 0;
        TotalKilledCurWave = 0;
        EnemyManager.Instance.ClearEnemies();
        UpdateLevelDisplay();
        NewWaveCountdown.SetActive(false);
    }

    /// <summary>
    /// Reset in PlayerEnterLevel; nothing else here sets these.
    /// </summary>
    public bool HasHintedCloseSoldiers { get; set; }
    public float TimeSinceCloseSoldiers { get; set; }
    /// <summary>The frame whose time the close-soldiers hint last counted, so several soldiers near count it once.</summary>
    public int CloseSoldiersFrame { get; set; }
    
    void Update()
    {
        if (!GamemodeManager.Instance.isInGame)
        {
            return;
        }

        // The message timer runs on scaled time, so slow motion stretches it.
        if (MapFallMessageTimer > 0)
        {
            MapFallMessageTimer -= Time.deltaTime;

            if (MapFallMessageTimer <= 0)
            {
                Instance.NewWaveCountdown.SetActive(false);
            }
        }

        // Outside bullet-follow, the camera takes the player's world position each frame; while
        // following, LateUpdate places it instead.
        if (!IsFollowingBullet)
        {
            MainCamera.transform.position = transform.position;
        }


        // Uses scaled delta time, so slow motion also slows the level clock and its time limits.
        TotalTimeInLevel += Time.deltaTime;
        UpdateLevelDisplay();

        if (GamemodeManager.Instance.CurrentMode == GamemodeManager.Modes.Zombie)
        {
            // Wave n ends after 2n kills. Raising CurZombieWave at once lifts the threshold (from
            // 2 to 4 after wave 1), so this does not fire again next frame while the kill count
            // waits for the countdown reset.
            if (TotalKilledCurWave >= 2 * CurZombieWave)
            {
                WaveReady = false;
                CurZombieWave += 1;
                StartCoroutine(DelayedNextWave());
            }

            // Spawns at most one zombie per frame and 2n per wave, while alive enemies stay under
            // 3 × (1 + n / 4) with integer division and under 15. Wave 1 allows 3 alive and wave 4
            // allows 6; from wave 16 the fixed cap of 15 is the limit.
            if (WaveReady && TotalSpawnedCurWave < 2 * CurZombieWave && EnemyManager.Instance.TotalAliveEnemies < 3 * ( 1 + CurZombieWave / 4) && EnemyManager.Instance.TotalAliveEnemies < 15)
            {
                SpawnNextPos();
            }
        }

    }

    /// <summary>
    /// Bullet position when the follow began; LateUpdate compares the bullet's current position
    /// against it.
    /// </summary>
    private Vector3 BulletFollowLastPos = Vector3.zero;

    private Quaternion RotationBeforeBulletFollow = Quaternion.identity;

    void LateUpdate()
    {
        if (IsFollowingBullet)
        {
            // Once the bullet has moved from where the follow began, time drops from 0.1 to 0.01.
            // The stored position never changes, so the scale stays at 0.01 every frame after
            // that.
            if(FollowingBullet.transform.position != BulletFollowLastPos)
            {
                Time.timeScale = 0.01f;
            }
            // The camera sits 0.027 units behind and 0.008 above the bullet and looks at a point
            // 0.03 ahead. FollowingBullet must stay alive until ExitFollowBulletMode, because its
            // transform is read every frame.
            MainCamera.transform.position = FollowingBullet.transform.position + ((-FollowingBullet.transform.forward) *0.027f) + ( FollowingBullet.transform.up * 0.008f);
            MainCamera.transform.LookAt(FollowingBullet.transform.position + FollowingBullet.transform.forward * 0.03f);
        }
    }

    /// <summary>
    /// Whether the clip now playing asked to finish without interruption.
    /// </summary>
    private bool LastWaitForFinish;

    public void PlaySFX(AudioClip Clip, bool WaitForFinish = false)
    {
        // A non-waiting clip is dropped while a waiting one is still playing; a waiting clip
        // always replaces whatever is playing.
        if(LastWaitForFinish && !WaitForFinish && SelfAudioSource.isPlaying) { return; }

        LastWaitForFinish = WaitForFinish;

        SelfAudioSource.clip = Clip;

        SelfAudioSource.Play();
    }

    /// <summary>
    /// Callers must run this through StartCoroutine; the delay uses scaled time.
    /// </summary>
    public IEnumerator PlaySFXDelay(AudioClip Clip, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        PlaySFX(Clip);
    }

    public IEnumerator TakeDamageDelay(float Damage, float Delay)
    {
        yield return new WaitForSeconds(Delay);
        PlayerTakeDamage(Damage);
    }

    private bool AimModeBeforeBulletFollow = false;

    public void EnterFollowBulletMode(BulletHandler BulletToFollow)
    {
        // The aim mode and rotation saved here are restored by ExitFollowBulletMode.
        AimModeBeforeBulletFollow = GameCameraManager.Instance.AimMode;

        RotationBeforeBulletFollow = MainCamera.transform.rotation;

        GameCameraManager.Instance.SetAimMode(false);

        // The camera sits only 0.027 units behind the bullet, so the near plane drops from the 0.5
        // restored on exit to keep the bullet from being clipped.
        MainCamera.nearClipPlane = 0.01f;
        GunManager.Instance.HideGunModel(true);
        IsFollowingBullet = true;
        FollowingBullet = BulletToFollow;
        BulletFollowLastPos = BulletToFollow.transform.position;
        // Time slows to 0.1 at once; LateUpdate lowers it to 0.01 once the bullet moves.
        Time.timeScale = 0.1f;

        if(IngameUI != null)
        {
            IngameUI.SetActive(false);
        }
    }

    public void ExitFollowBulletMode()
    {
        // The guard makes repeated calls harmless and keeps saved state from being applied when no
        // follow is active.
        if (IsFollowingBullet)
        {
            IsFollowingBullet = false;
            FollowingBullet = null;
            Time.timeScale = 1.00f;
            MainCamera.nearClipPlane = 0.5f;
            // The gun stays hidden if aim mode was on before following, and is shown otherwise.
            GunManager.Instance.HideGunModel(AimModeBeforeBulletFollow);
            GameCameraManager.Instance.SetAimMode(AimModeBeforeBulletFollow);

            if (IngameUI != null)
            {
                IngameUI.SetActive(true);
            }

            MainCamera.transform.localPosition = Vector3.zero;
            MainCamera.transform.rotation = RotationBeforeBulletFollow;

            // Fix Bug - Camera not in position for 1 frame.
            StartCoroutine(SetPosRotAgain());
        }
    }

    private IEnumerator SetPosRotAgain()
    {
        // Resumes after every Update and LateUpdate of this frame has run, then applies the same
        // position and rotation again.
        yield return new WaitForEndOfFrame();
        MainCamera.transform.localPosition = Vector3.zero;
        MainCamera.transform.rotation = RotationBeforeBulletFollow;
    }
}
