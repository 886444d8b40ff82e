using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System;

public class UnityAdsManager : MonoBehaviour {
    public static UnityAdsManager SharedInstance = null;
    static bool _resultDelivered;
    static Action<ShowResult, string> resultCallback;
    string _rewardkey;
    [SerializeField]private string gameID_Adroid = "YOUR_ANDROID_GAME_ID";
    [SerializeField]private string gameID_iOS = "YOUR_IOS_GAME_ID";


    public void Awake() {
        #if UNITY_IPHONE
        string gameId = gameID_iOS;
        #else
        string gameId = gameID_Adroid;
        #endif
        if (SharedInstance == null) {
            DontDestroyOnLoad(this.gameObject);
            SharedInstance = this;
        } else {
            Destroy(this.gameObject);
        }
        Advertisement.Initialize(gameId, false);
    }

    public void ShowAd(string zone = null) {
        ShowAd(zone, string.Empty, null);
    }

    public void ShowAd(string zone, string rewardKey) {
        ShowAd(zone, rewardKey, null);
    }

    public void ShowAd(string zone, string rewardkey, Action<UnityEngine.Advertisements.ShowResult, string> callback) {
        _resultDelivered = false;
        resultCallback = callback;
        if (string.Equals(zone, string.Empty)) {
            zone = null;
        }
        if (string.Equals(rewardkey, string.Empty)) {
            rewardkey = null;
        }
        _rewardkey = rewardkey;
        if (Advertisement.isReady(zone)) {
            ShowOptions show = new ShowOptions();
            show.resultCallback = AdCallbackhandler;
            Advertisement.Show(zone, show);
        } else {
            AdCallbackhandler(ShowResult.Failed);
        }

    }

    void AdCallbackhandler(ShowResult result) {
        if (resultCallback != null && _resultDelivered == false) {
            _resultDelivered = true;
            Debug.Log("AdCallbackhandler.... : " + _rewardkey);
            resultCallback(result, _rewardkey);
            resultCallback = null;
            _rewardkey = null;
        }
    }

    IEnumerator WaitForAd() {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}
