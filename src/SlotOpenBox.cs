/*
 * Chooses which box panel the shop shows: with at least 9 unlocked crops the first slot and the
 * reward-chance button appear, otherwise the second slot does.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlotOpenBox : SlotBase
{
	public GameObject[] slot;

    public GameObject RewardChance;

    public override void Init()
	{
        base.Init();

        // The first slot is initialised even when it then stays hidden.
        slot[0].GetComponent<SlotBase>().Init();

        bool show = IsOpenBox();
        slot[0].SetActive(show);
        slot[1].SetActive(!show);
        RewardChance.SetActive(show);
    }

	bool IsOpenBox()
	{
		if (ManagerData.Instance.dataCrop.GetUnlockCropCount() >= 9)
		{
			return true;
		}
		return false;
	}

    public void ButtonBoxChances()
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        ManagerPanel.Instance.EnterPanel(PanelType.PanelBoxChances);
    }
}
