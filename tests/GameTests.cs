/*
 * The game is driven through Play.Do with typed lines, and each test checks the scene, the static
 * engine state and the printed output. Each test gets a fresh station, because the constructor
 * resets timeScale and quit and reloads level 1. Run swaps in a new console writer, so what it
 * returns holds only what that call's commands printed. A frame lasts a sixtieth of a second times
 * timeScale, so run 60 is one second of game time at full speed.
 */
using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the game does, typed into play as a player would, on the station that play builds.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Time.timeScale = 1;
        Engine.quit = false;
        Play.Start(1);
    }

    private static string Run(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines)
        {
            Play.Do(line);
        }
        return output.ToString();
    }

    private static Transform Find(string name)
    {
        return Engine.scene.First(o => o.name == name).transform;
    }

    [Fact]
    public void MainMenuStartsTimeLoadsTheStationAndQuits()
    {
        Play.Start(0);
        Time.timeScale = 0;
        Run("run 1");
        Assert.Equal(1, Time.timeScale);
        Run("button start_game");
        Assert.Equal(1, Application.loadedLevel);
        Run("button go_menu");
        Assert.Equal(0, Application.loadedLevel);
        Run("button exit_game");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WalkingFollowsTheBodyAndIsFasterInSlowedTime()
    {
        Run("hold W", "run 60", "release W");
        // Sixty frames of 1/60 take the player to z 6; the second run ends at 13 even with S held
        // in between, so the 60 frames after R slowed time cover more ground.
        Assert.Equal(6, Find("Player").position.z, 3);
        Run("hold S", "run 30", "release S", "tap R", "hold W", "run 60", "release W");
        Assert.Equal(13, Find("Player").position.z, 3);
    }

    [Fact]
    public void LookingTurnsTheBodyAndPitchesTheCamera()
    {
        // Each axis value lasts one frame, because EndFrame clears the axes, so mouse X sums to 5
        // and mouse Y to 5; the asserted 10 degrees are those sums times the rot_speed of 2 that
        // Play sets.
        Run("axis 10 -5", "run 1", "axis -5 10", "run 1");
        Assert.True(Find("Player").rotation == Quaternion.Euler(0, 10, 0));
        Assert.True(Find("Main Camera").rotation == Quaternion.Euler(-10, 0, 0));
    }

    [Fact]
    public void TeleportLandsOnlyOnAnOpenRoomsPad()
    {
        // From the Overview Camera at height 30, pixel 582 is 182 right of centre, 0.35 units
        // sideways per unit down; at the rooms' top, y 1.5, that is x 9.98, inside the Lab, and
        // 218 likewise reaches the Hangar.
        Run("point 582 300", "tap Alpha1");
        Assert.True(Find("Overview").gameObject.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // A miss forgets the room that the pointer passed over; a locked room is refused.
        Assert.Equal("", Run("point 100 100", "click"));
        // Pixel (400, 482) is 182 below centre on screen, which the downward camera turns into z
        // 9.98, inside the Reactor Hall.
        Assert.StartsWith("sound dost_otkaz", Run("point 582 300", "run 1", "point 400 482", "click"));
        Assert.Equal(new Vector3(0, 1, 0).ToString(), Find("Player").position.ToString());
        Assert.Equal("sound dost_razr at (10.00, 0.50, 0.00)\n", Run("point 582 300", "click"));
        Assert.False(Find("Overview").gameObject.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Closing the overview over another room leaves the player where it is.
        Run("point 218 300", "tap Alpha1", "tap Alpha1");
        Assert.False(Find("Overview").gameObject.activeSelf);
        Assert.Equal(10, Find("Player").position.x);
    }

    [Fact]
    public void GravityFlipTurnsThePlayerOverAndBackKeepingItsYaw()
    {
        Run("axis 15 0", "run 1");
        Assert.Contains("sound zero", Run("tap Alpha2"));
        Assert.Equal(15, Physics.gravity.y);
        // eulerAngles is built from products of two components, so it reads the same for q and -q,
        // which the == below would tell apart.
        Assert.Equal("(0.00, 30.00, 180.00)", Find("Player").rotation.eulerAngles.ToString());
        Run("tap Alpha2");
        Assert.Equal(-15, Physics.gravity.y);
        Assert.True(Find("Player").rotation == Quaternion.Euler(0, 30, 0));
    }

    [Fact]
    public void TimeControlTogglesWithASound()
    {
        Assert.Equal("sound dost_otkaz at (0.00, 1.00, 0.00)\nКонтроль времени включен\n", Run("tap E"));
        Assert.EndsWith("Контроль  выключен\n", Run("tap E"));
    }

    [Fact]
    public void RepairWorksOnlyInsideTheGeneratorsTrigger()
    {
        Assert.Equal("", Run("tap Q"));
        // Forty frames back at the walking speed above put the player at z -4; its box, from z
        // -4.5 to -3.5, overlaps the trigger's -6 to -4, and 40 frames forward take it out again.
        var output = Run("hold S", "run 40", "release S", "tap Q");
        Assert.Equal("чиним\nsound sistem_stab at (0.00, 1.00, -4.00)\n", output);
        foreach (var part in new[] { "Generator", "Panel L", "Panel R" })
        {
            Assert.Equal(Color.green, Find(part).GetComponent<Renderer>().material.color);
        }
        Assert.Equal("", Run("hold W", "run 40", "release W", "tap Q"));
    }

    [Fact]
    public void SlowTimeTogglesTimeScale()
    {
        Assert.Contains("sound rassinhron_nep", Run("tap R"));
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Contains("sound rassinhron ", Run("tap R"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseMenuStopsTimeAndTheKeysUntilClosed()
    {
        Run("tap Escape");
        Assert.True(Find("Pause Menu").gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal("", Run("tap R", "tap E"));
        Run("tap Escape");
        Assert.False(Find("Pause Menu").gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Closing the menu restores the scale from before the pause, here the 0.1 that R set, not
        // 1.
        Run("tap R", "tap Escape", "tap Escape");
        Assert.Equal(0.1f, Time.timeScale);
        // exit_game leaves quit set, but Do doesn't check quit, so go_menu still runs and loads
        // level 0.
        Run("tap Escape", "button exit_game", "button go_menu");
        Assert.True(Engine.quit);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ModuleTurnsUpsideDownOverSecondsAndBack()
    {
        var module = Find("Module").GetComponent<RoomController>();
        Run("set Module gravity_next true", "run 60");
        Assert.True(module.rotate_progres);
        Run("run 600");
        Assert.False(module.gravity_next);
        Assert.True(module.transform.rotation == new Quaternion(0, 0, 1, 0));
        // 660 frames are eleven seconds at full time, enough for the module to turn back.
        Run("set Module gravity_start true", "run 660");
        Assert.False(module.gravity_start);
        Assert.True(module.transform.rotation == Quaternion.identity);
    }

    [Fact]
    public void SpinnersTurnAboutDownAndStopWhenPaused()
    {
        Run("run 60");
        // One second at speeds 90 and 45 turns each spinner that far about down, which reads as
        // negative yaw; pausing sets timeScale to 0, so deltaTime is 0 and nothing turns.
        Assert.True(Find("Fan").rotation == Quaternion.Euler(0, -90, 0));
        Assert.True(Find("Cube").rotation == Quaternion.Euler(0, -45, 0));
        Run("tap Escape");
        var paused = Find("Fan").rotation;
        Run("run 60");
        Assert.True(Find("Fan").rotation == paused);
    }

    [Fact]
    public void BadCommandsSayWhatWasWrong()
    {
        // Each bad line prints exactly one message: an unknown command, key, object or field, text
        // that won't convert, an unknown button, and a run with no number.
        var output = Run("fly", "tap Z", "set Nobody speed 1", "set Fan spin 1", "set Fan speed fast", "button jump", "run");
        Assert.Equal(7, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }
}
