/*
 * Daily bonus calendar panel. Init fills a grid with one pooled slot per daily bonus entry, first
 * returning any earlier slots to the pool so repeated Init calls do not stack slots. Entering
 * shows the current month's banner and a day counter, marks earlier days claimed, highlights the
 * current day and drops the panel in with a bounce. Selecting a day switches between claimed,
 * claim-now and wait texts. The claim button is greyed out unless the selected day is today and
 * unclaimed, and claiming refreshes everything from the data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class PanelDaily : PanelBase
{
    /// <summary>
    /// Kept in bonus order, so a slot's position in this list is the day number compared against
    /// day.
    /// </summary>
    internal List<DailyBonusSlot> dailyBonusSlots;
    public Transform slot;
    public static int index;
    public GameObject[] month;
    public Text dayCount;
    /// <summary>
    /// Current bonus day, refreshed on each ShowSlotState; ButtonSelect and ButtonClaim compare
    /// against it.
    /// </summary>
    int day;
    public Text[] cliamText;
    public GameObject buttonClaim;
    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelDaily;
        if (dailyBonusSlots != null)
        {
            for (int i = 0; i < dailyBonusSlots.Count; i++)
            {
                ManagerBase<ManagerPool>.Instance.prefab.RecycleObject(PrefabType.DailySlot, dailyBonusSlots[i].gameObject);
            }
        }

        dailyBonusSlots = new List<DailyBonusSlot>();
        for (int i = 0; i < ManagerBase<ManagerData>.Instance.dataDailyBonus.bonusTypeList.Count; i++)
        {
            DailyBonusSlot dailyBonusSlot = ManagerBase<ManagerPool>.Instance.prefab.GetObject(PrefabType.DailySlot).GetComponent<DailyBonusSlot>();
            dailyBonusSlot.transform.SetParent(slot);
            // Reset after parenting, because SetParent keeps world scale by default and could
            // leave a different local scale under the grid.
            dailyBonusSlot.transform.localScale = Vector3.one;
            // Type and value are read at the same index from two lists, so bonusValueList must be
            // at least as long as bonusTypeList.
            dailyBonusSlot.Init(ManagerBase<ManagerData>.Instance.dataDailyBonus.bonusTypeList[i],
            i, ManagerBase<ManagerData>.Instance.dataDailyBonus.bonusValueList[i]);
            dailyBonusSlots.Add(dailyBonusSlot);
        }

    }
    internal override void OnEnter()
    {
        base.OnEnter();
        ShowMonth();
        ShowSlotState();
        panelSlot.anchoredPosition = new Vector2(0, 1000);
        panelSlot.DOAnchorPos(Vector2.zero, 0.25f).SetEase(Ease.OutBack).Play().OnComplete(() =>
        {
            panelSlot.DOPunchAnchorPos(new Vector2(0, 20), 0.25f, 10, 1).Play();
        });

    }
    void ShowMonth()
    {
        for (int i = 0; i < month.Length; i++)
        {
            // Month objects are ordered January first; DateTime.Month is 1-based, so month 3
            // activates element 2.
            month[i].SetActive(i == ManagerBase<ManagerTime>.Instance.dateTime.Month - 1);
        }

        // Shows the day 1-based; bonus day 2 in a seven-entry list reads "3/7".
        dayCount.text = (ManagerBase<ManagerData>.Instance.dataDailyBonus.GetBonusDay() + 1) + "/" +
        ManagerBase<ManagerData>.Instance.dataDailyBonus.bonusTypeList.Count;
    }
    void ShowSlotState()
    {
        day = ManagerBase<ManagerData>.Instance.dataDailyBonus.GetBonusDay();
        for (int i = 0; i < dailyBonusSlots.Count; i++)
        {
            if (i < day)
            {
                dailyBonusSlots[i].ShowCliam(true);
                dailyBonusSlots[i].ShowSelected(false);
            }
            else if (i == day)
            {
                // Today shows as claimed only once GetDayBonus reports it taken.
                dailyBonusSlots[i].ShowCliam(ManagerBase<ManagerData>.Instance.dataDailyBonus.GetDayBonus(i));
                dailyBonusSlots[i].ShowSelected(true);
            }
            else
            {
                dailyBonusSlots[i].ShowCliam(false);
                dailyBonusSlots[i].ShowSelected(false);
            }
        }

        ButtonSelect(day);
    }

    public void ButtonSelect(int index)
    {
        for (int i = 0; i < dailyBonusSlots.Count; i++)
        {
            dailyBonusSlots[i].ShowSelected(i == index);
        }

        // Exactly one text is on. Claimed shows for past days, or for today after claiming.
        // Claim-now shows for today before claiming, and wait shows for future days.
        cliamText[0].gameObject.SetActive(index < day || ManagerBase<ManagerData>.Instance.dataDailyBonus.GetDayBonus(index));
        cliamText[1].gameObject.SetActive(index == day && !ManagerBase<ManagerData>.Instance.dataDailyBonus.GetDayBonus(index));
        cliamText[2].gameObject.SetActive(index > day);
        if (index > day)
        {
            int languageIndex = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
            // The localized pattern receives the number of days still to wait; with day 2 and
            // index 5 it gets 3.
            cliamText[2].text = string.Format(cliamText[2].GetComponent<Language>().languageText[languageIndex], index - day);
        }
        ShowButtonState(index == day && !ManagerBase<ManagerData>.Instance.dataDailyBonus.GetDayBonus(index));
    }
    void ShowButtonState(bool canClick)
    {
        Image[] images = buttonClaim.GetComponentsInChildren<Image>();
        Text[] texts = buttonClaim.GetComponentsInChildren<Text>();
        Outline[] outlines = buttonClaim.GetComponentsInChildren<Outline>();
        Button[] buttons = buttonClaim.GetComponentsInChildren<Button>();
        for (int i = 0; i < images.Length; i++)
        {
            // The disabled state tints images and texts 70% grey at full alpha rather than hiding
            // them.
            images[i].color = canClick ? Color.white : new Color(0.7f, 0.7f, 0.7f, 1);
        }
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = canClick ? Color.white : new Color(0.7f, 0.7f, 0.7f, 1);
        }
        for (int i = 0; i < outlines.Length; i++)
        {
            outlines[i].enabled = canClick;
        }
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].enabled = canClick;
        }
    }

    public void ButtonClaim()
    {
        // Claims always go to the current day, not the selected one, and the isClaim check stops a
        // second grant for that day.
        if (!dailyBonusSlots[day].isClaim)
        {
            ManagerBase<ManagerAudio>.Instance.PlaySound(SoundName.ButtonClick);
            dailyBonusSlots[day].GetBonus();
            ShowSlotState();
        }
    }
}
