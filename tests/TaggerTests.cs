/*
 * Plays as a seeker against hiders that Play.Front places ahead at a set distance. Taps and bombs
 * are judged by the heart text, the hider count, gold and the level slider. A last test checks
 * that the sticks move, turn and jump the player.
 */
using UnityEngine;
using Xunit;

public class TaggerTests
{
    [Fact]
    public void TapOnAHiderFindsItAndHealsAHeart()
    {
        using Play p = Play.Seeking();
        // Looking down at the ground, the tap finds nobody, so one heart is lost: five becomes
        // four.
        p.Do("turn 0 -3 0.5", "tap", "wait 1.1");
        Assert.Equal("♥♥♥♥", GameManager.GM.HM.UL.text);
        Transform hider = Play.Front(3f);
        string name = hider.GetComponent<Player_Controller>().PlayerName;
        int hiders = GameManager.GM.Hider.childCount;
        string screen = p.Do("tap " + p.PointOf(name), "wait 4");
        Assert.Matches(System.Text.RegularExpressions.Regex.Escape(name) + @" \(.+\)has found", screen);
        // A find restores the heart, removes one hider and pays 30 gold.
        Assert.Equal("♥♥♥♥♥", GameManager.GM.HM.UL.text);
        Assert.Equal(hiders - 1, GameManager.GM.Hider.childCount);
        Assert.Equal(30, GameManager.GM.getGold());
        // Compared to three decimal places.
        Assert.Equal(0.6f, GameManager.GM.Level.US.value, 3);
    }

    [Fact]
    public void MissesCostHeartsUntilDeathButNotInTheLastSeconds()
    {
        using Play p = Play.Seeking();
        p.Do("turn 0 -3 0.5");
        // With GameTimes at 40 a miss leaves all five hearts; at 150, five misses use them all and
        // turn the player into a spectator.
        GameManager.GM.GameTimes = 40f;
        p.Do("tap", "wait 1.1");
        Assert.Equal("♥♥♥♥♥", GameManager.GM.HM.UL.text);
        GameManager.GM.GameTimes = 150f;
        string screen = "";
        for (int i = 0; i < 5; i++) screen += p.Do("tap", "wait 1.1");
        screen += p.Do("wait 3");
        Assert.Contains("Alert: All health have been consumed", screen);
        Assert.Contains("Info: Spectating", screen);
        Assert.Equal(PunTeams.Team.none, GameManager.GM.Team);
        // == null is used because Unity's overloaded operator also counts a destroyed object as
        // null.
        Assert.True(GameManager.GM.MyPlayer == null);
    }

    [Fact]
    public void FarHiderIsOutOfReach()
    {
        using Play p = Play.Seeking();
        // At 7 units the hider is out of reach, while the one at 3 units was found.
        Transform hider = Play.Front(7f);
        string screen = p.Do("tap " + p.PointOf(hider.GetComponent<Player_Controller>().PlayerName), "wait 1");
        Assert.Contains("Info: Distance is far", screen);
        Assert.True(hider.GetComponent<Player_Controller>().Alive);
    }

    [Fact]
    public void BombFindsAHiderInItsBlast()
    {
        using Play p = Play.Seeking();
        // Both bomb buttons are switched on first; after the blast BoomButton2 is expected to be
        // hidden again.
        GameManager.GM.JC.BoomButton1.SetActive(true);
        GameManager.GM.JC.BoomButton2.SetActive(true);
        Player_Controller hider = Play.Front(12f).GetComponent<Player_Controller>();
        string screen = p.Do("boom", "wait 2");
        Assert.Contains(hider.PlayerName + " (", screen);
        Assert.False(hider.Alive);
        Assert.False(GameManager.GM.JC.BoomButton2.activeInHierarchy);
    }

    [Fact]
    public void PointsBecomeGoldExperienceAndLevels()
    {
        using Play p = Play.Named("Alice");
        // Two points, with no hider involved, add up to 60 gold and level 2.
        GameManager.GM.getPointPlay(Vector3.zero);
        GameManager.GM.getPointPlay(Vector3.zero);
        string screen = p.Do("wait 8");
        Assert.Contains("Level: Lv.2", screen);
        Assert.Contains("Gold: 60", screen);
        Assert.Equal(60, GameManager.GM.getGold());
    }

    [Fact]
    public void SticksMoveTurnAndJump()
    {
        using Play p = Play.Seeking();
        Transform me = GameManager.GM.MyPlayer.transform;
        Vector3 start = me.position;
        p.Do("move 0 1 2");
        Assert.True(Vector3.Distance(start, me.position) > 3f);
        Quaternion view = Camera.main.transform.rotation;
        p.Do("turn 2 0 0.5");
        Assert.NotEqual(view.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.y);
        // Mid-jump, after 0.3 seconds, the player is above 0.5; two seconds later it is back at
        // height 0 to two decimals.
        p.Do("jump", "wait 0.3");
        Assert.True(me.position.y > 0.5f);
        p.Do("wait 2");
        Assert.Equal(0f, me.position.y, 2);
    }
}
