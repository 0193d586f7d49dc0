/*
 * Starts a fresh game and checks that the fixed data tables load into the values the farm jobs
 * read. These cover crop produce and timing, field unlock prices and plantable crops, shop price
 * lists, the daily bonus, and the task and guide lists.
 */
using Xunit;

// The data file as the Data classes read it, where the jobs depend on the reading.
public class DataTests
{
    [Fact]
    public void FixedDataReadsIntoTheValuesTheJobsUse()
    {
        Game.StartNew();
        ManagerData data = Game.Data;
        // A count of 1 on farm 0 is the baseline that the produce of 12 and the 2-second interval
        // below depend on.
        data.dataCrop.SetCount(0, CropType.Crop2, 1);
        Assert.Equal("12", data.dataCrop.GetProduce(CropType.Crop2).GoldCountText);
        Assert.Equal(2f, data.dataCrop.GetTimeInterval(CropType.Crop2), 3);
        Assert.Equal(new GoldNum("0").GoldCountText, data.dataField.unlockPrice[0].GoldCountText);
        Assert.Equal("120", data.dataField.unlockPrice[1].GoldCountText);
        // goldUnit 0 means the tenth field's price is held in the lowest unit.
        Assert.Equal(0, data.dataField.unlockPrice[9].goldUnit);
        Assert.Equal(CropType.Crop10, data.dataField.canPlantList[1][0][0]);
        // Row 26 of the profit prices must have one entry per profit value.
        Assert.Equal(data.dataGoods.gold_ProfitsValue.Count, data.dataGoods.gold_ProfitsPrice[26].Count);
        Assert.Equal(7, data.dataGoods.diamond_GoodsPrice.Count);
        Assert.Equal(DailyBonusType.Gold, data.dataDailyBonus.bonusTypeList[0]);
        Assert.Equal("Field", data.dataTask.tasksTypeList[0]);
        Assert.Equal(new[] { "Plot", "Gold", "Crop1" }, data.dataGuid.guidsTypeList.GetRange(0, 3));
        Assert.Equal("Crop1", data.dataGuid.guidsValueList[5]);
    }
}
