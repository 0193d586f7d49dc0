/// <summary>
/// Paid item for a seed bonus; it sets the notification's dollar type when it is initialised or pressed.
/// </summary>
public class SeedBouns2X : GoodsBase
{
    public override void Init(CropType cropType, GoldNum price, float value)
    {
        base.Init(cropType, price, value);
        SystemNotify.dollarType = SystemNotify.DollarType.SeedMultiple;
    }
    public override void ButtonBuy()
    {
        base.ButtonBuy();
        // The purchase request goes out on every press. The multiplier is only doubled here when
        // ManagerData.isTest is set.
        SystemNotify.dollarType = SystemNotify.DollarType.SeedMultiple;
        SystemPorting.BuyItem(7);
        if (ManagerData.isTest)
        {
            // Doubles the current multiplier, so repeated test buys compound, for example 1, 2, 4.
            ManagerBase<ManagerData>.Instance.dataSeed.ChangeHavestSeedCountMutiple(ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCountMultiple() * 2);
            FarmController.Instance.uITip.AddTip(TipType.AddHarvestSeedMultiple, CropType.Crop1, ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCountMultiple().ToString());
        }
    }
}
