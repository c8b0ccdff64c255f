/*
 * Plays the Main scene after Play has marked the tutorial done and checks the running game. It
 * covers building speed and scoring, jumps and the web swing, coins, the villain and its bullet,
 * deaths and revives, pause, the first-game tutorial and the backgrounds. Seeds fix the level
 * layout a test needs. Private state is read through Field, and Float switches off the hero's
 * physics so a fall cannot cut a long run short.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    // The hero hangs in the air (no physics), so the run goes on.
    static void Float() => Hero.GetComponent<Rigidbody2D>().simulated = false;

    [Fact]
    public void Buildings_keep_coming_and_speed_up_every_ten_seconds()
    {
        Play(1);
        Float();
        var first = Field<GameObject[]>(Level, "buildingStack")[0];
        s.Wait(9.9f);
        // The speed is 300 before the first step and is then multiplied by 1.1 per step, 300 → 330
        // → 363, compared to two decimals since float products are not exact.
        Assert.Equal(300f, Level.buildingMoveSpeed);
        s.Wait(0.2f);
        Assert.Equal(330f, Level.buildingMoveSpeed, 2);
        s.Wait(8);
        Assert.Equal(363f, Level.buildingMoveSpeed, 2);
        Assert.False(first);
        // The first building is destroyed by now, and a live building beyond x = 640 shows that
        // new ones keep being added.
        Assert.Contains(Field<GameObject[]>(Level, "buildingStack").Where(b => b), b => b.transform.localPosition.x > 640);
    }

    [Fact]
    public void Passed_buildings_score_and_a_new_best_is_saved()
    {
        // With best=2, a score of 2 only matches the saved best; the third building makes 3 the
        // new best in both PlayerPrefs and GlobalInfo.
        Play(1, "best=2");
        Float();
        for (int i = 0; i < 100 && GlobalInfo.score < 2; i++) s.Wait(0.1f);
        Assert.Equal("2", Text("Score"));
        Assert.Equal(2, PlayerPrefs.GetInt("best"));
        for (int i = 0; i < 100 && GlobalInfo.score < 3; i++) s.Wait(0.1f);
        Assert.Equal(3, PlayerPrefs.GetInt("best"));
        Assert.Equal(3, GlobalInfo.best);
    }

    [Fact]
    public void Left_taps_jump_twice_in_the_air_then_the_hero_lands()
    {
        Play(1);
        float ground = Hero.transform.localPosition.y;
        s.Tap(100, 300);
        // State 1 follows a jump, with upward speed.
        Assert.Equal(1, HeroState);
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 0);
        s.Tap(100, 300);
        // Of three left taps only two play the jump sound, so a third jump in the air is refused.
        s.Tap(100, 300);
        Assert.Equal(2, Regex.Matches(Out, "sound JumpSound").Count);
        Assert.True(Hero.transform.localPosition.y > ground);
        // The lower tap adds no jump either; half a second later the hero is back in state 0 at
        // the starting height, to one decimal.
        s.Tap(100, 700);
        s.Wait(0.5f);
        Assert.Equal(0, HeroState);
        Assert.Equal(ground, Hero.transform.localPosition.y, 1);
        Assert.Equal(2, Regex.Matches(Out, "sound JumpSound").Count);
    }

    [Fact]
    public void Holding_the_right_half_swings_over_a_swing_building_onto_the_next_roof()
    {
        Play(4);
        var ids = Field<int[]>(Level, "buildingID");
        var next = Field<GameObject[]>(Level, "buildingStack")[2];
        // The hero on building 0; swing building 4 next, then building 1.
        Assert.Equal(new[] { 0, 4, 1 }, ids[..3]);
        float y = Hero.transform.localPosition.y;
        // Presses the right half and keeps it held; the release is sent separately further on.
        Host.Touch(1000, 300, true, false);
        s.Wait(0.1f);
        Assert.Contains("sound SwingSound", Out);
        // State 2 is the swing: a rope clone exists and the hero has risen.
        Assert.Equal(2, HeroState);
        Assert.True(GameObject.Find("Rope(Clone)"));
        Assert.True(Hero.transform.localPosition.y > y);
        // Still held: the web lets go once its anchor passes the hero.
        for (int i = 0; i < 120 && HeroState == 2; i++) s.Wait(1 / 60f);
        // State 3 follows the web letting go, by which point the rope clone has been destroyed.
        Assert.Equal(3, HeroState);
        Assert.False(GameObject.Find("Rope(Clone)"));
        Host.Touch(1000, 300, false, true);
        for (int i = 0; i < 120 && (HeroState != 0 || Hero.GetComponent<Rigidbody2D>().velocity.y != 0); i++) s.Wait(1 / 60f);
        // The hero rests on the third stacked building (id 1), at its y plus its box height plus
        // 37.5, and the swing building at index 1 has scored.
        Assert.Equal(next.transform.localPosition.y + next.GetComponent<BoxCollider2D>().size.y + 37.5f, Hero.transform.localPosition.y, 1);
        Assert.True(Field<bool[]>(Level, "buildingScore")[1]);
    }

    /// <summary>
    /// Puts the hero at the target's local position through its SetSpidermanPos message.
    /// </summary>
    static void MoveHeroTo(GameObject target) => Hero.SendMessage("SetSpidermanPos", target.transform.localPosition, SendMessageOptions.DontRequireReceiver);

    [Fact]
    public void Touching_a_coin_takes_it()
    {
        // The 4 saved coins plus the taken one make 5, both on the label and in PlayerPrefs.
        Play(1, "coin=4");
        var coin = Field<GameObject>(Level, "coin");
        MoveHeroTo(coin);
        s.Wait(0.1f);
        Assert.False(coin);
        Assert.Contains("sound CoinSound", Out);
        Assert.Equal("5", Text("CoinCount"));
        Assert.Equal(5, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void A_villain_drops_in_with_the_coin_shoots_on_landing_and_a_double_jump_clears_him()
    {
        Play(5);
        Float();
        // Seed 5 brings a villain; this waits up to 3 s for its first bullet.
        for (int i = 0; i < 30 && !GameObject.Find("Bullet"); i++) s.Wait(0.1f);
        Assert.Contains("sound VillainSound", Out);
        var villain = Field<GameObject>(Level, "villainMove");
        var bullet = GameObject.Find("Bullet");
        float x = bullet.transform.localPosition.x;
        s.Wait(0.1f);
        // In 0.1 s the bullet travels left more than twice as far as a building does, and the
        // villain has landed with no vertical speed.
        Assert.True(bullet.transform.localPosition.x < x - Level.buildingMoveSpeed * 0.1f * 2);
        Assert.Equal(0f, villain.GetComponent<Rigidbody2D>().velocity.y);
        // The hero is put down on the villain's roof and double-jumps over him.
        for (int i = 0; i < 300 && villain.transform.localPosition.x - Hero.transform.localPosition.x > 250; i++) s.Wait(1 / 60f);
        Hero.SendMessage("SetSpidermanPos", new Vector3(-150, villain.transform.localPosition.y + 12.5f, 0), SendMessageOptions.DontRequireReceiver);
        Hero.GetComponent<Rigidbody2D>().simulated = true;
        for (int i = 0; i < 300 && villain.transform.localPosition.x - Hero.transform.localPosition.x > 115; i++) s.Wait(1 / 60f);
        s.Tap(100, 300);
        s.Wait(0.15f);
        s.Tap(100, 300);
        s.Wait(1);
        Assert.False(Shows("RevivePanel"));
        Assert.Equal(0, HeroState);
        Assert.True(villain.transform.localPosition.x < Hero.transform.localPosition.x - 50);
    }

    [Fact]
    public void Falling_a_bullet_or_the_villain_kills_and_the_revive_price_doubles()
    {
        Play(5, "coin=100");
        // Prices go 1, 2, 4 because each coin revive doubles the next. The coins go 100 − 1 − 2 =
        // 97, as the third death is not paid for.
        Die();
        Assert.Equal("1", Text("RevivePrice"));
        Assert.Contains("sound DeathSound", Out);
        s.Click("ReviveCoin");
        Float();
        for (int i = 0; i < 300 && !GameObject.Find("Bullet"); i++) s.Wait(0.1f);
        Hero.GetComponent<Rigidbody2D>().simulated = true;
        MoveHeroTo(GameObject.Find("Bullet"));
        s.Wait(0.1f);
        Assert.True(Shows("RevivePanel"));
        Assert.Equal("2", Text("RevivePrice"));
        s.Click("ReviveCoin");
        // Reviving removes the villain, and the loop waits up to 10 s for a new one.
        Assert.False(Field<GameObject>(Level, "villainMove"));
        Float();
        for (int i = 0; i < 100 && !Field<GameObject>(Level, "villainMove"); i++) s.Wait(0.1f);
        Hero.GetComponent<Rigidbody2D>().simulated = true;
        MoveHeroTo(Field<GameObject>(Level, "villainMove"));
        s.Wait(0.1f);
        Assert.Equal("4", Text("RevivePrice"));
        Assert.Equal(97, GlobalInfo.coin);
    }

    [Fact]
    public async Task Revive_with_coins_rebuilds_the_level_under_the_hero_and_is_refused_when_too_dear()
    {
        Play(3, "coin=1");
        Die();
        Assert.Equal(new[] { 0, 1 }, new[] { Field<int>(Level, "prev1"), Field<int>(Level, "prev2") }.Order());
        // Runs on another task with a 10 s limit, so a revive that never returns fails through
        // WaitAsync's TimeoutException instead of hanging the test.
        await Task.Run(() => s.Click("ReviveCoin")).WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Contains("revive", Out);
        Assert.False(Shows("RevivePanel"));
        Assert.Equal("0", Text("CoinCount"));
        var first = Field<GameObject[]>(Level, "buildingStack")[0];
        // The rebuilt level starts on one of the two previous buildings, and 0.1 s later the hero
        // stands 37.5 above its box top.
        Assert.Contains(Field<int[]>(Level, "buildingID")[0], new[] { 0, 1 });
        s.Wait(0.1f);
        Assert.Equal(0, HeroState);
        Assert.Equal(first.transform.localPosition.y + first.GetComponent<BoxCollider2D>().size.y + 37.5f, Hero.transform.localPosition.y, 1);
        Die();
        Assert.Equal("2", Text("RevivePrice"));
        // At price 2 with 0 coins the revive is refused: the panel stays, and the saved coins
        // remain 0.
        s.Click("ReviveCoin");
        Assert.True(Shows("RevivePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void Revive_with_a_video_is_once_a_run_and_lowers_the_next_price()
    {
        Play(1, "coin=5");
        Die();
        // The video revive prints the ad events and sets undead. After the next death the video
        // button is hidden and the price is 1, doubling only after a paid revive.
        s.Click("ReviveVideo");
        Assert.Contains("ad video show", Out);
        Assert.False(Shows("RevivePanel"));
        s.Wait(0.1f);
        Assert.Contains("HandleRewardBasedVideoOpened event received\nHandleRewardBasedVideoStarted event received", Out.Replace("\r", ""));
        Assert.Contains("HandleRewardBasedVideoClosed event received", Out);
        Assert.True(Level.undead);
        Die();
        Assert.Equal("1", Text("RevivePrice"));
        Assert.False(Shows("ReviveVideo"));
        s.Click("ReviveCoin");
        Die();
        Assert.Equal("2", Text("RevivePrice"));
    }

    [Fact]
    public void Close_ends_the_run_on_the_game_over_screen()
    {
        Play(1);
        Die();
        // Closing moves to Gameover and clears both the consecutive death count and the video
        // flag.
        s.Click("ReviveClose");
        Assert.Equal("Gameover", Host.SceneName);
        Assert.Equal(0, GlobalInfo.conseqDeathCount);
        Assert.False(GlobalInfo.videoWatched);
    }

    [Fact]
    public void Pause_freezes_the_run_resume_goes_on_and_menu_goes_to_start()
    {
        Play(1);
        s.Click("Pause");
        Assert.True(Shows("PausePanel") && Shows("Resume") && Shows("Menu"));
        var first = Field<GameObject[]>(Level, "buildingStack")[0].transform;
        // Neither the first building nor the hero moves during 2 s of pause, but right after
        // Resume the building has already moved left.
        float x = first.localPosition.x, y = Hero.transform.localPosition.y;
        s.Wait(2);
        Assert.Equal(x, first.localPosition.x);
        Assert.Equal(y, Hero.transform.localPosition.y);
        s.Click("Resume");
        Assert.False(Shows("PausePanel"));
        Assert.True(first.localPosition.x < x);
        s.Click("Pause");
        s.Click("Menu");
        s.Wait(0.5f);
        Assert.Equal("Start", Host.SceneName);
    }

    [Fact]
    public void First_game_tutorial_waits_for_a_left_then_a_right_tap()
    {
        // With no prefs the tutorial is pending. After 1.1 s the jump tip shows, and a right tap
        // neither closes it nor starts the buildings.
        Boot(1);
        s.Click("Play");
        s.Wait(1.1f);
        Assert.True(Shows("TutorialJump"));
        float x = Field<GameObject[]>(Level, "buildingStack")[0].transform.localPosition.x;
        s.Tap(1000, 300);
        s.Wait(0.5f);
        Assert.True(Shows("TutorialJump"));
        Assert.Equal(x, Field<GameObject[]>(Level, "buildingStack")[0].transform.localPosition.x);
        s.Tap(100, 300);
        Assert.False(Shows("TutorialJump"));
        // The swing tip follows the left tap. A left tap now does nothing, and only a right tap
        // closes it and saves tutorial=1.
        s.Wait(1.5f);
        Assert.True(Shows("TutorialSwing"));
        s.Tap(100, 300);
        Assert.True(Shows("TutorialSwing"));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
        s.Tap(1000, 300);
        Assert.False(Shows("TutorialSwing"));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
    }

    [Fact]
    public void Background_zero_is_a_day_sky_and_one_a_night_sky()
    {
        Play(1);
        Assert.True(Shows("Day") && !Shows("Night"));
        Assert.True(GameObject.Find("BackBuilding"));
        // A second Play rewrites the prefs file with bg_selected=1 and boots again, giving the
        // night sky without BackBuilding.
        Play(1, "bg_selected=1");
        Assert.True(Shows("Night") && !Shows("Day"));
        Assert.False(GameObject.Find("BackBuilding"));
    }
}
