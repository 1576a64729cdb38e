/*
 * Drives the game from the console in place of the engine. Main registers the scene builders,
 * loads a scene, then prints View after each line that Do accepts. Do turns a line into a call on
 * the scene's scripts or into simulated input, then advances Engine.Frame. View reads the live
 * objects back into one status line. In build index 1 the commands go to CharManager, and in the
 * other scenes to Player, Input, GPG or a wait. No state is kept here: each call looks up the
 * loaded scene's objects with FindObjectOfType, so it sees what the last frame left.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. It loads the scene whose build index is given (0 when none
/// is), runs frames of 0.02 s, takes one command a line and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        // A first argument that is not an integer makes int.Parse throw. An index with no
        // registered builder, any index but 0 to 4, makes LoadScene throw on its dictionary
        // lookup.
        Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine(View());
        string line;
        // Ends at end of input or at a line that is only "quit" with spaces around it.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // When Do rejects the line, the scene is not printed again; the help lists the
            // commands of the scene now active instead.
            Console.WriteLine(Do(line) ? View() : "commands: " + (Skins ? "next, back, select, unlock, watch, play" : "play, tap, click, wait S, leaderboard") + ", quit");
        }
    }

    /// <summary>
    /// Build index 1 is the character-select scene that BuildSkins makes; every other registered
    /// index is the game scene.
    /// </summary>
    static bool Skins => SceneManager.GetActiveScene().buildIndex == 1;

    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
        // One frame right after loading lets each script's Start run before the first View reads
        // the scene.
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command, then one frame, or S seconds of frames for wait S.
    /// </summary>
    public static bool Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0.02f;
        CharManager chars = Object.FindObjectOfType<CharManager>();
        // In the skins scene the whole trimmed line is matched, so " next " becomes "skins next"
        // and "next 2" matches nothing. In the game scenes only the first word counts, so "wait
        // 1.5" selects the wait case. An empty line gives null here and falls to default.
        switch (Skins ? "skins " + command.Trim() : words.FirstOrDefault())
        {
            case "skins next": chars.NextButton(); break;
            case "skins back": chars.BackButton(); break;
            case "skins select": chars.Select(); break;
            case "skins unlock": chars.Unlock(); break;
            case "skins watch": chars.RewardShow(); break;
            case "skins play": chars.ToGame(); break;
            case "play": Object.FindObjectOfType<Player>().Started(); break;
            case "tap": Input.Press(KeyCode.Space); break;
            case "click": Input.Click(0); break;
            case "leaderboard": Object.FindObjectOfType<GPG>().Leader(); break;
            // The when clause is the only place seconds changes. If the number does not parse, the
            // case fails and default returns false. Invariant culture makes "0.5" half a second
            // whatever the machine's locale.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): break;
            default: return false;
        }
        // A wait of 1 s gives round(1 / 0.02) = 50 frames, and each other command gives 1. A wait
        // of 0 or a negative time runs no frame but still returns true.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.Frame();
        }
        return true;
    }

    /// <summary>
    /// The ring's bricks that are out, in the order they lie along z.
    /// </summary>
    public static Transform[] Bricks()
    {
        Transform ring = Object.FindObjectOfType<BricksManager>().transform;
        // Only active objects are found, so bricks parked inactive in the pool are left out. The
        // Platform is not a child of the ring, so it is left out too.
        return Object.FindObjectsOfType<BoxCollider>().Select(b => b.transform).Where(b => b.parent == ring).OrderBy(b => b.position.z).ToArray();
    }

    public static string View()
    {
        if (Skins)
        {
            CharManager chars = Object.FindObjectOfType<CharManager>();
            // The index of the first active mesh, which is the one the character screen is
            // showing.
            int mesh = Array.FindIndex(chars.meshes, m => m.activeSelf);
            GameObject rig = chars.player1GO.activeSelf ? chars.player1GO : chars.player2GO;
            // The first active of the three buttons, or null when all three are hidden.
            GameObject button = new[] { chars.selecButton, chars.selectedButton, chars.unlockButton }.FirstOrDefault(b => b.activeSelf);
            return string.Format("character: mesh {0} {1} | rig {2} | question mark: {3} | button: {4} | bonus {5} | animParam {6}",
                mesh, chars.meshes[mesh].GetComponent<Renderer>().material.name, rig.name, chars.questionMark.activeSelf ? "yes" : "no",
                button == null ? "none" : button.name, chars.bonusText.text, rig.GetComponent<Animator>().GetInteger("animParam"));
        }
        Player player = Object.FindObjectOfType<Player>();
        UImanager ui = Object.FindObjectOfType<UImanager>();
        Vector3 runner = player.transform.position;
        // Each brick becomes its z span, its centre ± half its z scale: a brick at z 5 with scale
        // z 2 gives 4.0..6.0. Spans that end behind the runner are dropped, and the first two left
        // in z order are shown. This includes a brick the runner is standing on.
        string ahead = string.Join(", ", Bricks().Select(b => (b.position.z - b.localScale.z / 2, b.position.z + b.localScale.z / 2))
            .Where(span => span.Item2 > runner.z).Take(2).Select(span => string.Format(CultureInfo.InvariantCulture, "{0:0.0}..{1:0.0}", span.Item1, span.Item2)));
        // The fade value is GUI.color's alpha, which Fade's OnGUI leaves behind each frame.
        return string.Format(CultureInfo.InvariantCulture, "score {0} | bonus {1} | runner z {2:0.00} y {3:0.00} {4} | ring {5:0} | next bricks {6} | game over: {7} | fade {8:0.00}",
            ui.scoreText.text, ui.bonusText.text, runner.z, runner.y, player.GetComponent<Animator>().GetBool("Grounded_b") ? "grounded" : "in the air",
            player.bricks.eulerAngles.z, ahead, ui.gameOverPanel.activeSelf ? "yes" : "no", GUI.color.a);
    }
}
