/*
 * Drives a pooled truck between scene markers found by name with DOTween, and queues matching
 * Spine animations on track 0. Init must run first: it gets the skeleton, picks the tail animator
 * from the child images and hides those images. SeedinTruck runs a seed delivery that flies seeds
 * to the seed icon and leaves after five seconds. SetHarvestAni and OutTruck handle the harvest
 * run. Both ways out return the truck to the pool when the move finishes.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

public class Truck : MonoBehaviour {

    internal SkeletonGraphic truckAni;
    internal Animator truckTailAni;
    Image[] TruckImages;

    bool isShow;

    int seedCount = 40;

    public void Init()
    {
        truckAni = gameObject.GetComponent<SkeletonGraphic>();

        AddCropAni();

        TruckImages = GetComponentsInChildren<Image>();
        for (int i = 0; i < TruckImages.Length; i++)
        {
            if (TruckImages[i].gameObject.GetComponent<Animator>() != null)
            {
                // If several child images have an Animator, the last one found wins.
                truckTailAni = TruckImages[i].gameObject.GetComponent<Animator>();
            }
            // The child images stay hidden until SetHarvestAni turns them on again.
            TruckImages[i].enabled = false;
        }
    }

    void AddCropAni()
    {
        truckAni.transform.SetParent(transform);
        truckAni.transform.SetAsFirstSibling();
        truckAni.transform.localScale = Vector3.one;
        truckAni.transform.localPosition = GameObject.Find("Truckin").transform.localPosition;

        truckAni.timeScale = 1;
    }

    internal void TruckAniInit()
    {
        gameObject.transform.localPosition = GameObject.Find("Truckin").transform.localPosition;

        truckAni.AnimationState.SetAnimation(0, "in", true);
        // AddAnimation with a 0.5 s delay queues "standy" after the looping "in" rather than
        // cutting it off.
        gameObject.transform.DOMove(GameObject.Find("TruckStandy").transform.position, 1).Play().SetEase(Ease.Linear).OnComplete(() =>{
                truckAni.AnimationState.AddAnimation(0, "standy", true, 0.5f);
        });
    }

    internal void SeedTruck()
    {
        StartCoroutine(SeedinTruck());
    }

    public IEnumerator SeedinTruck()
    {
        gameObject.transform.position = GameObject.Find("Truckin").transform.position;
        truckAni.AnimationState.AddAnimation(0, "seed_in", true, 0.8f);

        gameObject.transform.DOMove(GameObject.Find("TruckStandy").transform.position, 1.5f).Play().SetEase(Ease.Linear).OnComplete(() => {
            truckAni.AnimationState.AddAnimation(0, "seed_standy", true, 0.5f);
            StartCoroutine(ShowSeed());
        });

        // The five seconds count from the start of the drive, not from arrival. The truck arrives
        // at 1.5 s, 40 seeds at 0.05 s apart end near 3.5 s, and the last 0.5 s flight lands at
        // about 4 s, before the truck leaves.
        yield return new WaitForSeconds(5);

        SeedoutTruck();
    }

    IEnumerator ShowSeed()
    {
        for (int i = 0; i < seedCount; i++)
        {
            GameObject seed = ManagerPool.Instance.prefab.GetObject(PrefabType.Seed);
            seed.transform.SetParent(transform);
            // Offsets are local to the truck: x from -20 to 100 and y from 0 to 50.
            seed.transform.localPosition = new Vector3(Random.Range(-20f, 100f) , Random.Range(0f, 50f));
            seed.transform.localScale = Vector3.one* 1.1f;

            // Each seed waits here before it flies, so the seeds leave one by one.
            yield return new WaitForSeconds(0.05f);
            seed.transform.DOMove(GameObject.Find("SeedIcon").transform.position, 0.5f).Play().SetEase(Ease.Linear).OnComplete(()=> {
                ManagerAudio.Instance.PlaySound(SoundName.Seed);
                ManagerPool.Instance.prefab.RecycleObject(PrefabType.Seed, seed);
                // Resetting to scale 1 before each pulse stops overlapping pulses from starting at
                // a mid-tween size. The yoyo with two loops goes from 1 to 1.1 and back.
                FarmController.Instance.uISeed.seedIcon.GetComponent<Image>().transform.localScale = Vector3.one;
                FarmController.Instance.uISeed.seedIcon.GetComponent<Image>().transform.DOScale(1.1f,0.1f).Play().SetEase(Ease.Linear).SetLoops(2,LoopType.Yoyo);
            });
        }
    }

    void SeedoutTruck()
    {
        // Restores the seed icon's scale in case a pulse is still running.
        FarmController.Instance.uISeed.seedIcon.GetComponent<Image>().transform.localScale = Vector3.one;
        truckAni.AnimationState.AddAnimation(0, "seed_out", true, 0.8f);
        // InBack pulls back slightly before speeding out, and the truck goes back to the pool only
        // when the move completes.
        transform.DOMove(GameObject.Find("Truckout").transform.position, 1.5f).Play().SetEase(Ease.InBack).OnComplete(()=> {
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.Truck, gameObject);
        });

    }

    internal void SetHarvestAni()
    {
        if (!isShow)
        {
            for (int i = 0; i < TruckImages.Length; i++)
            {
                TruckImages[i].enabled = true;
            }
        }
        if (truckTailAni != null)
        {
            truckTailAni.Play("TruckHarvest");
        }

        // A pooled effect may carry an old transform, so its position, scale and rotation are all
        // set before it plays.
        GameObject claimCrop = ManagerBase<ManagerPool>.Instance.effects.GetObject(EffectType.ClaimCrop);
        claimCrop.transform.SetParent(transform);
        claimCrop.transform.localPosition = new Vector3(50, 50);
        claimCrop.transform.localScale = Vector3.one;
        claimCrop.transform.localRotation = Quaternion.Euler(Vector3.zero);
        claimCrop.GetComponent<ParticleSystem>().Play();

    }

    internal void OutTruck()
    { 
        for (int i = 0; i < TruckImages.Length; i++)
        {
            TruckImages[i].enabled = false;
        }

        // "out" is queued with a 0.8 s delay after the current entry on track 0.
        truckAni.AnimationState.AddAnimation(0, "out", true, 0.8f);
        transform.DOMove(GameObject.Find("Truckout").transform.position, 1.5f).Play().SetEase(Ease.InBack).OnComplete(() => {
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.Truck, gameObject);
        });
    }

}
