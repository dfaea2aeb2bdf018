/*
 * Checks the option settings of a named player: language, joystick mode, volumes, secret mode and
 * switching between panels. Several tests call p.Restart, which starts a new GameHost on the same
 * prefs file, to show that a setting was saved.
 */
using UnityEngine;
using Xunit;

public class OptionTests
{
    [Fact]
    public void LanguageReloadsTheGameAndIsKept()
    {
        using Play p = Play.Named("Alice");
        string screen = p.Do("lang kr", "wait 4");
        Assert.Contains("OptionButton: 옵션", screen);
        p.Restart();
        Assert.Contains("OptionButton: 옵션", p.Do("wait 4"));
        Assert.Contains("OptionButton: オプション", p.Do("lang jp", "wait 4"));
        Assert.Contains("OptionButton: Option", p.Do("lang us", "wait 4"));
    }

    [Fact]
    public void JoystickModeCyclesIsKeptAndSwitchesTheSticks()
    {
        using Play p = Play.Named("Alice");
        // The first four presses show ButtonTouch, Single, Dual and DualTouch in that order. The
        // fifth press wraps back to ButtonTouch, which shows Move4, and the sixth gives Single,
        // which shows only Joy1. That is why Single is still set after the restart.
        string screen = p.Do("joymode", "joymode", "joymode", "joymode");
        Assert.Matches("(?s)JoyMode: ButtonTouch Joystick.*JoyMode: Single Joystick.*JoyMode: Dual Joystick.*JoyMode: DualTouch Joystick", screen);
        p.Do("joymode");
        Assert.True(GameManager.GM.JC.Move4.activeInHierarchy);
        p.Do("joymode");
        Assert.True(GameManager.GM.JC.Joy1.activeInHierarchy);
        Assert.False(GameManager.GM.JC.Joy2.activeInHierarchy);
        p.Restart();
        Assert.Contains("JoyMode: Single Joystick", p.Do("wait 4", "panel option"));
    }

    [Fact]
    public void VolumesAreSetAndShownBySliders()
    {
        using Play p = Play.Named("Alice");
        p.Do("music 0.2", "sound 0.3");
        Assert.Equal(0.2f, GameManager.GM.MM.AS.volume);
        Assert.Equal(0.3f, AudioListener.volume);
        p.Restart();
        p.Do("wait 4", "panel option");
        Assert.Equal(0.2f, GameManager.GM.MM.AS.volume);
        // After the restart the music slider must show the saved 0.2, checked to 3 decimals.
        Assert.Equal(0.2f, GameObject.Find("UI Root").GetComponentInChildren<MusicOption>().GetComponent<UISlider>().value, 3);
        // AudioListener.volume is global and outlives this test, so it is set back for the tests
        // that come after.
        AudioListener.volume = 1f;
    }

    [Fact]
    public void SecretModeShowsItsInfoAndMarksTheNextPlayer()
    {
        using Play p = Play.Named("Alice");
        Assert.Contains("SecretInfo: If you check it", p.Do("secret on", "wait 1"));
        Assert.NotNull(GameObject.Find("SecretInfo"));
        // The info panel must be gone 8 s later, and after 10 more seconds the next player is
        // checked for the secret mark.
        p.Do("wait 8");
        Assert.Null(GameObject.Find("SecretInfo"));
        p.Do("wait 10");
        Player_Controller pc = GameManager.GM.MyPlayer.GetComponent<Player_Controller>();
        Assert.True(pc.secret);
        // On the blue team, secret mode also hides the player's TM object.
        if (pc.PCTeam == PunTeams.Team.blue) Assert.False(pc.TM.gameObject.activeInHierarchy);
        p.Do("secret off");
        Assert.False(GameManager.GM.Secret);
        // After turning the mode off and on again, the info panel must show once more.
        p.Do("wait 5", "secret on", "wait 4");
        Assert.NotNull(GameObject.Find("SecretInfo"));
    }

    [Fact]
    public void PanelsOpenOneAtATime()
    {
        using Play p = Play.Named("Alice");
        Assert.Contains("OptionTitle: Option", p.Do("panel option"));
        Assert.Contains("ServerTitle: Server", p.Do("panel server"));
        // Opening the server panel closes the option panel, and each later panel closes the one
        // before it.
        Assert.Null(GameObject.Find("Option"));
        Assert.Contains("ChannelTitle: Channel", p.Do("panel channel"));
        Assert.Contains("NickChangeTitle: Name Change", p.Do("panel nick"));
        Assert.Null(GameObject.Find("Channel"));
        p.Do("panel close");
        Assert.Null(GameObject.Find("NickChange"));
    }
}
