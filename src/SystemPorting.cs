using UnityEngine;
using System;
/// <summary>
/// Sends integer message codes to the Android Java class named by androidPkg, through its static
/// saveParam and sendStatistics methods.
/// </summary>
public class SystemPorting {

	public const int ANDROID_MSG_SHOW_MORE = 7;
    /**
    **android plugin name (java classname with full directory name)
    **/
    static string androidPkg = "old.macdonalds.idle.farm.games.Game";

    public static Action onOpenMore;

    /**
    **Open more games page on app store/google play (main page/developer page)
    **/
    public static void OpenMore()
    {
        // OpenMore and OpenMoreGames send the same code 7. Only OpenMoreGames raises onOpenMore.
        SendMesseageToAndroid( ANDROID_MSG_SHOW_MORE );
    }
    /// <summary>
    /// 显示排行榜
    /// </summary>
    public static void OpenRank() {
        SendMesseageToAndroid(101);
    }
    /// <summary>
    /// 分享
    /// </summary>
    public static void OpenShare()
    {
        SendMesseageToAndroid(1);
    }
    /**
    **Open the appstore/google play page of this game for visiting reviews page
    **/
    public static void OpenGood()
    {
        SendMesseageToAndroid(0);

    }
    /**
    **Open an dialog box asking exit game or not
    **/
    public static void OpenExitDialog()
    {
        SendMesseageToAndroid(2);
    }

    /**
     * 开启视频
     * **/
    public static void OpenVideoAd() {
        SendMesseageToAndroid(8);
    }

    /**
    **Show the full screen ad,should be called while the game is pausing,such as when user pause the game, or when user failed at the stage.
    **/
    public static void OpenFullScreenAd()
    {
        SendMesseageToAndroid(3);
    }
    /**
    **Show an dialog while asking user do rating task (rather than sharing)
    **/
    public static void OpenRateDialog()
    {
        SendMesseageToAndroid(6);
    }

    public static void EnterStage(int stage)
    {
        // Stage events are encoded by offset. Stage 5 sends 20005 on enter, 30005 on win and 40005
        // on lose. A stage of 10000 or more lands in the next range.
        SendMesseageToAndroid(20000 + stage);
    }

    public static void WinStage(int stage)
    {
        SendMesseageToAndroid(30000 + stage);
    }

    public static void LoseStage(int stage)
    {
        SendMesseageToAndroid(40000 + stage);
    }

    //全五星成就
    public static void Open5Star()
    {
        SendMesseageToAndroid(30);
    }

    //更多游戏
    public static void OpenMoreGames()
    {
        SendMesseageToAndroid(7);
        if (onOpenMore != null)
            onOpenMore();
    }

    //购买一个商品
    public static void BuyItem(int itemIndex)
    {
        // Item codes start at 50, so item 3 sends 53.
        SendMesseageToAndroid(50+itemIndex);
    }




    //==========================Send Messeage Functions===========

    /**
     **Send some param to platform APP,the APP would response to the event based on the param your game sent to it. 
     **/
    public static void SendMesseageToAndroid(int msg)
    {
        // Any exception is swallowed, so callers get no sign when a message was not delivered.
        try
        {
            using (AndroidJavaClass activitys = new AndroidJavaClass(androidPkg))
                activitys.CallStatic("saveParam", msg);
        }
        catch
        {

        }

    }



    public static void SendStatisticsToAndroid(string msg)
    {

        // Failures are swallowed here too, so statistics may be lost without notice.
        try
        {
            using (AndroidJavaClass activitys = new AndroidJavaClass(androidPkg))
                activitys.CallStatic("sendStatistics", msg);
        }
        catch
        {

        }

    }



}
