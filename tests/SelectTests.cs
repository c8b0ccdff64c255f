/*
 * UI tests for the avatar and background select screen, driven through simulated clicks, swipes
 * and taps on `s`. Each test first calls Open, which boots with the given PlayerPrefs and then
 * enters the select screen. The tests check tab switching, that a swipe selects an item only when
 * its locked flag is 0, that unlocking spends coins, and that Play and back leave the screen.
 */
using UnityEngine;
using Xunit;

public class SelectTests : GameTest
{
    /// <summary>
    /// Appends "first=1" after the caller's prefs, clicks Avatar and waits half a second so the
    /// select screen is up before any assertion.
    /// </summary>
    void Open(params string[] prefs)
    {
        Boot(1, [.. prefs, "first=1"]);
        s.Click("Avatar");
        s.Wait(0.5f);
    }

    [Fact]
    public void Tabs_switch_between_avatars_and_backgrounds()
    {
        Open();
        s.Click("BgTab");
        Assert.True(Shows("BgSelectPanel") && Shows("Bg1") && !Shows("AvatarSelectPanel"));
        s.Click("AvatarTab");
        Assert.True(Shows("AvatarSelectPanel") && !Shows("BgSelectPanel"));
    }

    [Fact]
    public void Swipe_selects_the_next_item_only_when_it_is_unlocked()
    {
        // Avatar 1 is unlocked (flag 0) and background 1 is locked (flag 1), so the same 900→300
        // swipe gives opposite results on the two tabs.
        Open("characterLocked1=0", "bgLocked1=1");
        s.Swipe(900, 500, 300, 500);
        s.Wait(0.6f);
        Assert.Equal(1, PlayerPrefs.GetInt("avatar_selected"));
        Assert.Equal(0f, GameObject.Find("Avatar1").transform.localPosition.x);
        Assert.False(Shows("Unlock"));
        s.Click("BgTab");
        s.Tap(640, 500);
        s.Wait(0.6f);
        Assert.False(Shows("Unlock"));
        s.Swipe(900, 500, 300, 500);
        s.Wait(0.6f);
        // The locked background still slides to x 0 and shows Unlock, but bg_selected stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt("bg_selected"));
        Assert.Equal(0f, GameObject.Find("Bg1").transform.localPosition.x);
        Assert.True(Shows("Unlock"));
    }

    [Fact]
    public void Unlock_costs_200_coins_and_with_fewer_does_nothing()
    {
        // 250 coins cover one 200-coin unlock and leave 50, so the second unlock on the background
        // tab must fail.
        Open("coin=250", "characterLocked1=1", "bgLocked1=1");
        s.Swipe(900, 500, 300, 500);
        s.Wait(0.6f);
        s.Click("Unlock");
        Assert.Equal(50, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("characterLocked1"));
        Assert.Equal(1, PlayerPrefs.GetInt("avatar_selected"));
        Assert.Equal("50", Text("CoinCount"));
        Assert.False(Shows("Unlock"));
        s.Click("BgTab");
        s.Swipe(900, 500, 300, 500);
        s.Wait(0.6f);
        s.Click("Unlock");
        // Reads the in-memory GlobalInfo.coin rather than the saved pref.
        Assert.Equal(50, GlobalInfo.coin);
        Assert.Equal(1, PlayerPrefs.GetInt("bgLocked1"));
        Assert.True(Shows("Unlock"));
    }

    [Fact]
    public void Play_and_back_leave_the_select_screen()
    {
        Open();
        s.Click("SelectPlay");
        s.Wait(0.5f);
        Assert.True(Shows("Pause") && !Shows("AvatarSelectPanel"));
        Assert.Contains("sound BgSound", Out);
        // The test relies on this flag making the reloaded Main scene show the select screen, so
        // that SelectBack can be clicked.
        GlobalInfo.showSelectScreen = true;
        Application.LoadLevel("Main");
        s.Wait(0.1f);
        s.Click("SelectBack");
        s.Wait(0.5f);
        Assert.Equal("Start", Host.SceneName);
    }
}
