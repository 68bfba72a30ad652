/*
 * Checks the rules and edge cases behind the features: a retried level rebuilding its HUD and end
 * screen, which touches the joysticks accept, how stick offsets become input, and how long a
 * flashed vampire stays frozen. It reuses the FeatureTests helpers and boots a fresh game before
 * each test.
 */
using UnityEngine;
using Xunit;
using static FeatureTests;

/// <summary>
/// The rules and branches that the features rest on.
/// </summary>
public class RuleTests
{
    public RuleTests() => Scenes.Boot();

    [Fact]
    public void RetriedLevelHasAWorkingHudAndEndScreen()
    {
        StartLevel();
        UIInterfaceController first = UIInterfaceController.instance;
        Scenes.Contact(Get("Player"), Get("Exit"));
        // Reaching the exit right after start shows a zero time and no marked sheep.
        Assert.Equal("00:00", Get<UnityEngine.UI.Text>("Time").text);
        Assert.False(Marked("EndSheep0") || Marked("EndSheep1"));
        first.RetryCurrentLevel();
        Frames(1);
        // A retry destroys the old controller, so the reloaded HUD and end screen must be set up
        // again and still work.
        Assert.True(first == null);
        Assert.Null(Get("EndScreen"));
        Assert.Equal("Tutorial", Get<UnityEngine.UI.Text>("LevelName").text);
        Assert.Equal(2, Get("SheepUI").transform.childCount);
        Scenes.Contact(Get("Player"), Get("Sheep1"));
        Frames(70);
        Assert.True(Marked("SheepSlot"));
        Scenes.Contact(Get("Player"), Get("Exit"));
        Assert.True(Marked("EndSheep0"));
        Assert.False(Marked("EndSheep1"));
    }

    [Fact]
    public void JoysticksMoveOnlyForATouchBeganInTheirZone()
    {
        StartLevel();
        Transform movement = UIInterfaceController.instance.joystickMovement.transform;
        Transform rotation = UIInterfaceController.instance.joystickRotation.transform;
        Scenes.Touch(new Vector2(700, 300));
        Scenes.Touch(new Vector2(300, 600));
        Scenes.Touch(new Vector2(300, 100));
        Scenes.Touch(new Vector2(300, 300), TouchPhase.Moved);
        Scenes.Touch(new Vector2(1200, 300));
        Scenes.Touch(new Vector2(1800, 300));
        // Touches outside the zones, one at the wrong height and one that did not begin this frame
        // leave both sticks where they were: movement at x = 320, and rotation placed at x = 1600
        // for a touch at 1800.
        Assert.Equal(320, movement.position.x);
        Assert.Equal(1600, rotation.position.x);
        Scenes.Touch(new Vector2(1300, 500));
        Assert.Equal(new Vector2(1300, 500).ToString(), ((Vector2)rotation.position).ToString());
        Assert.Equal(320, movement.position.x);
    }

    [Fact]
    public void JoystickInputIsOffsetOverHalfWidthUpToOne()
    {
        StartLevel();
        JoystickControl joystick = UIInterfaceController.instance.joystickMovement;
        Scenes.Drag(joystick, new Vector2(30, -40));
        // The offset is divided by 100: (30, -40) gives (0.3, -0.4), and a larger offset is
        // clamped to length one.
        Assert.Equal(new Vector2(.3f, -.4f).ToString(), joystick.input.ToString());
        Scenes.Drag(joystick, new Vector2(0, -400));
        Assert.Equal(new Vector2(0, -1).ToString(), joystick.input.ToString());
        joystick.OnPointerUp(null);
        Assert.Equal(0, joystick.input.magnitude);
    }

    [Fact]
    public void FlashedVampireStaysFrozenForFreezeTimeAfterLeavingTheLight()
    {
        StartLevel();
        GameObject vampire = Get("Vampire"), flashlight = Get("Flashlight");
        Rigidbody2D body = vampire.GetComponent<Rigidbody2D>();
        flashlight.GetComponent<Flashlight>().ToggleFlashlight();
        Scenes.Contact(vampire, flashlight);
        Frames(30);
        Assert.Equal(3, body.velocity.magnitude, 3);
        Scenes.Contact(vampire, flashlight, "OnTriggerExit2D");
        // The vampire is still frozen 170 frames after leaving the light and free by 185, and it
        // then chases at speed 8.
        Frames(170);
        Assert.Equal(0, body.velocity.magnitude);
        Assert.True(vampire.GetComponent<Animator>().GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN));
        Frames(15);
        Assert.False(vampire.GetComponent<Animator>().GetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN));
        Assert.Equal(8, body.velocity.magnitude, 3);
    }
}
