/*
 * Shows seed power per seed and in total, with a seed icon that moves back and forth without end.
 * The tween is created once and then kept running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSeedPower : PanelBase
{
    public Text perText;
    public Text totalText;
    Tweener seedTweener;
    public Transform seed;
    public Transform LastSeedPos;

    internal override void Init()
    {
        base.Init();
        panelType = PanelType.PanelSeedPower;
        SeedMove();
    }

    internal override void OnEnter()
    {
        base.OnEnter();
        perText.text = ManagerBase<ManagerData>.Instance.dataSeed.GetSeedPower() + "%";
        // The total is seed count times power per seed, the same product the harvest reward panel
        // shows.
        totalText.text = (ManagerBase<ManagerData>.Instance.dataSeed.GetSeedCount() * ManagerBase<ManagerData>.Instance.dataSeed.GetSeedPower()).GoldIntCountText + "%";
        SeedMove();
    }

    public void SeedMove() {
        // Init and OnEnter both call this. The null check makes sure only one looping tween is
        // made, so re-entering the panel does not stack tweens.
        if (seedTweener == null) {
            print(seed.position + "," + LastSeedPos.position);
            // A loop count of -1 repeats forever. With Yoyo, the seed goes to the target in 0.5 s
            // and back again.
            seedTweener = seed.DOMove(LastSeedPos.position, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            seedTweener.Play();
            seedTweener.PlayForward();
            print(seed.position);
        }
    }
}
