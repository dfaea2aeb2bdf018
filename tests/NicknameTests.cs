/*
 * Checks the nickname flow against NickServer, a local python server that the game reaches through
 * the WWW_HOSTS setting. The server writes the names it accepted to a file, which the test reads
 * back through Names. The tests cover dialog checks, refusing a name that is already taken, and
 * the coin cost of a rename and a name color.
 */
using Xunit;

public class NicknameTests
{
    [Fact]
    public void NewNicknameIsStoredOnTheServerAndRefusedTwice()
    {
        using NickServer server = new NickServer();
        using (Play p = new Play())
        {
            p.Do("wait 2");
            string screen = p.Nick("Alice") + p.Do("wait 2");
            Assert.Contains("Alert: Alice Welcome!", screen);
            Assert.Contains("Name: Alice", screen);
            Assert.Contains("Alice", server.Names);
        }
        // This is a second game with its own prefs file but the same server, so only the server
        // knows that "Alice" is taken.
        using (Play other = new Play())
        {
            other.Do("wait 2");
            string screen = other.Nick("Alice") + other.Do("wait 1");
            Assert.Contains("Alert: nickname already exists", screen);
            Assert.DoesNotContain("Name: Alice", screen);
        }
    }

    [Fact]
    public void DialogRefusesShortSpacedAndBracketedNames()
    {
        using Play p = new Play();
        string screen = p.Do("wait 2", "nick Al", "nick  Bob", "nick A[1]", "wait 1.5");
        Assert.Contains("Alert: Make the nickname at least 3 letters", screen);
        // The three refusals show up one after another, so only the first is on screen within 1.5
        // s and the other two come later.
        Assert.DoesNotContain("Alert: Spaces cannot be used", screen);
        screen = p.Do("wait 6");
        Assert.Contains("Alert: Spaces cannot be used", screen);
        Assert.Contains("Alert: Characters which are not allowed are included", screen);
        // None of the three names was accepted, so the nickname stays empty.
        Assert.Equal("", GameManager.GM.NickName);
    }

    [Fact]
    public void RenameCosts300Coins()
    {
        using NickServer server = new NickServer();
        using Play p = Play.Named("Alice");
        Assert.Contains("Alert: Insufficient coins!", p.Do("rename Dave", "wait 5"));
        GameManager.GM.addGold(350);
        string screen = p.Do("rename Dave") + p.Until(() => !UnityEngine.GameObject.Find("Loading")) + p.Do("wait 5");
        Assert.Contains("Alert: Dave Welcome!", screen);
        Assert.Contains("OptionName: Dave", p.Do("panel option"));
        // The player had 350 coins and a rename costs 300, which leaves 50. Adding 300 and
        // renaming again leaves 50 once more, so the charge is the same each time.
        Assert.Equal(50, GameManager.GM.getGold());
        GameManager.GM.addGold(300);
        p.Do("rename Erin");
        Assert.Contains("Alert: Erin Welcome!", p.Until(() => !UnityEngine.GameObject.Find("Loading")) + p.Do("wait 5"));
        Assert.Equal(50, GameManager.GM.getGold());
    }

    [Fact]
    public void ColorCosts50CoinsAndIsKept()
    {
        using Play p = Play.Named("Alice");
        Assert.Contains("Info: Insufficient coins!", p.Do("color", "wait 5"));
        GameManager.GM.addGold(60);
        string screen = p.Do("color", "wait 5");
        Assert.Matches(@"OptionName \[[0-9A-F]{6}\]: Alice", screen);
        // The player had 60 coins and a color costs 50, which leaves 10. The color shows as six
        // hex digits.
        Assert.Equal(10, GameManager.GM.getGold());
        p.Restart();
        // Restart reuses the same prefs file, so the color must be kept.
        Assert.Matches(@"Name \[[0-9A-F]{6}\]: Alice", p.Do("wait 4"));
    }
}
