/*
 * Keeps one PremiumFeaturesManager across scene loads, exposed through Instance.
 */
using UnityEngine;
using EasyMobile;

public class PremiumFeaturesManager : MonoBehaviour {

	[Header ("Check to enable premium features (require EasyMobile plugin)")]
	public bool enablePremiumFeatures = true;


	// Public accessor
	public static PremiumFeaturesManager Instance{ get; private set; }

	void Awake()
	{
		// A later copy destroys its whole GameObject.
		if (Instance != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
}
