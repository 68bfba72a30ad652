/*
 * Drives the game scene by scene from a fresh boot, one xUnit fact per feature, by calling the
 * same UI and trigger entry points the game uses and then advancing the engine with
 * EngineLoop.Step. The static helpers find objects by name in the active scene, so they see only
 * what is loaded and active at that moment. They are internal static so that RuleTests can import
 * them with a using static directive. Time-based assertions assume each Step advances one sixtieth
 * of a second: for example, five frames of mirror sound are expected to read 5/60 seconds.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each feature of the game, each through the example's scenes from the main menu.
/// </summary>
public class FeatureTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so this boot runs before every test and each test
    /// starts from the main menu.
    /// </summary>
    public FeatureTests() => Scenes.Boot();

    internal static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// GameObject.Find returns only active objects, so the Assert.Null checks on this helper also
    /// pass when the object exists but is inactive.
    /// </summary>
    internal static GameObject Get(string name) => GameObject.Find(name);
    /// <summary>
    /// A missing or inactive name makes Find return null, and the GetComponent call then throws
    /// instead of returning null.
    /// </summary>
    internal static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    internal static Animator PlayerAnimator => Get<Animator>("Player");

    /// <summary>
    /// Loads the first level from the menu, then runs one frame so that the new scene has already
    /// updated once before a test inspects it.
    /// </summary>
    internal static void StartLevel()
    {
        Get<MenuControl>("Menu").StartGame();
        EngineLoop.Step();
    }

    internal static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Step();
    }

    /// <summary>
    /// A HUD image counts as marked only when its sprite is the same asset as the collected-sheep
    /// sprite.
    /// </summary>
    internal static bool Marked(string image) => Get<Image>(image).sprite == Scenes.sheepCollected;

    [Fact]
    public void MainMenuButtonsLoadScenes()
    {
        Get<MenuControl>("Menu").StartGame();
        Assert.Equal("Level0_Tutorial", Scene);
        GameObject hud = Get("HUD");
        // Unity's overloaded == reports destroyed objects as null, so the check after this call
        // proves the reset destroyed the old HUD and reloaded the level.
        hud.GetComponent<MenuControl>().ResetLevel();
        Assert.True(hud == null);
        Assert.Equal("Level0_Tutorial", Scene);
        Get<MenuControl>("HUD").BackToMenu();
        Assert.Equal(GameConstants.SCENE_MAIN_MENU, Scene);
        Get<MenuControl>("Menu").LoadGivenScene(GameConstants.SCENE_CREDITS);
        Assert.Equal(GameConstants.SCENE_CREDITS, Scene);
        Get<ScrollingCredits>("Credits").ExitToMainMenu();
        Get<MenuControl>("Menu").ExitApp();
        Assert.True(EngineLoop.quit);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeRestartsIt()
    {
        StartLevel();
        MenuControl menu = Get<MenuControl>("HUD");
        Transform trap = Get("SpikeTrap").transform;
        // The step after pausing lets a frame run before the position is read, so the 20 frames
        // that follow are compared against a position taken while paused.
        menu.PasueMenu();
        EngineLoop.Step();
        float pausedAt = trap.position.x;
        Frames(20);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(pausedAt, trap.position.x);
        menu.Resume();
        Frames(20);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Get("PausePanel"));
        Assert.True(trap.position.x > pausedAt);
    }

    [Fact]
    public void MovementJoystickMovesAndTurnsThePlayer()
    {
        StartLevel();
        JoystickControl joystick = UIInterfaceController.instance.joystickMovement;
        GameObject player = Get("Player");
        Scenes.Touch(new Vector2(300, 300));
        // Positions are compared as strings, which rounds the components and avoids float noise
        // from the screen-to-world round trip.
        Assert.Equal(new Vector2(300, 300).ToString(), ((Vector2)joystick.transform.position).ToString());
        Scenes.Drag(joystick, new Vector2(100, 0));
        Frames(31);
        // After a drag of 100 to the right and 31 frames, the player is expected near x = 5, to
        // one decimal place.
        Assert.Equal(5, player.transform.position.x, 1);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(0, PlayerAnimator.GetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT));
        Scenes.Drag(joystick, new Vector2(0, 40));
        Frames(7);
        Assert.Equal(1, player.transform.position.y, 1);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(90, PlayerAnimator.GetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT), 3);
        // The null event shows that releasing the stick does not read the pointer data.
        joystick.OnPointerUp(null);
        Frames(2);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.magnitude);
        Assert.False(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RotationJoystickAimsWhileTheFlashlightIsOn()
    {
        StartLevel();
        JoystickControl rotation = UIInterfaceController.instance.joystickRotation;
        Get<Flashlight>("Flashlight").ToggleFlashlight();
        Scenes.Touch(new Vector2(1500, 300));
        Assert.Equal(1500, rotation.transform.position.x);
        Scenes.Drag(rotation, new Vector2(-100, 0));
        // The movement stick walks right while the rotation stick points left; the facing angle of
        // 180 follows the rotation stick, not the walking direction.
        Scenes.Drag(UIInterfaceController.instance.joystickMovement, new Vector2(100, 0));
        Frames(2);
        Assert.Equal(180, PlayerAnimator.GetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT), 3);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
        Assert.True(PlayerAnimator.GetBool(GameConstants.ANIM_PARAMETER_ISWALKING));
        Get<Flashlight>("Flashlight").ToggleFlashlight();
        Frames(1);
        // Turning the flashlight off drops the rotation back to 0 even though the rotation stick
        // is still deflected.
        Assert.Equal(0, PlayerAnimator.GetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT));
        UIInterfaceController.instance.joystickMovement.OnPointerUp(null);
        Frames(2);
        Assert.False(PlayerAnimator.GetBool(GameConstants.ANIM_PARAMETER_ISWALKING));
    }

    [Fact]
    public void FlashlightTogglesLightAndColliderTogether()
    {
        StartLevel();
        Flashlight flashlight = Get<Flashlight>("Flashlight");
        Assert.False(flashlight.IsFlashlightOn());
        flashlight.ToggleFlashlight();
        Assert.True(flashlight.IsFlashlightOn());
        Assert.True(Get<Light2D>("Flashlight").enabled && Get<Collider2D>("Flashlight").enabled);
        flashlight.ToggleFlashlight();
        Assert.False(Get<Light2D>("Flashlight").enabled || Get<Collider2D>("Flashlight").enabled);
    }

    [Fact]
    public void MirrorBeamShinesWhileLit()
    {
        StartLevel();
        GameObject mirror = Get("Mirror");
        Assert.Null(Get("LightBeam"));
        Get<Flashlight>("Flashlight").ToggleFlashlight();
        Scenes.Contact(mirror, Get("Flashlight"), "OnTriggerStay2D");
        Frames(5);
        // The second stay message comes 5 frames after the first, and the mirror sound's play time
        // of 5/60 shows it started on the first message.
        Scenes.Contact(mirror, Get("Flashlight"), "OnTriggerStay2D");
        Assert.NotNull(Get("LightBeam"));
        Assert.Equal(5f / 60, mirror.GetComponent<AudioSource>().time, 3);
        // The exit is sent by the Player, not the flashlight, and it still removes the beam and
        // stops the sound.
        Scenes.Contact(mirror, Get("Player"), "OnTriggerExit2D");
        Assert.Null(Get("LightBeam"));
        Assert.False(mirror.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SpikeTrapMovesForwardAndBack()
    {
        StartLevel();
        GameObject trap = Get("SpikeTrap");
        Assert.True(trap.GetComponent<Animator>().GetBool(GameConstants.ANIM_PARAMETER_SPIKE_VERTICAL));
        // The trap reaches x = 2 after 59 frames and is back near x = 0 after 120, which is one
        // full trip out and back.
        Frames(59);
        Assert.Equal(2, trap.transform.position.x, 2);
        Assert.Equal(0, trap.GetComponent<BoxCollider2D>().size.x);
        Frames(61);
        Assert.InRange(trap.transform.position.x, 0, .05f);
        Assert.Equal(-6, trap.transform.position.y);
        Assert.Equal(.85f, trap.GetComponent<BoxCollider2D>().size.y, 3);
        // Inspector.Set writes the field by name; with the travel time at zero the trap is
        // expected to stay still instead of moving.
        Inspector.Set(trap.GetComponent<MoveObjectBackAndForth>(), "timeTakenToMoveDistance", 0f);
        float x = trap.transform.position.x;
        Frames(10);
        Assert.Equal(x, trap.transform.position.x);
    }

    [Fact]
    public void SpikeTrapKillsThePlayer()
    {
        StartLevel();
        GameObject player = Get("Player");
        player.transform.position = new Vector3(0, -5, 0);
        Scenes.Contact(Get("SpikeTrap"), player);
        Assert.True(Get<AudioSource>("SpikeTrap").isPlaying);
        Assert.True(PlayerAnimator.GetBool(GameConstants.ANIM_PARAMETER_DEATH));
        // Without a checkpoint, the death returns the player to the origin.
        Assert.Equal(0, player.transform.position.magnitude);
    }

    [Fact]
    public void RespawnAtCheckpointResetsVampiresAndSwitches()
    {
        StartLevel();
        GameObject player = Get("Player");
        // Touching the checkpoint first makes the later death respawn the player at (6, 0) instead
        // of at the origin.
        Scenes.Contact(player, Get("Checkpoint"));
        player.transform.position = new Vector3(10, 4, 0);
        Get<Flashlight>("Flashlight").ToggleFlashlight();
        Scenes.Contact(Get("TrapdoorSwitch"), Get("Flashlight"));
        Frames(10);
        Assert.True(Get<Animator>("Vampire").GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISATTACKING));
        Assert.True(Get<Animator>("TrapdoorSwitch").GetBool("isOn"));
        Scenes.Contact(Get("SpikeTrap"), player);
        Assert.Equal(new Vector2(6, 0).ToString(), ((Vector2)player.transform.position).ToString());
        Assert.Equal(new Vector2(10, 6).ToString(), ((Vector2)Get("Vampire").transform.position).ToString());
        Assert.False(Get<Animator>("Vampire").GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISATTACKING));
        Assert.False(Get<TrapdoorSwitch>("TrapdoorSwitch").isActivated);
        Assert.False(Get<Animator>("TrapdoorSwitch").GetBool("isOn"));
        Frames(1);
        // One frame after the reset, the vampire is patrolling again with an x speed of 4.
        Assert.Equal(4, Get<Rigidbody2D>("Vampire").velocity.x);
    }

    [Fact]
    public void CheckpointRepelsVampires()
    {
        StartLevel();
        Scenes.Contact(Get("Vampire"), Get("Checkpoint"));
        Frames(1);
        Vector2 velocity = Get<Rigidbody2D>("Vampire").velocity;
        Assert.True(Get<Animator>("Vampire").GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN));
        // The push away from the checkpoint has speed 3 and points up and to the right.
        Assert.Equal(3, velocity.magnitude, 3);
        Assert.True(velocity.x > 0 && velocity.y > 0);
    }

    [Fact]
    public void TrapdoorSwitchTurnsOnClosesAndTurnsOff()
    {
        StartLevel();
        Animator animator = Get<Animator>("TrapdoorSwitch");
        Get<Flashlight>("Flashlight").ToggleFlashlight();
        Scenes.Contact(Get("Mirror"), Get("Flashlight"), "OnTriggerStay2D");
        // The switch is lit by the mirror's beam here, so the LightBeam object must exist, which
        // the mirror contact on the previous line ensures.
        Scenes.Contact(Get("TrapdoorSwitch"), Get("LightBeam"));
        Frames(170);
        Assert.True(animator.GetBool("isOn") && !animator.GetBool("isClosing"));
        // A contact from the flashlight after the switch is on is expected to start it closing,
        // and it is fully off 120 frames later.
        Scenes.Contact(Get("TrapdoorSwitch"), Get("Flashlight"));
        Frames(20);
        Assert.True(!animator.GetBool("isOn") && animator.GetBool("isClosing"));
        Frames(120);
        Assert.False(animator.GetBool("isOn") || animator.GetBool("isClosing"));
        Assert.False(Get<TrapdoorSwitch>("TrapdoorSwitch").isActivated);
    }

    [Fact]
    public void VampirePatrolsThenPursuesForGood()
    {
        StartLevel();
        Transform vampire = Get("Vampire").transform;
        float furthest = 0;
        for (int i = 0; i < 150; i++)
        {
            EngineLoop.Step();
            // Tracks the largest distance right of x = 10; about 4 units in 150 frames, then a
            // negative velocity, shows the patrol turned back.
            furthest = System.Math.Max(furthest, vampire.position.x - 10);
        }
        Assert.InRange(furthest, 3.9f, 4.1f);
        Assert.True(Get<Rigidbody2D>("Vampire").velocity.x < 0);
        Get("Player").transform.position = vampire.position + new Vector3(0, -2, 0);
        Frames(2);
        Assert.Equal(1f / 60, Get<AudioSource>("Vampire").time, 3);
        // The player is moved far away after being seen, yet the vampire still chases at speed 8
        // toward the player at (-30, -30).
        Get("Player").transform.position = new Vector3(-30, -30, 0);
        Frames(1);
        Vector2 chase = Get<Rigidbody2D>("Vampire").velocity;
        Assert.Equal(8, chase.magnitude, 3);
        Assert.True(chase.x < 0 && chase.y < 0);
    }

    [Fact]
    public void VampireDiesOnSpikesAndOnlyALiveOneKills()
    {
        StartLevel();
        GameObject player = Get("Player"), vampire = Get("Vampire");
        player.transform.position = new Vector3(3, 0, 0);
        Scenes.Contact(player, vampire);
        // A living vampire kills the player, who respawns at x = 0.
        Assert.Equal(0, player.transform.position.x);
        Scenes.Contact(vampire, Get("SpikeTrap"));
        // The third AudioSource on the vampire is the one expected to play when it dies on the
        // spikes.
        Assert.True(vampire.GetComponents<AudioSource>()[2].isPlaying);
        Assert.True(vampire.GetComponent<Animator>().GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISDYING));
        player.transform.position = new Vector3(3, 0, 0);
        Scenes.Contact(player, vampire);
        Frames(1);
        // After the vampire has died, the same contact no longer kills the player, who stays at x
        // = 3.
        Assert.Equal(3, player.transform.position.x);
        Assert.Equal(0, vampire.GetComponent<Rigidbody2D>().velocity.magnitude);
        // Sends the message an animation event would send, with no frame stepped, and expects the
        // vampire to be destroyed at once.
        vampire.SendMessage("AE_HideVampireAfterDeath", null);
        Assert.True(vampire == null);
        Assert.Null(Get("Vampire"));
    }

    [Fact]
    public void SheepCallsNearbyAndIsPickedUp()
    {
        StartLevel();
        AudioSource sound = Get<AudioSource>("Sheep1");
        Assert.True(sound.isPlaying);
        // The expected volume is 1 - 0.85 × 25 / 225, about 0.906, for the player's starting
        // place.
        Assert.Equal(1 - .85f * 25 / 225, sound.volume, 3);
        Assert.False(Get<AudioSource>("Sheep2").isPlaying);
        // The call stops by 90 frames and plays again within the next 95, so it repeats while the
        // sheep is not collected.
        Frames(90);
        Assert.False(sound.isPlaying);
        Frames(95);
        Assert.True(sound.isPlaying);
        int saved = PlayerPrefs.GetInt(GameConstants.TOTAL_SHEEP_COLLECTED, 0);
        GameObject sheep = Get("Sheep1");
        Scenes.Contact(Get("Player"), sheep);
        // The second contact must not count again: the saved total rises by exactly one.
        Scenes.Contact(Get("Player"), sheep);
        Assert.Equal(saved + 1, PlayerPrefs.GetInt(GameConstants.TOTAL_SHEEP_COLLECTED, 0));
        Assert.Empty(sheep.GetComponentsInChildren<SpriteRenderer>(true));
        Assert.Equal(1, sound.volume);
        // The sheep stays active for at least 50 frames after pickup and is gone by 65, and its
        // slot is marked only then.
        Frames(50);
        Assert.True(sheep.activeSelf);
        Assert.False(Marked("SheepSlot"));
        Frames(15);
        Assert.False(sheep.activeSelf);
        Assert.True(Marked("SheepSlot"));
    }

    [Fact]
    public void SheepHudHasASlotPerSheepAndMarksThemInTurn()
    {
        StartLevel();
        Transform slots = Get("SheepUI").transform;
        Assert.Equal(2, slots.childCount);
        // Collects the sheep in reverse name order and gives each 70 frames, longer than the 65
        // needed for the mark to appear.
        foreach (string sheep in new[] { "Sheep2", "Sheep1" })
        {
            Scenes.Contact(Get("Player"), Get(sheep));
            Frames(70);
        }
        Assert.True(slots.GetChild(0).GetComponent<Image>().sprite == Scenes.sheepCollected);
        Assert.True(slots.GetChild(1).GetComponent<Image>().sprite == Scenes.sheepCollected);
    }

    [Fact]
    public void LevelHudShowsNameObjectiveAndVolumes()
    {
        StartLevel();
        Assert.Equal("Tutorial", Get<Text>("LevelName").text);
        Assert.Null(Get("Objective"));
        // The objective appears only after about a second of play.
        Frames(62);
        Assert.NotNull(Get("Objective"));
        Assert.Equal(-10, Get<Slider>("MusicSlider").value);
        Assert.Equal(-5, Get<Slider>("SFXSlider").value);
        UIInterfaceController.instance.SetMusicVolume(-20);
        UIInterfaceController.instance.SetSFXVolume(-30);
        UIInterfaceController.instance.SetUIActive(false);
        Assert.Null(Get("Panel"));
        UIInterfaceController.instance.SetUIActive(true);
        Assert.NotNull(Get("Panel"));
        // Volumes set before a retry must carry over to the reloaded level's sliders.
        UIInterfaceController.instance.RetryCurrentLevel();
        Frames(1);
        Assert.Equal(-20, Get<Slider>("MusicSlider").value);
        Assert.Equal(-30, Get<Slider>("SFXSlider").value);
    }

    [Fact]
    public void ExitShowsTheEndScreenAndNextLevelLoads()
    {
        StartLevel();
        Scenes.Contact(Get("Player"), Get("Sheep2"));
        // 3930 frames are 65.5 seconds, shown as "01:05", so the timer display drops the partial
        // second.
        Frames(60 * 65 + 30);
        Scenes.Contact(Get("Player"), Get("Exit"));
        Assert.Equal("Tutorial", Get<Text>("EndLevelName").text);
        Assert.Equal("01:05", Get<Text>("Time").text);
        Assert.True(Marked("EndSheep0"));
        // With one sheep collected, only the first end-screen slot is marked.
        Assert.False(Marked("EndSheep1"));
        UIInterfaceController.instance.LoadNextLevel();
        // Going to the next level after the tutorial loads the credits scene.
        Assert.Equal(GameConstants.SCENE_CREDITS, Scene);
    }

    [Fact]
    public void SceneCoordinatorIsKeptAndSingle()
    {
        SceneCoordinator coordinator = SceneCoordinator.instance;
        StartLevel();
        Get<MenuControl>("HUD").BackToMenu();
        Frames(1);
        // After a round trip through a level, the coordinator that existed before is still the
        // only one.
        Assert.Same(coordinator, Assert.Single(Object.FindObjectsOfType<SceneCoordinator>()));
        Assert.Same(coordinator, SceneCoordinator.instance);
    }

    [Fact]
    public void CreditsScrollBackToTheMainMenu()
    {
        Get<MenuControl>("Menu").LoadGivenScene(GameConstants.SCENE_CREDITS);
        RectTransform content = Get<RectTransform>("Content");
        Frames(60);
        // The credits content moves up about 25 units in 60 frames, and after 122 frames in all
        // the scene returns to the main menu.
        Assert.Equal(25, content.anchoredPosition.y, 1);
        Assert.Equal(GameConstants.SCENE_CREDITS, Scene);
        Frames(62);
        Assert.Equal(GameConstants.SCENE_MAIN_MENU, Scene);
    }
}
