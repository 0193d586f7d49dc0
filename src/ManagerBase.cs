/*
 * Generic singleton for manager components. The first read of Instance instantiates the prefab at
 * "Prefabs/Managers/" plus the type name, runs OnInitialized, and keeps the object across scene
 * loads.
 */
using UnityEngine;
public class ManagerBase<ManagerType> : MonoBehaviour where ManagerType : ManagerBase<ManagerType>
{
    private static ManagerType instance;

    internal static ManagerType Instance
    {
        get
        {
            if (instance == null)
            {
                // Creation happens on the first read of Instance, so simply touching Instance
                // brings the manager into being.
                Initialized();
            }
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    private static void Initialized()
    {
        GameObject tempObj = Instantiate(Resources.Load<GameObject>("Prefabs/Managers/" + typeof(ManagerType).Name));
        tempObj.name = typeof(ManagerType).Name;
        instance = tempObj.GetComponent<ManagerType>();
        // OnInitialized runs before DontDestroyOnLoad and after instance is set. Code inside it
        // that reads Instance therefore gets this object, not a second copy.
        instance.OnInitialized();
        DontDestroyOnLoad(instance.gameObject);
    }

    protected virtual void OnInitialized()
    {

    }

}
