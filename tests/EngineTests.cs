/*
 * Exercises the engine behaviour the jobs depend on, through the game's own managers. It covers
 * pooled tips and effects that deactivate after a delay and are handed out again, and saved data
 * that outlasts a stop and restart. It also covers the panel stack, which moves the gold bar's
 * sorting layer and switches gold collecting off and on. Each test begins from its own fresh save
 * through Game.StartNew.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine behaviours the game's jobs rest on, through the game's own code.
public class EngineTests
{
    [Fact]
    public void TipWaitsItsSecondsThenGoesBackToThePoolAndIsReused()
    {
        Game.StartNew();
        FarmController.Instance.uITip.AddTip(TipType.AddGold, CropType.Crop1, "5");
        GameObject tip = Host.Find("AddGold(Clone)");
        Assert.Equal("+5 gold", tip.GetComponentInChildren<UnityEngine.UI.Text>().text);
        // The tip is still up at 1.9 s and gone by 2.4 s, so its lifetime falls between those
        // bounds.
        Engine.Run(1.9f);
        Assert.True(tip.activeSelf);
        Engine.Run(0.5f);
        Assert.False(tip.activeSelf);
        FarmController.Instance.uITip.AddTip(TipType.AddGold, CropType.Crop1, "7");
        // Assert.Same shows the second tip reuses the pooled object rather than making a new
        // clone.
        Assert.Same(tip, Host.Find("AddGold(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DelayedRecycleReturnsTheObjectAfterItsDelay()
    {
        Game.StartNew();
        // The 0.6 s delay passed here is what the checks at 0.5 s and 0.7 s bracket.
        GameObject effect = ManagerPool.Instance.effects.GetObject(EffectType.AddCrop, 0.6f);
        Engine.Run(0.5f);
        Assert.True(effect.activeSelf);
        Engine.Run(0.2f);
        Assert.False(effect.activeSelf);
        Assert.Same(effect, ManagerPool.Instance.effects.GetObject(EffectType.AddCrop));
    }

    [Fact]
    public void WhatTheGameSavedSurvivesARestart()
    {
        Game.StartNew();
        Host.Execute("click Field1");
        Host.Execute("click CropSlot(Clone)");
        // Two seconds of running after planting come before Stop, so the unlock, the crop and
        // guide step 1 are in the save the restart reads.
        Engine.Run(2);
        Game.Stop();
        Game.Restart();
        Assert.True(Game.Data.dataField.GetFieldUnlock(0));
        Assert.NotNull(FarmController.Instance.fields[0].crop);
        Assert.Equal(1, Game.Data.dataGuid.GetGuidTaskCount());
    }

    [Fact]
    public void PanelStackPausesAndResumesThePanelBelow()
    {
        Game.StartNew();
        Canvas goldBar = FarmController.Instance.uIGold.GetComponent<Canvas>();
        ManagerPanel.Instance.EnterPanel(PanelType.PanelShop);
        Assert.Equal("Panel", goldBar.sortingLayerName);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelSetting);
        // The stack enumerates from its top, so the settings panel opened last comes before the
        // shop.
        Assert.Equal(new[] { "PanelSetting(Clone)", "PanelShop(Clone)" }, ManagerPanel.Instance.openedPanelList.ToArray().Select(p => p.name));
        Assert.Equal("Default", goldBar.sortingLayerName);
        // Closing the top panel puts the shop back on the Panel layer, and gold collecting stays
        // off until the stack is empty.
        ManagerPanel.Instance.ExitPanel();
        Assert.Equal("Panel", goldBar.sortingLayerName);
        Assert.False(FarmController.Instance.canCollectGold);
        ManagerPanel.Instance.ExitPanel();
        Assert.Empty(ManagerPanel.Instance.openedPanelList);
        Assert.True(FarmController.Instance.canCollectGold);
    }
}
