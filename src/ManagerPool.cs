/*
 * Creates one object pool for each prefab category. The enum value's name is appended to the
 * folder path to find a prefab.
 */
using UnityEngine;
public class ManagerPool : ManagerBase<ManagerPool>
{
    internal ObjectPool<PanelType> panel;
    internal ObjectPool<PrefabType> prefab;
    internal ObjectPool<GoodsType> goods;
    internal ObjectPool<CropType> cropAnis;
    internal ObjectPool<TipType> tips;
    internal ObjectPool<TaskType> tasks;
    internal ObjectPool<EffectType> effects;
    protected override void OnInitialized()
    {
        // For example, a PanelType value loads "Prefabs/Panels/" plus its name.
        panel = new ObjectPool<PanelType>("Prefabs/Panels/");
        prefab = new ObjectPool<PrefabType>("Prefabs/Prefabs/");
        goods = new ObjectPool<GoodsType>("Prefabs/Goods/");
        cropAnis = new ObjectPool<CropType>("Prefabs/CropAnis/");
        tips = new ObjectPool<TipType>("Prefabs/Tips/");
        tasks = new ObjectPool<TaskType>("Prefabs/Tasks/");
        effects = new ObjectPool<EffectType>("Prefabs/Effects/");
    }


}
