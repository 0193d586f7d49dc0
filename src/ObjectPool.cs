/*
 * Pools GameObjects in one stack per key. A miss instantiates the prefab at the path prefix plus
 * the key's name under ManagerPool. Recycling resets and deactivates the object and pushes it
 * back. The timed GetObject also schedules its own recycling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal class ObjectPool<PoolType>
{
    private string prefabPath;
    private Dictionary<PoolType, Stack<GameObject>> objectPool = new Dictionary<PoolType, Stack<GameObject>>();

    internal ObjectPool(string path)
    {
        prefabPath = path;
    }
    internal GameObject GetObject(PoolType poolType)
    {
        if (!objectPool.ContainsKey(poolType))
        {
            objectPool.Add(poolType, new Stack<GameObject>());
        }

        // Only one new object is made, and only when the stack is empty. It is pushed, then popped
        // at once below.
        if (objectPool[poolType].Count == 0)
        {
            GameObject tempObj = GameObject.Instantiate(Resources.Load<GameObject>(prefabPath + poolType.ToString()));
            tempObj.transform.SetParent(ManagerPool.Instance.transform);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localEulerAngles = Vector3.zero;
            objectPool[poolType].Push(tempObj);
        }
        GameObject tempGame = objectPool[poolType].Pop();
        tempGame.SetActive(true);
        return tempGame;

    }

    internal GameObject GetObject(PoolType poolType, float time)
    {
        if (!objectPool.ContainsKey(poolType))
        {
            objectPool.Add(poolType, new Stack<GameObject>());
        }

        if (objectPool[poolType].Count == 0)
        {
            GameObject tempObj = GameObject.Instantiate(Resources.Load<GameObject>(prefabPath + poolType.ToString()));
            tempObj.transform.SetParent(ManagerPool.Instance.transform);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localEulerAngles = Vector3.zero;
            objectPool[poolType].Push(tempObj);
        }
        GameObject tempGame = objectPool[poolType].Pop();
        tempGame.SetActive(true);
        // The object returns to the pool after time seconds, even if the caller is still using it.
        RecycleObject(poolType, tempGame, time);
        return tempGame;

    }
    internal void RecycleObject(PoolType poolType, GameObject gameObject)
    {
        gameObject.transform.SetParent(ManagerPool.Instance.transform);
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.SetActive(false);
        // RecycleObject indexes the stack directly, so the key must have gone through GetObject
        // first, or the dictionary throws KeyNotFoundException. The Contains check stops an object
        // being pushed twice.
        if (!objectPool[poolType].Contains(gameObject))
        {
            objectPool[poolType].Push(gameObject);
        }
        else
        {
            Debug.Log(poolType.ToString() + "对象已加入对象池!");
        }
    }

    internal void RecycleObject(PoolType poolType, GameObject gameObject, float delayTime)
    {
        // This class is not a MonoBehaviour, so the delay coroutine runs on ManagerPool and stops
        // if that object is destroyed.
        ManagerPool.Instance.StartCoroutine(RecycleDelay(poolType, gameObject, delayTime));
    }

    private IEnumerator RecycleDelay(PoolType poolType, GameObject gameObject, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        RecycleObject(poolType, gameObject);
    }
}
