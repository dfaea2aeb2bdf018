/*
 * Checks the hider side of a round. Each test starts a named player whose seed put it on the blue
 * team, drives the game with text commands through Play.Do and checks both the printed screen and
 * the state on GameManager.GM. Tests that need the hider left alone first call Play.TaggersAway,
 * which moves every AI tagger to (300, 0, 300). A hit by a tagger is faked by sending HitRPC with
 * the player's position, the tagger's name "Recca" and 1.
 */
using UnityEngine;
using Xunit;

public class HiderTests
{
    /// <summary>
    /// Read fresh on each use, because a prop change puts a new object into MyPlayer and destroys
    /// the old one.
    /// </summary>
    static Player_Controller Me { get { return GameManager.GM.MyPlayer.GetComponent<Player_Controller>(); } }

    /// <summary>
    /// The expected Info text comes from the current skin item's language entry, so the test
    /// follows whichever prop the seed chose.
    /// </summary>
    static string PropName(Player_Controller pc) { return GameHost.Plain(LangManager.LM.getLang(pc.SkinItemLang.ToString())); }

    [Fact]
    public void HiderIsAPropAndEarnsExperienceByMoving()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        p.Do("wait 10");
        Assert.Contains("Alert: Hide Team", p.Out.ToString());
        Assert.Contains("Info: " + PropName(Me), p.Out.ToString());
        // Hiders sit under GM.Hider, and the item tests walk the same children to find hiders.
        Assert.Equal(GameManager.GM.Hider, Me.transform.parent);
        p.Do("wait 20");
        Play.TaggersAway();
        Transform me = Me.transform;
        Vector3 start = me.position;
        p.Do("move 0 1 6", "wait 1");
        Assert.True(Vector3.Distance(start, me.position) > 3f);
        // With "move 0 1 6", the player must cover more than 3 units in one second, and that move
        // must earn 0.1 experience, checked to 3 decimals.
        Assert.Equal(0.1f, GameManager.GM.Level.US.value, 3);
    }

    [Fact]
    public void PropSwitchesOnlyEarlyInTheRound()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        GameObject first = GameManager.GM.MyPlayer;
        string screen = p.Do("change", "wait 15");
        // The comparison uses Unity's == on purpose, since a destroyed object equals null only
        // through that operator; Assert.Null would see a live reference.
        Assert.True(first == null);
        Assert.Contains("Info: " + PropName(Me), screen);
        GameObject second = GameManager.GM.MyPlayer;
        // Setting the round clock to 140 closes the early switch window, so Assert.Same proves
        // that no new player was made.
        GameManager.GM.GameTimes = 140f;
        p.Do("change", "wait 1");
        Assert.Same(second, GameManager.GM.MyPlayer);
    }

    [Fact]
    public void LockFreezesThePropAndFreesTheCamera()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        p.Do("wait 30");
        Play.TaggersAway();
        p.Do("lock");
        Assert.True(Me.Lock);
        Assert.True(Me.rb.isKinematic);
        Assert.Null(GameManager.GM.fcamera.Target);
        Vector3 at = Me.transform.position;
        p.Do("move 0 1 1");
        Assert.Equal(at, Me.transform.position);
        p.Do("lock");
        Assert.False(Me.Lock);
        Assert.Same(Me.ViewPoint, GameManager.GM.fcamera.Target);
    }

    [Fact]
    public void FoundHiderSpectatesAndLooksAround()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        p.Do("wait 30");
        Me.pv.RPC("HitRPC", PhotonTargets.All, new object[] { Me.transform.position, "Recca", 1 });
        string screen = p.Do("wait 12");
        Assert.Contains("Alert: Recca found you", screen);
        Assert.Contains("Info: Spectating", screen);
        Assert.Equal(PunTeams.Team.none, GameManager.GM.Team);
        Vector3 view = Camera.main.transform.position;
        p.Do("look");
        Assert.NotEqual(view, Camera.main.transform.position);
        // Counts the looks that face yaw 90° within 1°. The range 30 to 70 of 200 (15% to 35%)
        // means that facing comes up sometimes but not most of the time.
        int west = 0;
        for (int i = 0; i < 200; i++)
        {
            p.Do("look");
            if (System.Math.Abs(Camera.main.transform.rotation.eulerAngles.y - 90f) < 1f) west++;
        }
        Assert.InRange(west, 30, 70);
    }

    [Fact]
    public void ReviveOnceARoundAndNotLate()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        p.Do("wait 30");
        Play.TaggersAway();
        Me.pv.RPC("HitRPC", PhotonTargets.All, new object[] { Me.transform.position, "Recca", 1 });
        p.Do("wait 4");
        GameManager.GM.AdmobCall(true);
        string screen = p.Do("revive", "wait 10");
        Assert.Contains("Info: You have revived", screen);
        Assert.Contains("Count: 7", screen);
        Assert.Equal(PunTeams.Team.blue, GameManager.GM.Team);
        Assert.True(GameManager.GM.rev);
        Me.pv.RPC("HitRPC", PhotonTargets.All, new object[] { Me.transform.position, "Recca", 1 });
        p.Do("wait 4");
        // A second hit in the same round must not offer the revive button again, and the last
        // check shows a late round hides it even after AdmobCall.
        Assert.False(GameManager.GM.ReviveButton.activeInHierarchy);
        GameManager.GM.GameTimes = 140f;
        GameManager.GM.AdmobCall(true);
        p.Do("wait 1.5");
        Assert.False(GameManager.GM.ReviveButton.activeInHierarchy);
    }

    [Fact]
    public void PropOutOfTheMapIsPutBack()
    {
        using Play p = Play.InTeam(PunTeams.Team.blue);
        p.Do("wait 30");
        Play.TaggersAway();
        p.Do("lock");
        Player_Controller me = Me;
        me.transform.position = new Vector3(300f, 0f, 300f);
        string screen = p.Do("wait 9");
        Assert.Contains("Info: Out of map", screen);
        // The player was locked and placed at x = 300 outside the map. After 9 s it must be back
        // at a negative x and unlocked.
        Assert.True(me.transform.position.x < 0f);
        Assert.False(me.Lock);
    }
}
