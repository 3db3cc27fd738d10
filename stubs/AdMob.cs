// Stand-in for the ad service: prints where an interstitial ad would show; no network.
using UnityEngine;

public class AdMob : MonoBehaviour {
	public static AdMob Instance;

	void Awake() {
		Instance = this;
	}

	public void ShowInterstitialOnStart() {
		Debug.Log("Ad: interstitial shown");
	}
}
