/// <summary>
/// Enum types shared across the game that name kinds of box, crop, bonus, gold suffix, shop item,
/// panel, pooled prefab, sound, task, tip and effect. Unless a member is given an explicit number,
/// values count up from zero in declaration order, so inserting, removing or reordering a member
/// shifts every later value.
/// </summary>
public enum BoxType
{
    CommonBox,
    GoldBox,
}

public enum CropType
{
    Crop1,
    Crop2,
    Crop3,
    Crop4,
    Crop5,
    Crop6,
    Crop7,
    Crop8,
    Crop9,
    Crop10,
    Crop11,
    Crop12,
    Crop13,
    Crop14,
    Crop15,
    Crop16,
    Crop17,
    Crop18,
    Crop19,
    Crop20,
    Crop21,
    Crop22,
    Crop23,
    Crop24,
    Crop25,
    Crop26,
    Crop27,
    Crop28,
    Crop29,
    Crop30,
    Crop31,
    Crop32,
    Crop33,
    Crop34,
    Crop35,
    Crop36,
    Crop37,
    Crop38,
    Crop39,
    Crop40,
    Crop41,
    Crop42,
    Crop43,
    Crop44,
    Crop45,
}

/// <summary>
/// DailyBonusType and GiftType hold the same five names in different orders, so converting one to
/// the other through the integer value does not keep the name: Box is 0 here but 4 in GiftType.
/// </summary>
public enum DailyBonusType
{
    Box,
    Diamond,
    Gold,
    Seed,
    Time,
}


public enum GiftType
{
    Diamond,//钻石
    Seed,//种子
    Gold,//金币
    Time,//时钟
    Box,//宝箱
}

/// <summary>
/// Each suffix's value is its position in this list: N is 0, K 1, M 2, B 3, T 4, AA 5. Any mapping
/// between an index and a suffix depends on this exact order and count.
/// </summary>
public enum GoldUnit
{
    N,
    K, 
    M,
    B,
    T,
    AA,
    BB,
    CC,
    DD,
    EE,
    FF,
    GG,
    HH,
    II,
    JJ,
    KK,
    LL,
    MM,
    NN,
    OO,
    PP,
    QQ,
    RR,
    SS,
    TT,
    UU,
    VV,
    WW,
    XX,
    YY,
    AU,
    BU,
    CU,
    DU,
    EU,
    FU,
    GU,
    HU,
    IU,
    JU,
    KU,
    LU,
    MU,
    NU,
    OU,
    PU,
    QU,
    RU,
    SU,
    TU,
    WU,
    VU,
    XU,
    YU,
    ZU,
    BV,
    CV,
    DV,
    EV,
    FV,
    GV,
    HV,
    IV,
    JV,
    KV,
    LV,
    MV,
    NV,
    OV,
    PV,
    QV,
    RV,
    SV,
    TV,
    UV,
    WV,
    XV,
    YV,
    ZV,
    AW,
    BW,
    CW,
    DW,
    EW,
    FW,
    GW,
    HW,
    IW,
    JW,
    KW,
    LW,
    MW,
    NW,
    OW,
    PW,
    QW,
    RW,
    SW,
    TW,
    UW,
    VW,
    XW,
    YW,
    ZW,
    AX,
    BX,
    CX,
    DX,
    EX,
    FX,
    GX,
    HX,
    IX,
    JX,
    KX,
    LX,
    MX,
    NX,
    OX,
    PX,
    QX,
    RX,
    SX,
    TX,
    UX,
    VX,
    WX,
    YX,
    ZX,
    AY,
    BY,
    CY,
    DY,
    EY,
    FY,
    GY,
    HY,
    IY,
    JY,
    KY,
    LY,
    MY,
    NY,
    OY,
    PY,
    QY,
    RY,
    SY,
    TY,
    UY,
    VY,
    WY,
    XY,
    ZY,
    AZ,
    BZ,
    CZ,
    DZ,
    EZ,
    FZ,
    GZ,
    HZ,
    IZ,
    JZ,
    KZ,
    LZ,
    MZ,
    NZ,
    OZ,
    PZ,
    QZ,
    RZ,
    SZ,
    TZ,
    UZ,
    VZ,
    WZ,
    XZ,
    YZ,
    ZZ,
}

public enum GoodsType
{
    DiamondAdd3Box,
    DiamondAddGoldenBox,
    GoldAddOneBox,
    GoldAllProfits,
    GoldCropProfits,
    GoldAutomatesProduction,
    GoldCutTime ,
    GoldAddSeedPower,
    SeedAllProfits,
    SeedCropProfits,
    SeedAddCropCount,
    SeedCutCropPrice,
    SeedAddSeedPower,
    Seed2XBonus,
}

/// <summary>
/// Null = -1 keeps it outside the range the real steps use: Plot is 0, Gold 1 and Shine 5.
/// </summary>
public enum GuidTaskType
{
    Null = -1,
    Plot,
    Gold,
    Crop1,
    Authomate,
    Rain,
    Shine,
}

public enum MusicName
{
    BGM,
}

public enum PanelType
{
    PanelShop,
    PanelTask,
    PanelVideo,
    PanelDaily,
    PanelScene,
    PanelSetting,
    PanelBox,
    PanelHarvest,
    PanelHarvestEnd,
    PanelHarvestSeed,
    PanelOpenBox,
    PanelSeedPower,
    PanelSelectCrop,
    PanelLanguage,
    PanelStart,
    PanelRate,
    PanelLifeTimeStats,
    PanelBoxChances,
    PanelExit,
}

public enum PieceType
{
    Repeat,
    New,
    Discovered,
}

/// <summary>
/// Members serve as pool keys: Upgrade.Init hands its own object back under PrefabType.Upgrade.
/// </summary>
public enum PrefabType
{
    Gold,
    Crop,
    CropSlot,
    DailySlot,
    Truck,
    Seed,
    Diamond,
    AddCountTip,
    Guid,
    Star,
    GuidTipHand,
    CropSingle,
    ParticleHarvest,
    ParticleFieldLevelStar,
    Upgrade,
    CropJump,
    Box,
    Man,
    LadyBird,
}

public enum SceneName
{
    Main,
    Farm,
}

public enum ShopType
{
    Main,
    Gold,
    Seed,
    Diamond,
    DiamondAdd,
}

public enum SortingLayer
{
    Default,
    Field,
    Crop,
    Effect,
    Tip,
    Panel,
    Mask,
}

public enum SoundName
{
    ButtonClick,
    PanelEnter,
    PanelExit,
    ShopOpen,
    Coin,
    Collect,
    AddCrop,
    AddCropCount,
    Task,
    Star,
    Upgrade,
    Tip,
    OpenBox,
    FindBox,
    HarvestCrop,
    HarvestEnd,
    Seed,
    CliamGoldCrop,
}
/// <summary>
/// Null = -1 puts Collected at 0, Wait at 1 and DonotCollect at 2.
/// </summary>
public enum TaskState
{
    Null=-1,
    Collected,
    Wait,
    DonotCollect,
}

/// <summary>
/// Crop2 follows Null and gets 0, then Weather is pinned to 2, so no member has the value 1.
/// Numbering resumes from there: Seed is 3, Harvest 4, and so on up to DiamondUpgrade at 16.
/// </summary>
public enum TaskType
{
    Null=-1,
    Crop2,
    Weather = 2,
    Seed,
    Harvest,
    Field,
    Coins,
    Voice,
    Diamond,
    Sunny,
    SunnyCoin,
    Crop4,
    OpenBox,
    FindBox,
    Upgrade,
    SeedUpgrade,
    DiamondUpgrade,
}

/// <summary>
/// UITip.AddTip takes a tip object from the tips pool and later returns it under the same TipType
/// value, so each member is a pool key.
/// </summary>
public enum TipType
{
    AllProfits,
    AllCutTime,
    CropProfits,
    CutTime,
    AutomatesProduction,
    AddCropCount,
    CutCropPrice,
    AddSeedPower,
    AddBox,
    AddGoldBox,
    MoveColck,
    AddDiamond,
    AddGold,
    AddSeed,
    AddExperence,
    Tasktip,
    ChangeLanguage,
    Upgrade,
    AddHarvestSeedMultiple,
}

public enum UpgradeTips
{
    Gold,
    Diamond,
    Seed,
}

/// <summary>
/// Null here is 0, unlike the -1 Null in the task enums, so an EffectType field left at its default
/// reads as Null.
/// </summary>
public enum EffectType
{
    Null,
    CropLevel1,
    CropLevel2,
    CropLevel3,
    CropLevel4,
    Rain,
    AddCrop,
    ClaimCrop,
    GuidLight,
    OpenBoxLight,
    OpenBoxLine,
    HarvestSeedStar,
    HarvestSeedLight,
    HarvestSeedFirework,
}
