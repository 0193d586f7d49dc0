/*
 * Shows a crop's sprite by index at the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class CropSingle : MonoBehaviour
{
    public Sprite[] cropsSingle;
    public Image crop;

    public void Init(int index)
    {
        crop.sprite = cropsSingle[index];
        crop.SetNativeSize();
    }
}
