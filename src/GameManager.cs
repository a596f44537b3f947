/*
 * Runs the player's game state for one run. It holds the game frozen until the first tap, counts
 * coins and fruit from trigger contacts, and turns obstacle, arrow and fire contacts into lost
 * health or death. It also raises the time scale as distance grows. FixedUpdate does the per-step
 * work: the fruit-to-health boost, the distance score, the DeathJump check and the HUD text. OnGUI
 * calls PlayerDied on every GUI event, and once dead is set, death leads either to a timed revive
 * offer paid in coins or to the final stats panel, share option and interstitial ad. On disable,
 * the run's coins are added to the stored total and the last score is saved to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
public class GameManager : MonoBehaviour
{
    public GUISkin skin;
    public AudioClip coin;
    public AudioClip ouch;
    public GameObject boom;
    public GameObject DieBox;
    [HideInInspector]
    public static int score; //to access the current score.
    [HideInInspector]
    public bool dead; //to access the gets if the character is dead.
    [HideInInspector]
    public bool start;
    [HideInInspector]
    public bool revive;
    [HideInInspector]
    public int coincount; //no. of coins player has collected.
    [HideInInspector]
    public int fruitcount;
    public GameObject black;
    public GameObject tap;
    GameObject follower;
    public Texture saveMe;
    public GameObject dispStats;
    public AudioClip hammer;
    public AudioClip fruit;
    public AudioClip yell;
    GUIStyle myStyle;
    GUIStyle lblStyle;
    GUIStyle mynewStyle;
    extra_PlatformerCharacter2D character;
    public GUIText[] Stats;
    public TextMesh[] Final;
    Vector3 startPosition;
    /// <summary>
    /// Set on fire contact and copied into the animator's "Burn" flag; a burning death skips the
    /// jump in DeathJump and clears "Dead" in PlayerDied.
    /// </summary>
    bool burn = false;

    //Dying Deatils
    int currDist = 0; //to keep track of character's distance tarveled in each level.
    /// <summary>
    /// Fruit spent on health boosts, added back to fruitcount for the final fruit tally.
    /// </summary>
    int boostCount = 0;
    /// <summary>
    /// Overwritten on every PlayerDied call while dead; a revive resumes at this value minus 0.1.
    /// </summary>
    float timeScaleAtDeath;
    /// <summary>
    /// 0 marks a death whose jump has not played yet, and -1 marks a jump that is done.
    /// </summary>
    float deathTime;
    /// <summary>
    /// Once true, the HUD stops updating and PlayerDied starts the end-screen coroutines.
    /// </summary>
    bool showDead = false;
    public static GameManager myInstance;
    /// <summary>
    /// Set after the death message; from then on, FixedUpdate hides every child of dispStats on
    /// each step.
    /// </summary>
    bool DeactChild;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    private string adUnitId;
    /// <summary>
    /// Coins a revive costs; it doubles after each revive, so 100, 200, 400.
    /// </summary>
    private int coinThreshold = 100;
    /// <summary>
    /// When true, FixedUpdate hides every active Arrow-tagged object on each step.
    /// </summary>
    bool DeactArrow;
    public GameObject reviveme;
    public GUIText txtcoins;
    public GameObject timeOutBar;
    public bool buttonOn = false;
    /// <summary>
    /// Starts at 3; hits lower it, BoostHealth raises it, and reaching 0 makes DeathJump start the
    /// death.
    /// </summary>
    int health = 3; //character's health

    void Awake()
    {
        start = true;

        // start was just set, so this branch always runs and the game opens frozen at time scale 0
        // until Update sees a click.
        if (start)
        {
            Time.timeScale = 0;
            black.SetActive(true);
            tap.SetActive(true);
        }

        RequestInterstitial();       
        myInstance = this;
        Application.runInBackground = false;
        DieBox.SetActive(false);
        // These camera components stay off until EnableShare turns them on after death.
        Camera.main.gameObject.GetComponent<PTShare>().enabled = false;
        Camera.main.gameObject.GetComponent<TestInterface>().enabled = false;
        character = GetComponent<extra_PlatformerCharacter2D>();
        follower = GameObject.FindGameObjectWithTag("Follower");
        // Reference point for the distance score.
        startPosition = transform.position;
    }
    /// <summary>
    /// Loads right away, so the ad may be ready by the time ShowDeadMessage asks for it.
    /// </summary>
    void RequestInterstitial()
    {
        adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Create an interstitial.
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.AdOpened += HandleInterstitialOpened;
        interstitial.AdClosing += HandleInterstitialClosing;
        interstitial.AdClosed += HandleInterstitialClosed;
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());

    }
    GoogleMobileAds.Api.AdRequest createAdRequest()
    {
        return new GoogleMobileAds.Api.AdRequest.Builder()
                .Build();
    }

    private void ShowInterstitial()
    {
        // If loading has not finished, nothing is shown and no new load is requested.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
        }
    }
    /// <summary>
    /// Each tag check is separate, so one collider is tested against all of them. Hazards are
    /// ignored while character.hurt is true, which DoBlinks keeps set during its blink loop.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Fruit"))
        {

            // Collider and renderer go off at once so the fruit can't be collected twice, while
            // the object lives 5 more seconds for its particles.
            other.GetComponent<Collider2D>().enabled = false;
            other.gameObject.GetComponent<Renderer>().enabled = false;
            other.gameObject.GetComponent<ParticleEmitter>().emit = true;
            AudioSource.PlayClipAtPoint(fruit, transform.position, 0.4f);
            fruitcount = fruitcount + 1;
            Destroy(other.gameObject, 5);

        }
        if (other.CompareTag("Coins"))
        {
            coincount++;
            AudioSource.PlayClipAtPoint(coin, transform.position, 1.0f);
            other.gameObject.SetActive(false);
        }
        if (other != null && other.CompareTag("Obstacle") && !character.hurt)
        {
            // Every collider on the obstacle is turned off so a second collider can't cause
            // another hit.
            Collider2D[] cols = other.GetComponents<Collider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;


            }
            AudioSource.PlayClipAtPoint(ouch, transform.position, 0.4f);
            BlinkPlayer(2);

              }

        if (other.CompareTag("Fire") && !character.hurt)
        {
            Collider2D[] cols = other.GetComponents<Collider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;


            }
            // Fire kills outright without using health.
            burn = true;
            character.anim.SetBool("Burn", burn);
            AudioSource.PlayClipAtPoint(yell, transform.position, 0.4f);
            dead = true;
        }
        if (other.CompareTag("Arrow") && !character.hurt)
        {
            other.gameObject.GetComponent<Collider2D>().enabled = false;

            AudioSource.PlayClipAtPoint(hammer, transform.position, 0.4f);
            BlinkPlayer(2);
        }

    }

    void BlinkPlayer(int numBlinks)
    {

        StartCoroutine(DoBlinks(numBlinks, 0.2f));

    }
    /// <summary>
    /// Takes one health point per hit and vibrates. If health remains, it keeps hurt and the boom
    /// effect on for numBlinks*2 waits; 2 blinks at 0.2 s give 4 waits, 0.8 s of immunity. If the
    /// hit reaches 0 health, the loop is skipped and DeathJump handles the death.
    /// </summary>
    IEnumerator DoBlinks(int numBlinks, float seconds)
    {
        if (!dead)
        {
            if (health >= 1)
            {
                health = health - 1;
            }
            Handheld.Vibrate();
            if (health >= 1)
            {
                for (int i = 0; i < numBlinks * 2; i++)
                {
                    character.hurt = true;
                    boom.SetActive(true);
                    Camera.main.GetComponent<CameraShake>().DoShake();

                    yield return new WaitForSeconds(seconds);
                }
            }
            character.hurt = false;
            boom.SetActive(false);
        }
    }

    void Update()
    {
        if (start && Input.GetMouseButtonDown(0))
        {
            // The first click unpauses at 1.08, the speed IncreaseSpeed then builds on.
            Time.timeScale = 1.08f;
            start = false;
            tap.SetActive(false);
            black.SetActive(false);

        }
    }

    void FixedUpdate()
    {
        // Runs before DeathJump, so with 5 fruit a health of 0 is raised back to 1 before
        // DeathJump checks it in the same step.
        BoostHealth();
        score = Mathf.RoundToInt(Mathf.Abs(transform.position.x - startPosition.x));

        // A new DeathJump coroutine starts every step; its checks run at once, and the trailing
        // wait only ends that coroutine.
        StartCoroutine("DeathJump");
        if (!start)
        {
            IncreaseSpeed();
        }
        // HUD text freezes as soon as dead or showDead is set.
        if (!dead & !showDead)
        {
            Stats[0].text = " " + score + " m";
            Stats[1].text = "   " + coincount.ToString();
            Stats[2].text = "      " + health.ToString();
            Stats[3].text = "      " + fruitcount.ToString();

        }
        if (DeactChild)
        {
            deactivateChilds();
        }
        if (DeactArrow)
        {
            GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
            for (int i = 0; i < arrows.Length; i++)
            {
                arrows[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds 0.0055 to the time scale whenever score is an exact multiple of 100, then clamps at
    /// 1.6. The bump repeats on every step the rounded score sits on that multiple, including score
    /// 0 at the start.
    /// </summary>
    void IncreaseSpeed()
    {
        currDist = score;
        if (Time.timeScale < 1.6f)
        {
            if (currDist % 100 == 0)
            {
                Time.timeScale = Time.timeScale + 0.0055f;

            }

        }
        else
        {
            Time.timeScale = 1.6f;
        }
    }

    /// <summary>
    /// Trades 5 fruit for one health while health is 5 or less, so health can reach 6. One trade
    /// happens per call: health 3 and fruit 7 become health 4, fruit 2 and boostCount 5.
    /// </summary>
    void BoostHealth()
    {
        if (health <= 5 && fruitcount >= 5)
        {
            health = health + 1;
            fruitcount -= 5; //5 fruits will give 1 health boost
            boostCount += 5;
        }
    }


    /// <summary>
    /// Health 0 turns on "Dead" and disables the controller. The first call that sees "Dead" while
    /// not yet dead stops motion and sets deathTime to 0. A later call, unless burning, kicks the
    /// body up, raises gravity and turns off its colliders so it falls through the level. deathTime
    /// -1 then keeps the jump from repeating.
    /// </summary>
    IEnumerator DeathJump()
    {
        if (health == 0)
        {
            character.anim.SetBool("Dead", true);
            character.enabled = false;
        }
        if (character.anim.GetBool("Dead") && !dead)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);


            dead = true;
            deathTime = 0.0f;
        }
        else if (deathTime == 0.0f && dead && !character.anim.GetBool("Burn"))
        {
            //jump in death.
            if (GetComponent<Rigidbody2D>().velocity.y < 10)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 600));
            }
            GetComponent<Rigidbody2D>().gravityScale = 3.5f;

            Collider2D[] cols = GetComponents<Collider2D>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }

            //don't jump twice. 
            deathTime = -1.0f;
        }

        yield return new WaitForSeconds(1);

    }

    /// <summary>
    /// AskForRevive is started from here, and its code before the first yield runs inside this
    /// call, which lets its GUI.Button draw.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = skin;
        GUI.backgroundColor = Color.clear;
        PlayerDied(); //function call to check player state

    }

    /// <summary>
    /// Repeats on every GUI event while dead, and each call starts new coroutines. With enough
    /// coins the revive offer is asked again; otherwise the end-screen coroutines start again.
    /// </summary>
    private void PlayerDied()
    {
        if (dead)
        {
            if (character.anim.GetBool("Burn"))
            {
                character.anim.SetBool("Dead", false);
            }
            else
            {
                character.anim.SetBool("Dead", true);
            }
            character.anim.SetBool("Revive", false);
            float yVel = GetComponent<Rigidbody2D>().velocity.y;
            // Keeps the vertical velocity so the death jump still rises and falls, and removes
            // only the forward motion.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, yVel);
            Camera.main.GetComponent<PauseMenu>().enabled = false;
            follower.SetActive(false);
            timeScaleAtDeath = Time.timeScale;
            //if sufficent coins, provide option to resume
            if (coincount >= coinThreshold)
            {
                // This runs until its first yield before buttonOn is set on the next line, so the
                // button can first appear on the following GUI event.
                StartCoroutine(AskForRevive());
                buttonOn = true; //To make the revive button active/inactive
            }
            else
                showDead = true;


            if (showDead)
            {
                StartCoroutine("ShowDeadMessage");
                StartCoroutine("EnableShare"); // Share button of PTShare script

                DeactArrow = true;

            }
        }

    }
    /// <summary>
    /// The first part draws the revive button and, if pressed, pays for the revive and restores
    /// play. After 4.5 s, any copy of the coroutine that finds no revive hides the prompt and sets
    /// showDead.
    /// </summary>
    IEnumerator AskForRevive()
    {
        if (buttonOn)
        {
            revive = false;
            timeOutBar.SetActive(true);
            black.SetActive(true);
            reviveme.SetActive(true);
            txtcoins.gameObject.SetActive(true);
            txtcoins.text = "for    "+coinThreshold;
            if (GUI.Button(new Rect(Screen.width / 2 - 135, Screen.height / 2 - 90, 270f, 180f)
                         , saveMe) && buttonOn)
            {
                // With 150 coins and a threshold of 100, 50 coins remain and the next revive costs
                // 200.
                coincount -= coinThreshold;
                coinThreshold = coinThreshold * 2;
                character.enabled = true;
                timeOutBar.SetActive(false);
                reviveme.SetActive(false);
                txtcoins.gameObject.SetActive(false);
                Time.timeScale = 1.5f;
                start = false;
                revive = true;
                health = 1;
                dead = false;
                follower.SetActive(true);
                // Moves the player 4.5 units ahead, past what killed it, at a fixed height of 1.8.
                transform.position = new Vector2(transform.position.x + 4.5f, 1.8f);
                Collider2D[] cols = GetComponents<Collider2D>();
                for (int i = 0; i < cols.Length; i++)
                {
                    cols[i].enabled = true;
                }
                // Replaces the 1.5 set above; dying at 1.4 resumes play at 1.3.
                Time.timeScale = timeScaleAtDeath - 0.1f;
                GetComponent<Rigidbody2D>().gravityScale = 2.1f;
                character.anim.SetBool("Revive", true);
                character.anim.SetBool("Dead", false);
                character.anim.SetBool("Burn", false);
                Camera.main.gameObject.GetComponent<PTShare>().enabled = false;
                Camera.main.gameObject.GetComponent<TestInterface>().enabled = false;
                Camera.main.GetComponent<PauseMenu>().enabled = true;
                showDead = false;
                black.SetActive(false);


            }

        }
        yield return new WaitForSeconds(4.5f);
        if (!revive)
        {
            timeOutBar.SetActive(false);
            buttonOn = false;
            reviveme.SetActive(false);
            txtcoins.gameObject.SetActive(false);
            // The next PlayerDied call sees showDead and starts the end screen.
            showDead = true;
        }
    }

    /// <summary>
    /// Clears the revive UI, waits 0.5 s, shows the ad if it is loaded, then opens the die box with
    /// distance, coins and all fruit collected, including fruit spent on boosts.
    /// </summary>
    IEnumerator ShowDeadMessage()
    {
        buttonOn = false;
        timeOutBar.SetActive(false);
        reviveme.SetActive(false);
        txtcoins.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ShowInterstitial();
        DeactChild = true;
        black.SetActive(true);
        DieBox.SetActive(true);

        if (showDead)
        {
            for (int i = 0; i < 3; i++)
            {
                // Sorting order 20 draws the first three final texts over renderers with lower
                // orders.
                Final[i].gameObject.GetComponent<Renderer>().sortingOrder = 20;
            }
            Final[0].text = score + " m";
            Final[2].text = coincount.ToString();
            Final[1].text = (fruitcount + boostCount).ToString();
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The Escape check runs only on the frame the wait ends, so the title scene loads only if the
    /// key is released on that frame.
    /// </summary>
    IEnumerator EnableShare()
    {
        yield return new WaitForSeconds(0.5f);
        Camera.main.gameObject.GetComponent<PTShare>().enabled = true;
        Camera.main.gameObject.GetComponent<TestInterface>().enabled = true;
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel("Title");
        }
    }


    void deactivateChilds()
    {
        for (int i = 0; i < dispStats.transform.childCount; i++)
        {
            dispStats.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // Adds this run's coins to the stored total but overwrites the stored score with this
        // run's score.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + coincount);
        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.Save();
        interstitial.Destroy();
    }

    #region Interstitial callback handlers

    /// <summary>
    /// These handlers are registered in RequestInterstitial; all of them are empty, so ad events do
    /// not change the game.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender,
                                              GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {

    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {

    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {

    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

    }

    #endregion

}
