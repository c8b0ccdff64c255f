using System.Linq;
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
        Assert.Equal(300f, Level.buildingMoveSpeed);
        s.Wait(0.2f);
        Assert.Equal(330f, Level.buildingMoveSpeed, 2);
        s.Wait(8);
        Assert.Equal(363f, Level.buildingMoveSpeed, 2);
        Assert.False(first);
        Assert.Contains(Field<GameObject[]>(Level, "buildingStack").Where(b => b), b => b.transform.localPosition.x > 640);
    }

    [Fact]
    public void Passed_buildings_score_and_a_new_best_is_saved()
    {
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
        Assert.Equal(1, HeroState);
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 0);
        s.Tap(100, 300);
        s.Tap(100, 300);
        Assert.Equal(2, Regex.Matches(Out, "sound JumpSound").Count);
        Assert.True(Hero.transform.localPosition.y > ground);
        s.Tap(100, 700);
        s.Wait(0.5f);
        Assert.Equal(0, HeroState);
        Assert.Equal(ground, Hero.transform.localPosition.y, 1);
        Assert.Equal(2, Regex.Matches(Out, "sound JumpSound").Count);
    }

    [Fact]
    public void Right_hold_swings_from_a_web_target_and_release_lets_go()
    {
        Play(3);
        s.Wait(0.9f);
        float y = Hero.transform.localPosition.y;
        s.Hold(1000, 300, 0.2f);
        Assert.Contains("sound SwingSound", Out);
        Assert.True(Hero.transform.localPosition.y > y);
        Assert.Equal(3, HeroState);
        Assert.False(GameObject.Find("Rope(Clone)"));
    }
}
