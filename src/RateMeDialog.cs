/*
 * Shows a rate prompt until the player rates. The choice is saved in PlayerPrefs under ask_key,
 * with 1 meaning ask and 0 meaning stop asking.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour {
    public static RateMeDialog Instance;

    public GameObject dialog;
    bool enable;

    bool need_ask;
    string ask_key = "need_ask";

    public string package_name;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        enable = false;
        dialog.SetActive(false);

        // On first run, 1 is stored so the prompt is allowed.
        if (PlayerPrefs.HasKey(ask_key))
        {
            need_ask = (PlayerPrefs.GetInt(ask_key) == 1);
        }
        else
        {
            need_ask = true;
            PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        }
    }

    public bool IsEnabled()
    {
        return enable;
    }

    public void EnableDialog(bool _enable)
    {
        enable = _enable;
        dialog.SetActive(enable);
    }


    public void AskRate()
    {
        // Shows the dialog only while need_ask is set; otherwise it hides it.
        EnableDialog(need_ask);
    }

    public void RateLater()
    {
        EnableDialog(false);
    }

    public void RateNow()
    {
        need_ask = false;
        PlayerPrefs.SetInt(ask_key, need_ask ? 1 : 0);
        Application.OpenURL("market://details?id=" + package_name);
        EnableDialog(false);
    }

    public void GoToRate()
    {
        // Unlike RateNow, need_ask stays set, so AskRate will still show the dialog later.
        Application.OpenURL("market://details?id=" + package_name);
        EnableDialog(false);
    }
}
