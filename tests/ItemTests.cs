/*
 * Checks the pickups a tagger gets in the seek phase. PickUp spawns the item prefab from Resources
 * 1.5 units above the player, puts it under GM.ItemManager and runs half a second. It then asserts
 * that the item is gone, so each test starts from a collected item and checks its effect on
 * hearts, speed, hint text, bomb button or search arrow.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    static Transform Me { get { return GameManager.GM.MyPlayer.transform; } }

    static string PickUp(Play p, string item)
    {
        GameObject g = Object.Instantiate(Resources.Load("Object/" + item), Me.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity) as GameObject;
        g.transform.parent = GameManager.GM.ItemManager;
        string screen = p.Do("wait 0.5");
        // Unity's == makes a destroyed item equal null, and the collected item is expected to be
        // destroyed.
        Assert.True(g == null);
        return screen;
    }

    [Fact]
    public void HealGivesAHeartBack()
    {
        using Play p = Play.Seeking();
        // The turn and tap leave four hearts, so the heal has one heart to give back.
        p.Do("turn 0 -3 0.5", "tap", "wait 1.1");
        Assert.Equal("♥♥♥♥", GameManager.GM.HM.UL.text);
        Assert.Contains("Info: Health has been recovered", PickUp(p, "S_Heal") + p.Do("wait 4"));
        Assert.Equal("♥♥♥♥♥", GameManager.GM.HM.UL.text);
    }

    [Fact]
    public void SpeedMakesTheSameMoveGoFarther()
    {
        using Play p = Play.Seeking();
        Vector3 a = Me.position;
        p.Do("move 0 1 1", "wait 1");
        float plain = Vector3.Distance(a, Me.position);
        PickUp(p, "S_Speed");
        a = Me.position;
        p.Do("move 0 1 1", "wait 1");
        // The same one-second move must go more than 1.3 times the distance it went before the
        // speed item.
        Assert.True(Vector3.Distance(a, Me.position) > plain * 1.3f);
    }

    [Fact]
    public void HintNamesAHidersProp()
    {
        using Play p = Play.Seeking();
        Assert.Matches(@"Info: Hint : \[.+\]", PickUp(p, "S_Hint") + p.Do("wait 6"));
    }

    [Fact]
    public void BombItemShowsTheBombButton()
    {
        using Play p = Play.Seeking();
        PickUp(p, "S_Boom");
        Assert.True(GameManager.GM.JC.BoomButton2.activeInHierarchy || GameManager.GM.JC.BoomButton1.activeInHierarchy);
    }

    [Fact]
    public void SearchArrowTurnsTowardAHiderAndShrinksAway()
    {
        using Play p = Play.Seeking();
        PickUp(p, "S_Search");
        Object_Arrow arrow = Me.gameObject.GetComponentInChildren<Object_Arrow>();
        Assert.NotNull(arrow);
        p.Do("wait 0.5");
        bool toward = false;
        for (int i = 0; i < GameManager.GM.Hider.childCount; i++)
            toward |= Vector3.Dot(arrow.transform.forward, (GameManager.GM.Hider.GetChild(i).position - arrow.transform.position).normalized) > 0.999f;
        Assert.True(toward);
        p.Do("wait 6");
        Assert.True(arrow == null);
    }
}
