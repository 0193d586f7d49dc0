/*
 * Previews and sells extra count for one crop type on the current farm, then applies milestone
 * bonuses. Init stores the crop and field, sets the sprite and calls ShowAddCount(1). ShowAddCount
 * works out how many steps the current gold can buy, up to the requested amount, and stores the
 * step count, total price and any milestone reached. AddCropCount later spends exactly those
 * stored values, so ShowAddCount must run before it. The mouse handlers call AddCropCount on a
 * click, on entering with the left button held, and repeatedly while the button is held over the
 * object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CropAddCount : MonoBehaviour
{
    /// <summary>
    /// Set by ShowAddCount to the milestone count reached in the preview, or 0 when none is
    /// reached. AddCropCount switches on it to pick a bonus.
    /// </summary>
    private int cropcountValue;//需要特殊表现的作物数量
    private int fieldIndex;
    private CropType cropType;

    public Text priceText;
    public Text levelText;
    public Image levelSlider;
    public GameObject maskObject;
    public Image cropImage;
    public Sprite[] cropSprites;

    /// <summary>
    /// Number of steps the last preview found affordable. AddCropCount does nothing while it is 0.
    /// </summary>
    private int countValue;
    /// <summary>
    /// Sum of the previewed step prices. AddCropCount deducts it from gold in a single call.
    /// </summary>
    private GoldNum addCountPrice;

    private bool isAddCount;
    private float time;

    /// <summary>
    /// Set by OnMouseEnter after it has bought. The next OnMouseUpAsButton then skips its own
    /// purchase once and clears the flag.
    /// </summary>
    private bool isadd;

    /// <summary>
    /// Seconds the button has been held since the last repeat purchase in OnMouseOver.
    /// </summary>
    private float addCountTime;//单个增加时间

    public void Init(int index, CropType type)
    {
        cropType = type;
        fieldIndex = index;
        ShowCrop();
        ShowAddCount(1);
    }

    private void ShowCrop()
    {
        cropImage.sprite = cropSprites[(int)cropType];
        cropImage.SetNativeSize();
        cropImage.transform.localScale = Vector3.one * 0.8f;
    }

    public void ShowAddCount(int index)
    {
        levelText.text = ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType).ToString();
        // Shows progress within the current block of 100, e.g. a count of 237 gives 37 / 100 =
        // 0.37.
        levelSlider.fillAmount = (ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) % 100) / 100.0f;
        cropcountValue = 0;
        countValue = 0;
        addCountPrice = new GoldNum("0");
        int tempCropCount = ManagerData.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType);
        GoldNum tempGold = ManagerData.Instance.dataGold.GetGoldCount();
        // Price of the next single step. The field index is wrapped to the length of the fields
        // array.
        GoldNum tempAddCountprice = ManagerData.Instance.dataCrop.GetAddCountPrice(cropType, fieldIndex % FarmController.Instance.fields.Length, tempCropCount);
        // At the maximum the price reads Full and the mask covers the control. The stored values
        // stay zero, so AddCropCount does nothing.
        if (tempCropCount == ManagerData.Instance.dataCrop.maxCropCount)
        {
            priceText.text = "Full";
            maskObject.SetActive(true);
            return;
        }
        // Buys on copies of gold and count. It stops after index steps, at the maximum, or once
        // gold no longer strictly exceeds the step price.
        while (countValue < index && tempCropCount < ManagerData.Instance.dataCrop.maxCropCount)
        {
            if (tempGold > tempAddCountprice)
            {
                tempGold -= tempAddCountprice;
                addCountPrice += tempAddCountprice;
                countValue++;
                tempCropCount++;
                if (tempCropCount == 25 || tempCropCount == 50 || tempCropCount == 100 || tempCropCount == 200 || tempCropCount == 300 || tempCropCount == 400 || tempCropCount == 500 || tempCropCount == 600 || tempCropCount == 700 || tempCropCount == 800 || tempCropCount == 900 || tempCropCount == 1000 || tempCropCount == 1100 || tempCropCount == 1200 || tempCropCount == 1300 || tempCropCount == 1400)
                {
                    cropcountValue = tempCropCount;
                    // For any index other than 10, the preview stops at the first milestone so its
                    // bonus comes with that purchase. With 10 it continues and keeps the last
                    // milestone crossed, e.g. count 23 with enough gold ends at 33 with
                    // cropcountValue 25.
                    if(index != 10)
                        break; 
                }
            }
            else
            {
                break;
            }
            // Each step costs 1.1 + 0.1 × (crop type index mod field count) times the previous
            // one, e.g. with 5 fields and crop type 6 the factor is 1.2, so 100 becomes 120.
            tempAddCountprice *= (1.1f + ((int)cropType % FarmController.Instance.fields.Length) * 0.1f);
        }

        // When nothing is affordable, the text shows the next step's price instead of 0.
        priceText.text = countValue == 0 ? ManagerData.Instance.dataCrop.GetAddCountPrice(cropType, fieldIndex % FarmController.Instance.fields.Length, tempCropCount).GoldCountText3 : addCountPrice.GoldCountText3;

        // The mask also shows when the remaining previewed gold is zero or below.
        maskObject.SetActive(countValue ==0 || tempGold <= new GoldNum("0"));
    }

    /// <summary>
    /// Commits the last preview: plays the effect, deducts addCountPrice, adds countValue to the
    /// stored count, then applies the bonus for cropcountValue.
    /// </summary>
    public void AddCropCount()
    {
        if (countValue > 0)
        {
            AddCropCountAni();
            ManagerBase<ManagerData>.Instance.dataGold.ReduceGoldCount(addCountPrice);
            ManagerBase<ManagerData>.Instance.dataCrop.ChangeCount(FarmController.farmIndex, cropType, countValue);

            // Counts 25 to 200 reduce the time interval by 50, counts 300 to 800 add profit 3, 900
            // adds 5, and 1000 to 1400 add 2. Each of these also queues a tip; any other value,
            // including 0, gives nothing.
            switch (cropcountValue)
            {
                case 25:
                case 50:
                case 100:
                case 200:
                    ManagerBase<ManagerData>.Instance.dataCrop.ChangeTimeIntervalReduce(cropType, 50);
                    FarmController.Instance.uITip.AddTip(TipType.CutTime, cropType, "50");
                    break;
                case 300:
                case 400:
                case 500:
                case 600:
                case 700:
                case 800:
                    ManagerBase<ManagerData>.Instance.dataCrop.ChangeProfits(cropType, 3);
                    FarmController.Instance.uITip.AddTip(TipType.CropProfits, cropType, "3");
                    break;
                case 900:
                    ManagerBase<ManagerData>.Instance.dataCrop.ChangeProfits(cropType, 5);
                    FarmController.Instance.uITip.AddTip(TipType.CropProfits, cropType, "5");
                    break;
                case 1000:
                case 1100:
                case 1200:
                case 1300:
                case 1400:
                    ManagerBase<ManagerData>.Instance.dataCrop.ChangeProfits(cropType, 2);
                    FarmController.Instance.uITip.AddTip(TipType.CropProfits, cropType, "2");
                    break;
                default:
                    break;
            }
            FarmController.Instance.uICropAddCount.ShowCropAddCount();
        }
    }

    public void OnMouseUpAsButton()
    {
        addCountTime = 0;
        if (!isadd)
        {
            AddCropCount();
        }
        else
        {
            isadd = false;
        }
        isAddCount = false;
        time = 0;
        addCountTime = 0;
    }

    public void OnMouseDown()
    {
        isAddCount = true;
    }
    public void OnMouseEnter()
    {
        // Entering with the left button already held buys at once and marks isadd.
        if (Input.GetMouseButton(0))
        {
            isadd = true;
            AddCropCount();
            isAddCount = true;
        }
    }

    public void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
        {
            time += Time.deltaTime;
            addCountTime += Time.deltaTime;
            // Holding repeats a purchase each time more than 0.15 s has accumulated, roughly every
            // tenth frame at 60 fps.
            if (addCountTime > 0.15f)
            {
                AddCropCount();
                addCountTime = 0;
            }
        }
        else
        {
            isAddCount = false;
            time = 0;
            addCountTime = 0;
        }
    }

    public void OnMouseExit()
    {
        isAddCount = false;
        time = 0;
        addCountTime = 0;
    }

    /// <summary>
    /// Plays a sound and a 0.08 s pulse to 1.1 scale and back. It also spawns a pooled CropJump at
    /// a random local spot under the parent; the CropJump returns itself to the pool.
    /// </summary>
    public void AddCropCountAni()
    {
        ManagerAudio.Instance.PlaySound(SoundName.AddCropCount);
        transform.localScale = Vector3.one;
        transform.DOScale(1.1f, 0.08f).SetLoops(2, LoopType.Yoyo).Play();

        transform.localScale = Vector3.one;

        GameObject cropJump = ManagerPool.Instance.prefab.GetObject(PrefabType.CropJump);
        cropJump.transform.SetParent(transform.parent);
        cropJump.transform.localPosition = new Vector3(UnityEngine.Random.Range(-70f, 35f), UnityEngine.Random.Range(0f, 100f));
        cropJump.transform.localScale = Vector3.one;
        cropJump.GetComponent<CropJump>().Init(cropType);
    }
}
