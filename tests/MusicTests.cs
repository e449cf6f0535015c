/*
 * Checks the music player that lives across scene loads, its keyboard seeking and track stepping,
 * how settings drive volume and the camera effects, and how files in the custom music folder are
 * listed, decoded to a temporary WAV and played. The Music and Sync properties search by the name
 * "musicmanager" on every access, so each check sees whichever player is current after a load.
 * Pick and AssertTone work as a pair: the first selects a dropdown entry and waits two frames,
 * then the second inspects the decoded file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MusicTests
{
    static AudioSource Music { get { return GameObject.Find("musicmanager").GetComponent<AudioSource>(); } }
    static musicsync Sync { get { return GameObject.Find("musicmanager").GetComponent<musicsync>(); } }

    /// <summary>
    /// Waits two frames after the load so that checks see the new scene's objects after they have
    /// run.
    /// </summary>
    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Host.Frames(2);
    }

    [Fact]
    public void One_player_plays_each_levels_track_and_keeps_a_shared_track_going()
    {
        GameObject copy = null;
        Level.Open("level5", 90, 60f, scene =>
        {
            if (scene != "mainmenu") return;
            GameObject kept = GameObject.Find("musicmanager");
            kept.name = "kept";
            copy = GameObject.Find("musicmanager");   // the menu scene's own player
            kept.name = "musicmanager";
        });
        Assert.Equal("overw", Music.clip.name);
        Assert.True(Music.isPlaying);
        // Levels 5 and 6 share "overw", so the clip and its position, 12 s, carry over. Level 8
        // has its own track, which starts from 0.
        Music.time = 12;
        Load("level6");
        Assert.Equal("overw", Music.clip.name);
        Assert.Equal(12f, Music.time);
        Load("level8");
        Assert.Equal("exit", Music.clip.name);
        Assert.Equal(0f, Music.time);

        Load("mainmenu");
        // copy is still a live reference but compares false: the menu scene's duplicate player was
        // destroyed while the carried one keeps playing "exit". The level editor keeps no player
        // at all.
        Assert.NotNull(copy);
        Assert.False(copy);
        Assert.Equal("exit", Music.clip.name);
        Load("leveleditor");
        Assert.Null(GameObject.Find("musicmanager"));
    }

    [Fact]
    public void J_and_K_seek_ten_seconds_and_H_and_L_step_through_the_tracks_up_to_this_level()
    {
        Level.Open("level8");
        Music.time = 30;
        // K adds 10 s, so 30 becomes 40. Two J taps take 10 s each, so 40 becomes 20.
        Game.Tap(KeyCode.K);
        Assert.Equal(40f, Music.time);
        Game.Tap(KeyCode.J);
        Game.Tap(KeyCode.J);
        Assert.Equal(20f, Music.time);

        Game.Tap(KeyCode.L);                     // from the level's own track back to the first
        Assert.Equal("bitq", Music.clip.name);
        Assert.Equal(0f, Music.time);
        Game.Tap(KeyCode.L);                     // the same track fills slots 2-4: they are skipped
        Assert.Equal("overw", Music.clip.name);
        Game.Tap(KeyCode.H);
        Assert.Equal("bitq", Music.clip.name);
        Game.Tap(KeyCode.H);
        Game.Tap(KeyCode.H);                     // from the first back to the level's own track
        Assert.Equal("exit", Music.clip.name);
    }

    [Fact]
    public void Volume_and_sync_come_from_the_settings_and_sync_drives_the_bloom_each_frame()
    {
        Level.Open("level2");
        GameObject camera = GameObject.Find("MainCamera");
        camera.GetComponent<Bloom>().bloomIntensity = 5f;
        PlayerPrefs.SetFloat("musicvolume", 0.3f);
        // setvolume reads musicvolume into the source and, with sync off, resets bloom to 1.87 and
        // chromatic aberration to 0.2, overriding the 5 set above.
        Sync.setvolume();
        Assert.Equal(0.3f, Music.volume);
        Assert.Equal(1.87f, camera.GetComponent<Bloom>().bloomIntensity);
        Assert.Equal(0.2f, camera.GetComponent<VignetteAndChromaticAberration>().chromaticAberration);

        PlayerPrefs.SetInt("enablesync", 1);
        Sync.setvolume();
        // With enablesync on, one frame is enough for the per-frame update to put bloom back from
        // 5 to 1.87 and move the aberration off its fixed 0.2.
        camera.GetComponent<Bloom>().bloomIntensity = 5f;
        Host.Frame();
        Assert.Equal(1.87f, camera.GetComponent<Bloom>().bloomIntensity);
        Assert.NotEqual(0.2f, camera.GetComponent<VignetteAndChromaticAberration>().chromaticAberration);
        Assert.True(camera.GetComponent<VignetteAndChromaticAberration>().chromaticAberration >= 0);   // a square over 4
    }

    static getmusic Picker() { return Game.WithDropdown<getmusic>("d_selectmusic", (g, d) => g.d_custommusic = d); }

    static void Pick(getmusic picker, string name)
    {
        // FindIndex gives -1 for a name not in the list, so the name must match an option's text
        // exactly.
        picker.d_custommusic.value = picker.d_custommusic.options.FindIndex(o => o.text == name);
        picker.playmusic();
        Host.Frames(2);
    }

    // The decoded WAV: its rate, its length, and its pitch as zero crossings in 0.1 s from 0.1 s on.
    static void AssertTone(int rate, double seconds, int hz)
    {
        // Every Pick overwrites this one temporary file, which is why each AssertTone follows
        // directly after its Pick.
        using (var reader = new NAudio.Wave.WaveFileReader(Path.GetTempPath() + "/TimeinTime/currentsong.wav"))
        {
            Assert.Equal(rate, reader.WaveFormat.SampleRate);
            Assert.Equal(16, reader.WaveFormat.BitsPerSample);
            Assert.InRange(reader.TotalTime.TotalSeconds, seconds, seconds + 0.1);
            float[] frame;
            int crossings = 0, n = 0;
            float previous = 0, peak = 0;
            while ((frame = reader.ReadNextSampleFrame()) != null)
            {
                // Frames are counted from 1, and only those above rate/10 up to rate/5 count
                // upward crossings of channel 0. At 44100 Hz that is frames 4411 to 8820, one
                // tenth of a second, so a 440 Hz tone gives about 44 crossings and a 250 Hz one
                // about 25.
                if (++n > rate / 10 && n <= rate / 5 && previous < 0 && frame[0] >= 0) crossings++;
                if (n > rate / 10) peak = System.Math.Max(peak, System.Math.Abs(frame[0]));
                previous = frame[0];
            }
            Assert.InRange(crossings, hz / 10 - 1, hz / 10 + 1);
            Assert.InRange(peak, 0.3f, 0.7f);            // encoded at half scale, not clipped
        }
    }

    [Fact]
    public void Custom_music_is_listed_decoded_from_mp3_loaded_paused_and_the_soundtrack_comes_back()
    {
        Level.Open("level3");
        string folder = Game.folder + "/custommusic/";
        File.Copy("data/tone.mp3", folder + "tone.mp3");
        File.Copy("data/tone22k.mp3", folder + "tone22k.mp3");     // MPEG-2: 22.05 kHz, 250 Hz
        // The .wav holds three arbitrary bytes and the .txt is not music. The list must include
        // the first by name and leave the second out.
        File.WriteAllBytes(folder + "beep.wav", new byte[] { 1, 2, 3 });
        File.WriteAllText(folder + "notes.txt", "not music");
        getmusic picker = Picker();
        Assert.Equal("ST by Jordan Vale", picker.d_custommusic.options[0].text);
        // Entry 0 is the soundtrack. The rest are file names without extension, sorted here so
        // that the check does not depend on their order.
        Assert.Equal(new[] { "beep", "tone", "tone22k" }, picker.d_custommusic.options.Skip(1).Select(o => o.text).OrderBy(n => n));

        Pick(picker, "tone22k");
        AssertTone(22050, 0.4, 250);
        Pick(picker, "tone");
        AssertTone(44100, 0.4, 440);
        // A loaded custom song stands ready but paused at 0. It also sets custommusicbenabled and
        // unlocks the achievement.
        Assert.Equal("currentsong", Music.clip.name);
        Assert.False(Music.isPlaying);
        Assert.Equal(0f, Music.time);
        Assert.True(Sync.custommusicbenabled);
        Assert.Contains("ACH_LOAD_A_CUSTOM_MUSIC", Game.Achievements());
        Game.Tap(KeyCode.L);                      // the soundtrack keys rest while custom music plays
        Assert.Equal("currentsong", Music.clip.name);

        Pick(picker, "beep");
        // A .wav file is copied to the temporary file byte for byte instead of being decoded.
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.GetTempPath() + "/TimeinTime/currentsong.wav"));

        // Choosing entry 0 turns custom music off and puts back the "bitq" clip, still paused.
        picker.d_custommusic.value = 0;
        picker.playmusic();
        Assert.False(Sync.custommusicbenabled);
        Assert.Equal("bitq", Music.clip.name);
        Assert.False(Music.isPlaying);
        Assert.Empty(Host.errors);
    }
}
