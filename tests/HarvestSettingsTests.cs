/*
 * Builds saves with a chosen number of planted fields, gold and guide step, restarts them, and
 * drives the features through Host commands. It covers harvest, farm switching, the video rewards,
 * settings, language, lifetime stats and gifts, checking data, on-screen texts and platform
 * messages. Farm is the shared setup, and Text and HudX read what the screen shows. Two tests call
 * the rules directly: the harvest seed count and the stat totals that add across GoldNum units.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Harvest, farms, videos, settings, language, lifetime stats and gifts, from the player's input in the
// started game; then the rules they rest on.
public class HarvestSettingsTests
{
    private static ManagerData Data { get { return Game.Data; } }

    /// <summary>
    /// Reads the Text component of the named object that Host.Find returns.
    /// </summary>
    private static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// The gold bar's x, which the harvest and sun tests compare before and after to see the HUD
    /// slide out by over 250 and back.
    /// </summary>
    private static float HudX { get { return FarmController.Instance.uIGold.GetComponent<RectTransform>().anchoredPosition.x; } }

    /// <summary>A save with the first fields planted, that gold and that guide step, started again.</summary>
    private static void Farm(int fields, string gold, int guide)
    {
        Game.StartNew();
        for (int i = 0; i < fields; i++)
        {
            // Each field i gets the first crop in its plantable list on farm 0, with a count of 1.
            CropType crop = Data.dataField.canPlantList[0][i][0];
            Data.dataField.SetFieldUnlock(i, true);
            Data.dataField.SetFieldCropType(i, crop);
            Data.dataCrop.SetCount(0, crop, 1);
        }
        Data.dataGold.AddGoldCount(new GoldNum(gold));
        Data.dataGuid.ChangeGuidTask(guide);
        Game.Stop();
        Game.Restart();
    }

    [Fact]
    public void HarvestTakesEveryCropOffGivesTheSeedsShownAndTheTruckBringsThem()
    {
        // 116M gold with six fields offers +4 seeds, and the same count is shown before and after
        // the harvest.
        Farm(6, "116M", 0);
        Host.Execute("PanelStart.ButtonExit");
        float hudX = HudX;
        Host.Execute("click UIIconHarvest");
        Assert.Equal("+4", Text("SeedCount"));
        Host.Execute("click ButtonHarvest");
        Engine.Run(0.5f);
        Assert.True(HudX < hudX - 250);
        // Four swipes across all six fields, half a second apart, take every crop off.
        for (int k = 0; k < 4; k++)
        {
            Host.Execute("swipe Field1 Field2 Field3 Field4 Field5 Field6");
            Engine.Run(0.5f);
        }
        Assert.All(FarmController.Instance.fields, f => Assert.Null(f.crop));
        Engine.Run(1);
        Assert.Equal("+4", Text("SeedCount"));

        FarmController farm = FarmController.Instance;
        // Collecting reloads the farm, so the test waits for a new FarmController before checking
        // 4 seeds, 0 gold and empty fields.
        Host.Execute("click ButtonCollect");
        Assert.True(Engine.RunUntil(() => FarmController.Instance != farm, 3));
        Assert.Equal("4", Data.dataSeed.GetSeedCount().GoldCountText);
        Assert.Equal("0", Data.dataGold.GetGoldCount().GoldCountText);
        Assert.All(FarmController.Instance.fields, f => Assert.Null(f.crop));
        Assert.Equal("Harvest 1", Text("HarvestCount"));
        // 8% seed power is the 4 seeds at the 2% per seed shown on the seed panel below.
        Assert.Equal("8%", Text("SeedPower"));
        Engine.Run(6);
        // Six seconds after the reload, the truck has played its seed standby animation on track
        // 0.
        Assert.Contains("0:seed_standy", FarmController.Instance.truck.truckAni.AnimationState.history);
        Host.Execute("click UISeed");
        Assert.Equal("2%", Text("PerSeed"));
        Assert.Equal("8%", Text("Total"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HarvestSeedsAreTheGoldOverTheRisingPriceTimesTheMultiple()
    {
        Game.StartNew();
        DataSeed seed = Data.dataSeed;
        // A new game with no gold still offers 1 seed.
        Assert.Equal("1", seed.GetHarvestSeedCount().GoldCountText);
        Data.dataGold.AddGoldCount(new GoldNum("87M"));
        // Adding 87M raises the offer to 3, and doubling the multiple doubles it to 6.
        Assert.Equal("3", seed.GetHarvestSeedCount().GoldCountText);
        seed.ChangeHavestSeedCountMutiple(2);
        Assert.Equal("6", seed.GetHarvestSeedCount().GoldCountText);
        // After one harvest is counted, 80M under multiple 2 gives 4.
        seed.AddHarvestSeedCount();
        Data.dataGold.SetGoldCount(new GoldNum("80M"));
        Assert.Equal("4", seed.GetHarvestSeedCount().GoldCountText);
    }

    [Fact]
    public void NextFarmUnlocksOnlyForBothPricesAndSwitchingLoadsItsFields()
    {
        Farm(0, "1B", 11);
        Host.Execute("click UIIconScene");
        Assert.Equal("1B", Text("Gold2Text"));
        Assert.Equal("20", Text("Seed2Text"));
        // Farm 2 asks for 1B gold and 20 seeds; clicking with neither, then with seeds but 999M,
        // unlocks nothing and spends nothing.
        Host.Execute("click Unlock2");
        Data.dataSeed.AddSeedCount(new GoldNum("25"));
        Data.dataGold.SetGoldCount(new GoldNum("999M"));
        Host.Execute("click Unlock2");
        Assert.False(Data.dataScene.GetSceneUnlock(1));
        Assert.Equal("999M", Data.dataGold.GetGoldCount().GoldCountText);
        Assert.Equal("25", Data.dataSeed.GetSeedCount().GoldCountText);

        // At exactly 1B the unlock takes both prices, leaving gold at 0 and seeds at 25 minus 20,
        // which is 5.
        Data.dataGold.AddGoldCount(new GoldNum("1M"));
        Host.Execute("click Unlock2");
        Assert.True(Data.dataScene.GetSceneUnlock(1));
        Assert.Equal("0", Data.dataGold.GetGoldCount().GoldCountText);
        Assert.Equal("5", Data.dataSeed.GetSeedCount().GoldCountText);
        Assert.Null(GameObject.Find("Lock2"));

        FarmController farm = FarmController.Instance;
        // Two clicks on Farm2 switch farms, and the test waits for the new FarmController.
        Host.Execute("click Farm2");
        Host.Execute("click Farm2");
        Assert.True(Engine.RunUntil(() => FarmController.Instance != farm, 3));
        // Farm 2's fields carry indexes 9 through 17, and its second field is priced 1.2B.
        Assert.Equal(Enumerable.Range(9, 9), FarmController.Instance.fields.Select(f => f.fieldIndex));
        Assert.Equal("1.2B", FarmController.Instance.fields[1].priceText.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VideosDoubleTheStartCoinsStartTheSunBonusAddRainTimeAndStartTheHarvest()
    {
        Farm(6, "0", 11);
        CropType crop = Data.dataField.GetFieldCropType(0);
        GoldNum produced = Data.dataCrop.GetHaveProduced(crop);
        Host.Execute("click ButtonDouble");
        Engine.Run(1.2f);
        // Uses >= because the crop keeps producing while the video plays.
        Assert.True(Data.dataCrop.GetHaveProduced(crop) >= produced * 2);
        Host.Execute("click Button");

        float hudX = HudX;
        Host.Execute("click UIIconSun");
        // Host.Find is called here only to look up the sun slot, and the rain slot must not be
        // present.
        Host.Find("SunSlot");
        Assert.Null(GameObject.Find("RainSlot"));
        Host.Execute("click ButtonVideo");
        // The video request reaches the platform as a message the test reads back.
        Assert.Contains("saveParam(8)", Platform.Messages);
        string sunCoins = null;
        // The event reports the sun bonus coins as text, which is parsed into a GoldNum below.
        FarmController.Instance.OnCollectSunnyCoin += value => sunCoins = value;
        Engine.Run(1.2f);
        Assert.True(FarmController.Instance.isSunBonus);
        Assert.True(HudX < hudX - 250);
        Engine.Run(4);
        Host.Execute("swipe Field1 Field2");
        // The bonus has ended by 24 s after it started, and the HUD is back in place 4.5 s later.
        Engine.Run(16);
        Assert.False(FarmController.Instance.isSunBonus);
        Assert.True(new GoldNum(sunCoins) > new GoldNum("0"));
        Engine.Run(4.5f);
        Assert.Equal(hudX, HudX, 1);

        Host.Execute("click UIIconRain");
        Host.Execute("click ButtonVideo");
        Engine.Run(1.2f);
        Host.Execute("click UIIconRain");
        Engine.Run(0.1f);
        Assert.StartsWith("3H 59M", Text("RainTime"));
        // Moving the clock 4 hours past the 3H 59M shown ends the rain, and the panel then shows
        // NoRain.
        ManagerTime.Instance.dateTime = ManagerTime.Instance.dateTime.AddHours(4);
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("RainTime"));
        Host.Find("NoRain");
        Host.Execute("click Close");

        // Once a harvest time is set, the harvest panel offers the video instead of ButtonHarvest,
        // and watching it enables the harvest tip's text.
        Data.dataCrop.SetHarvestTime(3600);
        Host.Execute("click UIIconHarvest");
        Assert.Null(GameObject.Find("ButtonHarvest"));
        Host.Execute("click ButtonVideo");
        Engine.Run(1.2f);
        Assert.True(FarmController.Instance.uIIconHarvest.HarvestTip.GetComponentInChildren<Text>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndOpenRateShareAndExit()
    {
        Farm(0, "0", 11);
        // Reset first, so the last check sees only this test's quit request.
        Application.quitRequested = false;
        Host.Execute("click UIIconShop");
        Host.Execute("click Setting");
        // Source 0 carries music and source 1 sound, as the checks below rely on.
        AudioSource[] sources = ManagerAudio.Instance.GetComponentsInChildren<AudioSource>();
        Host.Execute("click ButtonSound");
        Assert.Equal(0, Data.dataVolume.GetSoundVolume());
        Assert.Equal(0, sources[1].volume);
        Host.Find("SoundOff");
        Assert.Null(GameObject.Find("SoundOn"));
        Host.Execute("click ButtonMusic");
        Assert.Equal(0, Data.dataVolume.GetMusicVolume());
        Assert.Equal(0, sources[0].volume);
        Host.Find("MusicOff");

        Host.Execute("click ButtonShare");
        // Share, rate and the one-to-three-star choice each send a platform message, and settings
        // stays on top afterwards.
        Assert.Contains("saveParam(1)", Platform.Messages);
        Host.Execute("click ButtonRate");
        Assert.Contains("saveParam(0)", Platform.Messages);
        Host.Execute("click Stars1to3");
        Assert.Contains("saveParam(30)", Platform.Messages);
        Assert.IsType<PanelSetting>(ManagerPanel.Instance.openedPanelList.Peek());

        // The back key closes the top panel, and with none open brings up the exit panel.
        Host.Execute("key Escape");
        Assert.Empty(ManagerPanel.Instance.openedPanelList);
        Host.Execute("key Escape");
        // Assert.Single returns the only open panel for the type check.
        Assert.IsType<PanelExit>(Assert.Single(ManagerPanel.Instance.openedPanelList));
        Host.Execute("click Quit");
        Assert.True(Application.quitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VolumeToggleFlipsBetweenOffAndOnAndTheMusicStartsAtTheSavedVolume()
    {
        Game.StartNew();
        ManagerPanel.Instance.EnterPanel(PanelType.PanelSetting);
        PanelSetting setting = (PanelSetting)ManagerPanel.Instance.openedPanelList.Peek();
        // Two presses turn the music off and back on to 1, the third turns it off again, and after
        // the restart the music source starts at 0.
        setting.ButtonMusic();
        setting.ButtonMusic();
        Assert.Equal(1, Data.dataVolume.GetMusicVolume());
        setting.ButtonMusic();
        Game.Stop();
        Game.Restart();
        Assert.Equal(0, Data.dataVolume.GetMusicVolume());
        Assert.Equal(0, ManagerAudio.Instance.GetComponentsInChildren<AudioSource>()[0].volume);
    }

    [Fact]
    public void LanguagePanelSwitchesTheLanguageTheTextsAndTheFlagAndShowsTheTip()
    {
        Farm(0, "0", 11);
        Host.Execute("click UIIconShop");
        Host.Execute("click Setting");
        PanelSetting setting = (PanelSetting)ManagerPanel.Instance.openedPanelList.Peek();
        Host.Execute("click ButtonLanguage");
        Engine.Run(0.1f);
        Language title = Host.Find("Title").GetComponent<Language>();
        // Choosing Chinese sets language index 1, retranslates Title, swaps the flag sprite, moves
        // the mark and shows a tip.
        Host.Execute("click Chinese");
        Assert.Equal(1, Data.dataLanguage.GetLanguageIndex());
        Assert.Equal("语言", title.GetComponent<Text>().text);
        Assert.Same(setting.languages[1], setting.languageImg.sprite);
        Assert.True(Host.Find("Chinese").transform.Find("Mark").gameObject.activeSelf);
        Assert.False(Host.Find("English").transform.Find("Mark").gameObject.activeSelf);
        Assert.Equal("语言：Chinese", Host.Find("ChangeLanguage(Clone)").GetComponent<TipChangeLanguage>().tipText[0].text);

        Host.Execute("click English");
        // The new tip is searched for among all tip children, since the earlier tip may still be
        // showing.
        Assert.Equal("English", Data.dataLanguage.GetSystemLanguage());
        Assert.Equal("Language", title.GetComponent<Text>().text);
        Assert.Same(setting.languages[0], setting.languageImg.sprite);
        Engine.Run(0.1f);
        Assert.Contains(FarmController.Instance.uITip.GetComponentsInChildren<TipChangeLanguage>(), t => t.tipText[0].text == "Language: English");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LifetimeStatsShowTheTotalsDataInfoKeeps()
    {
        Game.StartNew();
        Data.dataInfo.AddAllDiamondCount(7);
        Data.dataInfo.AddTaps();
        // 7199 seconds is shown as 1 hour, so the hours shown are whole hours.
        Data.dataInfo.SetPlayerTimeCurrent(7199);
        Data.dataSeed.ChangeHarvestCount(2);
        Host.Execute("click UILevel");
        Assert.Equal("1", Text("level"));
        Assert.Equal("7", Text("diamondEarned"));
        Assert.Equal("1", Text("taps"));
        Assert.Equal("1", Text("hours"));
        Assert.Equal("2", Text("harvestsDone"));
        // N/A shows until a shoebox is found, and reopening the panel reads the new count.
        Assert.Equal("N/A", Text("shoeboxFound"));
        Data.dataInfo.AddAllShoeBox(3);
        Host.Execute("click UILevel");
        Assert.Equal("3", Text("shoeboxFound"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StatsTotalsAddAcrossUnitsAndSurviveARestart()
    {
        Game.StartNew();
        // 500 plus 1.5K carries to 2K, and 999K plus 1K carries to 1M; the restart shows the
        // totals are saved.
        Data.dataInfo.AddAllGoldCount(new GoldNum("500"));
        Data.dataInfo.AddAllGoldCount(new GoldNum("1.5K"));
        Data.dataInfo.AddAllSeedCount(new GoldNum("999K"));
        Data.dataInfo.AddAllSeedCount(new GoldNum("1K"));
        Game.Stop();
        Game.Restart();
        Assert.Equal("2K", Data.dataInfo.GetAllGoldCount().GoldCountText);
        Assert.Equal("1M", Data.dataInfo.GetAllSeedCount().GoldCountText);
    }

    [Fact]
    public void GiftGivesItsRewardAndHidesForAnHour()
    {
        Game.StartNew();
        // The gift's wait is timed on network time, so the test waits until it is ready.
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        Host.Execute("click UILevel");
        Gift gift = Host.Find("Gift").GetComponent<Gift>();
        // giftType is private, so it is read by reflection to know which reward to check.
        GiftType type = (GiftType)typeof(Gift).GetField("giftType", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gift);
        Host.Execute("click Gift");
        switch (type)
        {
            case GiftType.Diamond: Assert.Equal(5, Data.dataDiamond.GetDiamondCount()); break;
            case GiftType.Seed: Assert.Equal("5", Data.dataSeed.GetSeedCount().GoldCountText); break;
            case GiftType.Gold: Assert.Equal("1.14K", Data.dataGold.GetGoldCount().GoldCountText); break;
            case GiftType.Time: Host.Find("MoveColck(Clone)"); break;
            // Only these four reward types are expected before nine crops.
            default: Assert.Fail("no box before nine crops: " + type); break;
        }
        Assert.Equal(1, Data.dataGift.GetAllGiftCount());
        Assert.False(gift.gameObject.activeSelf);
        // About an hour of waiting, with ten seconds of slack for time that passes during the
        // test.
        Assert.InRange(Data.dataGift.GetGiftWaitTime(PanelType.PanelLifeTimeStats), 3590, 3600);

        Host.Execute("PanelLifeTimeStats.ButtonExit");
        // Moving the clock just past an hour makes the gift show again on the next open.
        ManagerTime.Instance.dateTime = ManagerTime.Instance.dateTime.AddHours(1.01);
        Host.Execute("click UILevel");
        Assert.True(gift.gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
