/*
 * Runs the start menu scene. Start restores the effects button sprite and the plane and stack
 * materials from PlayerPrefs, hides the settings panel, activates Play Games, begins sign-in and
 * loads a banner. A successful sign-in starts a leaderboard load that can raise the stored "Best",
 * and the sign-in callback shows the stored best in pointText. The public click handlers switch
 * panels, load scenes, and write the "BackColor", "ForceColor" and "FX" keys that stackScript
 * reads when a round starts.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class menuScript : MonoBehaviour
{

    public Text pointText;

    public Button btnFX;
    public Sprite fxOn;
    public Sprite fxOff;

    public Toggle planeToggle;
    public Toggle stackToggle;

    public GameObject planeObject;
    public GameObject stackObject;

    public GameObject pnlSetting;
    public GameObject pnlMenu;

    public Material[] stackMats;
    public Material[] planeMats;

    BannerView bannerView;

    // Use this for initialization
    void Start()
    {
        // An "FX" value of 1 means effects are off: stackScript mutes its AudioSource for it, and
        // the button shows fxOff.
        if (PlayerPrefs.GetInt("FX") == 1)
        {
            btnFX.GetComponent<Image>().sprite = fxOff;
        }
        else
        {
            btnFX.GetComponent<Image>().sprite = fxOn;
        }

        // A stored index at or past the array end falls back to the last material; with no saved
        // value, index 4 is used.
        int index = PlayerPrefs.GetInt("BackColor", 4);
        if (index >= planeMats.Length)
        {
            index = planeMats.Length - 1;
        }
        planeObject.GetComponent<Renderer>().material = planeMats[index];

        index = PlayerPrefs.GetInt("ForceColor", 5);
        if (index >= stackMats.Length)
        {
            index = stackMats.Length - 1;
        }
        stackObject.GetComponent<Renderer>().material = stackMats[index];

        pnlSetting.SetActive(false);

        // Create client configuration
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.DebugLogEnabled = true;
        // The configuration is set up before Activate, which makes this platform the one behind
        // Social calls such as stackScript's Social.ReportScore.
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

        // Sign In
        Debug.Log("Sign In");
        PlayGamesPlatform.Instance.Authenticate(SignInCallback);

        RequestBanner();
    }

    public void playClick()
    {
        Debug.Log("Play Touch");
        Application.LoadLevel("MainGame");
    }

    public void closeClick()
    {
        Debug.Log("Menu Touch");
        Application.Quit();
    }

    /// <summary>
    /// Sign-in and the score load are both asynchronous, so the text set here shows the stored best
    /// as it stood when sign-in finished.
    /// </summary>
    void SignInCallback(bool success)
    {
        if (success)
        {
            DoPublicLoadScores();
        }

        pointText.text = "Best " + PlayerPrefs.GetInt("Best", 0);
    }

    void DoPublicLoadScores()
    {
        // Requests up to 100 public all-time entries around the player; only the player's own
        // entry is read.
        PlayGamesPlatform.Instance.LoadScores(
            GPGSIds.leaderboard_top_players,
            LeaderboardStart.PlayerCentered,
            100,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) =>
            {
                if (data.PlayerScore != null && data.PlayerScore.value > PlayerPrefs.GetInt("Best", 0))
                {
                    // The player's own entry, which need not be first in the player-centred window,
                    // replaces the local best only when it is higher.
                    PlayerPrefs.SetInt("Best", (int)data.PlayerScore.value);
                }
            });
    }

    public void gameClick()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void settingShow()
    {
        pnlMenu.SetActive(false);
        pnlSetting.SetActive(true);
    }

    public void settingClose()
    {
        pnlMenu.SetActive(true);
        pnlSetting.SetActive(false);
    }

    /// <summary>
    /// colorIndex is 1-based from the color buttons and stored 0-based: blueClick passes 3, which
    /// saves 2 and applies material 2. Each checked toggle is applied, so both targets can change
    /// at once.
    /// </summary>
    void colorClick(int colorIndex)
    {
        if (planeToggle.isOn)
        {
            Debug.Log("Mat");
            PlayerPrefs.SetInt("BackColor", colorIndex - 1);
            planeObject.GetComponent<Renderer>().material = planeMats[colorIndex - 1];
        }
        if (stackToggle.isOn)
        {
            stackObject.GetComponent<Renderer>().material = stackMats[colorIndex - 1];
            PlayerPrefs.SetInt("ForceColor", colorIndex - 1);
        }
    }

    public void redClick()
    {
        colorClick(1);
    }

    public void greenClick()
    {
        colorClick(2);
    }

    public void blueClick()
    {
        colorClick(3);
    }
    public void cyanClick()
    {
        colorClick(4);
    }

    public void yellowClick()
    {
        colorClick(5);
    }

    public void magentaClick()
    {
        colorClick(6);
    }

    public void fxClick()
    {
        Debug.Log("fx Touch");
        // Flips "FX" between 0 and 1 and swaps the sprite by the same rule Start uses.
        if (PlayerPrefs.GetInt("FX") == 1)
        {
            PlayerPrefs.SetInt("FX", 0);
            btnFX.GetComponent<Image>().sprite = fxOn;
        }
        else
        {
            PlayerPrefs.SetInt("FX", 1);
            btnFX.GetComponent<Image>().sprite = fxOff;
        }
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";

        // The banner is created at the top of the screen on every Start and destroyed with the menu.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Frees the banner when the menu object is destroyed, for example when playClick loads
    /// MainGame.
    /// </summary>
    void OnDestroy()
    {
        bannerView.Destroy();
    }
}
