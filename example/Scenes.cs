/*
 * Builds each scene's objects in code and registers them with SceneManager by build index, so a
 * LoadScene call rebuilds the scene from scratch. BuildGame wires the brick prefab into the pool
 * and the pool into the ring, and the ring into Player. The Player, UI, Fade and GPG objects get
 * the inspector values their scripts read. BuildSkins fills CharManager's fields with blank
 * objects, and private members are reached through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code as its scene file would: objects, components, tags, inspector values
/// and blank placeholder art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Indexes 0, 2, 3 and 4 all build the same game scene; only index 1 builds the character
        // screen.
        foreach (int index in new[] { 0, 2, 3, 4 })
        {
            SceneManager.Register(index, BuildGame);
        }
        SceneManager.Register(1, BuildSkins);
    }

    /// <summary>
    /// The runner stands at z 0 on a platform that ends at z 3, one unit before the first brick.
    /// At zSpeed 2 a hop of jumpAmount 200 is in the air about 0.8 s and carries it 1.6 units.
    /// </summary>
    static void BuildGame()
    {
        // The template brick is made inactive, so FindObjectsOfType never sees it, and Instantiate
        // copies its active state, so each copy also starts inactive until the ring places it.
        GameObject brick = new GameObject("Brick") { tag = "brick" };
        brick.AddComponent<BoxCollider>();
        brick.SetActive(false);
        GameObject pool = new GameObject("Pool");
        pool.AddComponent<Pooling>().brick = brick;
        GameObject ring = new GameObject("Bricks");
        ring.AddComponent<BricksManager>().pool = pool;

        GameObject platform = new GameObject("Platform") { tag = "brick" };
        // The platform spans z −2..3 with its top face at y −3 + 0.3 / 2 = −2.85.
        platform.transform.position = new Vector3(0, -3, 0.5f);
        platform.transform.localScale = new Vector3(2, 0.3f, 5);
        platform.AddComponent<BoxCollider>();

        GameObject runner = new GameObject("Player");
        // The runner starts 0.05 above the platform's top, so it enters the box from above and
        // lands within the first frames.
        runner.transform.position = new Vector3(0, -2.8f, 0);
        runner.AddComponent<Animator>();
        runner.AddComponent<AudioSource>();
        runner.AddComponent<Rigidbody>();
        Player player = runner.AddComponent<Player>();
        player.zSpeed = 2;
        player.jumpAmount = 200;
        player.bricks = ring.transform;
        // The clips need only names, since the AudioSource prints the name in place of playing the
        // sound.
        player.jump = new AudioClip { name = "jump" };
        player.dead = new AudioClip { name = "dead" };
        player.coin = new AudioClip { name = "coin" };

        UImanager ui = new GameObject("UI") { tag = "uimanager" }.AddComponent<UImanager>();
        ui.scoreText = new GameObject("Score").AddComponent<Text>();
        ui.scoreText.text = "0";
        ui.bonusText = new GameObject("Bonus").AddComponent<Text>();
        ui.gameOverPanel = new GameObject("GameOver");
        ui.gameOverPanel.SetActive(false);

        Fade fade = new GameObject("Fade").AddComponent<Fade>();
        // fadeOutTexture is non-public, so reflection sets it. If Fade renames the field, GetField
        // returns null and this line throws.
        typeof(Fade).GetField("fadeOutTexture", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fade, new Texture2D { name = "Blank" });
        new GameObject("GPG").AddComponent<GPG>();
    }

    /// <summary>
    /// Two rigs, 28 meshes and 33 materials named after the characters in their order.
    /// </summary>
    static void BuildSkins()
    {
        CharManager chars = new GameObject("CharManager").AddComponent<CharManager>();
        chars.questionMark = new GameObject("QuestionMark");
        chars.selecButton = new GameObject("Select");
        chars.selectedButton = new GameObject("Selected");
        chars.unlockButton = new GameObject("Unlock");
        chars.player1GO = new GameObject("Player1");
        chars.player1GO.AddComponent<Animator>();
        chars.player2GO = new GameObject("Player2");
        chars.player2GO.AddComponent<Animator>();
        // Mesh0 to Mesh27, each with a Renderer whose material is null until CharManager sets one.
        chars.meshes = Enumerable.Range(0, 28).Select(i => Painted("Mesh" + i)).ToArray();
        chars.player1Base = Painted("Player1Base");
        chars.player2Base = Painted("Player2Base");
        chars.defaultMat = new Material { name = "Default" };
        // One material for each name of CharManager's private nested enum Char, in the order of
        // the enum's values, so an index into mats matches that enum.
        chars.mats = Enum.GetNames(typeof(CharManager).GetNestedType("Char", BindingFlags.NonPublic)).Select(n => new Material { name = n }).ToArray();
        chars.bonusText = new GameObject("Bonus").AddComponent<Text>();
        chars.watchButton = new GameObject("Watch");
        chars.watchButton.AddComponent<Animator>();
    }

    static GameObject Painted(string name)
    {
        GameObject painted = new GameObject(name);
        painted.AddComponent<Renderer>();
        return painted;
    }
}
