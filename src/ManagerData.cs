/*
 * Lazily created singleton that holds one object per saved-data area. On the first launch it seeds
 * starting values, guarded by a PlayerPrefs flag. When isTest is true, Update reads debug keys
 * that reset or change the data.
 */
using UnityEngine;
public class ManagerData : ManagerBase<ManagerData>
{
    /// <summary>
    /// Update uses this count to walk crop types 0..26, cast from int.
    /// </summary>
    public static int cropCount = 27;
    public static bool isTest = false;
    public static int taskCount = 3;

    internal DataGold dataGold;
    internal DataLevel dataLevel;
    internal DataSeed dataSeed;
    internal DataDiamond dataDiamond;
    internal DataCrop dataCrop;
    internal DataGoods dataGoods;
    internal DataField dataField;
    internal DataScene dataScene;
    internal DataVolume dataVolume;
    internal DataLanguage dataLanguage;
    internal DataDailyBonus dataDailyBonus;
    internal DataTask dataTask;
    internal DataInfo dataInfo;
    internal DataGift dataGift;
    internal DataVideo dataVideo;
    internal DataGuid dataGuid;

    protected override void OnInitialized()
    {
        DataInitialized();
    }

    private void DataInitialized()
    {
        dataGuid = new DataGuid();
        dataGold = new DataGold();
        dataSeed = new DataSeed();
        dataDiamond = new DataDiamond();
        dataCrop = new DataCrop();
        dataGoods = new DataGoods();
        dataField = new DataField();
        dataScene = new DataScene();
        dataVolume = new DataVolume();
        dataLanguage = new DataLanguage();
        dataDailyBonus = new DataDailyBonus();
        dataLevel = new DataLevel();
        dataTask = new DataTask();
        dataInfo = new DataInfo();
        dataGift = new DataGift();
        dataVideo = new DataVideo();
        // GetInt returns 0 when the key is absent, so the seeding runs only until the flag is
        // written.
        if (PlayerPrefs.GetInt("DataInitialized") == 0)
        {
            PlayerPrefs.SetInt("DataInitialized", 1);
            dataLevel.SetLevel1Internal();
            dataLanguage.SetSystemLanguage(SystemLanguage.English);
            dataGuid.ChangeGuidTask(0);
            dataCrop.SetHarvestTime(0);
            dataScene.SetSceneUnlock(0, true);
        }
    }

    /// <summary>
    /// Debug hotkeys, read only when isTest is true.
    /// </summary>
    private void Update()
    {
        if (isTest)
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                // D wipes all PlayerPrefs, which clears the flag, so DataInitialized rebuilds
                // every data object and seeds again.
                PlayerPrefs.DeleteAll();
                DataInitialized();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                // T adds 100 to each crop type's current time.
                for (int i = 0; i < cropCount; i++)
                {
                    CropType cropType = (CropType)i;
                    float timeInterval = dataCrop.GetTimeInterval(cropType);
                    float currentTime = dataCrop.GetCurrentTime(cropType);
                    dataCrop.SetCurrentTime(cropType, currentTime + 100);
                }
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                // S adds the same amount to the seed count and to the all-time seed total, so the
                // two stay in step.
                dataSeed.AddSeedCount(new GoldNum("378"));
                dataInfo.AddAllSeedCount(new GoldNum("378"));
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                dataGold.AddGoldCount(new GoldNum("500ZZ"));
                dataInfo.AddAllGoldCount(new GoldNum("500ZZ"));
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                // A raises the level by one.
                dataLevel.AddLevel(1);
            }
        }
    }
}
