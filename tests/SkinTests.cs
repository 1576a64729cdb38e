/*
 * Drives scene 1, the character screen, through next, back, select, unlock, watch and play
 * commands. Each test checks which mesh is shown, which buttons are active and what PlayerPrefs
 * hold. Tests seed prefs through GameTests.Start, so they share its prefs reset and output
 * capture. Shown reports the material name of the one active mesh.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class SkinTests
{
    static CharManager Chars => Object.FindObjectOfType<CharManager>();

    static string Shown()
    {
        // Single throws unless exactly one mesh is active, so every call also checks that only one
        // character is displayed.
        return Chars.meshes.Single(m => m.activeSelf).GetComponent<Renderer>().material.name;
    }

    [Fact]
    public void Browsing_shows_each_character_locked_or_not_and_wraps_from_Tourist_to_Robber()
    {
        GameTests.Start(1, ("Biker", 1));
        // Only Biker is seeded, yet loading the scene marks Robber as owned and leaves the
        // selection at index 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Robber"));
        Assert.Equal(0, PlayerPrefs.GetInt("selected"));
        Assert.True(Chars.meshes[2].activeSelf);
        Assert.Equal("Robber", Shown());
        Assert.True(Chars.selectedButton.activeSelf);
        Program.Do("next");
        // Mesh order differs from browsing order: the first next shows index 13.
        Assert.True(Chars.meshes[13].activeSelf);
        Assert.Equal("Default", Shown());
        Assert.Equal("Default", Chars.player1Base.GetComponent<Renderer>().material.name);
        // A locked character appears in the Default material, with the question mark and the
        // unlock button shown.
        Assert.True(Chars.questionMark.activeSelf);
        Assert.True(Chars.unlockButton.activeSelf);
        for (int i = 0; i < 16; i++)
        {
            Program.Do("next");
        }
        Assert.True(Chars.meshes[14].activeSelf);
        Assert.Equal("Biker", Shown());
        // Biker is unlocked, so it is shown on player2 while player1 is hidden.
        Assert.True(Chars.player2GO.activeSelf && !Chars.player1GO.activeSelf);
        Assert.Equal("Biker", Chars.player2Base.GetComponent<Renderer>().material.name);
        Assert.False(Chars.questionMark.activeSelf);
        Assert.True(Chars.selecButton.activeSelf);
        for (int i = 0; i < 16; i++)
        {
            Program.Do("next");
        }
        Assert.Equal("Robber", Shown());
        Program.Do("back");
        // Back must land in one of the game scenes with build index 0, 2, 3 or 4.
        Assert.Contains(SceneManager.GetActiveScene().buildIndex, new[] { 0, 2, 3, 4 });
        Assert.NotNull(Object.FindObjectOfType<Player>());
    }

    [Fact]
    public void Select_saves_the_character_and_plays_state_3()
    {
        GameTests.Start(1, ("BeachBabe", 1));
        Program.Do("next");
        Program.Do("select");
        Assert.Equal(1, PlayerPrefs.GetInt("selected"));
        Assert.Equal(3, Chars.player1GO.GetComponent<Animator>().GetInteger("animParam"));
        Assert.True(Chars.selectedButton.activeSelf);
        Assert.False(Chars.selecButton.activeSelf);
    }

    [Fact]
    public void Unlock_costs_100_bonus_and_without_it_nudges_the_watch_button()
    {
        // A bonus of 150 covers exactly one unlock of 100 and leaves 50, too little for the
        // second.
        GameTests.Start(1, ("bonus", 150));
        Program.Do("next");
        Program.Do("unlock");
        Assert.Equal(50, PlayerPrefs.GetInt("bonus"));
        Assert.Equal("50", Chars.bonusText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("BeachBabe"));
        Assert.Equal("BeachBabe", Shown());
        Program.Do("next");
        Program.Do("unlock");
        Assert.Equal(50, PlayerPrefs.GetInt("bonus"));
        Assert.Equal(0, PlayerPrefs.GetInt("BusinessMan"));
        // The failed unlock leaves bonus and lock state unchanged and sets the watchScale trigger
        // instead.
        Assert.Equal("watchScale", Chars.watchButton.GetComponent<Animator>().trigger);
    }

    [Fact]
    public void A_watched_video_pays_for_an_unlock()
    {
        // No bonus is seeded, so only the 100 paid by watch can fund the unlock.
        GameTests.Start(1);
        Program.Do("next");
        Program.Do("watch");
        Assert.Equal("100", Chars.bonusText.text);
        Program.Do("unlock");
        Assert.Equal(1, PlayerPrefs.GetInt("BeachBabe"));
    }

    [Fact]
    public void Play_loads_a_game_scene()
    {
        // Any of four build indexes is accepted, so the test repeats 30 times; each run must land
        // in a scene that contains a Player.
        for (int i = 0; i < 30; i++)
        {
            GameTests.Start(1);
            Program.Do("play");
            Assert.Contains(SceneManager.GetActiveScene().buildIndex, new[] { 0, 2, 3, 4 });
            Assert.NotNull(Object.FindObjectOfType<Player>());
        }
    }
}
