/*
 * Keeps the open UI panels as a stack, where only the top panel is active and the ones below are
 * paused. Each panel type is fetched from the pool and initialised once per scene, then reused.
 * When a scene finishes loading, every loaded panel goes back to the pool and both collections are
 * cleared. In the farm scene, gold collection is off while any panel is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ManagerPanel : ManagerBase<ManagerPanel>
{
    private Canvas canvas;
    internal Stack<PanelBase> openedPanelList;
    private Dictionary<PanelType, GameObject> loadedPanelList;

    protected override void OnInitialized()
    {
        // Subscribes to scene loads once, at creation, so OnLoadScene runs on every later scene
        // change.
        ManagerScene.Instance.OnLoadSceneEnd += OnLoadScene;
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        openedPanelList = new Stack<PanelBase>();
        loadedPanelList = new Dictionary<PanelType, GameObject>();

    }

    internal void EnterPanel(PanelType panelType)
    {
        ManagerAudio.Instance.PlaySound(SoundName.PanelEnter);
        if (canvas.worldCamera == null)
        {
            canvas.worldCamera = Camera.main;
        }
        // Only the first entry of a type in this scene takes a pool object and calls Init. Later
        // entries reuse that object.
        if (!loadedPanelList.ContainsKey(panelType))
        {
            GameObject tempObj = ManagerPool.Instance.panel.GetObject(panelType);
            tempObj.transform.SetParent(transform);
            tempObj.transform.localScale = Vector3.one;
            tempObj.GetComponent<PanelBase>().Init();
            loadedPanelList.Add(panelType, tempObj);
        }
        if (openedPanelList.Count > 0)
        {
            // The covered panel is told which type is covering it.
            openedPanelList.Peek().OnPause(panelType);
        }
        PanelBase tempPanel = loadedPanelList[panelType].GetComponent<PanelBase>();
        tempPanel.OnEnter();
        openedPanelList.Push(tempPanel);
        if (ManagerScene.Instance.sceneName == SceneName.Farm)
        {
            FarmController.Instance.canCollectGold = false;
        }
    }

    /// <summary>
    /// Closes the top panel and resumes the one under it, if any. With an empty stack, only the
    /// sound plays.
    /// </summary>
    internal void ExitPanel()
    {
        ManagerAudio.Instance.PlaySound(SoundName.PanelExit);
        if (openedPanelList.Count > 0)
        {
            openedPanelList.Pop().OnClose();
            if (openedPanelList.Count > 0)
            {
                openedPanelList.Peek().OnResume();
            }
            // Gold collection comes back only after the last panel closes.
            if (openedPanelList.Count == 0 && ManagerScene.Instance.sceneName == SceneName.Farm)
            {
                FarmController.Instance.canCollectGold = true;
            }
        }
    }

    private void OnLoadScene()
    {
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        // Panels are handed back to the pool before the new scene activates.
        foreach (KeyValuePair<PanelType, GameObject> item in loadedPanelList)
        {
            ManagerPool.Instance.panel.RecycleObject(item.Key, item.Value);
        }
        loadedPanelList.Clear();
        openedPanelList.Clear();
    }
}
