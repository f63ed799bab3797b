/*
 * Drives a home screen. Awake schedules a banner ad call after half a second, keeps the screen
 * awake, resets storeManage.startedButtons and activates the stored cannon under "Cannons". After
 * a further 0.1 s, OnEnableHome counts the children of three level containers whose first child is
 * inactive and shows each count out of 15. The public methods are button handlers: each plays a
 * tap sound through SoundManager, then loads the store scene, toggles popups, flips the
 * GlobalValue sound and vibrate flags while swapping icons, or opens game service screens. Escape
 * closes the settings popup, or quits if it is already closed.
 */
using EasyMobile;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class HomeManager : MonoBehaviour {

	public Text ocean_txt, desert_txt, snow_text;
	[SerializeField] GameObject settingPopUp;
	[SerializeField] Sprite onVibrateSprite, offVibrateSprite, onSoundSprite, offSoundSprite;
	[SerializeField] GameObject subSettingPop, AdsAskPop;

	/// <summary>
	/// Cleared and refilled on each OnEnableHome run; only their Count is read.
	/// </summary>
	List<GameObject> OceanLevels = new List<GameObject>();
	List<GameObject> DesertLevels = new List<GameObject>();
	List<GameObject> SnowLevels = new List<GameObject>();

	IEnumerator iswaitads()
	{       
		yield return new WaitForSeconds(.5f);
		AdsCotroller.banenrShowAds();
	}
	void Awake ()
	{
		StartCoroutine (iswaitads ());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		storeManage.startedButtons = 0;
		// GetInt returns 0 for a missing key, so a first launch selects cannon 1. The stored value
		// is 1-based, hence the -1 below: a stored 3 activates child index 2.
		if (PlayerPrefs.GetInt ("currentCannon") == 0) {
			PlayerPrefs.SetInt ("currentCannon", 1);
		}
		GameObject.Find ("Cannons").gameObject.transform.GetChild (PlayerPrefs.GetInt ("currentCannon") - 1).gameObject.SetActive (true);
		StartCoroutine (OnEnableHome ());
	}
	void Update ()
	{
		// With settings open, Escape only closes the popup; a second press quits.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (settingPopUp.activeSelf) {
				settingPopUp.SetActive (false);
			}
			else {
				Application.Quit ();
			}
		}
	}
	IEnumerator OnEnableHome ()
	{
		yield return new WaitForSeconds (.1f);
		OceanLevels.Clear ();
		for (int i = 0; i < GameObject.Find ("OceanLevels").gameObject.transform.childCount; i++) {
			// A level counts when its first child is inactive, so every level object needs at
			// least one child.
			if (GameObject.Find ("OceanLevels").gameObject.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject.activeSelf == false) {
				OceanLevels.Add (GameObject.Find ("OceanLevels").gameObject.transform.GetChild (i).gameObject);
			}
		}
		if (OceanLevels.Count > 0) {
			// The denominator is fixed at 15 whatever childCount is, so 4 matches show "4/15".
			ocean_txt.text = OceanLevels.Count.ToString () + "/15";
		}
		else {
			ocean_txt.text = "0/15";
		}

		DesertLevels.Clear ();
		for (int i = 0; i < GameObject.Find ("DesertLevels").gameObject.transform.childCount; i++) {
			if (GameObject.Find ("DesertLevels").gameObject.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject.activeSelf == false) {
				DesertLevels.Add (GameObject.Find ("DesertLevels").gameObject.transform.GetChild (i).gameObject);
			}
		}
		if (DesertLevels.Count > 0) {
			desert_txt.text = DesertLevels.Count.ToString () + "/15";
		}
		else {
			desert_txt.text = "0/15";
		}

		SnowLevels.Clear ();
		for (int i = 0; i < GameObject.Find ("SnowLevels").gameObject.transform.childCount; i++) {
			if (GameObject.Find ("SnowLevels").gameObject.transform.GetChild (i).gameObject.transform.GetChild (0).gameObject.activeSelf == false) {
				SnowLevels.Add (GameObject.Find ("SnowLevels").gameObject.transform.GetChild (i).gameObject);
			}
		}
		if (SnowLevels.Count > 0) {
			snow_text.text = SnowLevels.Count.ToString () + "/15";
		}
		else {
			snow_text.text = "0/15";
		}
	}

	public void store ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		SceneManager.LoadScene ("Store");
	}

	public void setting ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		settingPopUp.SetActive (true);

		// The popup is activated first because GameObject.Find only returns active objects, and
		// "Sound" and "Vibrate" are looked up by name.
		if (GlobalValue.isSound) {
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = onSoundSprite;
		}
		else {
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = offSoundSprite;
		}
		if (GlobalValue.isVibrate) {
			GameObject.Find ("Vibrate").GetComponent<Image> ().sprite = onVibrateSprite;
		}
		else {
			GameObject.Find ("Vibrate").GetComponent<Image> ().sprite = offVibrateSprite;
		}
	}

	public void achievement ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		// When services are not initialized, a tap only starts Init; the achievements screen opens
		// on a later tap.
		if (EasyMobile.GameServices.IsInitialized ()) {
			EasyMobile.GameServices.ShowAchievementsUI ();
		}
		else {
			EasyMobile.GameServices.Init ();
		}
	}

	public void leaderboard ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		if (EasyMobile.GameServices.IsInitialized ()) {
			EasyMobile.GameServices.ShowLeaderboardUI ();
		}
		else {
			EasyMobile.GameServices.Init ();
		}
	}

	public void soundBtn ()
	{
		// The flag is flipped first, then the icon follows the new value.
		GlobalValue.isSound = !GlobalValue.isSound;
		if (GlobalValue.isSound) {
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = onSoundSprite;
		}
		else {
			GameObject.Find ("Sound").GetComponent<Image> ().sprite = offSoundSprite;
		}
		FindObjectOfType<SoundManager> ().onButtonTap ();
	}

	public void vibrateBtn ()
	{
		GlobalValue.isVibrate = !GlobalValue.isVibrate;
		if (GlobalValue.isVibrate) {
			GameObject.Find ("Vibrate").GetComponent<Image> ().sprite = onVibrateSprite;
			// Vibrates only when the option is switched on.
			Vibration.Vibrates (50);
		}
		else {
			GameObject.Find ("Vibrate").GetComponent<Image> ().sprite = offVibrateSprite;
		}
		FindObjectOfType<SoundManager> ().onButtonTap ();

	}

	public void noAdsBtn ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		subSettingPop.SetActive (false);
		// noAdsBtn and cancel swap which of these two panels is visible.
		AdsAskPop.SetActive (true);
	}

	public void closeSetting ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		settingPopUp.SetActive (false);
	}

	public void removeAdsConfirm ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();

		// Reads the int stored under the key held in GlobalValue.levelReached, 0 if unset, and
		// passes it on as text.
		ShareIntent.ShareScore (PlayerPrefs.GetInt (GlobalValue.levelReached).ToString ());
	}

	public void cancel ()
	{
		FindObjectOfType<SoundManager> ().onButtonTap ();
		subSettingPop.SetActive (true);
		AdsAskPop.SetActive (false);
	}

	void OnDestroy ()
	{
		// Stops iswaitads or OnEnableHome if either is still waiting, so they do not run after the
		// object is destroyed.
		StopAllCoroutines ();
		Caching.ClearCache ();
	}
}
