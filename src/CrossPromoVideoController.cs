/*
 * Shows a promo panel that plays a video for another game, picked from a comma-separated list that
 * is downloaded from a server or read from a cached copy in persistent data. Start loads the saved
 * rotation index and calls CheckShouldUpdateTextFromServer. That method either starts the download
 * coroutine or reads the cache, and both paths then start ShowVideoWithIndex. ShowVideoWithIndex
 * finds the video file, binds it to a render texture, scales the panel in and stores which game
 * comes next. The static HideCrossPromo sets a flag that keeps a later ShowVideoWithIndex from
 * scaling the panel in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;
using System.IO;
using System;

public class CrossPromoVideoController : MonoBehaviour
{
    /// <summary>
    /// Values are cast to int and compared with row indices in ShowVideoWithIndex, so their order
    /// has to match the row order of the list; the row equal to thisGameName is skipped.
    /// </summary>
    public enum GameName
    {
        SuckItUp,
        BouncyHero,
        TankBuddies,
        GoGoJelly,
        Glides,
        InfinitePool
    }
    
    /// <summary>
    /// Set in Awake, so the static PlayVideo and HideCrossPromo act on the last object that woke.
    /// </summary>
    static CrossPromoVideoController instance;
    RenderTexture renderTexture;
    public Text title;
    public VideoPlayer videoPlayer;
    public RawImage rawImage;

    private string crossPromoteURLLink;
    
    /// <summary>
    /// Rows of the promo list; null until the download or the cache read fills it.
    /// </summary>
    string[] lines;
    
    /// <summary>
    /// Persisted under "nextCrossPromoGameIndex"; GetInt gives 0 when the key is unset.
    /// </summary>
    int nextCrossPromoGameIndex;
    public GameName thisGameName;
    
    /// <summary>
    /// Checked in ShowVideoWithIndex after its downloads; nothing here sets it back to false.
    /// </summary>
    private bool shouldHide = false;

    void Awake()
    {
        instance = this;
        // Starts at scale zero so nothing shows until a video is ready.
        transform.localScale = Vector3.zero;


    }


    // Use this for initialization
    void Start()
    {
        nextCrossPromoGameIndex = PlayerPrefs.GetInt("nextCrossPromoGameIndex");
        CheckShouldUpdateTextFromServer();
    }

    /// <summary>
    /// When an instance and a video player exist, this only hides the panel; it never calls Play.
    /// </summary>
    public static void PlayVideo()
    {
        if (instance == null)
        {
            return;
        }
        
        if (instance.videoPlayer == null)
        {
            return;
        }
        
        HideCrossPromo();
    }

    public static void HideCrossPromo()
    {
        if (instance == null)
        {
            return;
        }
        
        instance.shouldHide = true;
        // Killing running tweens first stops a scale-in that is still going from fighting the
        // scale-out.
        instance.transform.DOKill();
        instance.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);   
        
    }


    /// <summary>
    /// Sends an analytics event with the shown title and this game's name, then opens the store
    /// link stored by ShowVideoWithIndex, which is still unset if no video has been shown.
    /// </summary>
    public void OnPressPlayButton()
    {
        string eventName = "CrossPromo";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("GameTitle", title.text);
        dictionary.Add("ThisGame", thisGameName.ToString());
        Analytics.CustomEvent(eventName, dictionary);

        Application.OpenURL(crossPromoteURLLink);
    }

    void CheckShouldUpdateTextFromServer()
    {
        //check if day is different, download new text from server
        DateTime thisDay = UnbiasedTime.Instance.Now();
        // Read before the key is written, so the first run still takes the download path even
        // though the stored day then matches.
        bool hasKey = PlayerPrefs.HasKey("LastUpdateText");
        if(!hasKey)
        {
            PlayerPrefs.SetString("LastUpdateText", thisDay.ToBinary().ToString());
        }
        // The stored value is DateTime.ToBinary written as decimal text, and FromBinary reads it
        // back.
        long lastUpdateTextInt = System.Convert.ToInt64(PlayerPrefs.GetString("LastUpdateText"));
        DateTime lastUpdateTextDay = DateTime.FromBinary(lastUpdateTextInt);
        
        // Only the day-of-month is compared: day 5 of one month and day 5 of the next count as the
        // same day, so the cache is used.
        if(thisDay.Day != lastUpdateTextDay.Day || !hasKey)
        {
            StartCoroutine("UpdateTextFromServer");
        }else
        {
            //load from local
            string textPath = this.GetApplicationDataPath() + "CrossPromote"+".txt";
            // If the cached file is missing, nothing is shown in this session.
            if(File.Exists(textPath))
            {
                string text = File.ReadAllText(textPath);
                // RemoveEmptyEntries drops blank lines, including the one after a trailing
                // newline.
                lines = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                
                StartCoroutine("ShowVideoWithIndex", nextCrossPromoGameIndex);
            }
        }
        
    }

    /// <summary>
    /// On a request error it logs and stops, leaving lines null and the panel hidden. On success it
    /// writes the raw bytes to the cache before parsing the same text.
    /// </summary>
    IEnumerator UpdateTextFromServer()
    {

        string textPath = this.GetApplicationDataPath() + "CrossPromote"+".txt";

        WWW wwwCrossPromoTextURL = new WWW("https://crosspromo.example/CrossPromote.txt");
				yield return wwwCrossPromoTextURL;
				
				if (!string.IsNullOrEmpty(wwwCrossPromoTextURL.error))
            {
                Debug.Log(wwwCrossPromoTextURL.error);
                yield break;
            }
            File.WriteAllBytes(textPath, wwwCrossPromoTextURL.bytes);
            lines = wwwCrossPromoTextURL.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            StartCoroutine("ShowVideoWithIndex", nextCrossPromoGameIndex);

    }

    /// <summary>
    /// Each field getter trims the row and splits it on commas. Fields 0 to 3 are the name, the
    /// store URL, the video URL and the video file name. A row with fewer fields throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string GetNameForIndex(int index)
    {
        return lines[index].Trim().Split(',')[0];
    }
    
    private string GetAppURLForIndex(int index)
    {
        return lines[index].Trim().Split(',')[1];
    }
    private string GetAppVideoURLPromoForIndex(int index)
    {
        return lines[index].Trim().Split(',')[2];
    }
    
    private string GetVideoNameForIndex(int index)
    {
        return lines[index].Trim().Split(',')[3];
    }


    IEnumerator ShowVideoWithIndex(int index)
    {
        // Skips this game's own row. With 6 rows and thisGameName GoGoJelly (3), index 3 becomes
        // 4, and index 5 would wrap to 0.
        if (index == (int) thisGameName)
        {
            index = (index + 1)%lines.Length;
        }
        var fileName = GetVideoNameForIndex(index);
        string videoPath = this.GetApplicationDataPath() + fileName + ".mov";
        string streamingAssetPath = this.GetStreamingAssetPath() + fileName + ".mov";
        
        //check local first, if not get from server
        if (File.Exists(streamingAssetPath))
        {
            videoPath = streamingAssetPath;
        }
        else if (!File.Exists(videoPath))
            {
                WWW wwwLoadVideo = new WWW(GetAppVideoURLPromoForIndex(index));
                yield return wwwLoadVideo;

                // If the video download fails, the coroutine ends quietly and the panel stays
                // hidden.
                if (!string.IsNullOrEmpty(wwwLoadVideo.error))
                {
                    yield break;
                }

                
                File.WriteAllBytes(videoPath, wwwLoadVideo.bytes);
            }
        
        

        videoPlayer.url = videoPath;

        // Each call makes a new 270x270 texture, which the player and the raw image share.
        renderTexture = new RenderTexture(270, 270, 0);
        
        videoPlayer.targetTexture = renderTexture;
        
        rawImage.texture = renderTexture;
        
        // Checked after any download wait, so a hide requested during the download still wins.
        if (instance.shouldHide)
        {
            yield break;
        }
        
        transform.DOKill();
        transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);    
        videoPlayer.Play();
        
        crossPromoteURLLink = GetAppURLForIndex(index);
        title.text = GetNameForIndex(index);


        // Moves the rotation on, skipping this game, and saves it so the next session shows the
        // following game. With 6 rows and own index 2, showing row 1 gives 2, which is skipped to
        // 3.
        index = (index + 1) % lines.Length;
        if (index == (int) thisGameName)
        {
            index = (index + 1)%lines.Length;
        }
        nextCrossPromoGameIndex = index;
        PlayerPrefs.SetInt("nextCrossPromoGameIndex", nextCrossPromoGameIndex);

    }


    string GetStreamingAssetPath()
    {
        // The trailing slash lets callers append a file name directly.
        return Application.streamingAssetsPath + "/";
    }

    string GetApplicationDataPath()
    {
        return Application.persistentDataPath + "/";
    }
}
