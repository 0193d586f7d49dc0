/*
 * Starts a new game and advances the engine until server-fed state arrives: the network clock, and
 * the ad lists with their downloaded images. Each wait is bounded, so a server that never answers
 * fails the assertion instead of hanging.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's server (network time, ad lists, images) and the platform around the game, as the game reaches them.
public class ServerPlatformTests
{
    [Fact]
    public void NetworkTimeArrivesAndShowsTheDailyIcon()
    {
        Game.StartNew();
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 10));
        // The fetched time must lie within one minute of the local clock, either way.
        Assert.InRange((ManagerTime.Instance.dateTime - System.DateTime.Now).TotalMinutes, -1, 1);
        Assert.True(FarmController.Instance.uIIconDaily.gameObject.activeSelf);
    }

    [Fact]
    public void AdsLoadFromTheServerAreCachedInTheSaveFolderAndAClickOpensTheAd()
    {
        Game.StartNew();
        IconAd icon = Host.Find("IconAd").GetComponent<IconAd>();
        Assert.True(Engine.RunUntil(() => AdManager.isMoreGamesLoaded && AdManager.Instance.isLeftLoaded && icon.adLoadedIcon.Count == 3, 20));
        string[] cached = Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName).ToArray();
        Assert.Contains("com.example.banner1Pause.png", cached);
        Assert.Contains("com.example.more2.jpg", cached);
        Assert.Contains("ADIcon----com.example.icon3.png", cached);
        // Cleared so the single-URL check sees only the URL opened by this click.
        Application.openedURLs.Clear();
        Host.Execute("click AdImage");
        Assert.StartsWith("market://details?id=com.example.icon", Assert.Single(Application.openedURLs));
        Assert.Equal(1, icon.GetClickADCount(Application.openedURLs[0]));
    }
}
