/*
 * Records the farm scene and adds and initialises a FarmController before the shared UI Init runs.
 */
using UnityEngine;

public class LauncherFarm:LauncherBase
{

    protected override void OnSceneEnter()
    {
        ManagerScene.Instance.sceneName = SceneName.Farm;
        gameObject.AddComponent<FarmController>().Init();
        // Called last, so the FarmController already exists when the UIBase Init calls run.
        base.OnSceneEnter();
    }
}
