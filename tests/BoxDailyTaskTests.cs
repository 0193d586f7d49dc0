/*
 * Each test starts a new game with Game.StartNew, drives it through Host.Execute commands and
 * Engine.Run in game time, and then checks the panel stack, UI text and saved data. Click needs
 * Host.Execute to return empty output, MorningClock fixes the clock once network time is ready,
 * and NextHours moves that clock and runs a little game time so the game sees the jump. Every test
 * ends by requiring Engine.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Boxes (PanelBox, PanelOpenBox, PanelBoxChances), the daily bonus (PanelDaily) and the goals (PanelTask).
public class BoxDailyTaskTests
{
    /// <summary>
    /// Host.Execute returns an empty string on success and a message otherwise, such as
    /// "ButtonClaim is not clickable\n", which then shows up as the failed Equal.
    /// </summary>
    private static void Click(string name) { Assert.Equal("", Host.Execute("click " + name)); }
    /// <summary>
    /// Goes through the Button of an object the test already holds, so it can pick one of several
    /// slots that share a name; a false return fails with that object's name.
    /// </summary>
    private static void Press(GameObject go) { Assert.True(go.GetComponent<Button>().Click(), go.name + " is not clickable"); }
    /// <summary>
    /// The panel on top of the open-panel stack is the one opened last.
    /// </summary>
    private static PanelType Top() { return ManagerPanel.Instance.openedPanelList.Peek().panelType; }
    private static string TextAt(string obj, string path) { return Host.Find(obj).transform.Find(path).GetComponent<Text>().text; }
    /// <summary>
    /// Field i gets crop type i before it is unlocked.
    /// </summary>
    private static void UnlockField(int i) { Game.Data.dataField.SetFieldCropType(i, (CropType)i); Game.Data.dataField.SetFieldUnlock(i, true); }
    /// <summary>A morning in mid-year, so a 12-hour wait does not cross the year the countdowns count days in.</summary>
    private static void MorningClock()
    {
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        // 08:00 on 10 June plus 12 hours is 20:00 on the same day, so the wait stays inside the
        // year.
        ManagerTime.Instance.dateTime = new System.DateTime(2026, 6, 10, 8, 0, 0);
    }
    /// <summary>
    /// Runs 1.1 seconds of game time after the jump, so the game's updates see the new clock before
    /// the next assertion.
    /// </summary>
    private static void NextHours(double hours) { ManagerTime.Instance.dateTime = ManagerTime.Instance.dateTime.AddHours(hours); Engine.Run(1.1f); }

    /// <summary>Opens the box the box tab's button gives, waits out the reveal and taps it away.</summary>
    private static void OpenBox(string button)
    {
        Click(button);
        Assert.Equal(PanelType.PanelOpenBox, Top());
        Engine.Run(3);
        Host.Execute("tap Tip");
        Assert.Equal(PanelType.PanelBox, Top());
    }

    /// <summary>Nine crops discovered: the box tab sells boxes.</summary>
    private static void NineCropsDiscovered()
    {
        // Crop types 1 to 9 get level 1; crop type 0 is left as the new game set it.
        for (int c = 1; c <= 9; c++) Game.Data.dataCrop.SetLevel((CropType)c, 1);
    }

    [Fact]
    public void BoxBoughtWithGoldGivesTheMissingPieceThatDiscoversTheCrop()
    {
        Game.StartNew();
        ManagerData data = Game.Data;
        NineCropsDiscovered();
        // Pieces 1 to 3 of Crop1's level 0 are unlocked, so piece 0 is the only missing one; 500
        // gold is exactly the price shown at 297.
        for (int p = 1; p < 4; p++) data.dataCrop.SetCorpUnlock(CropType.Crop1, p, 0, true);
        data.dataGold.AddGoldCount(new GoldNum("500"));

        Click("UIIconBox");
        Assert.Equal("500", TextAt("SlotBox", "GoldAddOneBox(Clone)/BuyBox/GoldPrice/Price"));
        Click("BuyBox");
        PanelOpenBox opened = Host.Find("PanelOpenBox(Clone)").GetComponent<PanelOpenBox>();
        // During the reveal no tip is shown, and after 3 seconds exactly one is.
        Assert.DoesNotContain(opened.boxTips, tip => tip.activeSelf);
        Engine.Run(3);
        Assert.Single(opened.boxTips, tip => tip.activeSelf);
        Host.Execute("tap Tip");
        // 500 gold minus the 500 price leaves "0"; the missing piece 0 discovers Crop1 at level 1,
        // the box pays 3 diamonds and the next box costs "5K".
        Assert.Equal("0", data.dataGold.GetGoldCount().GoldCountText);
        Assert.True(data.dataCrop.GetUnlock(CropType.Crop1, 0, 0));
        Assert.Equal(1, data.dataCrop.GetLevel(CropType.Crop1));
        Assert.Equal(3, data.dataDiamond.GetDiamondCount());
        Assert.Equal("5K", TextAt("SlotBox", "GoldAddOneBox(Clone)/BuyBox/GoldPrice/Price"));

        Click("CropsTab");
        Assert.Equal("10/27", TextAt("SlotCrop", "Counts/Level1"));
        CropInfo crop1 = Host.Find("SlotCrop").GetComponentsInChildren<CropInfo>().Single(c => c.cropType == CropType.Crop1);
        Assert.False(crop1.lockMask.activeSelf);
        Assert.True(crop1.bgPieceSlot[1].activeSelf);

        Click("BoxesTab");
        Click("RewardChance");
        Assert.Equal(PanelType.PanelBoxChances, Top());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PiecesFoundAgainPayDiamondsLevelsGrowAndGoldenBoxesFindAMissingPiece()
    {
        Game.StartNew();
        ManagerData data = Game.Data;
        NineCropsDiscovered();
        data.dataCrop.SetLevel(CropType.Crop1, 1);
        Click("UIIconBox");

        // Before any free box is given, BuyBox opens nothing, and PanelBox stays on top.
        Click("BuyBox");
        Assert.Equal(PanelType.PanelBox, Top());

        data.dataGoods.ChangeFreeBoxCount(3);
        OpenBox("BuyBox");
        // A piece not held before pays no diamonds.
        Assert.True(data.dataCrop.GetUnlock(CropType.Crop1, 0, 1));
        Assert.Equal(0, data.dataDiamond.GetDiamondCount());

        // With piece 1 of level 1 already held, the box is expected to pay 3 diamonds and leave
        // the level at 1.
        data.dataCrop.SetCorpUnlock(CropType.Crop1, 1, 1, true);
        OpenBox("BuyBox");
        Assert.Equal(3, data.dataDiamond.GetDiamondCount());
        Assert.Equal(1, data.dataCrop.GetLevel(CropType.Crop1));

        data.dataCrop.SetCorpUnlock(CropType.Crop1, 3, 1, true);
        OpenBox("BuyBox");
        // After piece 3 of level 1 is also set, the third box raises Crop1 to level 2 with 9
        // pieces counted, and the diamond total stays at 3.
        Assert.Equal(2, data.dataCrop.GetLevel(CropType.Crop1));
        Assert.Equal(9, data.dataCrop.GetPieceCount(CropType.Crop1));
        Assert.Equal(3, data.dataDiamond.GetDiamondCount());
        Assert.Equal(0, data.dataGoods.GetFreeBoxCount());
        Assert.Equal("0", data.dataGold.GetGoldCount().GoldCountText);

        // Crops 0 to 13 are at level 5 with no level-2 pieces; crops 14 to 26 are at level 2 with
        // every level-2 piece except piece 4, so each of those 13 crops lacks exactly one piece.
        for (int c = 0; c < 27; c++)
        {
            CropType crop = (CropType)c;
            data.dataCrop.SetLevel(crop, c < 14 ? 5 : 2);
            for (int p = 0; p < 9; p++) data.dataCrop.SetCorpUnlock(crop, p, 2, c >= 14 && p != 4);
        }
        data.dataDiamond.AddDiamondCount(97);
        Click("BoxesTab");
        OpenBox("BuyGoldenBox");
        Assert.Equal(0, data.dataDiamond.GetDiamondCount());
        int[] levels = Enumerable.Range(0, 27).Select(c => data.dataCrop.GetLevel((CropType)c)).ToArray();
        Assert.All(levels.Take(14), l => Assert.Equal(5, l));
        // Exactly one of the 13 crops gets its missing piece and rises to level 3; crops 0 to 13
        // stay at 5.
        Assert.Equal(1, levels.Skip(14).Count(l => l == 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DailyPanelShowsTheMonthAndClaimingGivesTodaysBonus()
    {
        Game.StartNew();
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        Click("UIIconDaily");
        PanelDaily panel = Host.Find("PanelDaily(Clone)").GetComponent<PanelDaily>();
        // 31 day slots, only the current month's marker active, and the counter starting at
        // "1/31".
        Assert.Equal(31, panel.dailyBonusSlots.Count);
        Assert.True(panel.month[ManagerTime.Instance.dateTime.Month - 1].activeSelf);
        Assert.Equal(1, panel.month.Count(m => m.activeSelf));
        Assert.Equal("1/31", panel.dayCount.text);

        Click("ButtonClaim");
        // The day-one bonus is 1K gold.
        Assert.Equal("1K", Game.Data.dataGold.GetGoldCount().GoldCountText);
        Assert.True(panel.dailyBonusSlots[0].claimGo.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DailyBonusIsClaimedOnceADayAndTheNextDayOnlyAfterAClaim()
    {
        Game.StartNew();
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        ManagerData data = Game.Data;
        Click("UIIconDaily");
        Click("ButtonClaim");
        // A second click fails because the button is no longer clickable, and calling the panel's
        // handler directly still pays nothing more.
        Assert.Equal("ButtonClaim is not clickable\n", Host.Execute("click ButtonClaim"));
        Host.Execute("PanelDaily.ButtonClaim");
        Assert.Equal("1K", data.dataGold.GetGoldCount().GoldCountText);

        // After a restart on the same day, the claim is still refused and gold stays at 1K.
        Game.Restart();
        Assert.True(Engine.RunUntil(() => ManagerTime.Instance.isNetworkTimeReady, 5), "no network time");
        Click("UIIconDaily");
        Host.Execute("PanelDaily.ButtonClaim");
        Assert.Equal("1K", Game.Data.dataGold.GetGoldCount().GoldCountText);
        Host.Execute("PanelDaily.ButtonExit");

        // 24 hours later the counter shows day 2, whose bonus is 5 diamonds.
        NextHours(24);
        Click("UIIconDaily");
        PanelDaily panel = Host.Find("PanelDaily(Clone)").GetComponent<PanelDaily>();
        Assert.Equal("2/31", panel.dayCount.text);
        Click("ButtonClaim");
        Assert.Equal(5, Game.Data.dataDiamond.GetDiamondCount());
        Host.Execute("PanelDaily.ButtonExit");

        NextHours(24);
        Click("UIIconDaily");
        Assert.Equal("3/31", panel.dayCount.text);
        Host.Execute("PanelDaily.ButtonExit");
        // A day passes with the panel closed and nothing claimed, and the counter stays at 3/31;
        // day 3's bonus is one free box.
        NextHours(24);
        Click("UIIconDaily");
        Assert.Equal("3/31", panel.dayCount.text);
        Click("ButtonClaim");
        Assert.Equal(1, Game.Data.dataGoods.GetFreeBoxCount());
        Host.Execute("PanelDaily.ButtonExit");

        System.DateTime today = ManagerTime.Instance.dateTime;
        // The first day of the next month starts the counter again at 1/31 with no slot marked
        // claimed.
        ManagerTime.Instance.dateTime = new System.DateTime(today.Year, today.Month, 1).AddMonths(1);
        Click("UIIconDaily");
        Assert.Equal("1/31", panel.dayCount.text);
        Assert.DoesNotContain(panel.dailyBonusSlots, slot => slot.claimGo.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GoalsMoveWithTheGamesEventsPayWhenReachedAndAreFollowedAfterTheirWait()
    {
        Game.StartNew();
        MorningClock();
        ManagerData data = Game.Data;
        Click("UIIconTask");
        Click("StartGoals");
        TaskSolt solt = Host.Find("PanelTask(Clone)").GetComponentInChildren<TaskSolt>();
        // A new game offers these three goals in slots 0 to 2.
        Assert.Equal(new[] { "Unlock 5 fields", "Earn 5K gold", "Grow 10 more of crop 2" }, solt.tasksList.Select(t => t.GetComponent<TasksBase>().TaskText.text));
        Host.Execute("PanelGoal.ButtonExit");

        // Field1 and then a crop slot count as the first of the five fields.
        Click("Field1");
        Click("CropSlot(Clone)");
        Assert.Equal("1/5", solt.tasksList[0].GetComponent<TasksBase>().SliderText.text);
        // Unlocking fields 1 to 4 makes five and puts goal 0 in the Collected state.
        for (int i = 1; i < 5; i++) UnlockField(i);
        Assert.Equal(TaskState.Collected, data.dataTask.GetTaskState(0));

        // Diamonds and level are read before collecting, and both are expected to equal exactly
        // this goal's reward.
        int diamonds = data.dataTask.GetTaskDiamondCount(0), experience = data.dataTask.GetTaskExperenceCount(0);
        Click("UIIconTask");
        Click("Collect");
        Assert.Equal(diamonds, data.dataDiamond.GetDiamondCount());
        Assert.Equal(experience, data.dataLevel.GetLevelCurrent());
        Assert.Equal(1, data.dataTask.GetGoalCompleted());
        Assert.True(solt.CollectedCounts[0].activeSelf);
        // The collected goal is replaced in slot 0 by a Voice goal that waits before it becomes
        // active.
        TasksBase next = solt.tasksList[0].GetComponent<TasksBase>();
        Assert.Equal(TaskType.Voice, next.taskType);
        Assert.Equal(TaskState.Wait, data.dataTask.GetTaskState(0));

        // Twelve hours later the waiting goal turns DonotCollect and shows its text.
        NextHours(12);
        Assert.Equal(TaskState.DonotCollect, data.dataTask.GetTaskState(0));
        Assert.Equal("Change the sound 1 times", next.TaskText.text);

        // A goal skipped on New Year's Eve is followed twelve hours later, in the new year, by a level goal
        // that counts each level gained once.
        data.dataTask.AddTasksLength(7);
        // 20:00 on 31 December plus 12 hours is 08:00 on 1 January 2027.
        ManagerTime.Instance.dateTime = new System.DateTime(2026, 12, 31, 20, 0, 0);
        Press(next.UpdateGoalBtn.gameObject);
        Assert.Equal(TaskState.Wait, data.dataTask.GetTaskState(0));
        NextHours(12);
        Assert.Equal(TaskState.DonotCollect, data.dataTask.GetTaskState(0));
        Assert.Equal(TaskType.Upgrade, data.dataTask.GetTaskType(0));
        Host.Execute("PanelGoal.ButtonExit");
        // Two single levels make the count "2".
        data.dataLevel.AddLevel(1);
        data.dataLevel.AddLevel(1);
        Assert.Equal("2", data.dataTask.GetTaskCount(0));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SkippedGoalsPayNothingWaitingGoalsIgnoreEventsAndTheRotationAndRainbowRunOn()
    {
        Game.StartNew();
        MorningClock();
        ManagerData data = Game.Data;
        TaskSolt solt = null;
        // Reads through the captured solt, so slots are taken from the latest panel found by the
        // helper below.
        TasksBase Slot(int i) { return solt.tasksList[i].GetComponent<TasksBase>(); }
        void EarnGoldShowsTheRewardItPays()
        {
            // The true argument includes inactive children, so the slot is found even while the
            // panel is hidden.
            solt = Host.Find("PanelTask(Clone)").GetComponentInChildren<TaskSolt>(true);
            Assert.Equal(TaskType.Coins, Slot(1).taskType);
            Assert.Equal("X" + data.dataTask.GetTaskDiamondCount(1), Slot(1).diamondText.text);
            Assert.Equal("X" + data.dataTask.GetTaskExperenceCount(1), Slot(1).exprenceText.text);
        }
        Click("UIIconTask");
        EarnGoldShowsTheRewardItPays();
        Host.Execute("PanelGoal.ButtonExit");
        // Reloading the Farm scene builds the panel again, so the reward texts are checked again
        // on the new one.
        ManagerScene.Instance.LoadScene(SceneName.Farm);
        Engine.Run(3);
        Click("UIIconTask");
        Click("StartGoals");
        EarnGoldShowsTheRewardItPays();

        data.dataTask.AddTasksLength(5);
        // Skipping goal 1 gives a FindBox goal in Wait and pays nothing: diamonds and completed
        // goals stay at 0.
        Press(Slot(1).UpdateGoalBtn.gameObject);
        Assert.Equal(TaskType.FindBox, Slot(1).taskType);
        Assert.Equal(TaskState.Wait, data.dataTask.GetTaskState(1));
        Assert.Equal(0, data.dataDiamond.GetDiamondCount());
        Assert.Equal(0, data.dataTask.GetGoalCompleted());
        // Boxes gained while the goal waits do not count.
        data.dataGoods.ChangeFreeBoxCount(2);
        Assert.Equal("0", data.dataTask.GetTaskCount(1));

        NextHours(12);
        // After the 12-hour wait, two boxes are enough to complete it.
        data.dataGoods.ChangeFreeBoxCount(2);
        Assert.Equal(TaskState.Collected, data.dataTask.GetTaskState(1));
        // Three completed goals are set, so that collecting this one leaves the rainbow ready to
        // collect.
        data.dataTask.SetGoalCompleted(3);
        Press(Slot(1).Buttons[0]);
        Assert.Equal(TaskType.Sunny, Slot(1).taskType);
        Assert.Equal(TaskState.Collected, data.dataTask.GetRainbowState());

        // The rainbow raises profits to 3 and hides itself; 12 hours later they are back to 1 and
        // the rainbow is DonotCollect again.
        Press(solt.RainBow[0]);
        Assert.Equal(3f, data.dataCrop.GetAllProfitsByDiamond());
        Assert.False(solt.RainBow[0].activeSelf);
        NextHours(12);
        Assert.Equal(TaskState.DonotCollect, data.dataTask.GetRainbowState());
        Assert.Equal(1f, data.dataCrop.GetAllProfitsByDiamond());

        data.dataTask.AddTasksLength(7);
        for (int i = 0; i < 5; i++) UnlockField(i);
        // With five fields already unlocked, the Field goal that follows the collected goal 0 asks
        // for "9", and the Field goal from skipping goal 2 asks for "5".
        Press(Slot(0).Buttons[0]);
        Assert.Equal(TaskType.Field, Slot(0).taskType);
        Assert.Equal("9", data.dataTask.GetTaskValue(0));
        Press(Slot(2).UpdateGoalBtn.gameObject);
        Assert.Equal(TaskType.Field, Slot(2).taskType);
        Assert.Equal("5", data.dataTask.GetTaskValue(2));
        Assert.Equal(TaskState.DonotCollect, data.dataTask.GetRainbowState());
        Assert.Empty(Engine.Errors);
    }
}
