/*
 * Runs the title screen. On wake it restores a saved mute setting, sets the listener volume and
 * mute button texture to match, then creates, loads and shows a banner ad at the top of the
 * screen. Start initializes the Facebook SDK if it is not yet initialized. OnGUI draws a play
 * button that removes this component, shows the LoadingScene overlay and loads the "Game" scene,
 * plus a mute toggle and a credits toggle with a close button. OnDisable saves the mute flag as 0
 * or 1 and destroys the banner.
 */
using UnityEngine;
using Facebook;
using GoogleMobileAds.Api;
using Facebook.MiniJSON;

public class Initialization : MonoBehaviour
{
    public static Initialization instance;
    public Texture play;
    public Texture audioOn;
    public Texture audioOff;
    private Texture buttonTexture;
    public Texture switchsc;
    private GUIStyle myStyle;
    public Font myFont;
    public bool muted;
    public GUISkin skin;

    public Texture credittex;
    public Texture exit;
    public GameObject credits;
    private Texture btntext;

    private BannerView bannerView;
    string adUnitId;
    bool cred = false;

    void Awake()
    {
        SplashScreen.Hide();
        // The current volume is kept so the unmuted branches leave it unchanged instead of forcing
        // a value.
        float volume = AudioListener.volume;
        // The stored value 0 means muted and 1 means unmuted, the same values OnDisable writes;
        // any other stored value matches neither branch and leaves buttonTexture unset.
        if (PlayerPrefs.HasKey("audio"))
        {
            if (PlayerPrefs.GetInt("audio").Equals(0))
            {
                buttonTexture = audioOff;
                AudioListener.volume = 0;
                muted = true;
            }
            else if (PlayerPrefs.GetInt("audio").Equals(1))
            {
                buttonTexture = audioOn;
                AudioListener.volume = volume;
                muted = false;
            }
        }
        else if (muted == false)
        {
            buttonTexture = audioOn;
            AudioListener.volume = volume;
        }
        else
        {
            buttonTexture = audioOff;
            AudioListener.volume = 0;
        }
        instance = this;
        // The banner must be created here because OnGUI, Update and OnDisable all use bannerView
        // without a null check.
        this.RequestBanner();
        this.bannerView.Show();

    }

    void Start()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            CallFBInit();
        }
    }

    private void RequestBanner()
    {
        this.adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Create a smart banner at the top of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        // Register for ad events.
        this.bannerView.AdLoaded += this.HandleAdLoaded;
        this.bannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.AdOpened += this.HandleAdOpened;
        this.bannerView.AdClosing += this.HandleAdClosing;
        this.bannerView.AdClosed += this.HandleAdClosed;
        this.bannerView.AdLeftApplication += this.HandleAdLeftApplication;

        // Load a banner ad.
        this.bannerView.LoadAd(createAdRequest());
    }
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .Build();
    }

    void OnGUI()
    {

        GUI.skin = skin;

        // The rectangle is 240x160 and sits on the bottom edge; on a 1280x720 screen x = 640 - 140
        // = 500 and y = 720 - 160 = 560.
        Rect play1 = new Rect(Screen.width / 2 - 140, Screen.height - 160, 240, 160);
        if (GUI.Button(play1, play))
        {
            // Destroying a component takes effect at the end of the frame, so the calls below
            // still run, and OnDisable then saves the audio flag and destroys the banner.
            Destroy(this);
            loadLevel();
            this.bannerView.Hide();
        }

        if (GUI.Button(new Rect(10, Screen.height - 85, 75, 75), buttonTexture))
        {
            if (!muted)
            {
                AudioListener.volume = 0f;
                muted = true;
                buttonTexture = audioOff;
            }
            else
            {
                // Unmuting sets full volume, not the volume read in Awake.
                AudioListener.volume = 1f;
                muted = false;
                buttonTexture = audioOn;
            }


        }




        if (GUI.Button(new Rect(Screen.width - 160, Screen.height - 100, 150, 100), credittex))
        {
            // The toggle reads the credits object's own active state and keeps cred in step, so
            // the close button shows only while credits are visible.
            if (credits.activeSelf)
            {
                credits.SetActive(false);
                cred = false;
            }
            else if (!credits.activeSelf)
            {
                credits.SetActive(true);
                cred = true;
            }
        }

        if (cred)
        {
            if (GUI.Button(new Rect(Screen.width - 85, 10, 75, 75), exit))
            {
                credits.SetActive(false);
                cred = false;
            }
        }
    }
    void loadLevel()
    {
        LoadingScene.show();
        // The overlay is enabled before the scene load, and LoadingScene persists across loads, so
        // it stays on screen during the switch.
        Application.LoadLevel("Game");
    }

    void Update()
    {
        // Releasing Escape only destroys the banner; the scene keeps running.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            this.bannerView.Destroy();
        }

    }

    private void CallFBInit()
    {
        // Both callbacks are empty, so init completion and the hide-Unity event cause no action.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete()
    {

    }

    private void OnHideUnity(bool isGameShown)
    {

    }

    void OnDisable()
    {
        int audio;
        if (muted == true)
        {
            audio = 0;
        }
        else
        {
            audio = 1;
        }
        PlayerPrefs.SetInt("audio", audio);
        PlayerPrefs.Save();
        this.bannerView.Destroy();
    }
    /// <summary>
    /// These ad event handlers are attached in RequestBanner, but each one is empty.
    /// </summary>
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
    }

    void HandleAdClosing(object sender, System.EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
    }
}
