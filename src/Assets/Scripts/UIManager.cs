/*
 * Switches the menu panels. Each Open method shows one of Option, Server, Channel and NickChange
 * and hides the other three, so at most one is open. List and List2 open and close together, apart
 * from the others.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject Option;
    public GameObject Server;
    public GameObject List;
    public GameObject List2;
    public GameObject NickChange;
    public GameObject Channel;

    /// <summary>
    /// Leaves List and List2 as they are.
    /// </summary>
    public void allClose()
    {
        Option.SetActive(false);
        Server.SetActive(false);
        NickChange.SetActive(false);
        Channel.SetActive(false);
    }

    public void ChannelOpen()
    {
        Option.SetActive(false);
        Server.SetActive(false);
        NickChange.SetActive(false);
        Channel.SetActive(true);
    }

    public void ChannelClose()
    {
        Channel.SetActive(false);
    }

    public void OptionOpen()
    {
        Option.SetActive(true);
        Server.SetActive(false);
        Channel.SetActive(false);
        NickChange.SetActive(false);
    }

    public void OptionClose()
    {
        Option.SetActive(false);
    }

    public void ServerOpen()
    {
        Option.SetActive(false);
        Server.SetActive(true);
        Channel.SetActive(false);
        NickChange.SetActive(false);
    }

    public void ServerClose()
    {
        Server.SetActive(false);
    }

    /// <summary>
    /// The two list objects always change together.
    /// </summary>
    public void ListOpen()
    {
        List.SetActive(true);
        List2.SetActive(true);
    }

    public void ListClose()
    {
        List.SetActive(false);
        List2.SetActive(false);
    }

    public void NickChangeOpen()
    {
        Option.SetActive(false);
        Server.SetActive(false);
        Channel.SetActive(false);
        NickChange.SetActive(true);
    }
}
