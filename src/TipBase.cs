/*
 * Base for pop-up tips: Init stores the crop type and value string, then calls ShowTip, which
 * subclasses override to draw.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class TipBase : MonoBehaviour {

    internal string value;
    internal CropType cropType;
    public Text[] tipText;

    public virtual void Init(CropType cropType,string value) {
        this.value = value;
        this.cropType = cropType;
        ShowTip();
    }

    public virtual void ShowTip() {
    }
}
