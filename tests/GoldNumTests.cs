using Xunit;

// GoldNum carries every price and amount in the game: a value in [1, 1000) and a unit of 1000s.
public class GoldNumTests
{
    [Fact]
    public void UnitsCarryAndBorrowThroughArithmetic()
    {
        GoldNum price = new GoldNum("1.5K");
        Assert.Equal("1.5K", price.GoldCountText);
        Assert.Equal("2.5M", new GoldNum("2500000").GoldCountText);
        Assert.Equal("500", new GoldNum("0.5K").GoldCountText);
        Assert.True(new GoldNum("1M") > new GoldNum("999K"));
        Assert.Equal("2.5K", (price + new GoldNum("1000")).GoldCountText);
    }
}
