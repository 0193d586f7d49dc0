/*
 * Drives the shop through clicks and direct data edits on a fresh save. It then reads the data
 * layer and the rebuilt goods rows to check what each purchase paid and changed. Most tests first
 * plant a crop so crop-bound goods have something to act on, top up one currency, press ButtonBuy
 * on each good and compare totals. Billing replies are simulated by sending the platform message a
 * store would send. Each test ends by asserting that the engine logged no errors during the run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop's jobs from the player's input in the started game: gold goods, seed goods, diamond goods, diamond
// packs and the seed multiple (billing answers unpaid), the tab each caller opens; then the price and tier rules.
public class ShopTests
{
    /// <summary>
    /// Shorthand for the running game's data, re-read on each access so it follows the save made by
    /// the latest Game.StartNew.
    /// </summary>
    private static ManagerData Data { get { return Game.Data; } }

    /// <summary>A new save with Crop1 planted on Field1 (through the select-crop panel) and the shop opened.</summary>
    private static void StartWithCropAndOpenShop(string tab)
    {
        Game.StartNew();
        Host.Execute("click Field1");
        // Picks the crop slot clone from the select-crop panel; later assertions read
        // CropType.Crop1 for it.
        Host.Execute("click CropSlot(Clone)");
        Engine.Run(0.1f);
        Host.Execute("click UIIconShop");
        Host.Execute("click " + tab);
        // Half a second lets the chosen tab build its goods rows before prices are read.
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Reads the price as displayed, from the priceText of the good's instantiated row, so
    /// formatting such as "5K" is checked as well as the value.
    /// </summary>
    private static string Price(string goods) { return Host.Find(goods + "(Clone)").GetComponent<GoodsBase>().priceText.text; }

    private static bool TipShown(TipType type, string value)
    {
        // A tip matches only when both its clone name, e.g. "Upgrade(Clone)", and its value agree.
        return FarmController.Instance.uITip.GetComponentsInChildren<TipBase>().Any(t => t.name == type + "(Clone)" && t.value == value);
    }

    [Fact]
    public void GoldGoodsPayGoldChangeWhatProductionReadsAndMoveToTheirNextTier()
    {
        StartWithCropAndOpenShop("TabGold");
        // Ten million gold covers the five first-tier prices, which together come to 1.0073M,
        // leaving 8.9927M.
        Data.dataGold.AddGoldCount(new GoldNum("10M"));
        Assert.Equal("5K", Price("GoldAllProfits"));

        foreach (string goods in new[] { "GoldAllProfits", "GoldCropProfits", "GoldAutomatesProduction", "GoldCutTime", "GoldAddSeedPower" })
            Host.Execute(goods + ".ButtonBuy");

        Assert.Equal((new GoldNum("10M") - new GoldNum("1.0073M")).GoldCountText, Data.dataGold.GetGoldCount().GoldCountText);
        Assert.Equal(1f, Data.dataCrop.GetAllProfits());
        Assert.Equal(2f, Data.dataCrop.GetProfits(CropType.Crop1));
        Assert.True(Data.dataCrop.GetAutomatesProduction(CropType.Crop1));
        Assert.Equal(0.9f, Data.dataCrop.GetAllTimeIntervalReduce(), 3);
        Assert.Equal(3f, Data.dataSeed.GetSeedPower());
        // The row is rebuilt on the next tier: new prices, and the bought auto-production is gone.
        Assert.Equal("500K", Price("GoldAllProfits"));
        Assert.Equal("2K", Price("GoldCropProfits"));
        Assert.Equal("100K", Price("GoldCutTime"));
        Assert.Equal("100M", Price("GoldAddSeedPower"));
        Assert.Null(GameObject.Find("GoldAutomatesProduction(Clone)"));
        Assert.True(TipShown(TipType.Upgrade, "Gold"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SeedGoodsPaySeedsChangeWhatProductionReadsAndMoveToTheirNextTier()
    {
        StartWithCropAndOpenShop("TabSeed");
        // With 100 seeds, the five goods cost 10 in all, so 90 remain.
        Data.dataSeed.AddSeedCount(new GoldNum("100"));
        Assert.Equal("All crops' profits +1", Host.Find("SeedAllProfits(Clone)").GetComponent<GoodsBase>().goodsText[0].text);

        foreach (string goods in new[] { "SeedAllProfits", "SeedCropProfits", "SeedAddCropCount", "SeedCutCropPrice", "SeedAddSeedPower" })
            Host.Execute(goods + ".ButtonBuy");

        Assert.Equal("90", Data.dataSeed.GetSeedCount().GoldCountText);
        Assert.Equal(1f, Data.dataCrop.GetAllProfits());
        Assert.Equal(2f, Data.dataCrop.GetProfits(CropType.Crop1));
        Assert.Equal(11, Data.dataCrop.GetCount(0, CropType.Crop1));
        Assert.Equal(0.9f, Data.dataCrop.GetAddCountPriceCutOff(CropType.Crop1), 3);
        Assert.Equal(3f, Data.dataSeed.GetSeedPower());
        // SeedAllProfits moved from its first tier (2) to its second (5); see the price table in
        // the tier test.
        Assert.Equal("5", Price("SeedAllProfits"));
        Assert.Equal("20", Price("SeedAddSeedPower"));
        Assert.Equal("Crop 1: +25 crops", Host.Find("SeedAddCropCount(Clone)").transform.Find("Crop1").GetComponent<Text>().text);
        Assert.True(TipShown(TipType.Upgrade, "Seed"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DiamondGoodsPayDiamondsAndGiveWhatTheyName()
    {
        StartWithCropAndOpenShop("TabDiamond");
        // 1220 diamonds pay the six goods together (1120) and leave 100 for the harvest purchase
        // below.
        Data.dataDiamond.AddDiamondCount(1220);
        float time = Data.dataCrop.GetCurrentTime(CropType.Crop1);

        foreach (string button in new[] { "BuyProfits", "BuyMove4Hours", "BuyMove24Hours", "BuyMove7Days", "Buy3Boxes", "BuyGoldenBox" })
            Host.Execute("click " + button);

        Assert.Equal(100, Data.dataDiamond.GetDiamondCount());
        Assert.Equal(3f, Data.dataCrop.GetAllProfitsByDiamond());
        Assert.Equal("Diamond profit multiplier: x3", Host.Find("CurrentProfit").GetComponent<Text>().text);
        // The three clock moves add 4 hours, 24 hours and 7 days: 14400 + 86400 + 604800 = 705600
        // seconds, with one second of slack either way.
        Assert.InRange(Data.dataCrop.GetCurrentTime(CropType.Crop1) - time, 14400 + 86400 + 604800 - 1, 14400 + 86400 + 604800 + 1);
        Assert.Equal(3, Data.dataGoods.GetFreeBoxCount());
        // 168 is the 7-day move expressed in hours.
        Assert.True(TipShown(TipType.MoveColck, "168") && TipShown(TipType.AddBox, "3") && TipShown(TipType.AddGoldBox, "1"));

        // A harvest's seeds: paid, the seeds added and the farm reloaded to show the harvest.
        GoldNum seeds = Data.dataSeed.GetHarvestSeedCount();
        Host.Execute("click BuyHarvest");
        // Waits up to 5 s for the harvest panel, then 2 s more for the reload to finish before
        // counts are read.
        Assert.True(Engine.RunUntil(() => ManagerPanel.Instance.openedPanelList.Any(p => p is PanelHarvestSeed), 5));
        Engine.Run(2);
        Assert.Equal(0, Data.dataDiamond.GetDiamondCount());
        // The save had no seeds before, so the seed count equals the harvest amount read before
        // the click.
        Assert.Equal(seeds.GoldCountText, Data.dataSeed.GetSeedCount().GoldCountText);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DiamondPacksAndTheSeedMultipleGoToBillingAndOnlyAPaidAnswerCredits()
    {
        StartWithCropAndOpenShop("TabDiamondAdd");
        Host.Execute("click BuyPack2");
        Host.Execute("click Seed2XBonus");
        Engine.Run(2);
        // The two clicks leave these two messages, in this order, among the platform's messages.
        Assert.Equal(new[] { "saveParam(52)", "saveParam(57)" }, Platform.Messages.Where(m => m == "saveParam(52)" || m == "saveParam(57)"));
        // Before any answer nothing is credited: diamonds stay 0 and the multiple stays 1.
        Assert.Equal(0, Data.dataDiamond.GetDiamondCount());
        Assert.Equal(1, Data.dataSeed.GetHarvestSeedCountMultiple());

        // The app's paid answer (a test's own call) credits what was pressed last.
        Platform.SendMessage("NotifyItemBought", "7");
        Assert.Equal(2, Data.dataSeed.GetHarvestSeedCountMultiple());
        Host.Execute("click BuyPack2");
        // Answered for the pack, 300 diamonds arrive, and the seed multiple already granted stays
        // at 2.
        Platform.SendMessage("NotifyItemBought", "2");
        Assert.Equal(300, Data.dataDiamond.GetDiamondCount());
        Assert.Equal(2, Data.dataSeed.GetHarvestSeedCountMultiple());
        Assert.True(TipShown(TipType.AddDiamond, "300"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AtTheFifthGuideStepTheShopOpensAndClosesEveryTime()
    {
        Game.StartNew();
        Host.Execute("click Field1");
        Host.Execute("click CropSlot(Clone)");
        // Jumps the guide straight to step 5 so the shop opens under that step's rules.
        Data.dataGuid.ChangeGuidTask(5);
        for (int i = 0; i < 2; i++)
        {
            Host.Execute("click UIIconShop");
            Assert.Equal(PanelType.PanelShop, ManagerPanel.Instance.openedPanelList.Peek().panelType);
            Host.Execute("click Close");
            Assert.Empty(ManagerPanel.Instance.openedPanelList);
            // Gold added between passes makes the second opening happen with a changed balance.
            Data.dataGold.AddGoldCount(new GoldNum("1K"));
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachCallerOpensTheShopOnItsTab()
    {
        Game.StartNew();
        Host.Execute("click UIIconShop");
        // The same PanelShop object is held and checked again after it closes and reopens below.
        PanelShop shop = (PanelShop)ManagerPanel.Instance.openedPanelList.Peek();
        Assert.True(shop.slot[(int)ShopType.Main].activeSelf && !shop.slot[(int)ShopType.DiamondAdd].activeSelf);
        // Short of diamonds, a diamond good switches the open shop to the diamond packs.
        Host.Execute("click TabDiamond");
        // A new save has no diamonds, so this purchase cannot be paid.
        Host.Execute("click BuyMove4Hours");
        Assert.True(shop.slot[(int)ShopType.DiamondAdd].activeSelf && !shop.slot[(int)ShopType.Diamond].activeSelf);
        Host.Execute("click Close");
        Assert.Empty(ManagerPanel.Instance.openedPanelList);

        Host.Execute("click UIDiamond");
        // The diamond counter opens the shop directly on the packs tab, with the main tab hidden.
        Assert.True(shop.gameObject.activeSelf && shop.slot[(int)ShopType.DiamondAdd].activeSelf && !shop.slot[(int)ShopType.Main].activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShortOfTheCurrencyNothingIsPaidAndAnOfferStaysListedOnlyWhileAffordableOrTheRowIsShort()
    {
        StartWithCropAndOpenShop("TabGold");
        // The new save holds neither gold nor seeds, so both purchases fail and each good stays at
        // tier index 0.
        Host.Execute("GoldCutTime.ButtonBuy");
        Host.Execute("click TabSeed");
        Host.Execute("SeedAllProfits.ButtonBuy");
        Assert.Equal(0, Data.dataGoods.GetGoodsIndex(GoodsType.GoldCutTime));
        Assert.Equal(0, Data.dataGoods.GetGoodsIndex(GoodsType.SeedAllProfits));
        Host.Execute("click Close");

        // Two crops give 6 gold offers before the seed-power one (1T at its fourth tier); it is listed only
        // while gold covers it: seeds don't count.
        Data.dataGold.AddGoldCount(new GoldNum("10120"));
        Host.Execute("click Field2");
        Host.Execute("click CropSlot(Clone)");
        // Three single steps move the seed-power good from index 0 to 3, its fourth tier, priced
        // 1T per the comment above.
        for (int i = 0; i < 3; i++) Data.dataGoods.ChangeGoodsIndex(GoodsType.GoldAddSeedPower, 1);
        Data.dataSeed.AddSeedCount(new GoldNum("5T"));
        Host.Execute("click UIIconShop");
        Host.Execute("click TabGold");
        SlotGold gold = Host.Find("SlotGold").GetComponent<SlotGold>();
        Assert.Equal(6, gold.goodsList.Count);
        Assert.DoesNotContain(GoodsType.GoldAddSeedPower, gold.goodsTypeList);
        Data.dataGold.AddGoldCount(new GoldNum("5T"));
        // Clicking the tab again rebuilds the list against the new gold balance.
        Host.Execute("click TabGold");
        Assert.Contains(GoodsType.GoldAddSeedPower, gold.goodsTypeList);
        // Listed cheapest first.
        for (int i = 1; i < gold.goodsList.Count; i++)
            Assert.True(gold.goodsList[i - 1].GetComponent<GoodsBase>().price <= gold.goodsList[i].GetComponent<GoodsBase>().price);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SeedTiersRepeatTheirTableAtATenfoldOrThousandfoldPriceAndGoldTiersEnd()
    {
        StartWithCropAndOpenShop("TabSeed");
        SlotSeed seed = Host.Find("SlotSeed").GetComponent<SlotSeed>();
        // Finds the row for a good by its position in goodsTypeList, which runs parallel to
        // goodsList.
        GoldNum PriceOf(GoodsType type) { return seed.goodsList[seed.goodsTypeList.IndexOf(type)].GetComponent<GoodsBase>().price; }

        // All-crop profits (prices 2,5,10,20): the fourth tier costs 20, the fifth starts the table again at x10.
        // More crops (3 tiers): the fourth starts its table again at x1000.
        Data.dataGoods.SetGoodsIndex(GoodsType.SeedAllProfits, 3);
        Data.dataGoods.SetGoodsIndex(GoodsType.SeedAddCropCount, CropType.Crop1, 3);
        Host.Execute("click TabSeed");
        Assert.Equal("20", PriceOf(GoodsType.SeedAllProfits).GoldCountText);
        Assert.Equal((Data.dataGoods.seed_AddCountPrice[0][0] * 1000).GoldCountText, PriceOf(GoodsType.SeedAddCropCount).GoldCountText);
        // Index 4 wraps to the first price, 2, times 10, which gives 20 again.
        Data.dataGoods.SetGoodsIndex(GoodsType.SeedAllProfits, 4);
        Host.Execute("click TabSeed");
        Assert.Equal("20", PriceOf(GoodsType.SeedAllProfits).GoldCountText);

        // A gold good whose tiers are all bought is no longer offered.
        Host.Execute("click TabGold");
        SlotGold gold = Host.Find("SlotGold").GetComponent<SlotGold>();
        Assert.Contains(GoodsType.GoldCutTime, gold.goodsTypeList);
        // Setting the index to the value table's length puts the good past its last tier.
        Data.dataGoods.SetGoodsIndex(GoodsType.GoldCutTime, Data.dataGoods.gold_CutProduceTimeValue.Count);
        Host.Execute("click TabGold");
        Assert.DoesNotContain(GoodsType.GoldCutTime, gold.goodsTypeList);
        Assert.Empty(Engine.Errors);
    }
}
