/*
 * Runs one level scene, keeping its score, best score, gems and level progress in PlayerPrefs,
 * which also carries them between scenes. Start decides whether the score carries over and sizes
 * the progress bar from the count of "Bottle"-tagged objects. Update rewrites every label from
 * PlayerPrefs each frame, runs the fail-popup countdown, reports new best scores and starts the
 * completion coroutines once. The button handlers reload, continue or leave the level.
 * BoostFireButton chains camAnimWait and then boostWait to fire one boosted shot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Runtime;
using EasyMobile;
public class GameManager : MonoBehaviour
{
    [SerializeField] private TextMesh scoreDisplay;
    [Header("ProgressBar UIs")]
    public GameObject progressObj;
    /// <summary>
    /// tempInt is one bottle's share of the bar, set in Start; amount is the fill the bar eases
    /// toward in Update, and nothing in this class writes it.
    /// </summary>
    public float tempInt, amount;

    [Header("All Bottles")]
    [SerializeField] private GameObject[] allBottles;

    [Header("Objects of Fail Popup")]
    public GameObject failPanel;
    [SerializeField] private Text failCurrentScoreTxt;
    [SerializeField] private Text failBestScoreTxt;
    [SerializeField] private GameObject continueBtn;
    public GameObject failWaitProgressor;
    public GameObject ErrPanel;

    [Header("Objects of Complete Popup")]
    public GameObject completePanel;
    [SerializeField] private Text completeLevelTxt;
    [SerializeField] private Text completeCurrentScoreTxt;
    [SerializeField] private Text completeBestScoreTxt;

    /// <summary>
    /// Set once the completion coroutines start, so the frame-by-frame completion check cannot
    /// start them again.
    /// </summary>
    private bool completeStarted;
    public bool BoostBool;
    /// <summary>
    /// True from an accepted BoostFireButton press until boostWait ends, so a second press cannot
    /// start an overlapping boost.
    /// </summary>
    private bool isBoosting;

    /// <summary>
    /// Shows the banner half a second after Start.
    /// </summary>
    IEnumerator iswaitads()
    {
        yield return new WaitForSeconds(0.5f);
        AdsCotroller.banenrShowAds();
    }

    void Awake()
    {
        // The stored cannon number is 1-based: currentCannon 1 turns on child 0 of "Cannons".
        GameObject.Find("Cannons").gameObject.transform.GetChild(PlayerPrefs.GetInt("currentCannon") - 1).gameObject.SetActive(true);
    }
    
    void Start()
    {
        StartCoroutine(iswaitads());

        // A setZero of 0, which GetInt also returns before the key exists, clears the score; retry
        // writes 0 again so a restarted level begins from zero.
        if (PlayerPrefs.GetInt("setZero") == 0)
        {
            PlayerPrefs.SetInt("CurrentScore", 0);
            PlayerPrefs.SetInt("setZero", 1);
        }
        // A stored level above this scene's index means an earlier level was loaded (crntLvl 5,
        // scene 3), so the score restarts; moving forward keeps it.
        if (PlayerPrefs.GetInt("crntLvl") > SceneManager.GetActiveScene().buildIndex)
        {
            PlayerPrefs.SetInt("CurrentScore", 0);
        }
        PlayerPrefs.SetInt("crntLvl", SceneManager.GetActiveScene().buildIndex);
        allBottles = GameObject.FindGameObjectsWithTag("Bottle");


        // Four bottles give 0.25 per bottle.
        tempInt = 1f / allBottles.Length;

        // The build index is shown as the level number, so scene 0, which Escape loads, is not
        // counted as a level.
        progressObj.transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Text>().text = SceneManager.GetActiveScene().buildIndex.ToString();
        progressObj.transform.GetChild(2).transform.GetChild(0).gameObject.GetComponent<Text>().text = (SceneManager.GetActiveScene().buildIndex + 1).ToString();
        progressObj.transform.GetChild(3).GetComponent<Text>().text = "LEVEL " + SceneManager.GetActiveScene().buildIndex.ToString();
    }

    void Update()
    {
        scoreDisplay.text = PlayerPrefs.GetInt("CurrentScore").ToString();
        

        // At 0.15 per second, filling the whole bar from 0 to 1 takes about 6.7 seconds.
        progressObj.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = Mathf.MoveTowards(progressObj.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount, amount, 0.15f * Time.deltaTime);

        // Best score and the leaderboard report change only while the current score is above the
        // stored best, so each new high score is reported again.
        if (PlayerPrefs.GetInt("CurrentScore") > PlayerPrefs.GetInt("bestScore"))
        {
            PlayerPrefs.SetInt("bestScore", PlayerPrefs.GetInt("CurrentScore"));
            GameServices.GetLeaderboardByName("leaderboard_score");
            GameServices.ReportScore(PlayerPrefs.GetInt("bestScore"), "leaderboard_score", null);
        }

        failCurrentScoreTxt.text = PlayerPrefs.GetInt("CurrentScore").ToString();
        failBestScoreTxt.text = "BEST - " + PlayerPrefs.GetInt("bestScore").ToString();

        completeLevelTxt.text = "LEVEL " + SceneManager.GetActiveScene().buildIndex.ToString();
        completeCurrentScoreTxt.text = PlayerPrefs.GetInt("CurrentScore").ToString();
        completeBestScoreTxt.text = "BEST - " + PlayerPrefs.GetInt("bestScore").ToString();

        GameObject.Find("coinTxt").GetComponent<Text>().text = PlayerPrefs.GetInt("gems").ToString();

        // The timer loses 0.01 per frame, not per second, so a full bar lasts 100 frames; it
        // pauses while the error panel is open.
        if (failPanel.activeSelf == true && ErrPanel.activeSelf == false)
        {
            failWaitProgressor.GetComponent<Image>().fillAmount = failWaitProgressor.GetComponent<Image>().fillAmount - 0.01f;
            if (failWaitProgressor.GetComponent<Image>().fillAmount <= 0)
            {
                // At zero the continue button shrinks to nothing and its image and the timer's
                // backing image are hidden; startAgain turns the images back on.
                if (continueBtn.GetComponent<RectTransform>().localScale.x >= 0)
                {
                    continueBtn.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
                }
                if (continueBtn.GetComponent<RectTransform>().localScale.x <= 0)
                {
                    continueBtn.GetComponent<Image>().enabled = false;
                    failWaitProgressor.transform.parent.GetComponent<Image>().enabled = false;
                }
            }
        }

        // The level counts as complete when the main bottle's first child has exactly one child
        // left. completeStarted keeps the completion and the gem reward from starting again on
        // later frames.
        if (GameObject.FindGameObjectWithTag("mainBottle").transform.GetChild(0).transform.childCount == 1 && !completeStarted)
        {
            StartCoroutine(lvlComplete());

            StartCoroutine(gemAnim());

            completeStarted = true;

        }

        // Escape goes to scene 0 only when no popup is open; with the fail popup and error panel
        // open it does what okBtn does.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (failPanel.activeSelf == false && completePanel.activeSelf == false && ErrPanel.activeSelf == false)
            {
                SceneManager.LoadScene(0);
            }
            else if (failPanel.activeSelf == true && completePanel.activeSelf == false && ErrPanel.activeSelf == true)
            {
                ErrPanel.SetActive(false);
                failPanel.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Enables the gem animation 0.4 seconds after completion; gemAnimComplete stops it 0.75
    /// seconds later and only then adds 100 gems.
    /// </summary>
    IEnumerator gemAnim()
    {
        yield return new WaitForSeconds(0.4f);
        GameObject.Find("dynamicGem").GetComponent<Animator>().enabled = true;
        StartCoroutine(gemAnimComplete());
    }
    
    IEnumerator gemAnimComplete()
    {
        yield return new WaitForSeconds(0.75f);
        GameObject.Find("dynamicGem").GetComponent<Animator>().enabled = false;
        PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 100);
    }


    /// <summary>
    /// Waits 2.5 seconds for the camera's "backAnim" before showing the completion popup.
    /// </summary>
    IEnumerator lvlComplete()
    {
        Camera.main.gameObject.GetComponent<Animator>().SetTrigger("backAnim");
        yield return new WaitForSeconds(2.5f);
        completePanel.SetActive(true);

        GlobalValue.levelno = Application.loadedLevel;
        // levelReached moves on only when the finished level is the highest so far: finishing
        // level 4 with levelReached 4 stores 5, while replaying level 2 leaves it.
        if (GlobalValue.levelno >= PlayerPrefs.GetInt("levelReached", 0))
        {
            GlobalValue.levelno++;
            PlayerPrefs.SetInt("levelReached", GlobalValue.levelno);
        }

        // On a replay the reported value is the replayed level's index, since levelno is
        // incremented only in the branch above.
        GameServices.GetLeaderboardByName("leaderboard_levels");
        GameServices.ReportScore(GlobalValue.levelno, "leaderboard_levels", null);

        // Each completion compares the stored levelReached with these values, so replaying while
        // it sits at one of them unlocks that achievement again.
        if (PlayerPrefs.GetInt("levelReached") == 3)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("cannon_begin");
            GameServices.UnlockAchievement("cannon_begin", null);
        }
        else if (PlayerPrefs.GetInt("levelReached") == 9)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("shooter_expert");
            GameServices.UnlockAchievement("shooter_expert", null);
        }
        else if (PlayerPrefs.GetInt("levelReached") == 16)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("cannon_master");
            GameServices.UnlockAchievement("cannon_master", null);
        }
        else if (PlayerPrefs.GetInt("levelReached") == 31)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("cannon_champion");
            GameServices.UnlockAchievement("cannon_champion", null);
        }
        else if (PlayerPrefs.GetInt("levelReached") == 36)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("cannon_challenger");
            GameServices.UnlockAchievement("cannon_challenger", null);
        }
        else if (PlayerPrefs.GetInt("levelReached") == 41)
        {
            Debug.Log("level" + PlayerPrefs.GetInt("levelReached"));
            GameServices.GetAchievementByName("cannon_specialist");
            GameServices.UnlockAchievement("cannon_specialist", null);
        }

        // ads_f counts completions; a full-screen ad shows on every second one, at counts 2, 4, 6.
        PlayerPrefs.SetInt("ads_f", (PlayerPrefs.GetInt("ads_f") + 1));
        if ((PlayerPrefs.GetInt("ads_f")%2)==0)
        {
            AdsCotroller.ShowAds();
        }
    }

    /// <summary>
    /// Accepts a press only when the button's fill child is full and no boost is running, and
    /// ignores it once the completion check in Update would pass.
    /// </summary>
    public void BoostFireButton()
    {
        if (GameObject.Find("fireBallBtn").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount == 1 && isBoosting == false)
        {
            if (GameObject.FindGameObjectWithTag("mainBottle").transform.GetChild(0).transform.childCount == 1)
            { 
            }
            else
            {
                Camera.main.gameObject.GetComponent<Animator>().SetTrigger("canBool");
                StartCoroutine(camAnimWait());
                isBoosting = true;
            }
        }
    }

    /// <summary>
    /// 0.65 seconds after the camera's "canBool" trigger, stops the "fire" animator, raises
    /// BoostBool and shows child 2 of the Press_Space_to_Fire object.
    /// </summary>
    IEnumerator camAnimWait()
    {
        yield return new WaitForSeconds(0.65f);
        GameObject.Find("fire").gameObject.GetComponent<Animator>().enabled = false;
        Camera.main.gameObject.GetComponent<Animator>().ResetTrigger("canBool");
        BoostBool = true;
        FindObjectOfType<Press_Space_to_Fire>().gameObject.transform.GetChild(2).gameObject.SetActive(true);
        StartCoroutine(boostWait());
    }

    /// <summary>
    /// One second later empties the button fill and Press_Space_to_Fire.fireFloat, fires the
    /// boosted bullet and hides child 2; BoostBool is left set.
    /// </summary>
    IEnumerator boostWait()
    {
        yield return new WaitForSeconds(1f);
        GameObject.Find("fireBallBtn").transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;
        Press_Space_to_Fire.fireFloat = 0;
        FindObjectOfType<Press_Space_to_Fire>().boostBulletFire();
        FindObjectOfType<Press_Space_to_Fire>().gameObject.transform.GetChild(2).gameObject.SetActive(false);
        isBoosting = false;
    }

    public void retry()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        // Writing setZero 0 makes the reloaded scene's Start clear the score.
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("setZero", 0);
    }

    /// <summary>
    /// Offline, shows the error panel in place of the fail popup's content; otherwise starts a
    /// rewarded video.
    /// </summary>
    public void continueAgain()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ErrPanel.SetActive(true);
            FindObjectOfType<SoundManager>().onNotinternet_c();
            failPanel.transform.GetChild(0).gameObject.SetActive(false);
            // Removing okBtn before adding it keeps repeated offline taps from stacking handlers.
            GameObject.Find("okBtn").GetComponent<Button>().onClick.RemoveListener(okBtn);
            GameObject.Find("okBtn").GetComponent<Button>().onClick.AddListener(okBtn);

        }
        else
        {
            AdmobController.instance.ShowRewardBasedVideo();
        }
    }

    public void startAgain()
    {
            Debug.Log("video over2");
            // Undoes what the countdown hid when it ran out, then closes the fail popup.
            continueBtn.GetComponent<Image>().enabled = true;
            failWaitProgressor.transform.parent.GetComponent<Image>().enabled = true;
            failPanel.SetActive(false);
    }

    public void nxtBtn()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        Resources.UnloadUnusedAssets();
        // The score carries into the next scene because its index is above the stored crntLvl.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void homebtn()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Closes the error panel and brings back the fail popup's content.
    /// </summary>
    void okBtn()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        ErrPanel.SetActive(false);
        failPanel.transform.GetChild(0).gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        // Stops pending delayed steps before the scene's objects are gone.
        StopAllCoroutines();
        Caching.ClearCache();
    }
}
