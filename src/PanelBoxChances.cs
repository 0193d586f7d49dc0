/*
 * Panel whose only behaviour is registering its PanelBoxChances type on Init.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelBoxChances : PanelBase 
{

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelBoxChances;
    }
}
