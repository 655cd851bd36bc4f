/*
 * Persistent MonoBehaviour that paces interstitial ads and reports ad events to AdAnalytics. Awake
 * checks reachability and, when online, subscribes to banner and interstitial events. Start
 * requests the first interstitial and builds AdAnalytics from the shared Analytics.gua tracker.
 * ShowAd counts plays and, at the threshold, shows the interstitial. It runs the caller's callback
 * at once when no ad has loaded, or leaves it to the dismiss handler when one has. Dismiss,
 * failure, leave-application and scene-load events each request a fresh interstitial.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

    /// <summary>
    /// Replaces numberOfPlaysToShowAd once the first ad is shown, so the first gap and later gaps
    /// can differ.
    /// </summary>
    public int afterFirstTime;
    public delegate void SimpleCallBack();
    public int numberOfPlaysToShowAd;
    public GoogleUniversalAnalytics m_gua;
    public AdAnalytics.CurrentPlatform m_currentPlatform;
    int currentNumberOfPlays;
    SimpleCallBack callbackMethod;
    /// <summary>
    /// Set by the receive event and cleared on failure or dismissal; decides whether ShowAd calls
    /// back immediately.
    /// </summary>
    bool recievedAd;
    bool isConnectedToInternet;
    bool firstTimeInit = true;
    AdAnalytics adAnalytics;
    void Awake()
    {
        // Reachability is read only here, so a connection gained or lost later has no effect on
        // this instance.
        isConnectedToInternet = Application.internetReachability != NetworkReachability.NotReachable;
        Debug.Log(Application.internetReachability);
        // Keeps counters and subscriptions across scene loads; OnLevelWasLoaded then reloads ads
        // for each scene.
        DontDestroyOnLoad(this);
        if (isConnectedToInternet && firstTimeInit)
        {
            Debug.Log("Awoken");

            MoreGamers.OnBannerReceived += HandleOnIASAdReceived;

            AdmobAdAgent.OnFailedToReceiveAdInterstitial += HandleOnFailedToReceiveAdInterstitial;
            AdmobAdAgent.OnReceiveAdInterstitial += HandleOnReceiveAdInterstitial;
            AdmobAdAgent.OnDismissScreenInterstitial += HandleOnDismissScreenInterstitial;
            AdmobAdAgent.OnLeaveApplicationInterstitial += HandleOnLeaveApplicationInterstitial;
            firstTimeInit = false;
        }
    }
    void Start()
    {        
        LoadInterstitialAd();
		m_gua = Analytics.gua;
		adAnalytics = new AdAnalytics(m_gua,m_currentPlatform);
    }

    public void ShowAd(SimpleCallBack callback = null)
    {
        Debug.Log("ShowAd called in Ad Manager");
        currentNumberOfPlays++;
        callbackMethod = callback;
        Debug.Log("Recieved Ad"+recievedAd);
        Debug.Log(currentNumberOfPlays + " / " + numberOfPlaysToShowAd);
        // Example: with numberOfPlaysToShowAd 3 and afterFirstTime 5, calls one and two only run
        // the callback, call three shows an ad and resets the count, and the next ad comes five
        // calls later.
        if (currentNumberOfPlays >= numberOfPlaysToShowAd && isConnectedToInternet)
        {
            currentNumberOfPlays = 0;
            AdmobAd.Instance().ShowInterstitialAd();
            numberOfPlaysToShowAd = afterFirstTime;
            callbackMethod = callback;
            // With no loaded ad no dismiss event follows, so the callback runs here; otherwise
            // HandleOnDismissScreenInterstitial runs it after the ad closes.
            if (! recievedAd)
            {
                Debug.Log("No ad recieved, immediate callback");
                if (callbackMethod != null)
                    callbackMethod.Invoke();
            }
        }
        else
        {
            Debug.Log("No need for ad loading yet");
            if (callbackMethod != null)
                callbackMethod.Invoke();
        }
    }

    public void LoadInterstitialAd()
    {
        if (isConnectedToInternet)
        {
            AdmobAd.Instance().LoadInterstitialAd(true);
            DoInHouseAds();
        }
    }

    void DoInHouseAds()
    {
        // A failed in-house banner request is logged and swallowed so it can't break ad loading.
        try
        {
            MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.LARGE);

        }
        catch (System.Exception e)
        {
            Debug.Log("No IAS found. Ex:" + e.ToString());
        }
    }

    void HandleOnIASAdReceived(object sender, MG.Events.EventBannerArgs e)
    {
        // Level number 99 is reported as "Free flight"; the interstitial handlers use the same
        // mapping.
        if (Tutorial.LevelNumber != 99)
        {
            adAnalytics.IASShown(Tutorial.LevelNumber.ToString());
        }else{
            adAnalytics.IASShown("Free flight");
        }
        // Every UITexture under the IHAD-tagged object, inactive ones included, gets the banner
        // image, and each needs an AdOpener to receive the click URL.
        GameObject IHADParent = GameObject.FindGameObjectWithTag("IHAD");
        UITexture[] textures = IHADParent.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            textures[i].mainTexture = e.Image;
            textures[i].GetComponent<AdOpener>().ParseURL(e.ClickURL);
        }
    }

    void HandleOnDismissScreenInterstitial()
    {
		// An interstitial show is recorded only here, when the ad is dismissed.
		if (Tutorial.LevelNumber != 99)
	  	{
			adAnalytics.InterstitialShown(Tutorial.LevelNumber.ToString());
		}else{
			adAnalytics.InterstitialShown("Free flight");
		}
        Debug.Log("Dismissed Interstitial");
        // Runs the callback that ShowAd deferred while the ad was on screen.
        if (callbackMethod != null)
            callbackMethod.Invoke();
        // The shown ad is spent; reload so the next ShowAd has an ad ready.
        recievedAd = false;
        LoadInterstitialAd();
    }
    void HandleOnReceiveAdInterstitial()
    {
        Debug.Log("Recieved Ad");
        recievedAd = true;
    }
    void HandleOnFailedToReceiveAdInterstitial(string err)
    {
        Debug.Log("Failed to recieve ad with error:" + err);
        // Retries loading right after each failure.
        LoadInterstitialAd();
        recievedAd = false;
    }

    void HandleOnLeaveApplicationInterstitial()
    {
		// Leaving the app from an interstitial is counted as an ad click.
		if (Tutorial.LevelNumber != 99)
	  	{
			adAnalytics.InterstitialClicked(Tutorial.LevelNumber.ToString());
		}else{
			adAnalytics.InterstitialClicked("Free flight");
		}    
        LoadInterstitialAd();
    }

	public void MoreAppsClicked()
	{
		adAnalytics.MoreGamesBtnClicked();
	}

	public void MoreMobileGamesClicked()
	{
		adAnalytics.MoreMobileGamesBtnClicked();
	}
	/// <summary>
	/// Unity calls this after each scene load; it requests a fresh interstitial and banner.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		LoadInterstitialAd();
	}
}
