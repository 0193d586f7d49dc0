/*
 * Runs the shared UI Init, then records the main scene as current.
 */
using UnityEngine;

public class LauncherMain:LauncherBase
{
    protected override void OnSceneEnter()
    {
        base.OnSceneEnter();
        ManagerScene.Instance.sceneName = SceneName.Main;
    }
}
