/*
 * Wraps billing, AdMob ads and Facebook for the rest of the game. Init sets up billing, starts ads
 * five seconds later through Invoke, hides the purchase button if ads are already disabled, and
 * initializes Facebook if needed. Interstitials are limited to one per bannertime seconds. The
 * share button moves through initialize, log in and post over separate presses.
 */
using UnityEngine;
using Facebook;


// главный класс управления рекламой и фейсбуком и все в таком духе 
public class ManagerGoogle : MonoBehaviour
{
    public static ManagerGoogle Instance;


    /// <summary>
    /// Minimum seconds between two interstitials.
    /// </summary>
    float bannertime = 90;
    public GameObject purchase_btn;

    /// <summary>
    /// Time.time of the last interstitial; it starts at 0, so none appears in the first 90 seconds
    /// of play.
    /// </summary>
    float last_time;

    void Awake()
    {
        Instance = this;
    }


    public void Init()
    {
        BillingManager.Instance.MapSKU();
        BillingManager.Instance.Init();

        Invoke("InitAds", 5);

        if (AdmobManager.Instance.isAdvertsDisabled)
        {
            purchase_btn.SetActive(false);
        }

        if (!FB.IsInitialized)
        {
            InitFacebook();
        }

    }

    // админ
    void InitAds()
    {
        AdmobManager.Instance.Init(true, false);
    }


    // фейсбук

    public void InitFacebook()
    {
        FB.Init(delegate
        {
        });
    }

    /// <summary>
    /// Posts to the feed only after a successful login; errors and cancellation are only logged.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
            Debug.Log("Error Response:\n" + result.Error);
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            FacebookPost();
        }
    }

    void FacebookPost()
    {
        FB.Feed(
            linkCaption: "https://play.google.com/store/apps/details?id=com.example.kidsacademy",
            link: "https://play.google.com/store/apps/details?id=com.example.kidsacademy",
            linkName: "I am playing Kid's Academy!",
            linkDescription: " ",
            picture: "http://kidsgames.example/data/PICS/kidsacademy.png"
         );
    }

    public void FacebookButton()
    {
        // The first press only initializes Facebook; a later press posts if logged in, or
        // otherwise asks to log in with publish permission and posts from LoginCallback.
        if (!FB.IsInitialized)
        {
            InitFacebook();
        }
        else if (FB.IsLoggedIn)
        {
            FacebookPost();
        }
        else
        {
            InitFacebook();

            // изменение доступов на posting
            FB.Login("email,publish_actions", LoginCallback);
        }
    }

    public void LoadInterstitialAd()
    {
        AdmobManager.Instance.LoadBanner(false);
    }

    public void ShowFullscreenBanner()
    {
        if (!IsAdmobDisabled())
        {
            float this_time = Time.time;

            // For example, after a show at 100 s, a call at 150 is skipped, and one at 190 shows
            // and moves last_time to 190.
            if (this_time - last_time >= bannertime)
            {
                last_time = this_time;
                AdmobManager.Instance.ShowInterstitial();
            }
        }
    }

    public void HideSmallBanner()
    {
        AdmobManager.Instance.HideBanner();
    }

    public void ShowSmallBanner()
    {
        if (!IsAdmobDisabled())
        {
            AdmobManager.Instance.ShowBanner();
        }
    }

    public void DisableAdmob()
    {
        AdmobManager.Instance.DisableAllAds();
        // The purchase button is hidden once ads are off, matching the check in Init.
        purchase_btn.SetActive(false);
    }

    public bool IsAdmobDisabled()
    {
        return AdmobManager.Instance.isAdvertsDisabled;
    }
}
