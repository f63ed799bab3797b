/*
 * Plays the game's one-shot sound effects from one object that survives scene loads and is
 * reachable through the static instance field. Start adds one shared AudioSource. Each public
 * on... method first checks GlobalValue.isSound. It then plays its clip on the shared source if
 * that source is idle; if not, it plays on a temporary child object with its own AudioSource,
 * which is destroyed once the clip's length has passed, so overlapping sounds don't cut each other
 * off. The play methods read aSource without a null check, so they rely on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Main AudioSource. It is not serialized, so it starts null and Start creates it; it is reused
    /// by whichever sound asks while it is idle.
    /// </summary>
    private AudioSource aSource;
    /// <summary>
    /// Clips assigned in the Inspector, one per play method. A clip left unassigned makes the busy
    /// path throw, because that clip's length sets when the temporary object is destroyed.
    /// </summary>
    [SerializeField] private AudioClip yellowFire;
    [SerializeField] private AudioClip redFire;
    [SerializeField] private AudioClip blueFire;
    [SerializeField] private AudioClip boostFire;
    [SerializeField] private AudioClip coinClip;
    [SerializeField] private AudioClip circleUpClip;
    [SerializeField] private AudioClip lvlClearClip;
    [SerializeField] private AudioClip lvlFailClip;
    [SerializeField] private AudioClip ringBreakClip;
    [SerializeField] private AudioClip buttonClip;
    [SerializeField] private AudioClip buyClip;
    [SerializeField] private AudioClip notAvailableClip;
    [SerializeField] private AudioClip notInternetClip;

    /// <summary>
    /// Assigned in Start, not in Awake, and read by the Awake of any later SoundManager to decide
    /// whether it removes itself.
    /// </summary>
    public static SoundManager instance;

    /// <summary>
    /// A SoundManager that wakes while instance already points at a manager destroys its own
    /// GameObject, so a copy placed in a later scene does not stay beside the carried-over one.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // Registers this object as the shared manager and marks it to survive scene loads; the
        // temporary children added later sit under it and move with it.
        instance = this;
        DontDestroyOnLoad(gameObject);
        // aSource is never serialized, so on a fresh object this branch runs. Volume starts at 0
        // and each play method sets its own level before Play; loop and playOnAwake are off, so
        // the source only sounds when told.
        if (!aSource)
        {
            aSource = gameObject.AddComponent<AudioSource>();
            aSource.volume = 0.0f;
            aSource.loop = false;
            aSource.playOnAwake = false;
        }
    }






    /// <summary>
    /// Yellow fire shot at volume 0.1. If the main source is still playing, for example a coin
    /// sound from a moment ago, a new child GameObject gets its own non-looping AudioSource, plays
    /// the clip and is destroyed after clip.length seconds. Otherwise the main source is reused and
    /// its clip replaced.
    /// </summary>
    public void onYellowFire()
    {
        if (GlobalValue.isSound)
        {
            // Only the main source is checked and temporary sources are never reused, so three
            // sounds overlapping give the main source plus two temporary objects.
            if (aSource.isPlaying)
            {
                // AddComponent below returns the new source, and the following GetComponent calls
                // fetch that same component.
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.1f;
                _newAudioSource.GetComponent<AudioSource>().clip = yellowFire;
                _newAudioSource.GetComponent<AudioSource>().Play();
                // The delay equals the clip's duration in seconds, so the object lives just long
                // enough for one play.
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                // Volume is set on every call because the shared source keeps whatever level the
                // previous sound left on it.
                aSource.volume = 0.1f;
                aSource.clip = yellowFire;
                aSource.Play();
            }
        }
    }
    /// <summary>
    /// Same busy-or-idle choice as yellow fire, with redFire at 0.1.
    /// </summary>
    public void onRedFire()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.1f;
                _newAudioSource.GetComponent<AudioSource>().clip = redFire;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.1f;
                aSource.clip = redFire;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Blue fire, also at 0.1, so all three colored shots share one level.
    /// </summary>
    public void onBlueFire()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.1f;
                _newAudioSource.GetComponent<AudioSource>().clip = blueFire;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.1f;
                aSource.clip = blueFire;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Boost plays at 0.25, two and a half times the 0.1 used for the colored shots.
    /// </summary>
    public void onBoostFire()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.25f;
                _newAudioSource.GetComponent<AudioSource>().clip = boostFire;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.25f;
                aSource.clip = boostFire;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Coin pickup at 0.2.
    /// </summary>
    public void onCoinget()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.2f;
                _newAudioSource.GetComponent<AudioSource>().clip = coinClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.2f;
                aSource.clip = coinClip;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Circle-up at 0.5, the highest volume any method here uses.
    /// </summary>
    public void onCircleUp()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.5f;
                _newAudioSource.GetComponent<AudioSource>().clip = circleUpClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.5f;
                aSource.clip = circleUpClip;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Level clear at 0.2. If a shot or coin sound is still going, it plays on a temporary source
    /// instead of replacing that sound's clip.
    /// </summary>
    public void onLevelClear()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.2f;
                _newAudioSource.GetComponent<AudioSource>().clip = lvlClearClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.2f;
                aSource.clip = lvlClearClip;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Level fail at 0.2, on the same two paths.
    /// </summary>
    public void onLevelFail()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.2f;
                _newAudioSource.GetComponent<AudioSource>().clip = lvlFailClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.2f;
                aSource.clip = lvlFailClip;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Ring break at 0.2.
    /// </summary>
    public void onRingBreak()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.2f;
                _newAudioSource.GetComponent<AudioSource>().clip = ringBreakClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.2f;
                aSource.clip = ringBreakClip;
                aSource.Play();
            }
        }
    }

    /// <summary>
    /// Button tap at 0.4. The store's back and play handlers call it through FindObjectOfType.
    /// </summary>
    public void onButtonTap()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.4f;
                _newAudioSource.GetComponent<AudioSource>().clip = buttonClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.4f;
                aSource.clip = buttonClip;
                aSource.Play();
            }
        }
    }


    /// <summary>
    /// Purchase sound at 0.4, played by the store when a tapped cannon unlocks.
    /// </summary>
    public void onBuyCannon()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.4f;
                _newAudioSource.GetComponent<AudioSource>().clip = buyClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.4f;
                aSource.clip = buyClip;
                aSource.Play();
            }
        }

    }

    /// <summary>
    /// Refusal sound at 0.4, played by the store when a locked cannon is tapped without enough
    /// level or gems.
    /// </summary>
    public void onNotAvailable()
    {
        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.4f;
                _newAudioSource.GetComponent<AudioSource>().clip = notAvailableClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.4f;
                aSource.clip = notAvailableClip;
                aSource.Play();
            }
        }
        
    }
    /// <summary>
    /// No-internet sound at 0.4, with the same busy-or-idle choice as the others.
    /// </summary>
    public void onNotinternet_c()
    {

        if (GlobalValue.isSound)
        {
            if (aSource.isPlaying)
            {
                GameObject _newAudioSource = new GameObject();
                _newAudioSource.transform.SetParent(transform);
                _newAudioSource.AddComponent<AudioSource>().loop = false;
                _newAudioSource.GetComponent<AudioSource>().volume = 0.4f;
                _newAudioSource.GetComponent<AudioSource>().clip = notInternetClip;
                _newAudioSource.GetComponent<AudioSource>().Play();
                Destroy(_newAudioSource, _newAudioSource.GetComponent<AudioSource>().clip.length);
            }
            else
            {
                aSource.volume = 0.4f;
                aSource.clip = notInternetClip;
                aSource.Play();
            }
        }
        

    }





}
