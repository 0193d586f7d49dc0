/*
 * Loads task templates and reward tables from the Data/FixedData XML and keeps per-slot task data
 * in PlayerPrefs under keys that end with the slot index. Task text and type come from each Task
 * element under TaskData, while TaskDiamond and TaskExperence are comma-separated integer lists. A
 * slot stores its type, value, count, diamond and experience rewards, state, and a countdown
 * deadline. A separate rainbow state and timer use the same keys-and-deadline pattern without an
 * index. Four delegates are cleared after every scene load.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Xml;

public class DataTask
{
    /// <summary>
    /// Filled in XML order, so index i of tasksValueList and index i of tasksTypeList describe the
    /// same Task element.
    /// </summary>
    public List<string> tasksValueList = new List<string>();
    public List<string> tasksTypeList = new List<string>();
    public List<int> tasksDiamondCount = new List<int>();
    public List<int> tasksExperenceCount = new List<int>();
    internal Action OnChangeTask;
    internal Action OnChangeTaskState;
    public Action<int> OnClearTask;
    internal Action OnChangeRainbowState;
    public DataTask()
    {
        #region 读取任务Xml void Default()
        // 读取任务Xml
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Data/FixedData");
        xmlDoc.LoadXml(xmlTextAsset.text);
        XmlNode rotNode = xmlDoc.SelectSingleNode("FixedData").SelectSingleNode("TaskData");
        XmlNodeList assetNodeLiat = rotNode.SelectNodes("Task");
        for (int i = 0; i < assetNodeLiat.Count; i++)
        {
            tasksValueList.Add(assetNodeLiat[i].SelectSingleNode("TaskValue").InnerText);
            tasksTypeList.Add(assetNodeLiat[i].SelectSingleNode("TaskType").InnerText);
        }

        XmlNode taskDiamondNode = xmlDoc.SelectSingleNode("FixedData").SelectSingleNode("TaskDiamond");
        // The text is split again on each pass. Every part must parse as an int or int.Parse
        // throws FormatException; an empty element gives one empty part, which fails the same way.
        int taskDiamondLength = taskDiamondNode.InnerText.Split(new char[] { ',' }).Length;
        for (int i = 0; i < taskDiamondLength; i++)
        {
            tasksDiamondCount.Add(int.Parse(taskDiamondNode.InnerText.Split(new char[] { ',' })[i]));
        }

        XmlNode taskExperenceNode = xmlDoc.SelectSingleNode("FixedData").SelectSingleNode("TaskExperence");
        int taskExperenceLength = taskExperenceNode.InnerText.Split(new char[] { ',' }).Length;
        for (int i = 0; i < taskExperenceLength; i++)
        {
            tasksExperenceCount.Add(int.Parse(taskExperenceNode.InnerText.Split(new char[] { ',' })[i]));
        }
        #endregion

        #region 场景加载完成时 清理监听 void Default()
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeTask = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeTaskState = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnChangeRainbowState = null;
        };
        ManagerBase<ManagerScene>.Instance.OnLoadSceneEnd += () =>
        {
            OnClearTask = null;
        };
        #endregion
    }
    /// <summary>
    /// Example: if DaysTo yields 0, a deadline saved at 10:00:00 and read at 15:00:00 gives
    /// (10-15)*3600 + 0 + 43200 - 0 = 25200 seconds.
    /// </summary>
    internal int GetTaskCountdown(int index)
    {
        // Returns the seconds left until the stored deadline. Differences are taken per field; the
        // day counts from its saved year, so a deadline set before New Year still counts right.
        int second = ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("TaskCountdownYear" + index, ManagerBase<ManagerTime>.Instance.dateTime.Year), PlayerPrefs.GetInt("TaskCountdownDay" + index)) * 24 * 3600
                    + (PlayerPrefs.GetInt("TaskCountdownHour" + index) - ManagerBase<ManagerTime>.Instance.dateTime.Hour) * 3600
                    + (PlayerPrefs.GetInt("TaskCountdownMinute" + index) - ManagerBase<ManagerTime>.Instance.dateTime.Minute) * 60
                    + PlayerPrefs.GetInt("TaskCountdownSecond" + index) - ManagerBase<ManagerTime>.Instance.dateTime.Second;
        return second;
    }
    internal void SetTaskCountdown(int index)
    {
        // Saves the current time field by field under the slot's keys; the year is kept so that
        // GetTaskCountdown can hand it to DaysTo together with the saved day of year.
        PlayerPrefs.SetInt("TaskCountdownYear" + index, ManagerBase<ManagerTime>.Instance.dateTime.Year);
        PlayerPrefs.SetInt("TaskCountdownDay" + index, ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
        PlayerPrefs.SetInt("TaskCountdownHour" + index, ManagerBase<ManagerTime>.Instance.dateTime.Hour);
        PlayerPrefs.SetInt("TaskCountdownMinute" + index, ManagerBase<ManagerTime>.Instance.dateTime.Minute);
        // The 43200-second offset is added only to the seconds field, so the stored second can be
        // far above 59. GetTaskCountdown adds it back as it is, which puts the deadline 12 hours
        // after this call.
        PlayerPrefs.SetInt("TaskCountdownSecond" + index, ManagerBase<ManagerTime>.Instance.dateTime.Second + 43200);
    }

    internal void ChangeTaskState(int index, TaskState task)
    {
        PlayerPrefs.SetInt("TaskState" + index, (int)task);
        if (OnChangeTaskState != null)
        {
            OnChangeTaskState();
        }
    }

    internal TaskState GetTaskState(int index)
    {
        // A slot that was never set reads as DonotCollect.
        return (TaskState)PlayerPrefs.GetInt("TaskState" + index, (int)TaskState.DonotCollect);
    }

    internal void ChangeTaskType(int index, TaskType task)
    {
        PlayerPrefs.SetInt("TaskType" + index, (int)task);
    }
    internal TaskType GetTaskType(int index)
    {
        // A slot that was never set reads as TaskType.Null.
        return (TaskType)PlayerPrefs.GetInt("TaskType" + index, (int)TaskType.Null);
    }

    internal void ChangeTaskValue(int index, string task)
    {
        PlayerPrefs.SetString("TaskValue" + index, task);
    }
    internal string GetTaskValue(int index)
    {
        // An unset value reads as the string "0", and so does an unset count below.
        return PlayerPrefs.GetString("TaskValue" + index, "0");
    }
    internal void ChangeTaskCount(int index, string task)
    {
        PlayerPrefs.SetString("TaskCount" + index, task);
    }
    internal string GetTaskCount(int index)
    {
        return PlayerPrefs.GetString("TaskCount" + index, "0");
    }
    internal int GetTaskDiamondCount(int index)
    {
        // An unset diamond reward reads 0, while an unset experience reward reads -1, so an
        // unassigned experience reward is distinct from a stored 0.
        return PlayerPrefs.GetInt("TaskDiamondCount" + index);
    }
    internal void ChangeTaskDiamondCount(int index, int value)
    {
        PlayerPrefs.SetInt("TaskDiamondCount" + index, value);
    }
    internal int GetTaskExperenceCount(int index)
    {
        return PlayerPrefs.GetInt("ExperenceCount" + index, -1);
    }
    internal void ChangeTaskExperenceCount(int index, int value)
    {
        PlayerPrefs.SetInt("ExperenceCount" + index, value);
    }

    internal int GetGoalCompleted()
    {
        int goalCompleted = PlayerPrefs.GetInt("GoalCompletedCount", 0);
        return goalCompleted;
    }
    internal void AddGoalCompleted(int value)
    {
        // GetInt without a default returns 0 for a missing key; the sum is saved and OnChangeTask
        // fires, whereas SetGoalCompleted writes without notifying.
        int goalCompleted = PlayerPrefs.GetInt("GoalCompletedCount") + value;
        PlayerPrefs.SetInt("GoalCompletedCount", goalCompleted);
        if (OnChangeTask != null)
        {
            OnChangeTask();
        }
    }
    internal void SetGoalCompleted(int value)
    {
        PlayerPrefs.SetInt("GoalCompletedCount", value);
    }

    internal int GetTasksLength()
    {
        int taskLenght = PlayerPrefs.GetInt("TasksLength", 0);
        return taskLenght;
    }
    internal void AddTasksLength(int value = 1)
    {
        // Grows the counter by value (1 by default) and then fires OnChangeTask.
        int taskLenght = PlayerPrefs.GetInt("TasksLength") + value;
        PlayerPrefs.SetInt("TasksLength", taskLenght);
        if (OnChangeTask != null)
            OnChangeTask();
    }

    internal void ClearTask(int index)
    {
        // Deletes the slot's reward, count, value and type keys, so their getters fall back to
        // defaults such as type Null and experience -1. TaskState and the countdown keys are left
        // in place.
        PlayerPrefs.DeleteKey("TaskDiamondCount" + index);
        PlayerPrefs.DeleteKey("ExperenceCount" + index);
        PlayerPrefs.DeleteKey("TaskCount" + index);
        PlayerPrefs.DeleteKey("TaskValue" + index);
        PlayerPrefs.DeleteKey("TaskType" + index);
        if (OnClearTask != null)
            OnClearTask(index);
    }

    //----------------------------------------------------
    public bool GetFirstOpenPanelTask()
    {
        // True while the flag is unset or 0, that is, until ChangeOpenPanelTask(false) stores 1.
        return PlayerPrefs.GetInt("FirstOpenPanelTask", 0) == 0 ? true : false;
    }
    public void ChangeOpenPanelTask(bool isFirst)
    {
        PlayerPrefs.SetInt("FirstOpenPanelTask", isFirst ? 0 : 1);
    }

    internal void ChangeRainbowState(TaskState task)
    {
        // The state is stored shifted up by one. Example: enum value 0 is saved as 1 and read back
        // as 0, while an unset key (0) reads back as (TaskState)(-1) and not as the member with
        // value 0.
        PlayerPrefs.SetInt("RainbowState", (int)task + 1);
        if (OnChangeRainbowState != null)
        {
            OnChangeRainbowState();
        }
    }

    internal TaskState GetRainbowState()
    {
        // The cast binds before the subtraction, and an enum minus an int stays a TaskState, so
        // the result is the stored value less one.
        return (TaskState)PlayerPrefs.GetInt("RainbowState") - 1;
    }
    internal int GetRainbowCount()
    {
        return PlayerPrefs.GetInt("RainbowCount", 0);
    }
    internal void SetRainbowCount(int value)
    {
        PlayerPrefs.SetInt("RainbowCount", value);
    }
    internal int GetRainbow()
    {
        // Uses the same field-by-field countdown as GetTaskCountdown, with the RainBow keys
        // written by SetRainbow.
        int second = ManagerBase<ManagerTime>.Instance.DaysTo(PlayerPrefs.GetInt("RainBowYear", ManagerBase<ManagerTime>.Instance.dateTime.Year), PlayerPrefs.GetInt("RainBowDay")) * 24 * 3600
                    + (PlayerPrefs.GetInt("RainBowHour") - ManagerBase<ManagerTime>.Instance.dateTime.Hour) * 3600
                    + (PlayerPrefs.GetInt("RainBowMinute") - ManagerBase<ManagerTime>.Instance.dateTime.Minute) * 60
                    + PlayerPrefs.GetInt("RainBowSecond") - ManagerBase<ManagerTime>.Instance.dateTime.Second;
        return second;
    }
    internal void SetRainbow()
    {
        PlayerPrefs.SetInt("RainBowYear", ManagerBase<ManagerTime>.Instance.dateTime.Year);
        PlayerPrefs.SetInt("RainBowDay", ManagerBase<ManagerTime>.Instance.dateTime.DayOfYear);
        PlayerPrefs.SetInt("RainBowHour", ManagerBase<ManagerTime>.Instance.dateTime.Hour);
        PlayerPrefs.SetInt("RainBowMinute", ManagerBase<ManagerTime>.Instance.dateTime.Minute);
        // Uses the same 12-hour deadline scheme as SetTaskCountdown.
        PlayerPrefs.SetInt("RainBowSecond", ManagerBase<ManagerTime>.Instance.dateTime.Second + 43200);
    }
}
