/*
 * Shows the reward screen after a seed harvest. On entry it writes the total seed power, adds one
 * to the stored harvest count and shows the new count in the current language. It then plays three
 * pooled firework bursts, and a delayed exit closes the panel after they finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelHarvestSeed : PanelBase
{
    public Text harvestCount;
    public Text seedPowerText;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelHarvestSeed;
    }

    /// <summary>
    /// The order matters: ShowHarvestCount adds to the stored count, so each entry into this panel
    /// records one harvest. Fireworks runs three rounds of 1.3 s + 0.5 s = 5.4 s, so the exit
    /// scheduled at 5.5 s fires just after the last burst is recycled.
    /// </summary>
    internal override void OnEnter()
    {
        base.OnEnter();
        ShowSeedPower();
        ShowHarvestCount();
        StartCoroutine(Fireworks());
        // Invoke finds the method by its string name, so renaming ButtonExit would silently stop
        // the panel from closing.
        Invoke("ButtonExit", 5.5f);
    }

    /// <summary>
    /// The localized text on the Language component is used as a format string, and the count fills
    /// its placeholder.
    /// </summary>
    void ShowHarvestCount()
    {
        ManagerBase<ManagerData>.Instance.dataSeed.ChangeHarvestCount(1);
        int index = ManagerBase<ManagerData>.Instance.dataLanguage.GetLanguageIndex();
        // The format entry is chosen by the same language index that PanelLanguage uses to pick
        // the active language.
        harvestCount.text = string.Format(harvestCount.GetComponent<Language>().languageText[index], ManagerBase<ManagerData>.Instance.dataSeed.GetHarvestCount());
    }

    void ShowSeedPower()
    {
        // Seed power is a percentage per seed; e.g. 200 seeds at power 5 give 200*5 = 1000,
        // shown as "1000%".
        GoldNum seedPower = ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() * ManagerBase<ManagerData>.Instance.dataSeed.GetSeedPower();
        seedPowerText.text = seedPower.GoldIntCountText + "%";
    }

    /// <summary>
    /// Each round plays a star at a random x between -400 and 400 on the panel's baseline. After
    /// 1.3 s the star goes back to the pool, and a light and a firework play 200 units above that
    /// same x. Both go back to the pool 0.5 s later.
    /// </summary>
    public IEnumerator Fireworks()
    {
        for (int i = 0; i < 3; i++)
        {
            Vector3 pos = new Vector3(Random.Range(-400f, 400f), 0, 0);

            GameObject star = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.HarvestSeedStar);
            star.transform.SetParent(transform);
            star.transform.localPosition = pos;
            star.transform.localScale = Vector3.one;
            // The -90° x rotation turns the particle systems to face the UI camera. The same
            // rotation is used for all three effects.
            star.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            star.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(1.3f);

            GameObject light = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.HarvestSeedLight);
            light.transform.SetParent(transform);
            light.transform.localPosition = pos + Vector3.up * 200;
            light.transform.localScale = Vector3.one;
            light.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));

            GameObject firework = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.HarvestSeedFirework);
            firework.transform.SetParent(transform);
            firework.transform.localPosition = pos + Vector3.up * 200;
            firework.transform.localScale = Vector3.one;
            firework.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));

            ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.HarvestSeedStar, star);
            light.GetComponent<ParticleSystem>().Play();
            firework.GetComponent<ParticleSystem>().Play();

            yield return new WaitForSeconds(0.5f);
            ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.HarvestSeedLight, light);
            ManagerBase<ManagerPool>.Instance.effects.RecycleObject(EffectType.HarvestSeedFirework, firework);
        }
    }
}
