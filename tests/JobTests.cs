// One test a job, through the example's scene and commands; one class, as the engine state is static.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests
{
    /// <summary>
    /// xUnit runs this before each test. Because the engine state is static, a time scale of 0 or
    /// an axis left by an earlier test is reset here, and Start rebuilds the scene from empty; a
    /// coroutine left from an earlier test is dropped when due, as its owner is no longer in the
    /// scene.
    /// </summary>
    public JobTests()
    {
        Time.timeScale = 1;
        Input.axes.Clear();
        Example.Start();
    }

    static Transform Player => GameObject.Find("Player").transform;
    static EnemyControllerX[] Enemies => Object.FindObjectsOfType<EnemyControllerX>();

    /// <summary>
    /// Fails the test if any command is not done, then returns the state text.
    /// </summary>
    static string Play(params string[] lines)
    {
        foreach (var line in lines) Assert.Null(Example.Do(line));
        return Example.State();
    }

    /// <summary>
    /// Allows 0.01 of float error gathered over many frames.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} is not {actual}");

    [Fact]
    public void ChoosingADifficultyStartsTheGameAndSpawnsInTheField()
    {
        Assert.StartsWith("shown: Timer: 60 | Bottles collected: 0 / 3\n", Play("click Medium"));
        Assert.Equal(new[] { 3f, 3f }, Enemies.Select(e => e.speed));
        // Only active objects are found, so these are the spawned copies, not the inactive
        // prefabs.
        var spawned = Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.tag is "Collectible" or "Enemy");
        Assert.All(spawned, c => Assert.True(c.transform.position is { x: >= -26 and <= 18, y: 6, z: >= -28 and <= 28 }));
    }

    [Fact]
    public void DrivingTurnsAndMovesAlongTheFacing()
    {
        // One second forward at speed 5 moves 5 along z; the 0.9 s turn leaves the player facing
        // +x, so a second in reverse moves 5 toward -x.
        Play("click Easy", "axis Vertical 1", "wait 1");
        Near(new Vector3(0, 0, 5), Player.position);
        Play("axis Vertical 0", "axis Horizontal 1", "wait 0.9", "axis Horizontal 0", "axis Vertical -1", "wait 1");
        Near(new Vector3(-5, 0, 5), Player.position);
    }

    [Fact]
    public void JumpingNeedsTheGround()
    {
        // The second Space, before any landing, adds nothing; after land it adds another 5, as the
        // stub has no gravity to slow the first jump.
        Assert.Contains("velocity (0.00, 5.00, 0.00)", Play("click Easy", "key Space", "wait 0.02", "key Space", "wait 0.02"));
        Assert.Contains("velocity (0.00, 10.00, 0.00)", Play("land", "key Space", "wait 0.02"));
    }

    [Fact]
    public void TheThirdBottleWins()
    {
        var state = Play("click Easy", "touch Bottle");
        Assert.Contains("Bottles collected: 1 / 3", state);
        Assert.EndsWith("playing: burp, music", state);
        // A second between touches passes the cooldown; the third bottle stops time and the music
        // and plays yay.
        state = Play("wait 1", "touch Bottle", "wait 1", "touch Bottle");
        Assert.Contains("Bottles collected: 3 / 3 | You Win! | [Restart] | [Quit]\ntime scale 0", state);
        Assert.EndsWith("playing: burp, yay", state);
    }

    [Fact]
    public void ABottleWithinTheCooldownIsNotTaken()
    {
        // 0.4 s after a bottle the next one is refused; at 0.6 s it is taken.
        Assert.Contains("bottles left 2", Play("click Easy", "touch Bottle", "wait 0.4", "touch Bottle"));
        Assert.Contains("bottles left 1", Play("wait 0.2", "touch Bottle"));
    }

    [Fact]
    public void ThePowerupDoublesTheSpeedForFiveSeconds()
    {
        // At 4.9 s the speed is still doubled from 5 to 10; 0.2 s later it is back to 5.
        var state = Play("click Easy", "touch Powerup", "wait 4.9");
        Assert.Contains("speed 10,", state);
        Assert.Contains("power-ups left 0", state);
        Assert.Contains("speed 5,", Play("wait 0.2"));
    }

    [Fact]
    public void EnemiesChaseUntilPlayStops()
    {
        // After one frame on Hard, every enemy moves toward the player at speed 4 and faces it;
        // touching one stops them all.
        Play("click Hard");
        foreach (var enemy in Enemies)
        {
            var toPlayer = (Player.position - enemy.transform.position).normalized;
            Near(toPlayer * 4, enemy.GetComponent<Rigidbody>().velocity);
            Near(toPlayer, enemy.transform.rotation * Vector3.forward);
        }
        Play("touch Enemy");
        Assert.All(Enemies, e => Near(Vector3.zero, e.GetComponent<Rigidbody>().velocity));
    }

    [Fact]
    public void TouchingAnEnemyEndsTheGame()
    {
        var state = Play("click Easy", "touch Enemy");
        Assert.Contains("Game Over! | [Restart] | [Quit]\ntime scale 0", state);
        Assert.EndsWith("playing: yell", state);
    }

    [Fact]
    public void TheTimerEndsTheGameUnderOneSecond()
    {
        // After 58.9 s the timer shows 1; at 59.1 s it has run out and the game ends.
        Assert.StartsWith("shown: Timer: 1 | Bottles collected: 0 / 3\ntime scale 1", Play("click Easy", "wait 58.9"));
        Assert.Contains("Game Over! | [Restart] | [Quit]\ntime scale 0", Play("wait 0.2"));
    }

    [Fact]
    public void TheCameraStaysBehindThePlayerInItsFrame()
    {
        Play("click Easy", "axis Horizontal 1", "wait 0.9");
        // After the 0.9 s turn the player faces +x, so the camera sits 5 behind along -x and 4 up.
        Near(new Vector3(-5, 4, 0), GameObject.Find("Main Camera").transform.position);
    }

    [Fact]
    public void RestartBringsTheTitleBack()
    {
        // Before a game ends, Restart is hidden, so Do refuses the click.
        Assert.Equal("no Restart shown to click", Example.Do("click Restart"));
        Assert.StartsWith("shown: [Easy] | [Medium] | [Hard]\ntime scale 1", Play("click Easy", "touch Enemy", "click Restart"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        var quit = false;
        // The event is static, so handlers from earlier tests stay subscribed; each one only sets
        // its own local.
        Application.quitting += () => quit = true;
        Play("click Easy", "touch Enemy", "click Quit");
        Assert.True(quit);
    }
}
