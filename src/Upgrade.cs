/*
 * Plays the upgrade sound and shows the current level. After a two-second delay it moves the
 * object up to local y 400 over half a second, then returns it to the prefab pool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    public Text levelName;
    Animator animator;
    public void Init()
    {
        ManagerAudio.Instance.PlaySound(SoundName.Upgrade);
        levelName.text = "level: " + ManagerData.Instance.dataLevel.GetLevel();
        animator = GetComponent<Animator>();
        transform.DOLocalMoveY(400, 0.5f).SetDelay(2).Play().OnComplete(() => 
        {
            ManagerPool.Instance.prefab.RecycleObject(PrefabType.Upgrade, gameObject);
        });
    }
}
