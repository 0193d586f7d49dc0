/*
 * Shows a rotating cross-promotion icon whose list comes from a web endpoint at start. Start runs
 * LoadURL, which splits the reply into icon links and store links. LoadSprite then gets each icon
 * from a local PNG cache or the network, and keeps the loaded sprites and store links in two
 * parallel lists. RankSprite reorders both lists so the least-clicked ads come first, and ShowAD
 * puts the entry at index on the button. Update moves index on every 45 seconds, and click counts
 * are kept in PlayerPrefs, so the order carries across sessions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;
using System;

public class IconAd : UIBase
{
    /// <summary>
    /// Counts each enabling of this component over the app's lifetime; in this class only OnEnable
    /// changes it.
    /// </summary>
    public static int enterLevelSceneCount = 0;

    public GameObject slot;
    private float timer;
    private int index;
    public Image adImage;
    public GameObject tip;
    private string URL = "http://ads.example/ad/get_games_from_cocos2d.php?id=0&lang=zh";
    private List<string> adURL = new List<string>();
    private List<string> adIcon = new List<string>();

    public List<string> adLoadedURL = new List<string>();
    public List<Sprite> adLoadedIcon = new List<Sprite>();

    internal override void Init()
    {
        base.Init();
        FarmController.Instance.uiIconAD = this;
    }

    internal override void Show(bool show)
    {
        // base.Show gets the caller's value. Only after that does the sun-bonus check force the
        // icon hidden, and the early return skips re-toggling when the state hasn't changed.
        base.Show(show);
        if (FarmController.Instance.isSunBonus)
        {
            show = false;
        }
        if (isShow == show)
            return;
      
        isShow = show;
        rectTransform.gameObject.SetActive(show);
    }

    void OnEnable()
    {
        enterLevelSceneCount++;
    }

    void Start()
    {
        // The slot stays hidden until ShowAD has a loaded ad to place in it.
        slot.SetActive(false);
     
        // The coroutine belongs to ManagerTime.Instance, so it runs on that object rather than on
        // this one.
        ManagerTime.Instance.StartCoroutine(LoadURL());
       
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 45)
        {
            timer = 0;
            // With three loaded ads the index goes 0, 1, 2, 0. With none it is reset to 0 each
            // time and ShowAD returns early.
            index++;
            if (index >= adLoadedIcon.Count)
            {
                index = 0;
            }
            ShowAD();
        }
    }

    IEnumerator LoadURL()
    {
        WWW www = new WWW(URL);
        yield return www;

        // Pieces are sorted by their content, so a piece holding both "http:" and "market:" goes
        // into both lists, and a piece holding neither is dropped.
        string[] wwwText = www.text.Split('*');
        for (int i = 0; i < wwwText.Length; i++)
        {
            if (wwwText[i].Contains("http:"))
            {
                adIcon.Add(wwwText[i]);
            }
            if (wwwText[i].Contains("market:"))
            {
                adURL.Add(wwwText[i]);
            }
        }
        FarmController.Instance.StartCoroutine(LoadSprite());
    }

    IEnumerator LoadSprite()
    {
        // The i-th icon is paired with the i-th store link, so the two lists must line up by
        // position.
        for (int i = 0; i < adIcon.Count; i++)
        {
            Sprite sprite = null;

            Texture2D texture = null;

            string iconName = adURL[i].Split('=')[1];
            bool cacheable = IsPlainFileName(iconName);

            WWW loadLoaclTextrue = null;
            if (cacheable)
            {
                // The cached icon sits inside persistentDataPath; the write below uses the same path.
                loadLoaclTextrue = new WWW("file:///" + Application.persistentDataPath + "/ADIcon----" + iconName + ".png");
                yield return loadLoaclTextrue;
            }
            
            // A null reference means the cache was skipped, and a load error means there is no
            // cached file; in both cases the icon is downloaded.
            if (loadLoaclTextrue != null && loadLoaclTextrue.error == null)
            {
                texture = loadLoaclTextrue.texture;
                sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                adLoadedIcon.Add(sprite);
                adLoadedURL.Add(adURL[i]);
            }
            else
            {
                WWW loadOnlineTextrue = new WWW(adIcon[i]);
                yield return loadOnlineTextrue;
                // A failed download drops this ad, so the loaded lists hold only successes and can
                // be shorter than adIcon.
                if (loadOnlineTextrue.error == null)
                {
                    texture = loadOnlineTextrue.texture;
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    adLoadedIcon.Add(sprite);
                    adLoadedURL.Add(adURL[i]);
                    // Only names that passed IsPlainFileName are written, which keeps the file
                    // inside persistentDataPath.
                    if (cacheable)
                    {
                        string path = Application.persistentDataPath + "/ADIcon----" + iconName + ".png";
                        byte[] bytes = texture.EncodeToPNG();
                        File.WriteAllBytes(path, bytes);
                    }
                }
            }

        }
        // Ranking happens once, after every icon has been tried.
        RankSprite();
        ShowAD();
        Debug.Log("关卡图标广告加载完成!");
    }

    private static bool IsPlainFileName(string name)
    {
        // IndexOfAny returns -1 when no character matches. Both slashes are checked explicitly
        // because the set of invalid name characters differs between platforms.
        return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && name.IndexOfAny(new char[] { '/', '\\' }) < 0;
    }

    void RankSprite()
    {
        // The copies are drained while the real lists are rebuilt, a selection sort that keeps
        // each URL and its sprite at the same index.
        List<string> tempURL = new List<string>(adLoadedURL);
        List<Sprite> tempSprite = new List<Sprite>(adLoadedIcon);
        adLoadedURL.Clear();
        adLoadedIcon.Clear();

        while (tempURL.Count > 0)
        {
            int rankIndex = 0;

            // Each entry is compared with the lowest found so far, so the pick is the minimum.
            for (int i = 0; i < tempURL.Count - 1; i++)
            {
                //次数越少排得越前
                if (GetClickADCount(tempURL[rankIndex]) > GetClickADCount(tempURL[i + 1]))
                {
                    // The strict comparison keeps the earliest of equal counts, so ties keep their
                    // load order. For example, counts 2, 0, 0 come out as the second, third, then
                    // first entry.
                    rankIndex = i + 1;
                }
            }
            adLoadedURL.Add(tempURL[rankIndex]);
            adLoadedIcon.Add(tempSprite[rankIndex]);

            tempURL.Remove(tempURL[rankIndex]);
            tempSprite.Remove(tempSprite[rankIndex]);
        }
    }

    public int GetClickADCount(string url)
    {
        // GetInt returns 0 for a link that was never clicked.
        return PlayerPrefs.GetInt("ADIcon" + url);
    }

    public void ButtonClickAD(string url)
    {
        ManagerAudio.Instance.PlaySound(SoundName.ButtonClick);
        Application.OpenURL(url);
        // The count goes up, but the lists are not re-ranked here; the ShowAD call then hides the
        // tip for this ad.
        PlayerPrefs.SetInt("ADIcon" + url, GetClickADCount(url) + 1);
        ShowAD();
    }

    public void ShowAD()
    {
        print("ShowAD");
        if (index >= adLoadedIcon.Count || index >= adLoadedURL.Count)
            return;
        slot.SetActive(true);
        // The tip badge marks only ads that were never clicked.
        tip.SetActive(GetClickADCount(adLoadedURL[index]) == 0);
        adImage.sprite = adLoadedIcon[index];
        // Clearing first stops a new listener being added on every refresh.
        adImage.GetComponent<Button>().onClick.RemoveAllListeners();
        // The lambda reads the index field when clicked, not when added. ShowAD runs after every
        // index change, so the two match.
        adImage.GetComponent<Button>().onClick.AddListener(()=> { ButtonClickAD(adLoadedURL[index]); });
    }
}
