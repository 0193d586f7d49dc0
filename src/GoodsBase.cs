/*
 * Base for shop items: Init stores crop, price and value, then calls ShowPrice and then ShowText,
 * which subclasses override along with ButtonBuy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsBase : MonoBehaviour
{
    /// <summary>
    /// Meaning depends on the subclass: an amount, a multiplier or a count.
    /// </summary>
    internal float value;
    internal GoldNum price;
    internal CropType cropType;


    public Text priceText;
    public Image buttonImage;
    public Sprite[] buttonSprite;
    public Text[] goodsText;

    public virtual void Init(CropType cropType, GoldNum price, float value)
    {
        this.value = value;
        this.price = price;
        this.cropType = cropType;
        // The fields are set first because both overrides read them.
        ShowPrice();
        ShowText();
    }

    public virtual void ShowPrice()
    {
    }
    public virtual void ShowText()
    {
    }
    public virtual void ButtonBuy()
    {
    }
}
