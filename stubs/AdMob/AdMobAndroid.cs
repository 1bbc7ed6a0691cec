// Stand-in for the AdMob Android plugin, an ad service that can't be had here: it shows no ad and logs each request.
// An interstitial is ready once requested and until displayed.
using UnityEngine;

public enum AdMobAndroidAd { SmartBanner }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid {
	static bool interstitialReady;

	public static void init (string publisherId) {
		Debug.Log ("AdMob init " + publisherId);
	}

	public static void setTestDevices (string[] testDevices) {
		Debug.Log ("AdMob test devices " + string.Join (", ", testDevices));
	}

	public static void requestInterstital (string interstitialUnitId) {
		interstitialReady = true;
		Debug.Log ("AdMob interstitial requested " + interstitialUnitId);
	}

	public static bool isInterstitalReady () {
		return interstitialReady;
	}

	public static void displayInterstital () {
		interstitialReady = false;
		Debug.Log ("AdMob interstitial displayed");
	}

	public static void createBanner (AdMobAndroidAd adType, AdMobAdPlacement placement) {
		Debug.Log ("AdMob banner " + adType + " " + placement);
	}

	public static void destroyBanner () {
		Debug.Log ("AdMob banner destroyed");
	}
}
