/*
 * Sets the scene background to the sprite for FarmController.farmIndex and starts with the child
 * overlay hidden; Showbg toggles that overlay, and the crop add-count mode turns it on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景背景UI
/// </summary>
public class UIBG : UIBase
{
    public Sprite[] bgSprite;
    public GameObject bg;

    internal override void Init()
    {
        base.Init();
        ShowBG();
        Showbg(false);
        FarmController.Instance.uIBG = this;
    }

    private void ShowBG()
    {
        GetComponent<Image>().sprite = bgSprite[FarmController.farmIndex];
    }

    public void Showbg(bool isShow)
    {
        bg.SetActive(isShow);
    }


}
