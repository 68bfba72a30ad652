/*
 * Builds the game's three scenes in code and feeds them input. Boot resets the engine, sets the
 * mixer's two volumes, registers a builder per scene name and loads the main menu; each later
 * LoadScene runs the named builder, which creates objects, wires their references and sets
 * non-public fields through Inspector. Contact, Touch and Drag deliver what physics, the touch
 * screen and the UI event system would, and all art and sound are blank sprites and silent clips
 * of given lengths.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// The engine's part: builds the game's scenes in code from the real classes, with the fields set as the
/// inspector would and blank art, and gives input as a player would (touches, drags, contacts).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Three separate instances, so a sprite can be told apart by reference: Program's Slots counts
    /// an Image as collected only when its sprite is sheepCollected. Each is 100 px at 100 px per
    /// unit, one unit square.
    /// </summary>
    public static readonly Sprite blank = BlankSprite(), sheepEmpty = BlankSprite(), sheepCollected = BlankSprite();
    static AudioMixer mixer; //An asset: its volumes last across scene loads

    public static void Boot()
    {
        // Reset comes first so that objects kept from a previous run, such as the
        // SceneCoordinator, are destroyed and time restarts at zero.
        EngineLoop.Reset();
        mixer = new AudioMixer();
        mixer.SetFloat(GameConstants.AUDIO_PARAMETER_MUSIC_VOLUME, -10);
        mixer.SetFloat(GameConstants.AUDIO_PARAMETER_SFX_VOLUME, -5);
        // These names must match the ones passed to LoadScene, which looks the builder up in a
        // dictionary, so an unregistered name throws KeyNotFoundException.
        EngineLoop.RegisterScene(GameConstants.SCENE_MAIN_MENU, MainMenu);
        EngineLoop.RegisterScene("Level0_Tutorial", Level);
        EngineLoop.RegisterScene(GameConstants.SCENE_CREDITS, Credits);
        SceneManager.LoadScene(GameConstants.SCENE_MAIN_MENU);
    }

    static void MainMenu()
    {
        // Its Awake marks it kept across loads, so it outlives the level and the credits; a copy
        // made when the menu is built again destroys itself.
        new GameObject("SceneCoordinator", typeof(SceneCoordinator));
        new GameObject("Menu", typeof(MenuControl));
    }

    static void Credits()
    {
        ScrollingCredits credits = new GameObject("Credits", typeof(ScrollingCredits)).GetComponent<ScrollingCredits>();
        RectTransform content = Make("Content", credits.transform, typeof(RectTransform)).GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(800, 50);
        credits.scrollingSpeed = 25;
        Inspector.Set(credits, "scrollingRect", content);
    }

    static void Level()
    {
        LevelData data = new GameObject("LevelData").AddComponent<LevelData>();
        data.levelName = "Tutorial";
        data.numberOfSheepToCollect = 2;
        data.nextLevel = GameConstants.SCENE_CREDITS;

        // The HUD; its first child is the panel that SetUIActive shows and hides.
        GameObject hud = new GameObject("HUD", typeof(UIInterfaceController), typeof(MenuControl));
        UIInterfaceController ui = hud.GetComponent<UIInterfaceController>();
        Transform panel = Make("Panel", hud.transform).transform;
        GameObject objective = Make("Objective", panel, typeof(Text));
        // Starts inactive, so GameObject.Find cannot see it; Program waits on Find("Objective")
        // until something activates it.
        objective.SetActive(false);
        GameObject prefabs = new GameObject("Prefabs");
        // An inactive holder plays the part of a prefab asset: the slot template under it is
        // skipped by Find, FindObjectsOfType and the frame loop, while the template itself stays
        // active so its Instantiate copies are active.
        prefabs.SetActive(false);
        GameObject slot = Make("SheepSlot", prefabs.transform, typeof(Image));
        slot.GetComponent<Image>().sprite = sheepEmpty;
        ui.sheepUIReference = Make("SheepUI", panel, typeof(SheepUI)).GetComponent<SheepUI>();
        // Pairs of field name and value; each must be a non-public instance field declared on
        // SheepUI, else GetField gives null and SetValue throws.
        Inspector.Set(ui.sheepUIReference, "sheepUIPrefab", slot, "sheepCollectedSprite", sheepCollected);
        // The movement joystick sits at x 320 and the rotation one at x 1600, both at y 270;
        // Program's touch at (300, 300) falls inside the movement joystick's square.
        ui.joystickMovement = Joystick("MovementJoystick", panel, 320);
        ui.joystickRotation = Joystick("RotationJoystick", panel, 1600);
        GameObject pause = Make("PausePanel", hud.transform);
        pause.SetActive(false);
        hud.GetComponent<MenuControl>().pauseMenuPanel = pause;

        GameObject end = Make("EndScreen", hud.transform);
        Image[] endSheep = new Image[2];
        for (int i = 0; i < endSheep.Length; i++)
        {
            endSheep[i] = Make("EndSheep" + i, end.transform, typeof(Image)).GetComponent<Image>();
            endSheep[i].sprite = sheepEmpty;
            // End-screen images start empty and hidden; Slots("EndScreen") counts only the ones
            // that have been set active.
            endSheep[i].gameObject.SetActive(false);
        }
        end.SetActive(false);
        // The Make calls inside the arguments run left to right, so Time and EndLevelName become
        // children of the end screen after the two sheep images, and the sliders and LevelName go
        // on the panel.
        Inspector.Set(ui, "levelObjectiveText", objective, "endGameScreen", end, "sheepImages", endSheep, "collectedSheepSprite", sheepCollected,
            "timeTakenToFinishLevel", Make("Time", end.transform, typeof(Text)).GetComponent<Text>(),
            "endScreenLevelName", Make("EndLevelName", end.transform, typeof(Text)).GetComponent<Text>(), "audioMixer", mixer,
            "musicSlider", Make("MusicSlider", panel, typeof(Slider)).GetComponent<Slider>(),
            "sfxSlider", Make("SFXSlider", panel, typeof(Slider)).GetComponent<Slider>(),
            "levelName", Make("LevelName", panel, typeof(Text)).GetComponent<Text>());

        // The player's BoxCollider2D is its only Collider2D, so Contact uses it; the flashlight's
        // collider sits on a child and is not picked.
        GameObject player = Place("Player", GameConstants.TAGS_PLAYER, 0, 0, typeof(MainPlayer), typeof(PlayerMovement), typeof(PlayerRotation),
            typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
        player.GetComponent<PlayerMovement>().movementJoystick = ui.joystickMovement.gameObject;
        Inspector.Set(player.GetComponent<PlayerMovement>(), "playerFootsteps", Sound(player, .4f));
        player.GetComponent<PlayerRotation>().rotationJoystick = ui.joystickRotation.gameObject;
        GameObject flashlight = Make("Flashlight", player.transform, typeof(Flashlight), typeof(Light2D), typeof(BoxCollider2D));
        flashlight.tag = GameConstants.TAGS_FLASHLIGHT;
        flashlight.GetComponent<Light2D>().enabled = flashlight.GetComponent<BoxCollider2D>().enabled = false;

        foreach ((string name, float x) in new[] { ("Sheep1", 5f), ("Sheep2", -20f) })
        {
            GameObject sheep = Place(name, "Untagged", x, 0, typeof(Sheep), typeof(SpriteRenderer), typeof(BoxCollider2D));
            Sound(sheep, 1);
            Make("Shadow", sheep.transform, typeof(SpriteRenderer));
        }

        GameObject vampire = Place("Vampire", GameConstants.TAGS_ENEMY, 10, 6, typeof(VampireMovement), typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
        vampire.GetComponent<VampireMovement>().moveDirection = new Vector2(1, 0);
        // Each Sound call adds one more AudioSource, so the vampire holds three 1 s sources and
        // GetComponent<AudioSource> would return the attack one, the first added.
        Inspector.Set(vampire.GetComponent<VampireMovement>(), "attackAudio", Sound(vampire, 1), "hissAudio", Sound(vampire, 1), "deathAudio", Sound(vampire, 1));

        GameObject spikeTrap = Place("SpikeTrap", GameConstants.TAGS_SPIKETRAP, 0, -6, typeof(MoveObjectBackAndForth), typeof(SpikeTrapCollision),
            typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
        spikeTrap.GetComponent<SpriteRenderer>().sprite = blank;
        Sound(spikeTrap, .5f);
        Inspector.Set(spikeTrap.GetComponent<MoveObjectBackAndForth>(), "distanceToMoveForward", 2f, "timeTakenToMoveDistance", 1f);

        GameObject mirror = Place("Mirror", "Untagged", -5, 3, typeof(Mirror), typeof(BoxCollider2D));
        Sound(mirror, 1);
        Make("LightBeam", mirror.transform, typeof(Light2D), typeof(BoxCollider2D)).tag = GameConstants.TAGS_LIGHTBEAM;

        Place("TrapdoorSwitch", GameConstants.TAG_TRAPDOORSWITCH, 5, 5, typeof(TrapdoorSwitch), typeof(Animator), typeof(BoxCollider2D));
        Place("Checkpoint", GameConstants.TAGS_CHECKPOINT, 6, 0, typeof(BoxCollider2D));
        Place("Exit", GameConstants.TAGS_EXIT, 12, 0, typeof(BoxCollider2D));
    }

    /// <summary>
    /// What physics does when two enabled colliders meet: each object gets the message with the other's collider.
    /// </summary>
    public static void Contact(GameObject a, GameObject b, string message = "OnTriggerEnter2D")
    {
        // GetComponent<Collider2D> takes each object's first collider; an object without one gives
        // null and the next line throws NullReferenceException.
        Collider2D colliderA = a.GetComponent<Collider2D>(), colliderB = b.GetComponent<Collider2D>();
        if (colliderA.isActiveAndEnabled && colliderB.isActiveAndEnabled)
        {
            a.SendMessage(message, colliderB);
            b.SendMessage(message, colliderA);
        }
    }

    /// <summary>
    /// A finger touching the screen for one frame.
    /// </summary>
    public static void Touch(Vector2 position, TouchPhase phase = TouchPhase.Began)
    {
        Input.touches = new[] { new Touch { position = position, phase = phase } };
        EngineLoop.Step();
        // The touch lasts exactly one Step; clearing it afterwards means only that frame's scripts
        // can see it.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Puts a finger down on the joystick and drags it by the offset.
    /// </summary>
    public static void Drag(JoystickControl joystick, Vector2 offset)
    {
        Vector2 position = joystick.transform.position;
        // Pressing at the joystick's own position gives zero offset; dragging by (100, 0) on a
        // 200-wide joystick then gives (1, 0), and by (150, 0) gives 1.5 clamped to 1. The finger
        // stays down until OnPointerUp is called.
        joystick.OnPointerDown(new PointerEventData { position = position });
        joystick.OnDrag(new PointerEventData { position = position + offset });
    }

    static JoystickControl Joystick(string name, Transform panel, float x)
    {
        GameObject joystick = Make(name, panel, typeof(RectTransform), typeof(JoystickControl));
        joystick.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        joystick.transform.position = new Vector3(x, 270, 0);
        return joystick.GetComponent<JoystickControl>();
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    static GameObject Place(string name, string tag, float x, float y, params Type[] components)
    {
        GameObject gameObject = new GameObject(name, components) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    static AudioSource Sound(GameObject owner, float seconds)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // Length in samples is seconds times the 44100 Hz rate, so .4 s gives 17640 samples and a
        // clip length of 0.4 s.
        source.clip = AudioClip.Create(owner.name, (int)(seconds * 44100), 1, 44100, false);
        return source;
    }

    static Sprite BlankSprite() => Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(.5f, .5f), 100);
}
