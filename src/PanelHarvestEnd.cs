/*
 * End-of-harvest panel that shows the seed reward. Its button pays the reward out, clears the
 * farm's progress and reloads the farm scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelHarvestEnd : PanelBase {
    public Text seedCountText;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelHarvestEnd;
    }
    internal override void OnEnter()
    {
        base.OnEnter();
        ShowSeed();
    }
    void ShowSeed()
    {
        GoldNum gold = ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCount();
        // Uses GoldCountText3 where PanelHarvest uses GoldCountText, so the same amount may be
        // formatted differently on the two panels.
        seedCountText.text = "+" + gold.GoldCountText3;
    }

    /// <summary>
    /// Order matters: the seed reward shown is added before the harvest price goes up, then fields
    /// are locked again and crop data reset before the farm scene reloads.
    /// </summary>
    public void Button()
    {
        ButtonExit();
        ManagerBase<ManagerData>.Instance.dataSeed.AddSeedCount(ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCount());
        // Both additions read GetHarvestSeedCount before AddHarvestSeedCount runs, so the balance
        // and the lifetime total receive the same amount.
        ManagerBase<ManagerData>.Instance.dataInfo.AddAllSeedCount(ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestSeedCount());
        ManagerBase<ManagerData>.Instance.dataSeed.AddHarvestSeedCount();
        for (int i = 0; i < FarmController.Instance.fields.Length; i++)
        {
            // Each field is locked by its own fieldIndex rather than its loop position, so the
            // array order need not match the saved order.
            ManagerBase<ManagerData>.Instance.dataField.SetFieldUnlock(FarmController.Instance.fields[i].fieldIndex, false);
        }
        ManagerBase<ManagerData>.Instance.dataCrop.ResetData();
        ManagerBase<ManagerData>.Instance.dataSeed.SetSeedPower(2f);
        // This is a static flag, so it survives the scene reload below for the new farm scene to
        // read.
        FarmController.showSeedPower = true;
        // The harvest particle and the truck are put away before the one-second scene load begins.
        ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.ParticleHarvest, FarmController.Instance.particleHarvest);
        FarmController.Instance.truck.OutTruck();
        ManagerBase<ManagerScene>.Instance.LoadScene(SceneName.Farm, 1.0f);
    }
}
