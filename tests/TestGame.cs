using System;
using System.IO;
using System.Reflection;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps one scene: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Reads the running game through the player and its objects.
/// Level 1: rows TCA (slots 0,1,2) and OGD (slots 3,4,5); words CAT, DOG; bonus words ACT, GOD.
/// </summary>
public static class TestGame
{
    /// <summary>What the game printed (logs and audio) since the last start.</summary>
    public static StringWriter Output;

    public static Player Start()
    {
        Output = new StringWriter();
        Console.SetOut(Output);
        SelbeRix.Ads.Scripts.AdsManager.BannerPosition = SelbeRix.Ads.Scripts.AdPosition.Bottom;
        return Player.Start();
    }

    /// <summary>Runs the commands one by one and returns all they printed.</summary>
    public static string Run(this Player player, params string[] commands)
    {
        string tempOut = "";
        foreach (string tempCommand in commands)
        {
            tempOut += player.Do(tempCommand);
        }
        return tempOut;
    }

    /// <summary>Swaps two slots by tapping and lets the cards settle.</summary>
    public static string Swap(this Player player, int a, int b)
    {
        return player.Run("tap " + a, "tap " + b, "wait 0.6");
    }

    /// <summary>Spells CAT and DOG: the last swap finishes level 1.</summary>
    public static void FinishLevelOne(this Player player)
    {
        player.Swap(0, 1);
        player.Swap(1, 2);
        player.Swap(3, 5);
        player.Swap(4, 5);
    }

    public static string Letters(this Player player, int count)
    {
        string tempText = "";
        for (int i = 0; i < count; i++)
        {
            tempText += Card(player, i).infoLabel.text;
        }
        return tempText;
    }

    public static CardItemController Card(this Player player, int id)
    {
        return player.Find(id.ToString()).GetComponent<CardItemController>();
    }

    public static string Label(this Player player, string name)
    {
        return player.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(this Player player, string name)
    {
        return player.Find(name) != null;
    }

    /// <summary>The game's rules object, as the play view holds it.</summary>
    public static PlayController Rules()
    {
        return (PlayController)typeof(PlayViewController).GetField("tempPlayController", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(PlayViewController.Instance);
    }
}
