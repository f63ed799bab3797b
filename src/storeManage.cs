/*
 * Drives one cannon button in the store scene. Each button's Start reads a PlayerPrefs string
 * keyed by its GameObject name to choose between the play sprite and the locked sprite, and then
 * checkIt may unlock it at once by level progress or by spending gems. Tapping a locked button
 * calls selectThisCannon, which unlocks on the same kinds of condition or answers with a refusal
 * sound, a camera shake and optional vibration. Tapping an unlocked button stores its number as
 * currentCannon and loads scene 0. Each unlock path hides child 1, writes "isAvailable" under the
 * name, sets the play sprite and swaps the click listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class storeManage : MonoBehaviour
{
    public Sprite lockedSprite;
    public Sprite playSprite;

    public bool onLevel;               //level ile b bir kez tiklandıktan sonra açılan cannon lar için 
    public bool onGems;                 //gem ile satın alıncak cannonlar için

    /// <summary>
    /// Level threshold for onLevel cannons. The stored level reached must be strictly above it, so
    /// a value of 3 needs a reached value of 4.
    /// </summary>
    [SerializeField] private int levelValue;     //lvl 1,2,3,5,7.....ile satın alıncak cannonlar için ve diğerleri için kullanılcak

    /// <summary>
    /// Static, so it counts Start calls across all button instances. Only the call that brings it
    /// to exactly 1 adds the Back listener, which keeps back() from being added once per button.
    /// </summary>
    public static int startedButtons = 0;

    /// <summary>
    /// Escape, which is also the Android back key, returns to scene 0.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }
    void Start()
    {
        // Writes the gem balance into the pointText label; if no object named pointText exists,
        // this line throws.
        GameObject.Find("pointText").GetComponent<Text>().text = PlayerPrefs.GetInt("gems").ToString();

        // Cannon c1 is marked available on every store start, so it never shows as locked.
        PlayerPrefs.SetString("c1", "isAvailable"); //hazır cannon olarak yükleme

        if (PlayerPrefs.GetString(gameObject.name) == "isAvailable")
        {
            // Child 1 holds the price or lock label; hiding it shows the button as owned.
            transform.GetChild(1).gameObject.SetActive(false);
            GetComponent<Button>().image.sprite = playSprite;
            GetComponent<Button>().onClick.AddListener(playByThis);

        }
        else
        {
            GetComponent<Button>().image.sprite = lockedSprite; //kilitli 
            GetComponent<Button>().onClick.AddListener(selectThisCannon);
        }

        startedButtons = startedButtons + 1;
        if(startedButtons == 1)
        {
            GameObject.Find("Back").GetComponent<Button>().onClick.AddListener(back);
        }

        checkIt();

    }
    void checkIt()
    {
        if (onLevel) //level ile b bir kez tiklandıktan sonra açılan cannon lar için 
        {

            if (PlayerPrefs.GetInt(GlobalValue.levelReached) > levelValue) //quest one tamam
            {
                transform.GetChild(1).gameObject.SetActive(false);
                PlayerPrefs.SetString(gameObject.name, "isAvailable");
                GetComponent<Button>().image.sprite = playSprite;
                GetComponent<Button>().onClick.AddListener(playByThis);
                GetComponent<Button>().onClick.RemoveListener(selectThisCannon);

            }


        }
        else if (onGems && PlayerPrefs.GetString(gameObject.name) != "isAvailable") //gem ile satın alıncak cannonlar için
        {
            // Automatic purchase needs strictly more gems than the price in child 1's Text, which
            // must parse as an integer. With a price of 100, 150 gems unlock the cannon and leave
            // 50. Exactly 100 gems do not unlock it here, but a tap does, because selectThisCannon
            // accepts equal.
            if (PlayerPrefs.GetInt("gems") > int.Parse(transform.GetChild(1).GetComponent<Text>().text))
            {
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") - int.Parse(transform.GetChild(1).GetComponent<Text>().text));
                transform.GetChild(1).gameObject.SetActive(false);
                PlayerPrefs.SetString(gameObject.name, "isAvailable");
                GetComponent<Button>().image.sprite = playSprite;
                GetComponent<Button>().onClick.AddListener(playByThis);
                GetComponent<Button>().onClick.RemoveListener(selectThisCannon);


            }
        }
    }

    /// <summary>
    /// Back button handler. It plays the tap sound, frees assets that are no longer referenced and
    /// returns to scene 0.
    /// </summary>
    void back()
    {

        FindObjectOfType<SoundManager>().onButtonTap();
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(0);
    }

    void playByThis()
    {
        FindObjectOfType<SoundManager>().onButtonTap();
        // The name's first character is dropped and the rest is parsed, so c7 stores 7; a name
        // shaped any other way makes int.Parse throw.
        PlayerPrefs.SetInt("currentCannon", int.Parse(gameObject.name.Substring(1)));
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene(0);

    }

    /// <summary>
    /// Runs only while the button is locked. A cannon with both onLevel and onGems set, or with
    /// neither, matches no branch, and the tap does nothing beyond the log.
    /// </summary>
    void selectThisCannon()
    {
        Debug.Log(gameObject.name);
        if (onLevel && !onGems) //level ile b bir kez tiklandıktan sonra açılan cannon lar için 
        {
            if (PlayerPrefs.GetInt(GlobalValue.levelReached) > levelValue) //quest one tamam
            {
                FindObjectOfType<SoundManager>().onBuyCannon();
                transform.GetChild(1).gameObject.SetActive(false);
                PlayerPrefs.SetString(gameObject.name, "isAvailable");
                GetComponent<Button>().image.sprite = playSprite;
                GetComponent<Button>().onClick.AddListener(playByThis);
                GetComponent<Button>().onClick.RemoveListener(selectThisCannon);
            }

            else
            {
                // Refusal feedback: a sound, a short camera shake and, if vibration is enabled, a
                // vibration of 75 here against 60 in the gem branch.
                FindObjectOfType<SoundManager>().onNotAvailable();
                camShake.Shake(0.4f, 0.05f);
                if (GlobalValue.isVibrate)
                    Vibration.Vibrates(75);
            }

        }
        else if (onGems && !onLevel) //gem ile satın alıncak cannonlar için
        {
            // Equal gems are enough here, unlike the strict test in checkIt.
            if (PlayerPrefs.GetInt("gems") >= int.Parse(transform.GetChild(1).GetComponent<Text>().text))
            {
                FindObjectOfType<SoundManager>().onBuyCannon();
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") - int.Parse(transform.GetChild(1).GetComponent<Text>().text));
                transform.GetChild(1).gameObject.SetActive(false);
                PlayerPrefs.SetString(gameObject.name, "isAvailable");
                GetComponent<Button>().image.sprite = playSprite;
                GetComponent<Button>().onClick.AddListener(playByThis);
                GetComponent<Button>().onClick.RemoveListener(selectThisCannon);
            }
            else
            {
                FindObjectOfType<SoundManager>().onNotAvailable();
                camShake.Shake(0.4f, 0.05f);
                if (GlobalValue.isVibrate)
                    Vibration.Vibrates(60);
            }
        }

    }
}
