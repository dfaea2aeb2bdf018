/*
 * Drives whole rounds through a Play session whose Do commands pass time or act and return the
 * text shown meanwhile. Each test then checks that text against GameManager.GM state: the round's
 * announcements, the team split, the player lists and how team chat is filtered.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void RoundRunsFromWaitingToItsEndThenANewMap()
    {
        using Play p = Play.Named("Alice");
        string screen = p.Out.ToString() + p.Do("wait 3");
        int map = GameManager.GM.MM.Type;
        // Eight players in all, split as the list test expects: two taggers and six hiders.
        Assert.Equal(8, GameManager.GM.Hider.childCount + GameManager.GM.Seeker.childCount);
        screen += p.Do("wait 220");
        // (?s) lets each .* cross line breaks, so these messages must appear in this order, with
        // anything between them.
        Assert.Matches("(?s)Info: Waiting for game to start.*Alert: (Hide|Tagger) Team.*Alert: Game Start.*Info: 2 minutes left"
            + ".*Info: 45 seconds left.*Info2: From now on, tagger's health does not get consumed.*Chat: (TimeOver / )?(Hide|Tagger) Team Win", screen);
        Assert.Contains(" found ", screen);
        p.Do("wait 8");
        // A few seconds after the win, a different map type is loaded and GameReady is set again.
        Assert.NotEqual(map, GameManager.GM.MM.Type);
        Assert.NotNull(GameManager.GM.GameReady);
    }

    [Fact]
    public void RoundEndsWhenNoHiderIsLeft()
    {
        using Play p = Play.InTeam(PunTeams.Team.red);
        p.Do("wait 30");
        Transform hider = GameManager.GM.Hider;
        for (int i = 0; i < hider.childCount; i++)
            hider.GetChild(i).GetComponent<PhotonView>().RPC("HitRPC", PhotonTargets.All, new object[] { hider.GetChild(i).position, "Alice", 1 });
        Assert.Contains("Chat: Tagger Team Win", p.Do("wait 6"));
    }

    [Fact]
    public void ListsShowTeamsAndUsers()
    {
        using Play p = Play.Named("Alice");
        p.Do("wait 3");
        string list = p.Do("list");
        Assert.Matches(@"List: -Tagger Team-\(2\) / .+ \(AI\) / .*-Hide Team-\(6\) / ", list);
        Assert.Contains("Alice", list);
        Assert.Contains("UserList: Alice (Lv.1) / -  1  -", p.Do("users"));
    }

    [Fact]
    public void TeamChatIsNotShownToTheOtherTeam()
    {
        using Play p = Play.InTeam(PunTeams.Team.red);
        Assert.Contains("Chat: hello", p.Do("chat hello"));
        // This chat is sent tagged for the blue team while the player is red, so it must stay off
        // this screen.
        GameManager.GM.MyJoin.pv.RPC("Chat", PhotonTargets.All, new object[] { "psst", PunTeams.Team.blue });
        Assert.DoesNotContain("psst", p.Do("wait 1"));
    }
}
