/*
 * Boots the game from scratch on an empty save folder and checks the loading bar and the farm's
 * starting values. It then restarts to confirm that the added gold and diamonds persist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: the loading scene fills its bar over 2 s, then the farm shows the save's values and the guide.
public class StartTests
{
    private static string TextOf(string name) { return Host.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void NewSaveLoadsThroughTheLoadingBarToTheFarmAndASecondStartKeepsIt()
    {
        // A fresh random folder under the temp directory gives each run an empty save.
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "farm-tests", System.Guid.NewGuid().ToString("N")));
        Host.Start();
        Engine.Run(1);
        Image bar = Host.Find("UILoading").GetComponent<UILoading>().slider;
        // One second into the two-second fill, the bar must be partway: neither near empty nor
        // full.
        Assert.InRange(bar.fillAmount, 0.3f, 0.99f);
        // 2.6 s in total passes the 2 s fill, so the farm scene is loaded.
        Engine.Run(1.6f);
        Assert.Equal((int)SceneName.Farm, Engine.SceneIndex);
        Engine.Run(0.5f);
        Assert.Equal("0", TextOf("goldText"));
        Assert.Equal("0", TextOf("seedText"));
        Assert.Equal("0", TextOf("diamondText"));
        Assert.Equal("1", TextOf("levelText"));
        Assert.Equal("Goal: plant your first field", TextOf("S0"));
        Host.Execute("click Field1");
        AudioSource[] audio = ManagerAudio.Instance.GetComponentsInChildren<AudioSource>();
        Assert.True(audio[0].isPlaying);
        Assert.Equal("BGM", audio[0].clip.name);
        // The second source records the one-shot sounds the Field1 click played, in order.
        Assert.Equal(new[] { "ButtonClick", "PanelEnter" }, audio[1].playedOneShots);
        Game.Data.dataGold.AddGoldCount(new GoldNum("1500"));
        Game.Data.dataDiamond.AddDiamondCount(7);
        // Stopping and starting again reloads from the same folder; 1500 gold then shows as
        // "1.5K".
        Host.Stop();

        Host.Start();
        Assert.True(Engine.RunUntil(() => Engine.SceneIndex == (int)SceneName.Farm, 5));
        Engine.Run(0.5f);
        Assert.Equal("1.5K", TextOf("goldText"));
        Assert.Equal("7", TextOf("diamondText"));
        Assert.Empty(Engine.Errors);
    }
}
