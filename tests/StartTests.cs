/*
 * Checks what a launch shows: a new user connects and gets the nickname dialog, a saved language
 * changes its text, and a saved nickname skips it for the menu, where quit ends the host and
 * disconnects.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewUserConnectsAndIsAskedForANickname()
    {
        using Play p = new Play();
        // Before the scene is up, the jump command finds no control on the screen.
        Assert.Contains("(not on the screen)", p.Do("jump"));
        string screen = p.Do("wait 5");
        Assert.Contains("Alert: Server Connecting", screen);
        Assert.Contains("NickTitle: Nickname", screen);
        Assert.Contains("NickOk: Ok", screen);
        Assert.Contains("NickCancel: Cancle", screen);
        Assert.NotNull(PhotonNetwork.room);
    }

    [Fact]
    public void SavedLanguageIsUsed()
    {
        using Play p = new Play(prefs: "{\"LangType\":\"1\"}");
        Assert.Contains("NickTitle: 닉네임 설정", p.Do("wait 5"));
    }

    [Fact]
    public void SavedNicknameGoesToTheMenuAndQuitEnds()
    {
        using Play p = Play.Named("Alice");
        // Restarting after the nickname is set makes the start read the saved name.
        p.Restart();
        string screen = p.Do("wait 5");
        Assert.DoesNotContain("NickTitle", screen);
        Assert.Contains("Name: Alice", screen);
        Assert.Contains("Version: Ver.1 South Asia", screen);
        p.Do("quit");
        Assert.True(p.Host.Quit);
        Assert.False(PhotonNetwork.connected);
    }
}
