/*
 * When a scene starts, calls Init on every UIBase under this object, inactive ones included,
 * through a hook that derived launchers extend.
 */
using UnityEngine;

public class LauncherBase : MonoBehaviour
{
    private void Start()
    {
        OnSceneEnter();
    }

    protected virtual void OnSceneEnter()
    {
        // Passing true includes inactive children, so hidden panels get initialised too.
        UIBase[] tempUIBase = GetComponentsInChildren<UIBase>(true);
        for (int i = 0; i < tempUIBase.Length; i++)
        {
            tempUIBase[i].Init();
        }
    }
}
