/*
 * Plays one scripted run as a player would: press Start, walk right to the first sheep, touch it
 * and then the exit, sit through the credits and quit, printing the active scene and what the HUD
 * shows after each step. Every wait goes through Until, which steps frames until its condition
 * holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the main menu and runs the frame loop, playing one short run as a player would and
/// printing what the game shows after each step.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Boot();
        Show("the main menu shows");
        GameObject.Find("Menu").GetComponent<MenuControl>().StartGame();
        Until(() => GameObject.Find("Objective") != null);
        Show($"Start pressed: HUD level '{Text("LevelName")}', objective shown, {Slots("SheepUI")} sheep slots");

        GameObject player = GameObject.Find("Player"), sheep = GameObject.Find("Sheep1");
        JoystickControl joystick = UIInterfaceController.instance.joystickMovement;
        Scenes.Touch(new Vector2(300, 300));
        // An offset of 100 over half the joystick's 200 width gives input (1, 0), the largest push
        // to the right.
        Scenes.Drag(joystick, new Vector2(100, 0));
        Until(() => player.transform.position.x >= sheep.transform.position.x);
        Show($"movement joystick at {(Vector2)joystick.transform.position} dragged right: player at {(Vector2)player.transform.position}, "
            + $"footsteps {(player.GetComponent<AudioSource>().isPlaying ? "playing" : "silent")}, flipped {player.GetComponent<SpriteRenderer>().flipX}");
        joystick.OnPointerUp(null);

        // The frame loop moves bodies but detects no overlaps, so contacts are sent by hand, the
        // player's side first.
        Scenes.Contact(player, sheep);
        Until(() => !sheep.activeSelf);
        Show($"sheep picked up and its sound ended: HUD sheep {Slots("SheepUI")}, saved total {PlayerPrefs.GetInt(GameConstants.TOTAL_SHEEP_COLLECTED, 0)}");

        Scenes.Contact(player, GameObject.Find("Exit"));
        Show($"exit reached: end screen '{Text("EndLevelName")}', time {Text("Time")}, sheep {Slots("EndScreen")}");
        UIInterfaceController.instance.LoadNextLevel();
        Show("Next Level pressed");
        Until(() => SceneManager.GetActiveScene().name == GameConstants.SCENE_MAIN_MENU);
        Show("the credits scrolled to their end");
        GameObject.Find("Menu").GetComponent<MenuControl>().ExitApp();
        Until(() => false);
        Console.WriteLine("ExitApp pressed: the loop has ended");
    }

    // The frame loop, until the condition holds or the game quits.
    static void Until(Func<bool> done)
    {
        // At most 60 * 60 = 3600 frames, one minute at the default 1/60 s step, so a condition
        // that never holds cannot hang the run; quitting also ends it.
        for (int frame = 0; frame < 60 * 60 && !done() && !EngineLoop.quit; frame++)
            EngineLoop.Step();
    }

    static void Show(string what) => Console.WriteLine($"[{SceneManager.GetActiveScene().name}] {what}");

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static string Slots(string name)
    {
        // One mark per active Image below the named object, in hierarchy order: [x] for the
        // collected sprite, [ ] for any other.
        return string.Concat(GameObject.Find(name).GetComponentsInChildren<Image>(false).Select(i => i.sprite == Scenes.sheepCollected ? "[x]" : "[ ]"));
    }
}
