/*
 * Downloads two ad lists when the scene starts and turns them into sprites paired with link
 * strings. Each list comes from a response split on '*' into alternating fields, with one field
 * holding a link whose text after '=' names a local image cache in persistentDataPath. Each image
 * is read from that cache first and downloaded and saved only on a miss. The left-ad list sets
 * isLeftLoaded. The more-games list sorts icons by a PlayerPrefs flag per link, tops the front
 * list up to five, sets isMoreGamesLoaded and then calls SystemPorting.onOpenMore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using System.IO;
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Endpoint for the more-games list, read once by LoadMoreGames.
    /// </summary>
    private string pathMoreGames = "http://www.game-ads.example/ad/new_more/new_more.php";
    /// <summary>
    /// 左侧广告轮播
    /// </summary>
    public bool isLeftLoaded = false;
    /// <summary>
    /// leftAdSprite and leftAdUrl are parallel: index n of one belongs to index n of the other, and
    /// both are replaced at the start of each left-ad load.
    /// </summary>
    public List<Sprite> leftAdSprite;
    public List<string> leftAdUrl;
    /// <summary>
    /// Static, so it outlives this object; OnDestroy resets it to null.
    /// </summary>
    public static UnityAction OndownLoad;

    private static AdManager _instance;
    public static AdManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // The last AdManager to wake becomes Instance, and nothing clears it when that object is
        // destroyed.
        _instance = this;
    }
    private void Start()
    {
        // Both coroutines run at once and fill separate fields.
        StartCoroutine(LoadLeftAdCoroutine());
        StartCoroutine(LoadMoreGames());
    }

    #region 左侧广告加载
    /// <summary>
    /// Entries pair up as (link, image URL). For example, 5 entries give 5 / 2 = 2 pairs, so i runs
    /// 1..2, reads indexes 0–1 and 2–3, and ignores the trailing entry.
    /// </summary>
    public IEnumerator LoadLeftAdCoroutine()
    {
        string urlString = "http://www.game-ads.example/left_ad/left_ad.php?id=162&lang=en";
        isLeftLoaded = false;
        urlString = "http://www.game-ads.example/left_ad/left_ad.php?id=162&lang=en";
        WWW www = new WWW(urlString);
        yield return www;
        // If the response text is empty, Split returns one entry, so the loop never runs and
        // isLeftLoaded stays false.
        string[] entries = www.text.Split('*');
        leftAdSprite = new List<Sprite>();
        leftAdUrl = new List<string>();
        for (int i = 1; i <= entries.Length / 2; i++)
        {
            // The text after '=' becomes part of a local file name, so it must be a plain name
            // with no path separators or "..". Entries with no '=' or naming this game itself are
            // skipped.
            if (entries[i * 2 - 2].Split('=').Length > 1 && entries[i * 2 - 2].Split('=')[1] != "tripeaks.solitaire.farm.flowers" && IsPlainFileName(entries[i * 2 - 2].Split('=')[1]))
            {
                Texture2D temptexture = null;
                // Cache lookup comes first. A file that is missing or unreadable sets an error,
                // and the image is then fetched from the network.
                WWW tempLEft = new WWW("file:///" + Application.persistentDataPath + "/" + entries[i * 2 - 2].Split('=')[1] + "Pause.png");
                yield return tempLEft;
                bool isLoadTextrue = true;
                if (tempLEft.error == null)
                {
                    temptexture = tempLEft.texture;
                }
                else
                {
                    WWW tempTexture = new WWW(entries[i * 2 - 1]);
                    yield return tempTexture;
                    if (tempTexture.error == null)
                    {
                        temptexture = tempTexture.texture;
                        byte[] menderByte = temptexture.EncodeToPNG();
                        // Saves the downloaded texture as PNG so the next run finds it in the
                        // cache.
                        File.WriteAllBytes(Application.persistentDataPath + "/" + entries[i * 2 - 2].Split('=')[1] + "Pause.png", menderByte);
                    }
                    else
                    {
                        isLoadTextrue = false;
                    }
                }
                if (isLoadTextrue)
                {
                    // Vector2.zero puts the sprite pivot at its bottom-left corner.
                    Sprite tempSprite = Sprite.Create(temptexture, new Rect(0, 0, temptexture.width, temptexture.height), Vector2.zero);
                    leftAdSprite.Add(tempSprite);
                    leftAdUrl.Add(entries[i * 2 - 2].Trim());
                }
            }
            // The half-second wait runs after every pair, skipped ones included, so a list of n
            // pairs takes at least n × 0.5 s.
            yield return new WaitForSeconds(0.5f);
        }
        // The flag is set only when at least one image loaded.
        if (leftAdSprite.Count > 0)
        {
            isLeftLoaded = true;
        }
    }
    #endregion
    public void OnDestroy()
    {
        // Drops every subscriber so none of them stays reachable through the static field.
        OndownLoad = null;
    }

    /// <summary>
    /// A name is accepted only if it is non-empty, holds no character the platform rejects in file
    /// names, has no '/' or '\', and has no "..".
    /// </summary>
    private static bool IsPlainFileName(string name)
    {
        return !string.IsNullOrEmpty(name)
            && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && name.IndexOfAny(new char[] { '/', '\\' }) < 0
            && !name.Contains("..");
    }
    #region 更多APP更新 和加载更多
    /// <summary>
    /// 更多游戏图
    /// </summary>
    public static bool isMoreGamesLoaded = false;
    /// <summary>
    /// iconSprite and downloadPath hold the icons shown first. The "Used" pair holds links whose
    /// PlayerPrefs flag is non-zero. The "AllUsed" pair holds repeats of flagged links. Within each
    /// pair, the sprite and path lists stay index-aligned.
    /// </summary>
    public static int moreGameCount;
    private string[] pathMoreGamesText;
    private List<Texture2D> textureList;
    public List<Sprite> iconSprite;
    public List<string> downloadPath;
    private List<Sprite> iconSpriteUsed;
    private List<string> downloadPathUsed;
    private List<Sprite> iconAllSpriteUsed;
    private List<string> downloadAllPathUsed;
    public IEnumerator LoadMoreGames()
    {
        WWW request = new WWW(pathMoreGames);
        yield return request;
        // Trim comes before Split, so a trailing newline does not become part of the last field.
        pathMoreGamesText = request.text.Trim().Split('*');
        StartCoroutine(LoadMoreGamesTexture());
    }

    private IEnumerator LoadMoreGamesTexture()
    {
        isMoreGamesLoaded = false;
        textureList = new List<Texture2D>();
        iconSprite = new List<Sprite>();
        downloadPath = new List<string>();
        iconSpriteUsed = new List<Sprite>();
        downloadPathUsed = new List<string>();
        iconAllSpriteUsed = new List<Sprite>();
        downloadAllPathUsed = new List<string>();
        bool isGetBig = false;
        // At most eight (icon URL, link) pairs are read. For example, 21 fields give min(10, 8) =
        // 8 pairs.
        for (int i = 0; i < Mathf.Min(pathMoreGamesText.Length / 2, 8); i++)
        {

            string iConUrl = pathMoreGamesText[i * 2];
            string marketUrl = pathMoreGamesText[i * 2 + 1];
            string[] marketParts = marketUrl.Split('=');
            // An entry with no '=' has no name to cache its icon under, and is skipped too.
            if (marketParts.Length < 2 || !IsPlainFileName(marketParts[1]))
            {
                continue;
            }

            // This is the first time this link appears in either list.
            if (!downloadPath.Contains(marketUrl) && !downloadPathUsed.Contains(marketUrl))
            {
                // Only the first icon ending in "b.jpg" is kept. Later ones hit continue, which
                // also skips the half-second wait.
                if (iConUrl.EndsWith("b.jpg"))
                {
                    if (isGetBig)
                    {
                        continue;
                    }
                    else
                    {
                        isGetBig = true;
                    }
                }
                Texture2D temptexture = null;
                // The cache file is the text after '=' plus ".jpg".
                WWW tempBottomIcon = new WWW("file:///" + Application.persistentDataPath + "/" + marketUrl.Split('=')[1] + ".jpg");
                yield return tempBottomIcon;
                bool isLoadTextrue = true;
                if (tempBottomIcon.error == null)
                {
                    temptexture = tempBottomIcon.texture;

                    textureList.Add(temptexture);
                }
                else
                {
                    WWW tempTexture = new WWW(iConUrl);
                    yield return tempTexture;
                    if (tempTexture.error == null)
                    {
                        textureList.Add(tempTexture.texture);
                        byte[] menderByte = tempTexture.texture.EncodeToJPG();
                        // Saved as JPG, matching the name the cache lookup reads.
                        File.WriteAllBytes(Application.persistentDataPath + "/" + marketUrl.Split('=')[1] + ".jpg", menderByte);
                    }
                    else
                    {
                        isLoadTextrue = false;
                    }
                }
                if (isLoadTextrue)
                {
                    // PlayerPrefs.GetInt returns 0 for a key never set, so links that have never
                    // been flagged go to the front list. "b.jpg" icons go there whatever their
                    // flag.
                    if (PlayerPrefs.GetInt(marketUrl) == 0 || iConUrl.EndsWith("b.jpg"))
                    {
                        iconSprite.Add(Sprite.Create(textureList[textureList.Count - 1], new Rect(0, 0, textureList[textureList.Count - 1].width, textureList[textureList.Count - 1].height), Vector2.zero));
                        downloadPath.Add(marketUrl);
                    }
                    else
                    {
                        iconSpriteUsed.Add(Sprite.Create(textureList[textureList.Count - 1], new Rect(0, 0, textureList[textureList.Count - 1].width, textureList[textureList.Count - 1].height), Vector2.zero));
                        downloadPathUsed.Add(marketUrl);
                    }
                }
            }
            else if (PlayerPrefs.GetInt(marketUrl) != 0 && !iConUrl.EndsWith("b.jpg"))
            {
                // This branch is for a market URL already seen; it reuses the icon loaded for it.
                iconAllSpriteUsed.Add(downloadPath.Contains(marketUrl) ? iconSprite[downloadPath.IndexOf(marketUrl)] : iconSpriteUsed[downloadPathUsed.IndexOf(marketUrl)]);
                downloadAllPathUsed.Add(marketUrl);
            }



            yield return new WaitForSeconds(0.5f);

        }
        // The loop appends from the "Used" lists first, then from the repeats, until five icons
        // are in the front list or both sources are empty. For example, 3 front icons, 1 used and
        // 2 repeats end at 5 by taking the used one, then one repeat. Being a do-while, it appends
        // once even when the front list already holds five or more.
        do
        {
            if (iconSpriteUsed.Count > 0)
            {
                iconSprite.Add(iconSpriteUsed[0]);
                iconSpriteUsed.Remove(iconSpriteUsed[0]);
                downloadPath.Add(downloadPathUsed[0]);
                downloadPathUsed.Remove(downloadPathUsed[0]);
            }
            else if (iconAllSpriteUsed.Count > 0)
            {
                iconSprite.Add(iconAllSpriteUsed[0]);
                iconAllSpriteUsed.Remove(iconAllSpriteUsed[0]);
                downloadPath.Add(downloadAllPathUsed[0]);
                downloadAllPathUsed.Remove(downloadAllPathUsed[0]);
            }
            else
            {
                break;
            }
        }
        while (iconSprite.Count < 5);
        moreGameCount = 0;
        // The list counts as loaded only with at least five icons.
        if (iconSprite.Count >= 5)
        {
            isMoreGamesLoaded = true;
        }
        moreGameCount = isMoreGamesLoaded ? moreGameCount : 0;
        // Listeners hear about the result whether or not the list loaded.
        if (SystemPorting.onOpenMore != null)
        {
            SystemPorting.onOpenMore.Invoke();
        }
    }
    #endregion
}
