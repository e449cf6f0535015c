/*
 * Checks what starting the game does, first on a fresh profile and then on a later run. It covers
 * the main menu's level buttons and unlock message, the profile save file, the default PlayerPrefs
 * and the four data folders. It also checks that a restart keeps settings that were changed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void The_start_reaches_the_main_menu_with_levels_1_to_3_open_on_a_new_profile()
    {
        Game.Fresh();
        Program.Start();

        Transform manager = GameObject.Find("Manager").transform;
        // Manager's first 30 children are level buttons, and only buttons 0, 1 and 2 are
        // interactable.
        for (int i = 0; i < 30; i++)
            Assert.Equal(i < 3, manager.GetChild(i).GetComponent<Button>().interactable);
        Assert.Equal("You have to complete 6 more tasks to unlock next level.", manager.FindChild("tounlock").GetComponent<Text>().text);
        Assert.True(File.Exists(Game.folder + "/save/profile.at"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void A_first_run_writes_the_defaults_and_folders_and_a_second_run_keeps_changed_settings()
    {
        Game.Fresh();
        Program.Start();
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("sfxvolume"));
        Assert.Equal(0, PlayerPrefs.GetInt("enablesync"));
        Assert.Equal("Standard Shader", PlayerPrefs.GetString("cshader"));
        Assert.Equal(1, PlayerPrefs.GetInt("fullscreen"));
        foreach (string f in new[] { "save", "customlevels", "customshaders", "custommusic" })
            Assert.True(Directory.Exists(Game.folder + "/" + f), f);

        PlayerPrefs.SetFloat("musicvolume", 0.25f);
        PlayerPrefs.SetString("cshader", "mine");
        // After a restart, Start must not overwrite the changed values with defaults.
        Game.Restart();
        Program.Start();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal("mine", PlayerPrefs.GetString("cshader"));
    }
}
