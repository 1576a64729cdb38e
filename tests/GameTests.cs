/*
 * Drives game scene 0 through text commands such as play, tap and wait, then reads results from
 * Unity objects, PlayerPrefs and the captured console, where sounds and leaderboard reports are
 * printed. Every test calls Start first, which resets saved prefs, seeds the given keys, redirects
 * Console output and loads the scene. Hop times one tap from the runner's position against the
 * start of the next brick. Parallel runs are disabled for the assembly because all tests share the
 * console writer, the prefs file and the loaded scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Loads a scene as the start does, from the given PlayerPrefs, and returns what it prints.
    /// </summary>
    public static StringWriter Start(int scene, params (string key, int value)[] prefs)
    {
        // Clears the file before seeding, so prefs saved by an earlier test do not carry into this
        // one.
        File.Delete("PlayerPrefs.txt");
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        StringWriter output = new StringWriter();
        // Output is redirected before the scene loads, so anything printed while loading is
        // captured too.
        System.Console.SetOut(output);
        Scenes.Register();
        Program.Load(scene);
        return output;
    }

    /// <summary>
    /// These properties query the scene on every access, so they still find the right objects after
    /// a scene reload.
    /// </summary>
    static Player Runner => Object.FindObjectOfType<Player>();
    static UImanager Ui => Object.FindObjectOfType<UImanager>();

    /// <summary>
    /// Runs to 0.3 before the end of the brick under the runner, taps, and waits until it has landed.
    /// </summary>
    static void Hop()
    {
        // Gives the start of each brick in track order and picks the first start ahead of the
        // runner. For example, a brick centred at z 10 with length 4 starts at 8. First throws if
        // no brick starts ahead.
        float next = Program.Bricks().Select(b => b.position.z - b.localScale.z / 2).First(start => start > Runner.transform.position.z);
        // Bricks are one unit apart, so a gap of 1.3 means 0.3 before the current brick ends. With
        // the next start at 8, the tap comes once the runner reaches z 6.7.
        while (next - Runner.transform.position.z > 1.3f)
        {
            Program.Do("wait 0.02");
        }
        Program.Do("tap");
        Program.Do("wait 0.9");
    }

    [Fact]
    public void Track_flies_fifteen_bricks_onto_their_slots_one_unit_apart()
    {
        Start(0);
        // Before any time passes, every brick sits 60 units from the track axis in x and y,
        // checked to one decimal place.
        Assert.All(Program.Bricks(), b => Assert.Equal(60, System.Math.Sqrt(b.localPosition.x * b.localPosition.x + b.localPosition.y * b.localPosition.y), 1));
        Program.Do("wait 1.1");
        Transform[] bricks = Program.Bricks();
        Assert.Equal(15, bricks.Length);
        float end = 3;
        foreach (Transform brick in bricks)
        {
            // The z angle is snapped to one of eight 45-degree slots on a ring of radius 3. At 90
            // degrees the slot is pi/2, so x is 3 and y is 0. At 0 degrees, x is 0 and y is -3.
            double slot = System.Math.Round(brick.localEulerAngles.z / 45) * System.Math.PI / 4;
            Assert.Equal(3 * System.Math.Sin(slot), brick.localPosition.x, 2);
            Assert.Equal(-3 * System.Math.Cos(slot), brick.localPosition.y, 2);
            Assert.Contains(brick.localScale.z, new[] { 2f, 4f });
            // The running end starts at 3, so the first brick must start at z 4, and each later
            // brick starts one unit after the previous one ends.
            Assert.Equal(end + 1, brick.position.z - brick.localScale.z / 2, 3);
            end = brick.position.z + brick.localScale.z / 2;
        }
    }

    [Fact]
    public void Each_brick_slot_is_the_one_before_plus_its_queued_turn_wrapping_between_7_and_0()
    {
        Start(0);
        BricksManager manager = Object.FindObjectOfType<BricksManager>();
        for (int i = 0; i < 200; i++)
        {
            // Generating 200 extra bricks exercises the wrap between slots 7 and 0 many times.
            manager.OutGenerateBrick();
        }
        int slot = 0;
        foreach (Transform brick in Program.Bricks())
        {
            int next = (int)System.Math.Round(brick.localEulerAngles.z / 45) % 8;
            // NextTurnDir is read once per brick, in track order. Slot 0 with a turn of -1 gives
            // (0 - 1 + 8) % 8 = 7.
            Assert.Equal((slot + manager.NextTurnDir() + 8) % 8, next);
            slot = next;
        }
    }

    [Fact]
    public void Hop_scores_turns_the_next_brick_flat_and_keeps_bricks_coming()
    {
        StringWriter output = Start(0);
        Program.Do("play");
        Hop();
        Assert.Equal("1", Ui.scoreText.text);
        Assert.Contains("sound: jump", output.ToString());
        float angle = Program.Bricks()[0].eulerAngles.z;
        // An Euler z just under 360 is as flat as one just over 0.
        Assert.True(angle < 0.01f || angle > 359.99f);
        Assert.Equal(16, Program.Bricks().Length);
        for (int hop = 2; hop <= 21; hop++)
        {
            Hop();
            Assert.Equal(hop.ToString(), Ui.scoreText.text);
            // Each hop adds one brick, so the count is always 15 plus the score.
            Assert.Equal(15 + hop, Program.Bricks().Length);
        }
        Assert.False(Ui.gameOverPanel.activeSelf);
        // Two taps 0.3 apart must still leave the track turned to a whole 45-degree step.
        Program.Do("tap");
        Program.Do("wait 0.3");
        Program.Do("tap");
        Program.Do("wait 0.5");
        float turned = Runner.bricks.eulerAngles.z;
        Assert.Equal(System.Math.Round(turned / 45) * 45, turned, 2);
    }

    [Fact]
    public void Landing_lets_the_runner_jump_again_and_running_off_a_brick_ends_the_game()
    {
        // Seeding maxScore 1 lets a score of 2 replace it.
        StringWriter output = Start(0, ("maxScore", 1));
        Program.Do("play");
        Hop();
        Animator anim = Runner.GetComponent<Animator>();
        Assert.True(anim.GetBool("Grounded_b"));
        Assert.False(anim.GetBool("Jump_b"));
        Hop();
        Assert.Equal("2", Ui.scoreText.text);
        // With no more taps, the runner runs off the brick and falls below -3.
        Program.Do("wait 2.5");
        Assert.True(Runner.transform.position.y < -3);
        Assert.True(Ui.gameOverPanel.activeSelf);
        Assert.Contains("sound: dead", output.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("maxScore"));
        // The body stays non-kinematic while falling and only turns kinematic after 2 more
        // seconds.
        Assert.False(Runner.GetComponent<Rigidbody>().isKinematic);
        Program.Do("wait 2");
        Assert.True(Runner.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void A_lower_score_leaves_the_best_score_as_it_was()
    {
        Start(0, ("maxScore", 5));
        Program.Do("play");
        // Never tapping ends the game within 2 seconds, with a score below the seeded 5.
        Program.Do("wait 2");
        Assert.True(Ui.gameOverPanel.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("maxScore"));
    }

    [Fact]
    public void Sounds_play_until_volumeKisik_mutes_them()
    {
        StringWriter output = Start(0);
        Runner.CoinSoundPlay();
        Assert.Contains("sound: coin", output.ToString());
        PlayerPrefs.SetInt("volumeKisik", 1);
        Program.Do("play");
        Program.Do("tap");
        Runner.CoinSoundPlay();
        // Splitting on the marker and subtracting one counts its occurrences. Only the coin sound
        // from before the mute appears, although the tap still scores.
        Assert.Equal(1, output.ToString().Split("sound:").Length - 1);
        Assert.Equal("1", Ui.scoreText.text);
    }

    [Fact]
    public void Game_scene_shows_the_saved_bonus()
    {
        Start(0, ("bonus", 250));
        Assert.Equal("250", Ui.bonusText.text);
    }

    [Fact]
    public void Fade_falls_to_zero_at_fadeSpeed_and_BeginFade_brings_it_back()
    {
        Start(0);
        Program.Do("wait 0.5");
        // Each 0.02 step lowers alpha by 0.016, so 26 steps leave 0.584.
        Assert.Equal(1 - 0.8f * 0.02f * 26, GUI.color.a, 3);
        Program.Do("wait 1");
        Assert.Equal(0, GUI.color.a);
        // BeginFade returns the fade speed, and 25 steps then raise alpha to 0.4.
        Assert.Equal(0.8f, Object.FindObjectOfType<Fade>().BeginFade(1));
        Program.Do("wait 0.5");
        Assert.Equal(0.8f * 0.02f * 25, GUI.color.a, 3);
    }

    [Fact]
    public void Leaderboard_signs_in_reports_maxScore_and_shows_it()
    {
        StringWriter output = Start(0, ("maxScore", 4321));
        Program.Do("leaderboard");
        Assert.Contains("leaderboard LEADERBOARD_ID_PLACEHOLDER: 4321", output.ToString());
    }
}
