// Stand-in for the ad network, in-app store and analytics services: analytics and ad hooks log a line, purchases and rewarded videos answer at once.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What a rewarded video grants.
/// </summary>
public enum RewardType
{
    InventoryItem
}

/// <summary>
/// How a rewarded video ended.
/// </summary>
public enum RewardVideoResults
{
    Completed,
    Skipped,
    Failed
}

/// <summary>
/// Persistent ads, store and analytics manager; a second copy destroys itself.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    /// <summary>
    /// Decides PurchaseProduct's answer; false (unpaid) unless a test sets it.
    /// </summary>
    public static bool PurchasesSucceed;

    public bool isBannerShowing;

    public event Action<bool, string> OnItemPurchased;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    private GameObject canvas;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowBanner()
    {
        isBannerShowing = true;
    }

    public void HideBanner()
    {
        isBannerShowing = false;
    }

    public void SetCanvas(GameObject _canvas)
    {
        canvas = _canvas;
    }

    public void SetEvent(string eventName)
    {
        Debug.Log("Analytics: " + eventName);
    }

    public void SetEventLog(string eventName, int value)
    {
        Debug.Log("Analytics: " + eventName + " = " + value);
    }

    public void SetEventWithParam(string eventName, string param, int value)
    {
        Debug.Log("Analytics: " + eventName + " / " + param + " = " + value);
    }

    public void SetEventPurchase(string sku, bool isClicked)
    {
        Debug.Log("Analytics: purchase " + sku + " = " + isClicked);
    }

    public void SetEventLogGameStart(int missionNo)
    {
        Debug.Log("Analytics: game start " + missionNo);
    }

    public void SetEventLogLevelComplete(int missionNo)
    {
        Debug.Log("Analytics: level complete " + missionNo);
    }

    public void OnGameComplete()
    {
        Debug.Log("Ads: interstitial on game complete");
    }

    public void OnReplayButton()
    {
        Debug.Log("Ads: interstitial on replay");
    }

    public void OnHomeButton()
    {
        Debug.Log("Ads: interstitial on home");
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void PurchaseProduct(string sku)
    {
        OnItemPurchased?.Invoke(PurchasesSucceed, sku);
    }

    /// <summary>
    /// The video always plays to its end.
    /// </summary>
    public void ShowRewardedVideo(RewardType type, int value)
    {
        OnRewardedVideoCallBack?.Invoke(RewardVideoResults.Completed, type, value);
    }
}
