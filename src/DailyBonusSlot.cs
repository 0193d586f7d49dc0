/*
 * One daily-bonus cell in a panel: Init fills it with a reward type and a value string, ShowCliam
 * and ShowSelected drive its claimed badge, frame sprite and pulse, and GetBonus pays the reward
 * into the ManagerData stores. A click goes up through ButtonSelect to the parent PanelDaily,
 * which receives only the slot index. The value stays a string because Box, Diamond and Time parse
 * it as an int, while Gold and Seed build a GoldNum from it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusSlot : MonoBehaviour
{
	public int index;

	public Image bonusIconImage;

	public Sprite[] bonusIconSprite;

	public Text countText;

	public GameObject claimGo;

	private DailyBonusType bonusType;

	internal string bonusValue;

	internal bool isClaim;

	internal bool isSelected;

	public Image slotImage;

	public Sprite[] slotSprite;

	public GameObject particleDaily;

	public DailyBonusSlot()
	{
	}

	public void Init(DailyBonusType bonusType, int index, string bonusValue)
	{
		this.bonusType = bonusType;
		this.index = index;
		this.bonusValue = bonusValue;
		// bonusIconSprite must be ordered like DailyBonusType, since the enum value indexes it
		// directly.
		bonusIconImage.sprite = this.bonusIconSprite[(int)bonusType];
		bonusIconImage.SetNativeSize();
		countText.text = bonusValue;
		// Both flags start false, so a reused slot drops any earlier claim and pulse; ShowSelected
		// also plays the click sound here.
		ShowCliam(false);
		ShowSelected(false);
	}

	public void ShowCliam(bool isClaim)
	{
		this.isClaim = isClaim;
		claimGo.SetActive(isClaim);
	}

	public void ShowSelected(bool isSelected)
	{
		ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
		this.isSelected = isSelected;
		slotImage.sprite = slotSprite[(!isSelected) ? 0 : 1];
		// Killing running tweens and resetting the scale first keeps repeated calls from stacking
		// pulses or leaving the slot at a mid-tween size.
		transform.DOKill(false);
		transform.localScale = Vector3.one;
		if (isSelected && !isClaim)
		{
			// Pulses between scale 1 and 1.1 every half second and loops until the next DOKill;
			// claimed slots never pulse.
			transform.DOScale(Vector3.one * 1.1f, 0.5f).Play<Tweener>().SetLoops(-1, LoopType.Yoyo);
		}
	}

	public void ButtonSelect()
	{
		ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
		GetComponentInParent<PanelDaily>().ButtonSelect(index);
	}

	public void GetBonus()
	{
		// Recording the claim fires DataDailyBonus.OnDayBonusCollect before the reward is paid.
		ManagerBase<ManagerData>.Instance.dataDailyBonus.SetDayBonus(index, true);
		particleDaily.GetComponent<ParticleSystem>().Play(true);
		switch (bonusType)
		{
		case DailyBonusType.Box:
			ManagerBase<ManagerData>.Instance.dataGoods.ChangeFreeBoxCount(int.Parse(bonusValue));
			ManagerBase<ManagerData>.Instance.dataInfo.AddAllShoeBox(int.Parse(bonusValue));
			FarmController.Instance.uITip.AddTip(TipType.AddBox, CropType.Crop1, bonusValue);
			break;
		case DailyBonusType.Diamond:
			ManagerBase<ManagerData>.Instance.dataDiamond.AddDiamondCount(int.Parse(bonusValue));
			ManagerBase<ManagerData>.Instance.dataInfo.AddAllDiamondCount(int.Parse(bonusValue));
			FarmController.Instance.uITip.AddTip(TipType.AddDiamond, CropType.Crop1, bonusValue);
			break;
		case DailyBonusType.Gold:
			ManagerBase<ManagerData>.Instance.dataGold.AddGoldCount(new GoldNum(bonusValue));
			ManagerBase<ManagerData>.Instance.dataInfo.AddAllGoldCount(new GoldNum(bonusValue));
			FarmController.Instance.uITip.AddTip(TipType.AddGold, CropType.Crop1, bonusValue);
			break;
		case DailyBonusType.Seed:
			ManagerBase<ManagerData>.Instance.dataSeed.AddSeedCount(new GoldNum(bonusValue));
			ManagerBase<ManagerData>.Instance.dataInfo.AddAllSeedCount(new GoldNum(bonusValue));
			FarmController.Instance.uITip.AddTip(TipType.AddSeed, CropType.Crop1, bonusValue);
			break;
		case DailyBonusType.Time:
		{
			// Only crops with a count on the current farm are advanced; a value of "2" adds 2 * 60
			// * 60 = 7200 seconds to each one's current production time.
			for (int i = 0; i < ManagerData.cropCount; i++)
			{
				CropType cropType = (CropType)i;
				if (ManagerBase<ManagerData>.Instance.dataCrop.GetCount(FarmController.farmIndex, cropType) > 0)
				{
					float currentTime = ManagerBase<ManagerData>.Instance.dataCrop.GetCurrentTime(cropType);
					ManagerBase<ManagerData>.Instance.dataCrop.SetCurrentTime(cropType, currentTime + int.Parse(bonusValue) * 60 * 60);
				}
			}
			FarmController.Instance.uITip.AddTip(TipType.MoveColck, CropType.Crop1, bonusValue);
			break;
		}
		default:
			break;
		}
	}
}
