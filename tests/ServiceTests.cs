/*
 * Tests for the Gameover screen, ads and cross-promotion links, mostly by counting or matching
 * messages in the `Out` log. GameOver plays a run, dies, closes the revive prompt and returns the
 * run's score. The tests check the Gameover layout, that an interstitial is reloaded after it is
 * shown, the sound toggle, the game links taking turns, the banner lifecycle across runs, and
 * DisableAds suspending ads for a set number of seconds.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    // Ends a run on the Gameover screen; gives the run's score.
    int GameOver(params string[] prefs)
    {
        Play(1, prefs);
        Die();
        // The score is captured before ReviveClose so the caller can compare it with what Gameover
        // displays.
        int score = GlobalInfo.score;
        s.Click("ReviveClose");
        return score;
    }

    [Fact]
    public void Game_over_shows_score_best_and_an_interstitial_that_is_reloaded_after_close()
    {
        int score = GameOver("best=9");
        Assert.Equal("[Gameover] SoundOff Score: " + score + " Best: BEST: 9 GameLink1 Notification CoinCount: 0 Play", s.Screen());
        Assert.Contains("ad interstitial show", Out);
        s.Wait(0.1f);
        // Two load messages are expected, the initial load and the reload after the shown
        // interstitial closes; the second show at 108 confirms the reloaded ad plays.
        Assert.Equal(2, Regex.Matches(Out, "HandleInterstitialLoaded").Count);
        GoogleAdsManager.googleAdsManagerInstance.ShowInterstitial();
        Assert.Equal(2, Regex.Matches(Out, "ad interstitial show").Count);
    }

    [Fact]
    public void Gameover_play_starts_a_new_run_from_zero_and_the_game_links_take_turns()
    {
        GameOver("sound=1");
        s.Click("SoundOn");
        Assert.True(Shows("SoundOff") && !Shows("SoundOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        string[] games = { "santaslay", "mowglijump", "ironavenger" };
        // Four passes give GameLink1, 2, 3, then 1 again (i % 3 + 1), so the wrap back to the
        // first link is checked too.
        for (int i = 0; i < 4; i++)
        {
            // Pass 0 is already on Gameover from GameOver; later passes start a new run, which
            // must reset Score to "0".
            if (i > 0)
            {
                Assert.NotEqual("0", Text("Score"));
                s.Click("Play");
                s.Wait(0.5f);
                Assert.Equal("Main", Host.SceneName);
                Assert.Equal("0", Text("Score"));
                Die();
                s.Click("ReviveClose");
            }
            Assert.Equal(new[] { "GameLink" + (i % 3 + 1) }, Scenes.Ui.Where(o => o.activeInHierarchy && o.name.StartsWith("GameLink")).Select(o => o.name));
            // Marks the log length so that only the URL logged by this click is matched.
            int seen = Out.Length;
            s.Click("GameLink" + (i % 3 + 1));
            Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.valmeren." + games[i % 3], Out.Substring(seen));
        }
    }

    [Fact]
    public void A_banner_loads_and_shows_in_the_game_and_gives_way_to_the_next_game_s()
    {
        Play(1);
        // Carriage returns are stripped so the two adjacent log lines match with either newline
        // style.
        Assert.Contains("HandleAdLoaded event received.\nad banner show", Out.Replace("\r", ""));
        Die();
        s.Click("ReviveClose");
        s.Click("Play");
        s.Wait(0.5f);
        // The first run's banner is destroyed once and the new run shows its own, giving one
        // destroy and two shows.
        Assert.Equal(1, Regex.Matches(Out, "ad banner destroy").Count);
        Assert.Equal(2, Regex.Matches(Out, "ad banner show").Count);
    }

    [Fact]
    public void DisableAds_hides_the_banner_for_its_time()
    {
        Play(1);
        GoogleAdsManager.googleAdsManagerInstance.DisableAds(3);
        Assert.Contains("ad banner hide\nad banner destroy", Out.Replace("\r", ""));
        Assert.Equal(0, PlayerPrefs.GetInt("noAds_management"));
        GoogleAdsManager.googleAdsManagerInstance.ShowInterstitial();
        Assert.DoesNotContain("ad interstitial show", Out);
        // After waiting the 3 seconds passed to DisableAds, noAds_management goes from 0 to 1.
        s.Wait(3);
        Assert.Equal(1, PlayerPrefs.GetInt("noAds_management"));
        s.Click("Pause");
        Assert.True(Shows("PausePanel"));
    }
}
