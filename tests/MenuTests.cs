/*
 * Checks the Start, Store and About scenes through GameTest. Each test boots a session with chosen
 * saved prefs, clicks buttons by name and lets time pass with Wait. It then asserts on the shown
 * names, the scene name, the printed output, PlayerPrefs and GlobalInfo. A new Session on the same
 * folder stands for a later launch that reads what the earlier one saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void First_run_sets_defaults_and_a_later_run_reads_the_saves()
    {
        Boot(1);
        // On a first run the message panel and the offline Notification are up. The expected line
        // gives the shown objects in order, so an added or reordered object breaks it.
        Assert.Equal("[Start] MessagePanel SoundOn Notification CoinCount: 0 Play Avatar Leaderboard Store Rate Share Info MessageOk", s.Screen());
        // These are the first-run defaults: first and sound are 1, character 0 and background 0
        // are unlocked (0), and the second of each is locked (1).
        Assert.Equal(new[] { 1, 1, 0, 1, 0, 1 }, new[] { "first", "sound", "characterLocked0", "characterLocked1", "bgLocked0", "bgLocked1" }.Select(PlayerPrefs.GetInt));
        PlayerPrefs.SetInt("coin", 42);
        PlayerPrefs.SetInt("sound", 0);
        // A new session over the same folder is a second launch, which must show 42 coins and the
        // sound-off button from the values just saved.
        s = new Session(folder, 1);
        Assert.Equal("42", Text("CoinCount"));
        Assert.True(Shows("SoundOff") && !Shows("SoundOn"));
    }

    [Fact]
    public void No_internet_notice_shows_only_while_offline()
    {
        Boot(1);
        Assert.True(Shows("Notification"));
        // The change is not checked on the spot; the round trip to About and back reloads Start,
        // which must then hide the notice.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        s.Click("Info");
        s.Wait(0.5f);
        s.Click("Back");
        s.Wait(0.5f);
        Assert.Equal("Start", Host.SceneName);
        Assert.False(Shows("Notification"));
    }

    [Fact]
    public void Sound_off_and_on_is_saved()
    {
        Boot(1);
        s.Click("SoundOn");
        Assert.True(Shows("SoundOff") && !Shows("SoundOn"));
        // Turning sound off saves 0 and mutes the listener, and the following session shows the
        // choice survives a restart.
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0f, AudioListener.volume);
        s = new Session(folder, 1);
        Assert.True(Shows("SoundOff"));
        s.Click("SoundOff");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void Play_starts_the_game_after_the_click_sound()
    {
        Boot(1);
        // The scene is still Start right after the click and becomes Main only after 0.5 s,
        // without the avatar panel.
        s.Click("Play");
        Assert.Equal("Start", Host.SceneName);
        s.Wait(0.5f);
        Assert.Equal("Main", Host.SceneName);
        Assert.False(Shows("AvatarSelectPanel"));
        Assert.Contains("sound ButtonSound", Out);
        Assert.Contains("sound BgSound", Out);
    }

    [Fact]
    public void Avatar_opens_the_select_screen_with_the_game_paused()
    {
        Boot(1);
        s.Click("Avatar");
        s.Wait(0.5f);
        Assert.True(Shows("AvatarSelectPanel") && Shows("Avatar0") && !Shows("BgSelectPanel"));
        // An unchanged hero height over a second shows the game behind the panel is halted, and no
        // background music has started.
        float y = Hero.transform.localPosition.y;
        s.Wait(1);
        Assert.Equal(y, Hero.transform.localPosition.y);
        Assert.DoesNotContain("sound BgSound", Out);
    }

    [Fact]
    public void Store_info_and_back_move_between_screens()
    {
        Boot(1);
        foreach (var (button, scene) in new[] { ("Store", "Store"), ("Back", "Start"), ("Info", "About"), ("Back", "Start") })
        {
            s.Click(button);
            s.Wait(0.5f);
            Assert.Equal(scene, Host.SceneName);
        }
    }

    [Fact]
    public void Leaderboard_signs_in_submits_the_best_and_shows_the_table()
    {
        // first=1 skips the first-run setup; the best of 37 is sent after sign-in, and the table
        // is the last thing printed.
        Boot(1, "first=1", "best=37");
        s.Click("Leaderboard");
        Assert.Contains("Authentication successful", Out);
        Assert.Contains("Successfully reported Score37", Out);
        Assert.EndsWith("leaderboard YOUR_LEADERBOARD_ID 37\n", Out.Replace("\r", ""));
    }

    [Fact]
    public void Share_takes_a_screenshot_and_opens_the_share_sheet()
    {
        Boot(1);
        s.Click("Share");
        // The screenshot is written to the session folder at once, while the share intent is
        // printed only after the wait.
        Assert.True(File.Exists(Path.Combine(folder, "screenshot.png")));
        s.Wait(1);
        Assert.Contains("start activity android.content.Intent.createChooser(android.content.Intent {setAction(ACTION_SEND), putExtra(EXTRA_STREAM, android.net.Uri.parse(file://"
            + folder + "/screenshot.png)), setType(image/png), putExtra(EXTRA_TEXT, Spider Kid :)}, Share Room Details!)", Out);
    }

    [Fact]
    public void Message_ok_closes_the_message()
    {
        Boot(1);
        s.Click("MessageOk");
        Assert.False(Shows("MessagePanel") || Shows("MessageOk"));
        Assert.True(Shows("Play"));
    }

    [Fact]
    public void Rate_only_plays_the_click()
    {
        Boot(1);
        s.Click("Rate");
        s.Wait(1);
        Assert.EndsWith("sound ButtonSound\n", Out.Replace("\r", ""));
        Assert.Equal("Start", Host.SceneName);
    }

    [Fact]
    public void Facebook_pays_20_once_opens_the_page_and_moves_the_layout_also_on_a_later_visit()
    {
        // The 3 saved coins plus the 20 reward make 23, both in PlayerPrefs and on the coin label.
        Boot(1, "first=1", "coin=3");
        s.Click("Store");
        s.Wait(0.5f);
        Assert.True(Shows("Facebook"));
        s.Click("Facebook");
        Assert.Contains("open URL https://www.facebook.com/examplestudio/", Out);
        Assert.Equal(23, PlayerPrefs.GetInt("coin"));
        Assert.Equal("23", Text("CoinCount"));
        s.Click("Back");
        s.Wait(0.5f);
        // On the later visit the Facebook button is gone, and Video and App sit at the given
        // heights.
        s = new Session(folder, 1);
        s.Click("Store");
        s.Wait(0.5f);
        Assert.False(Shows("Facebook"));
        Assert.Equal(50f, GameObject.Find("Video").transform.localPosition.y);
        Assert.Equal(-100f, GameObject.Find("App").transform.localPosition.y);
    }

    [Fact]
    public void Video_pays_5_and_the_button_comes_back_after_120_seconds()
    {
        // Starting from 0 coins, the reward gives 5; the button is still hidden at 119 s and is
        // back by 120 s.
        Boot(1, "first=1");
        s.Click("Store");
        s.Wait(0.5f);
        s.Click("Video");
        Assert.Equal(5, GlobalInfo.coin);
        Assert.Equal("5", Text("CoinCount"));
        Assert.False(Shows("Video"));
        s.Wait(119);
        Assert.False(Shows("Video"));
        s.Wait(1);
        Assert.True(Shows("Video"));
    }

    [Fact]
    public void App_only_plays_the_click()
    {
        Boot(1, "first=1", "coin=7");
        s.Click("Store");
        s.Wait(0.5f);
        s.Click("App");
        Assert.Equal(7, GlobalInfo.coin);
        Assert.EndsWith("sound ButtonSound\n", Out.Replace("\r", ""));
    }

    [Fact]
    public void Tutorial_on_off_is_saved()
    {
        Boot(1);
        s.Click("Info");
        s.Wait(0.5f);
        // The pref counts the tutorial as done: 0 shows ON and 1 shows OFF, and each click flips
        // and saves it.
        Assert.Equal("ON", Text("Tutorial"));
        s.Click("Tutorial");
        Assert.Equal("OFF", Text("Tutorial"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        s.Click("Tutorial");
        Assert.Equal("ON", Text("Tutorial"));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
    }
}
