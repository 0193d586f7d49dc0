/*
 * Base for shop slots whose Init rebuilds their items; items call it after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotBase : MonoBehaviour
{
    public virtual void Init()
    {
    }
}
