// The two scenes, built in code with the game's own classes (engine scenes are not written): each object with
// what a blank placeholder can't stand for; the engine gives blanks to every other unset field.
// Main (build index 0): LauncherMain with the loading bar. Farm (1): LauncherFarm with the HUD widgets, nine
// fields each under its own plot, the anchors the code finds by name, the platform's SystemNotify receiver,
// the AdManager and the main camera.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code that Host.Start registers under the Main and Farm indexes. Each
/// Engine.Build call gets a function that creates one root object, attaches its children and
/// returns that root.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The camera is built first, then the LauncherMain root with a UILoading child under it.
    /// </summary>
    public static void MainScene()
    {
        MainCamera();
        Engine.Build(() =>
        {
            GameObject root = Ui("LauncherMain", null, typeof(LauncherMain));
            Ui("UILoading", root, typeof(UILoading));
            return root;
        });
    }

    /// <summary>
    /// The Farm scene is built as several roots: the camera, the SystemNotify receiver, the
    /// AdManager and one LauncherFarm root that carries the whole HUD.
    /// </summary>
    public static void FarmScene()
    {
        MainCamera();
        // The name must stay exactly "SystemNotify", because Platform.OnFrame and
        // Platform.SendMessage look the receiver up with GameObject.Find by that name; under any
        // other name the ready and watched video messages reach nobody.
        Engine.Build(() => new GameObject("SystemNotify", typeof(SystemNotify)));
        Engine.Build(() => new GameObject("AdManager", typeof(AdManager)));
        Engine.Build(() =>
        {
            GameObject root = Ui("LauncherFarm", null, typeof(LauncherFarm));
            Ui("GuidTaskPos", root);
            GameObject icon = Ui("Icon", root);
            // These positions are local to Icon: the three truck anchors sit on one row at y -260,
            // at x -700, -400 and 700.
            Ui("Truckin", icon).transform.localPosition = new Vector3(-700, -260);
            Ui("TruckStandy", icon).transform.localPosition = new Vector3(-400, -260);
            Ui("Truckout", icon).transform.localPosition = new Vector3(700, -260);

            // Lays the nine plots out as a 3×3 grid, with column i % 3 and row i / 3. For example,
            // i = 0 gives (-250, 200), i = 4 gives (0, 0) and i = 8 gives (250, -200). The names
            // Plot1..Plot9 and Field1..Field9 are what Host.Find and "click FieldN" use.
            for (int i = 0; i < 9; i++)
            {
                GameObject plot = Ui("Plot" + (i + 1), root);
                plot.transform.localPosition = new Vector3(-250 + 250 * (i % 3), 200 - 200 * (i / 3));
                Field field = Ui("Field" + (i + 1), plot, typeof(Field), typeof(BoxCollider), typeof(Button)).GetComponent<Field>();
                // Neighbouring fields are 250 apart across and 200 apart down, so a 200 × 150
                // collider leaves a 50-unit gap on each side and no two fields' colliders overlap.
                field.GetComponent<BoxCollider>().size = new Vector3(200, 150, 1);
                field.priceObject = Ui("Price", field.gameObject);
                field.priceText = Ui("PriceText", field.priceObject, typeof(Text)).GetComponent<Text>();
                // These arrays have fixed lengths and their elements stay null, so any index the
                // game reads must lie inside 2, 4 and 1 respectively, or it throws
                // IndexOutOfRangeException.
                field.fieldSpriteLock = new Sprite[2];
                field.fieldSpriteOpenByLevel = new Sprite[4];
                field.fieldSpriteOpenByCrop = new Sprite[1];
                // Wired here, a "click FieldN" from the host reaches UnlockField through
                // Button.Click, which does nothing unless the field is active and enabled.
                OnClick(field, field.UnlockField);
            }

            UIBG bg = Ui("UIBG", root, typeof(UIBG), typeof(Image)).GetComponent<UIBG>();
            bg.bgSprite = new Sprite[3];
            Ui("UITip", root, typeof(UITip));
            // These canvases keep the "Default" sorting layer, so Host.CoveredBy still reports
            // such a widget as covered while a panel is open; only a "Panel" or "Mask" layer would
            // exempt it.
            UIGold gold = Ui("UIGold", root, typeof(UIGold), typeof(Canvas)).GetComponent<UIGold>();
            gold.goldIcon = Ui("GoldIcon", gold.gameObject, typeof(Image)).transform;
            UISeed seed = Ui("UISeed", root, typeof(UISeed), typeof(Canvas), typeof(Button)).GetComponent<UISeed>();
            seed.seedIcon = Ui("SeedIcon", seed.gameObject, typeof(Image)).transform;
            OnClick(seed, seed.ButtonSeed);
            UICrop crop = Ui("UICrop", root, typeof(UICrop), typeof(Canvas), typeof(Button)).GetComponent<UICrop>();
            OnClick(crop, crop.ButtonTip);
            UILevel level = Ui("UILevel", root, typeof(UILevel), typeof(Canvas), typeof(Button)).GetComponent<UILevel>();
            level.levelIcon = Ui("LevelIcon", level.gameObject, typeof(Image)).transform;
            OnClick(level, level.ButtonLevel);
            // The widgets that slide in at the fifth guide step rest at their own spots on the left.
            Ui("UIProduce", root, typeof(UIProduce), typeof(Canvas)).GetComponent<RectTransform>().anchoredPosition = new Vector2(-420, 480);
            UIDiamond diamond = Ui("UIDiamond", root, typeof(UIDiamond), typeof(Canvas), typeof(Button)).GetComponent<UIDiamond>();
            // The seed's position is set here only once the diamond exists, so the three left-hand
            // widgets rest 80 apart at x -420: seed at y 560, produce at 480 and diamond at 400.
            seed.GetComponent<RectTransform>().anchoredPosition = new Vector2(-420, 560);
            diamond.GetComponent<RectTransform>().anchoredPosition = new Vector2(-420, 400);
            OnClick(diamond, diamond.ButtonAdd);

            UICropAddCount addCount = Ui("UICropAddCount", root, typeof(UICropAddCount)).GetComponent<UICropAddCount>();
            // Each of these three children carries its own Button, so the listeners below go on
            // the children's buttons, not on the UICropAddCount object.
            addCount.cropAni = Ui("CropAniButton", addCount.gameObject, typeof(Button));
            addCount.cropAddCount = Ui("CropAddCountButton", addCount.gameObject, typeof(Button));
            addCount.cropCountSlot = Ui("CropCountSlot", addCount.gameObject, typeof(Button));
            Ui("CountText", addCount.cropCountSlot, typeof(Text));
            OnClick(addCount.cropAni.GetComponent<Button>(), addCount.ShowCropAddCount);
            OnClick(addCount.cropAddCount.GetComponent<Button>(), addCount.ShowCropAni);
            OnClick(addCount.cropCountSlot.GetComponent<Button>(), addCount.ChangeCropCount);
            // OnClick accepts any component, so passing this RectTransform works: it finds the
            // Button on the same AddCountTip object.
            addCount.AddCountTip = Ui("AddCountTip", addCount.gameObject, typeof(Button)).GetComponent<RectTransform>();
            OnClick(addCount.AddCountTip, addCount.ButtonGoods);

            UIIconHarvest harvest = Ui("UIIconHarvest", root, typeof(UIIconHarvest), typeof(Image), typeof(Button)).GetComponent<UIIconHarvest>();
            harvest.HarvestTip = Ui("HarvestTip", harvest.gameObject);
            Ui("HarvestTipText", harvest.HarvestTip, typeof(Text));
            OnClick(harvest, harvest.ButtonHarvest);
            UIIconDaily daily = Ui("UIIconDaily", root, typeof(UIIconDaily), typeof(Button)).GetComponent<UIIconDaily>();
            OnClick(daily, daily.ButtonDaily);
            UIIconBox box = Ui("UIIconBox", root, typeof(UIIconBox), typeof(Button)).GetComponent<UIIconBox>();
            OnClick(box, box.ButtonCropBox);
            UIIconShop shop = Ui("UIIconShop", root, typeof(UIIconShop), typeof(Button)).GetComponent<UIIconShop>();
            OnClick(shop, shop.ButtonShop);
            UIIconTask task = Ui("UIIconTask", root, typeof(UIIconTask), typeof(Button)).GetComponent<UIIconTask>();
            // Both tip slots stay null.
            task.tips = new GameObject[2];
            OnClick(task, task.ButtonTask);
            UIIconSun sun = Ui("UIIconSun", root, typeof(UIIconSun), typeof(Button)).GetComponent<UIIconSun>();
            sun.collectTip = Ui("CollectTip", sun.gameObject);
            sun.timeText = Ui("TimeText", sun.collectTip, typeof(Text)).GetComponent<Text>();
            OnClick(sun, sun.ButtonSun);
            UIIconRain rain = Ui("UIIconRain", root, typeof(UIIconRain), typeof(Button)).GetComponent<UIIconRain>();
            OnClick(rain, rain.ButtonRain);
            Ui("UIIconMan", root, typeof(UIIconMan));
            UIIconScene scene = Ui("UIIconScene", root, typeof(UIIconScene), typeof(Button)).GetComponent<UIIconScene>();
            OnClick(scene, scene.Button);
            // The Button sits on the AdImage child, not on IconAd itself, and no listener is wired
            // to it here.
            IconAd ad = Ui("IconAd", root, typeof(IconAd)).GetComponent<IconAd>();
            ad.adImage = Ui("AdImage", ad.gameObject, typeof(Image), typeof(Button)).GetComponent<Image>();
            Ui("UIGuidPos", root, typeof(UIGuidPos));
            return root;
        });
    }

    /// <summary>
    /// Both scenes start with this camera, tagged "MainCamera" and placed at z -10.
    /// </summary>
    private static void MainCamera()
    {
        Engine.Build(() =>
        {
            GameObject camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            return camera;
        });
    }

    /// <summary>A UI object (with a RectTransform) and its components, under the parent.</summary>
    private static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // RectTransform is always the first component; the requested ones follow in the order
        // given.
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        // With worldPositionStays false the child keeps its local values, so any localPosition or
        // anchoredPosition set afterwards is relative to the parent; for example, Plot5's (0, 0)
        // is the LauncherFarm root's own spot.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Wires the button on the component's object to the handler, as the scene's inspector does.</summary>
    private static void OnClick(Component owner, Action handler)
    {
        // The lambda is needed because AddListener takes a UnityAction, and an Action, being a
        // different delegate type, cannot be passed directly.
        owner.GetComponent<Button>().onClick.AddListener(() => handler());
    }
}
