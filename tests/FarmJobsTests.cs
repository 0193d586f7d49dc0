/*
 * Plays the farm through Host commands and engine time on fresh saves, checking each job end to
 * end. It covers unlocking and planting fields, production and its bar, collecting by swipe,
 * buying more of a crop, crop and player levels, every guide step, and the start panel across
 * restarts and reloads. Plant is the shared planting path: it clicks a field, picks the crop slot
 * its panel offers and lets a moment pass. Step wraps one guide action with checks on the marker
 * and counter, so the guide test must call steps 0 to 10 in order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The farm's jobs, from the player's input in the started game: fields, crops, production, collecting,
// more crops, levels, the guide and the start panel.
public class FarmJobsTests
{
    /// <summary>
    /// Read on each access, so it follows the current ManagerData.Instance after a restart.
    /// </summary>
    private static ManagerData Data { get { return Game.Data; } }
    private static GoldNum Gold { get { return Data.dataGold.GetGoldCount(); } }

    /// <summary>
    /// The short run after the slot click lets the planting settle before the caller asserts on
    /// fields or data.
    /// </summary>
    private static void Plant(string field)
    {
        Host.Execute("click " + field);
        Host.Execute("click CropSlot(Clone)");
        Engine.Run(0.1f);
    }

    [Fact]
    public void FieldUnlocksForItsPriceAndTheCropPlantedOnItProduces()
    {
        Game.StartNew();
        // With only starting gold the click opens no panel, so the second field costs more than a
        // new player holds.
        Host.Execute("click Field2");
        Assert.Empty(ManagerPanel.Instance.openedPanelList);
        // 150 added and 30 left after planting means unlocking field index 1 cost 120, the price
        // DataTests reads.
        Data.dataGold.AddGoldCount(new GoldNum("150"));
        Plant("Field2");
        Assert.True(Data.dataField.GetFieldUnlock(1));
        Assert.Equal("30", Gold.GoldCountText);
        Crop crop = FarmController.Instance.fields[1].crop;
        Assert.Equal(CropType.Crop2, crop.cropType);
        Engine.Run(3);
        // A mid-range bound keeps the check independent of exactly where in its cycle the bar is.
        Assert.InRange(crop.aniSlot.produceSlider.fillAmount, 0.2f, 0.8f);
        // RunUntil returns false if the condition is not met within 5 s, which fails the assert.
        Assert.True(Engine.RunUntil(() => Data.dataCrop.GetHaveProduced(CropType.Crop2) > new GoldNum("0"), 5));
        // 12 is the produce DataTests reads for one Crop2.
        Assert.Equal("12", crop.aniSlot.goldText.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SwipeClaimsTheWaitingCoinsAndAnAutomatedCropKeepsProducing()
    {
        Game.StartNew();
        Plant("Field1");
        // Produced coins stay at 2 from 4 s to 7 s, so an unautomated crop stops after one batch
        // until it is collected.
        Engine.Run(4);
        Assert.Equal("2", Data.dataCrop.GetHaveProduced(CropType.Crop1).GoldCountText);
        Engine.Run(3);
        Assert.Equal("2", Data.dataCrop.GetHaveProduced(CropType.Crop1).GoldCountText);
        // The swipe claims the waiting coins at once, but the gold arrives over the following
        // frames, so it is polled.
        Host.Execute("swipe Field1 Field2");
        Assert.Equal("0", Data.dataCrop.GetHaveProduced(CropType.Crop1).GoldCountText);
        Assert.True(Engine.RunUntil(() => Gold.GoldCountText == "2", 2));

        // Once automated, the crop keeps producing without collection, so 10 s yields more than 4.
        Data.dataCrop.SetAutomatesProduction(CropType.Crop1, true);
        Engine.Run(10);
        Assert.True(Data.dataCrop.GetHaveProduced(CropType.Crop1) > new GoldNum("4"));
    }

    [Fact]
    public void ProduceBarShowsTheFarmsRateFromTheFifthGuideStep()
    {
        Game.StartNew();
        // Seeds, rate and diamonds wait 300 left of their resting spots (x -420 in the scene) until then.
        RectTransform[] slid = new Component[] { FarmController.Instance.uISeed, FarmController.Instance.uIProduce, FarmController.Instance.uIDiamond }
            .Select(c => c.GetComponent<RectTransform>()).ToArray();
        // -720 is the resting x of -420 minus the 300 offset.
        Assert.All(slid, r => Assert.Equal(-720, r.anchoredPosition.x, 1));
        Plant("Field1");
        // Jumping the guide to step 5 starts the slide-in, and the 1.5 s run covers the move.
        Data.dataGuid.ChangeGuidTask(5);
        Engine.Run(1.5f);
        Assert.All(slid, r => Assert.Equal(-420, r.anchoredPosition.x, 1));
        Text rate = FarmController.Instance.uIProduce.produceText;
        Assert.True(rate.gameObject.activeSelf);
        // The rate for one Crop1 field is shown in gold per second.
        Assert.Equal("5/S", rate.text);
    }

    [Fact]
    public void MoreOfACropPaysItsPriceRaisesTheCountAndTheTwentyFifthCutsTheTime()
    {
        Game.StartNew();
        Plant("Field1");
        Data.dataGold.AddGoldCount(new GoldNum("100"));
        // Opens the crop's panel, and the half-second run lets it come in before the slot's texts
        // are read.
        Host.Execute("click CropAniButton");
        Engine.Run(0.5f);
        CropAddCount slot = FarmController.Instance.fields[0].crop.addCountSlot;
        string price = slot.priceText.text;
        Assert.Equal("10", price);
        Host.Execute("tap AddCountSlot");
        Assert.Equal(2, Data.dataCrop.GetCount(0, CropType.Crop1));
        // Gold drops by exactly the price shown on the slot, computed with GoldNum subtraction so
        // the units line up.
        Assert.Equal((new GoldNum("100") - new GoldNum(price)).GoldCountText, Gold.GoldCountText);
        Assert.Equal("2", slot.levelText.text);

        // Setting 24 directly and reopening refreshes the slot, so the next tap buys the 25th.
        Data.dataCrop.SetCount(0, CropType.Crop1, 24);
        Reopen();
        float interval = Data.dataCrop.GetTimeInterval(CropType.Crop1);
        Host.Execute("tap AddCountSlot");
        Assert.Equal(25, Data.dataCrop.GetCount(0, CropType.Crop1));
        // The 25th purchase halves the interval, and a CutTime tip announces the cut.
        Assert.Equal(interval / 2, Data.dataCrop.GetTimeInterval(CropType.Crop1), 3);
        Assert.Equal("Production time cut by 50%", Host.Find("CutTime(Clone)").GetComponentInChildren<Text>().text);

        // With all gold spent the tap cannot pay: the count stays at 25 and the slot's mask shows.
        Data.dataGold.ReduceGoldCount(Gold);
        Reopen();
        Host.Execute("tap AddCountSlot");
        Assert.Equal(25, Data.dataCrop.GetCount(0, CropType.Crop1));
        Assert.True(slot.maskObject.activeSelf);
    }

    /// <summary>
    /// Closes and reopens the add-count panel so its slot reads the current count and gold; the
    /// pauses let each panel transition finish before the next click.
    /// </summary>
    private static void Reopen()
    {
        Engine.Run(0.4f);
        Host.Execute("click CropAddCountButton");
        Engine.Run(0.4f);
        Host.Execute("click CropAniButton");
        Engine.Run(0.5f);
    }

    [Fact]
    public void PiecesRaiseACropsLevelAndExperienceRaisesThePlayersLevel()
    {
        Game.StartNew();
        Plant("Field1");
        Assert.Equal(1, Data.dataCrop.GetLevel(CropType.Crop1));
        // Three pieces of level 1 are not enough, and the fourth raises Crop1 to level 2.
        for (int i = 0; i < 3; i++) Data.dataCrop.SetCorpUnlock(CropType.Crop1, i, 1, true);
        Assert.Equal(1, Data.dataCrop.GetLevel(CropType.Crop1));
        Data.dataCrop.SetCorpUnlock(CropType.Crop1, 3, 1, true);
        Assert.Equal(2, Data.dataCrop.GetLevel(CropType.Crop1));
        Data.dataGold.AddGoldCount(new GoldNum("200"));
        Host.Execute("click Field2");
        // The crop slot offered on the second field shows its second piece background and no lock
        // mask.
        CropInfo info = Host.Find("CropSlot(Clone)").GetComponent<CropInfo>();
        Assert.True(info.bgPieceSlot[1].activeSelf);
        Assert.False(info.lockMask.activeSelf);
        ManagerPanel.Instance.ExitPanel();

        // 50 experience reaches player level 2, which updates the level bar, shows the Upgrade
        // panel and leaves 15 diamonds.
        Data.dataLevel.AddLevelCurrent(50);
        Assert.Equal("2", FarmController.Instance.uILevel.levelText.text);
        Assert.Equal("level: 2", Host.Find("Upgrade(Clone)").GetComponent<Upgrade>().levelName.text);
        Assert.Equal(15, Data.dataDiamond.GetDiamondCount());
    }

    [Fact]
    public void GuideMarksEachStepAndAdvancesThroughAllItsStepsAsEachIsDone()
    {
        Game.StartNew();
        // The guide hand is a child of Field1 whose name begins with GuidTipHand, and its animator
        // carries the isClick trigger.
        Transform hand = Host.Find("Field1").transform.Cast<Transform>().First(t => t.name.StartsWith("GuidTipHand"));
        Assert.Contains("isClick", hand.GetComponentInChildren<Animator>().triggers);
        Step(0, () => Plant("Field1"));
        Assert.False(hand.gameObject.activeSelf);
        CropAni crop1 = FarmController.Instance.fields[0].crop.aniSlot;
        // Local helper that returns the active guide hand under the Crop1 animation slot, or null
        // once the guide has hidden it.
        Transform CropHand() { return crop1.transform.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("GuidTipHand") && t.gameObject.activeSelf); }
        Assert.Contains("isHarvest", CropHand().GetComponentInChildren<Animator>().triggers);
        // Adding gold is enough to complete step 1.
        Step(1, () => Data.dataGold.AddGoldCount(new GoldNum("10")));
        Assert.Null(CropHand());
        Assert.NotNull(Host.Find("CropAniButton").GetComponentInChildren<Animator>());
        Step(2, () =>
        {
            Data.dataGold.AddGoldCount(new GoldNum("100"));
            Host.Execute("click CropAniButton");
            // Four paid taps with pauses, then closing the add-count panel, complete step 2.
            for (int i = 0; i < 4; i++) { Engine.Run(0.4f); Host.Execute("tap AddCountSlot"); }
            Engine.Run(0.4f);
            Host.Execute("click CropAddCountButton");
        });
        Step(3, () => { Data.dataGold.AddGoldCount(new GoldNum("120")); Plant("Field2"); });
        Step(4, () => Data.dataGold.AddGoldCount(new GoldNum("100")));
        // The shop icon has no animator until 1K more gold is added, then it gets the isClick
        // hint.
        Assert.Empty(FarmController.Instance.uIIconShop.GetComponentsInChildren<Animator>());
        Data.dataGold.AddGoldCount(new GoldNum("1K"));
        Assert.Contains("isClick", FarmController.Instance.uIIconShop.GetComponentInChildren<Animator>().triggers);
        Step(5, () => { Host.Execute("click UIIconShop"); Host.Execute("click TabGold"); Host.Execute("GoldAutomatesProduction.ButtonBuy"); Host.Execute("PanelShop.ButtonExit"); });
        Step(6, () => { Host.Execute("click UIIconRain"); Host.Execute("click ButtonVideo"); Engine.Run(1.2f); });
        Step(7, () => { Data.dataGold.AddGoldCount(new GoldNum("720")); Plant("Field3"); });
        // The test runs 25 s after the sun video before Step starts polling for step 9.
        Step(8, () => { Host.Execute("click UIIconSun"); Host.Execute("click ButtonVideo"); Engine.Run(25); });
        Step(9, () => Data.dataCrop.ChangeCount(0, CropType.Crop1, 20));
        Step(10, () => { Data.dataGold.AddGoldCount(new GoldNum("4300")); Plant("Field4"); });
        // After step 10 the guide object is gone; joining the errors into one string shows them
        // all in the failure message.
        Assert.Null(GameObject.Find("Guid(Clone)"));
        Assert.Equal("", string.Join("\n", Engine.Errors));
    }

    /// <summary>The guide shows step n's marker; doing it moves the guide on to the next step.</summary>
    private static void Step(int n, System.Action doIt)
    {
        // Fails at once if the guide is not on step n, which is why steps must run in order.
        Assert.Equal(n, Data.dataGuid.GetGuidTaskCount());
        Assert.True(Host.Find("S" + n).activeSelf);
        doIt();
        // The counter may move a few frames after the action, so it is polled for up to 5 s, and
        // the extra half second lets the next marker appear.
        Assert.True(Engine.RunUntil(() => Data.dataGuid.GetGuidTaskCount() == n + 1, 5), "guide step " + n + " not done");
        Engine.Run(0.5f);
    }

    [Fact]
    public void StartPanelShowsTheCoinsWaitingAndMadeWhileAwayTheManWalksAndTheLadybirdComes()
    {
        Game.StartNew();
        // Two seconds after planting, 2 coins are waiting; each of the two restarts below shows
        // the start panel with those same 2.
        Plant("Field1");
        Engine.Run(2);
        Game.Stop();
        for (int start = 0; start < 2; start++)
        {
            Game.Restart();
            Assert.Equal("PanelStart(Clone)", ManagerPanel.Instance.openedPanelList.Peek().name);
            Assert.Equal("2", Host.Find("PanelStart(Clone)").GetComponent<PanelStart>().goldText.text);
            Game.Stop();
        }

        Game.Restart();
        // Closing the start panel and swiping collects those coins before the game stops.
        Host.Execute("PanelStart.ButtonExit");
        Host.Execute("swipe Field1 Field2");
        Game.Stop();
        // The 3 s of real sleep is the time away, and afterwards both the start panel and the crop
        // show 2 coins made during it.
        System.Threading.Thread.Sleep(3000);
        Game.Restart();
        Assert.Equal("2", Host.Find("PanelStart(Clone)").GetComponent<PanelStart>().goldText.text);
        Assert.Equal("2", FarmController.Instance.fields[0].crop.aniSlot.goldText.text);
        Host.Execute("PanelStart.ButtonExit");
        Assert.Empty(ManagerPanel.Instance.openedPanelList);
        // The man appears within 15 s once no panel is open.
        Assert.True(Engine.RunUntil(() => GameObject.Find("Man(Clone)") != null, 15));
        // Doubling the harvest multiple makes the ladybird play its shop animation on track 0.
        Data.dataSeed.ChangeHavestSeedCountMutiple(2);
        Assert.Contains("0:shop", Host.Find("LadyBird(Clone)").GetComponent<UIIconLadyBird>().ladyBirdAni.AnimationState.history);
    }

    [Fact]
    public void TimeAwayOverNewYearCountsOnlyTheSecondsAway()
    {
        Game.StartNew();
        // Changing dateTime is only checked after network time is ready, otherwise the test fails
        // with this message.
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        // The saved moment is ten seconds before a year boundary and the check ten seconds after,
        // so the expected 20 counts seconds only.
        ManagerTime.Instance.dateTime = new System.DateTime(2026, 12, 31, 23, 59, 50);
        Data.dataCrop.SetCropOfflineTime(CropType.Crop1);
        ManagerTime.Instance.dateTime = new System.DateTime(2027, 1, 1, 0, 0, 10);
        Assert.Equal(20, Data.dataCrop.GetCropOfflineTime(CropType.Crop1));
    }

    [Fact]
    public void StartPanelVideoDoublesTheWaitingCoinsOnceAfterAFarmReload()
    {
        Game.StartNew();
        Plant("Field1");
        Engine.Run(5);
        // Each of two farm scene loads must end with a new FarmController and the start panel on
        // top.
        for (int load = 0; load < 2; load++)
        {
            ManagerScene.Instance.LoadScene(SceneName.Farm);
            FarmController farm = FarmController.Instance;
            Assert.True(Engine.RunUntil(() => FarmController.Instance != farm, 3));
            Engine.Run(0.5f);
            Assert.Equal(PanelType.PanelStart, ManagerPanel.Instance.openedPanelList.Peek().panelType);
        }
        GoldNum waiting = Data.dataCrop.GetHaveProduced(CropType.Crop1);
        // The double video doubles what was waiting exactly once, despite the two reloads.
        Host.Execute("click ButtonDouble");
        Engine.Run(1.2f);
        Assert.Equal((waiting * 2).GoldCountText, Data.dataCrop.GetHaveProduced(CropType.Crop1).GoldCountText);
    }
}
