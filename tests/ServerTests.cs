/*
 * Exercises the server and channel commands. Picking a region button reconnects to it and names
 * that region in the version line. Channel names become visible or secret Photon rooms, and empty,
 * bracketed or full names are refused without joining the room asked for.
 */
using Xunit;

public class ServerTests
{
    [Fact]
    public void ServerButtonReloadsAndConnectsToThatRegion()
    {
        using Play p = Play.Named("Alice");
        string screen = p.Do("server 3", "wait 4");
        Assert.Contains("Version: Ver.1 Japan", screen);
        Assert.Equal(CloudRegionCode.jp, PhotonNetwork.networkingPeer.CloudRegion);
        Assert.Contains("Version: Ver.1 Korea", p.Do("server 9", "wait 4"));
        // Button 0 is pressed after eu is saved as the best region, so Europe is the expected
        // result.
        UnityEngine.PlayerPrefs.SetString("PUNCloudBestRegion", "eu");
        Assert.Contains("Version: Ver.1 Europe", p.Do("server 0", "wait 4"));
    }

    [Fact]
    public void ChannelsArePublicOrSecretRooms()
    {
        using Play p = Play.Named("Alice");
        Assert.Contains("Alert: Lobby7Channel Connecting", p.Do("channel Lobby7", "wait 3"));
        Assert.Equal("Lobby7", PhotonNetwork.room.Name);
        Assert.True(PhotonNetwork.room.IsVisible);
        // The secret flag gives a room that is hidden from the room list yet still joined.
        p.Do("channel Lobby8 secret", "wait 3");
        Assert.Equal("Lobby8", PhotonNetwork.room.Name);
        Assert.False(PhotonNetwork.room.IsVisible);
        Assert.NotNull(GameManager.GM.MyJoin);
    }

    [Fact]
    public void ChannelDialogRefusesEmptyAndBracketedNames()
    {
        using Play p = Play.Named("Alice");
        Room room = PhotonNetwork.room;
        // Both bad names are tried in one run, each given time for its alert.
        string screen = p.Do("channel", "wait 4", "channel a[b", "wait 8");
        Assert.Contains("Alert: Please Enter Channel Name!", screen);
        Assert.Contains("Alert: Characters which are not allowed are included", screen);
        // Same checks reference identity, so neither refusal may rejoin, even into a room with the
        // same name.
        Assert.Same(room, PhotonNetwork.room);
    }

    [Fact]
    public void FullChannelFallsBackToARandomRoom()
    {
        using Play p = Play.Named("Alice");
        // The room is already at its 30-player limit when the channel command asks for it.
        PhotonNetwork.Rooms.Add(new Room { Name = "Full", MaxPlayers = 30, PlayerCount = 30 });
        string screen = p.Do("channel Full", "wait 12");
        Assert.Contains("Alert: Channel is full! / Connect to public random room", screen);
        Assert.NotEqual("Full", PhotonNetwork.room.Name);
    }
}
