// A plain stand-in of the Chartboost interstitial ad service: it caches one interstitial and shows it.
public class ChartBoostManager {
	static ChartBoostManager instance;
	static bool cached;

	public static ChartBoostManager SharedInstance {
		get {
			if (instance == null) {
				instance = new ChartBoostManager();
			}
			return instance;
		}
	}

	public void CacheInterstitial() {
		cached = true;
		UnityEngine.Debug.Log("ChartBoost: interstitial cached");
	}

	public void ShowInterstitial() {
		if (!cached) {
			UnityEngine.Debug.Log("ChartBoost: no interstitial cached, nothing shown");
			return;
		}
		cached = false;
		UnityEngine.Debug.Log("ChartBoost: interstitial shown");
	}
}
