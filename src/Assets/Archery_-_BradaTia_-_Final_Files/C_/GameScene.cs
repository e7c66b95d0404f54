/*
 * Runs a race between the player and two computer opponents, together with the menus, shop, ads,
 * sharing and saved progress around it. Awake seeds PlayerPrefs defaults and enables the manager
 * singletons. Start loads saved counters and calls SetupLevel, which places the racers and works
 * out the time targets. Play starts ButtonRandomRoutine, which keeps calling SetupButton to switch
 * the tap button between on and off phases. The first Stroke calls StartLevel to send the
 * opponents to the finish. Each Stroke moves the player and feeds Score, which ends the round
 * through Success or Die, and those lead on to ads, rewards and results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.IO;
using System;

/// <summary>
/// Scene controller reached through the static instance. Public fields are scene references
/// assigned in the Inspector, while the private fields hold the state of the current round.
/// </summary>
public class GameScene : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this controller without holding a reference.
    /// </summary>
    public static GameScene instance;

    public GameObject m_rootSpawnLocationLeft;
    public GameObject m_rootSpawnLocationRight;
    /// <summary>
    /// Skins indexed by the saved currentBird value. Each entry supplies the idle sprite and the
    /// two frames that Stroke alternates between.
    /// </summary>
    public List<ShopBird> m_listShopBirds;

    public GameObject m_objectEnemyLeft;
    public GameObject m_objectEnemyRight;
    public GameObject m_objectEnemyAnimLeft;
    public GameObject m_objectEnemyAnimRight;
    public GameObject m_objectEnemyNoAnimLeft;
    public GameObject m_objectEnemyNoAnimRight;
    public GameObject m_objectWatchVideo;
    public GameObject m_objectCharHead;
    public GameObject m_objectParticle;
    public GameObject m_objectParticleBlood;
    public GameObject m_objectParticleBoost;

    public GameObject m_prefabEnemy;
    public GameObject m_prefabArrow;
    public GameObject m_prefabBird;
    public GameObject m_prefabBirdBig;
    public GameObject m_prefabBall;

    public GameObject m_objectMiss;
    public GameObject m_objectSuccess;
    public GameObject m_objectTutorial;
    public GameObject m_objectTopBar;
    public GameObject m_objectHitParticle;
    public GameObject m_objectEarned;
    public GameObject m_objectRootArrows;
    public GameObject m_objectNoInternet;
    public GameObject m_objectReadyUnlock;
    public GameObject m_tutorialHands;
    public GameObject m_objectHeadshot;
    public GameObject m_objectHome;
    public GameObject m_objectResults;
    public GameObject m_objectShopResults;

    public GameObject m_objectPlayerPositionIndicator;
    public GameObject m_objectEnemyLeftPositionIndicator;
    public GameObject m_objectEnemyRightPositionIndicator;
    public TextMesh m_textPlayer;
    public TextMesh m_textEnemyLeft;
    public TextMesh m_textEnemyRight;
    public GameObject m_objectResultsContainer;

    public GameObject m_objectSpriteTitle;
    public GameObject m_objectBlocker;

    public SFXHandler m_sfxSplash;

    public GameObject m_objectLeftMarkerUI;
    public GameObject m_objectRightMarkerUI;
    public List<GameObject> m_listButtons;
    public List<GameObject> m_listCoins;

    public Image m_imageMedalBanners;
    public List<Sprite> m_listMedalBanners;

    public AudioClip m_audioShoot;
    public AudioClip m_audioDie;
    public AudioClip m_audioMiss;
    public AudioClip m_audioMiss1;
    public AudioClip m_audioMiss2;
    public AudioClip m_audioSuccess;
    public AudioClip m_audioBow;
    public AudioClip m_audioButton;
    public AudioClip m_audioButtonWrong;
    public AudioClip m_audioUnlock;
    public AudioClip m_audioWin;
    public AudioClip m_audioHeadshot;
    public AudioClip m_audioCatch;
    public AudioClip m_audioCoin;
    public AudioClip m_audioThrow;

    public Color m_colorTextCorrect;
    public Color m_colorTextMiss;
    public Color m_colorTextSuccess;

    public Image m_imageReset1;
    public Image m_imageReset2;

    public Sprite m_spriteReset;
    public Sprite m_spriteNextLevel;

    public Text m_textScore;
    public Text m_textLevel;
    public Text m_textHit;
    public Text m_textHit2;
    public Text m_textMiss;
    public Text m_textMessage;
    public Text m_textModes;
    public Text m_textModes2;

    public Text m_textScoreEnemyLeft;
    public Text m_textScoreEnemyRight;
    public Text m_textBest;

    public TextMesh m_textMeshLevel;

    public GameObject m_objectSplashBG;
    public GameObject m_objectPhelpsBG;
    /// <summary>
    /// Price of the next purchase, indexed by m_currentPurchaseCount rather than by the bird being
    /// bought. The list needs an entry for every purchase count the game can reach, because the
    /// coin labels read it right after each purchase.
    /// </summary>
    public List<int> m_listPrices;
    public List<string> m_listModes;
    /// <summary>
    /// Base race time per level. SetupLevel clamps the level to the last entry and scales the value
    /// by 1.2 to set the opponents' pace.
    /// </summary>
    public List<float> m_listFibonacci;

    public GameObject m_objectBall;
    public GameObject m_objectBallRoot;

    /// <summary>
    /// StartLevel sets INGAME and SetupLevel or ContinueLevel set START. Success and Die set
    /// RESULTS, which makes Score, Stroke, Play, SetupButton, Success and Die return early.
    /// </summary>
    public GAME_STATE m_eState;

    private GameObject m_currentEnemy;
    public List<GameObject> m_listEnemies;

    public List<Image> m_listStrokes;

    public Sprite m_spriteStrokeActive;
    public Sprite m_spriteStrokeDeactive;

    private string m_coinText = string.Empty;

    public GameObject m_objectPlayer;

    public SpriteRenderer m_rendererCharacter;

    private LEVEL_TYPES m_currentLevelType;

    /// <summary>
    /// Local y of the finish line. The opponents tween to it, and each player step is a fraction of
    /// the distance from the left spawn root's y to this line.
    /// </summary>
    private float GOAL_POSITION = -4.7f;

    public List<ButtonLevel> m_listButtonLevels;
    public List<ButtonList> m_listButtonStrokeTypes;

    private Vector3 m_startPosition;
    private Vector2 m_positionTouch;

    private int m_currentLevel;
    private int m_currentScore;

    /// <summary>
    /// Number of on-button taps needed to cover the track. SetupLevel overwrites it with the
    /// level's stroke count. It is both the step divisor in Stroke and the starting value of
    /// m_currentScore.
    /// </summary>
    private int DEFAULT_SCORE = 100;

    /// <summary>
    /// Seconds the faster opponent takes to reach the finish. SetupLevel derives it from
    /// m_listFibonacci and the saved best time.
    /// </summary>
    private float DEFAULT_TIME = 10f;

    /// <summary>
    /// Races finished since the last interstitial, starting at 2. Success increments it before
    /// testing for more than 2, while Die tests first, so a first win can already trigger an ad but
    /// a first loss cannot.
    /// </summary>
    private int m_currentAds;
    private int m_currentHits;
    private int m_currentMode;
    private int m_currentBird;
    private int m_currentPurchaseCount;
    /// <summary>
    /// Losses since the last win. Die increments it and Success resets it to 0. SetupButton
    /// subtracts it from the level so that repeated losses select easier off-phase durations.
    /// </summary>
    private int m_currentAttempts;

    /// <summary>
    /// True once the player's round is over. It makes Stroke, Play, Success, Die, StartLevel and
    /// SetupButton return early, and it stops Update from refreshing the clock label.
    /// </summary>
    private bool m_isCharacterFinished;

    private float m_currentBestScore;

    /// <summary>
    /// Decreases every unpaused frame. ShowContinueRoutine resets it to 120.
    /// </summary>
    private float m_currentIncentifiedAdsTime;

    private bool m_hasTutorial;

    private Vector3 currentPosition;
    private Vector3 previousPosition;
    private Vector3 previousMousePosition;

    /// <summary>
    /// How many entries of m_listCoins Play activated. Stroke checks only that many.
    /// </summary>
    private int m_randomCoins;

    string m_screenshotText;
    string m_screenshotPath;

    public string ScreenshotName = "archereagle_screenshot.png";

    public GameObject m_objectShop;

    public List<GameObject> m_listBirds;

    /// <summary>
    /// Index of the lit button in NORMAL and ALTERNATE layouts. REDBUTTON always leaves it at 0.
    /// </summary>
    private int m_currentStroke;

    /// <summary>
    /// Set when the last off phase lasted more than 1.3 s, so that SetupButton can keep two long
    /// off phases from following each other.
    /// </summary>
    private bool m_isLongButton;

    private float EASY_RED_BUTTON_MIN = .4f;
    private float EASY_RED_BUTTON_MAX = 2.8f;

    private float EASY_RED_BUTTON_DISABLE_MIN = .5f;
    private float EASY_RED_BUTTON_DISABLE_MAX = 1f;

    private float EASY_DEFAULT_DEACTIVATE_LIMIT = 7;

    private float MEDIUM_RED_BUTTON_MIN = .35f;
    private float MEDIUM_RED_BUTTON_MAX = 2.8f;

    private float MEDIUM_RED_BUTTON_DISABLE_MIN = .25f;
    private float MEDIUM_RED_BUTTON_DISABLE_MAX = 1.25f;

    private float MEDIUM_DEFAULT_DEACTIVATE_LIMIT = 7.5f;

    private float HARD_RED_BUTTON_MIN = .25f;
    private float HARD_RED_BUTTON_MAX = 2.8f;

    private float HARD_RED_BUTTON_DISABLE_MIN = .25f;
    private float HARD_RED_BUTTON_DISABLE_MAX = 1.5f;

    private float HARD_DEFAULT_DEACTIVATE_LIMIT = 8;

    /// <summary>
    /// 1 while the button is on, when taps move the player toward the finish. 0 while it is off,
    /// when taps push the player back.
    /// </summary>
    private int m_currentRedButtonType;

    /// <summary>
    /// Selects the red-button rules in Stroke. When false, each stroke instead rolls a new layout
    /// through SetupButton and always counts as a forward step.
    /// </summary>
    private bool m_isRedButton = true;

    public GameObject m_objectRedButtonTweenObject;

    /// <summary>
    /// Racers that have crossed the finish this round, the player included. Its value after each
    /// increment is the place shown (1ST, 2ND, 3RD), and Score uses it to choose between Success
    /// and Die.
    /// </summary>
    private int m_currentPlayerHasFinished;

    /// <summary>
    /// Race clock in seconds, advanced in Update during INGAME and RESULTS. It feeds the best time
    /// and the opponents' finish labels.
    /// </summary>
    private float m_currentTimeRedButton;

    public Sprite m_imageOn;
    public Sprite m_imageOff;

    /// <summary>
    /// Length in seconds of the current on or off phase. ButtonRandomRoutine waits this long before
    /// its next SetupButton call.
    /// </summary>
    private float m_currentRedButtonCount = 5;
    /// <summary>
    /// Remaining off-time budget for this round. Play refills it by difficulty, and off phases are
    /// only chosen while it is above 0.
    /// </summary>
    private float m_redButtonDeactivateLimit = 3;

    private ButtonList m_currentButtonListStrokeTypes;
    private ButtonLevel m_currentButtonLevel;

    private void Awake()
    {
        instance = this;

        Application.targetFrameRate = 60;

        // Seeds every key that later code reads. A first launch starts with no coins, mode 0,
        // Removeads at 0 and no purchases, while existing values are left untouched.
        if (!PlayerPrefs.HasKey("Hit"))
            PlayerPrefs.SetInt("Hit", 0);

        if (!PlayerPrefs.HasKey("Mode"))
            PlayerPrefs.SetInt("Mode", 0);

        if (!PlayerPrefs.HasKey("Removeads"))
            PlayerPrefs.SetInt("Removeads", 0);

        if (!PlayerPrefs.HasKey("currentBird"))
            PlayerPrefs.SetInt("currentBird", 0);

        if (!PlayerPrefs.HasKey("currentPurchaseCount"))
            PlayerPrefs.SetInt("currentPurchaseCount", 0);

        if (!PlayerPrefs.HasKey("attempts"))
            PlayerPrefs.SetInt("attempts", 0);

        // currentLocation starts at 100, the same value Success writes back.
        if (!PlayerPrefs.HasKey("currentLocation"))
            PlayerPrefs.SetFloat("currentLocation", 100);

        // Nine bird slots: slot 0 is owned from the start and slots 1 to 8 are locked. HasKey
        // keeps earlier purchases from being reset.
        for (int i = 0; i < 9; i++)
        {
            if (i == 0)
            {
                if (!PlayerPrefs.HasKey("birdbought" + i))
                    PlayerPrefs.SetInt("birdbought" + i, 1);
            }
            else
            {
                if (!PlayerPrefs.HasKey("birdbought" + i))
                    PlayerPrefs.SetInt("birdbought" + i, 0);
            }
        }

        // Writes the defaults to disk before anything else reads them.
        PlayerPrefs.Save();

        // Each manager is reached through its Instance and enabled here, in Awake, before Start
        // begins calling into them.
        ZAudioMgr.Instance.enabled = true;
        ZAdsMgr.Instance.enabled = true;
        ZIAPMgr.Instance.enabled = true;
        ZPlatformCenterMgr.Instance.enabled = true;
        ZNotificationMgr.Instance.enabled = true;
    }

    // Use this for initialization
    void Start()
    {
        // Level and LevelBest are seeded together only when Level is missing. LevelBest 0 means no
        // best time yet.
        if (!PlayerPrefs.HasKey("Level"))
        {
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetFloat("LevelBest", 0);
        }

        if (!PlayerPrefs.HasKey("LevelQuick"))
        {
            PlayerPrefs.SetInt("LevelQuick", 1);
        }

        if (!PlayerPrefs.HasKey("LevelPupu"))
        {
            PlayerPrefs.SetInt("LevelPupu", 1);
        }

        if (!PlayerPrefs.HasKey("LevelEndless"))
        {
            PlayerPrefs.SetInt("LevelEndless", 1);
        }

        // The bottom banner is shown only while the remove-ads flag is not set.
        if (PlayerPrefs.GetInt("Removeads") <= 0)
            ZAdsMgr.Instance.ShowBanner(BANNER_TYPE.BOTTOM_BANNER);

        ZPlatformCenterMgr.Instance.Login();

        m_currentPurchaseCount = PlayerPrefs.GetInt("currentPurchaseCount");
        m_currentHits = PlayerPrefs.GetInt("Hit");

        // Both coin labels show current coins against the next shop price.
        m_textHit.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;
        m_textHit2.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;

        m_currentBird = PlayerPrefs.GetInt("currentBird");
        m_currentMode = PlayerPrefs.GetInt("Mode");
        m_currentAttempts = PlayerPrefs.GetInt("attempts");

        m_currentIncentifiedAdsTime = 60;

        // The mode title comes from the leaderboard entry at the saved mode index, so the saved
        // Mode has to be inside m_listLeaderboard.
        m_textModes.text = ZGameMgr.instance.m_listLeaderboard[m_currentMode].name + " MODE";
        m_textModes2.text = ZGameMgr.instance.m_listLeaderboard[m_currentMode].name + " MODE";

        // The splash and background start fully opaque. ShowBG then schedules SetupLevelRoutine,
        // which fades the splash out after 1.5 s.
        Color colorSplash = m_objectSplashBG.GetComponent<SpriteRenderer>().color;
        m_objectSplashBG.GetComponent<SpriteRenderer>().color = new Color(colorSplash.r, colorSplash.g, colorSplash.b, 1);
        m_objectPhelpsBG.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
        ShowBG();

        m_objectWatchVideo.SetActive(false);

        // SetupLevel reads the saved level for the mode and puts every racer at the start line.
        LoadData();
        SetupLevel();

        m_currentAds = 2;

        // Preloads an interstitial so that Die and Success can find one available.
        ZAdsMgr.Instance.RequestInterstitial();

    }

    // Update is called once per frame
    void Update()
    {
        // Paused frames skip input and timers, so the race clock also stops while paused.
        if (ZGameMgr.instance.isPause)
            return;

        // Escape, which Android maps to the back button, closes the shop when it is open and
        // otherwise quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_objectShop.activeSelf)
            {
                m_objectShop.SetActive(false);
                ZAudioMgr.Instance.PlaySFX(m_audioButton);
            }
            else
            {
                Application.Quit();
            }
        }

        // Seven keyboard keys each act as a tap on the single button at index 0.
        if (Input.GetKeyDown(KeyCode.A))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            Stroke(0);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            Stroke(0);
        }

        m_currentIncentifiedAdsTime -= Time.deltaTime;

        // The clock keeps running in RESULTS, but the label stops once the player has finished.
        // The display therefore holds the player's own time, shown to two decimals.
        if (m_eState == GAME_STATE.INGAME || m_eState == GAME_STATE.RESULTS)
        {
            m_currentTimeRedButton += Time.deltaTime;
            if (!m_isCharacterFinished)
                m_textScore.text = m_currentTimeRedButton.ToString("F2");
        }
    }

    void LoadData()
    {
    }

    /// <summary>
    /// Restarts the shared hit particle at the given world position. Calling Clear before Play
    /// drops any particles left from an earlier burst.
    /// </summary>
    public void Hit(Vector3 position)
    {
        m_objectHitParticle.GetComponent<ParticleSystem>().Clear();
        m_objectHitParticle.transform.position = position;
        m_objectHitParticle.SetActive(true);
        m_objectHitParticle.GetComponent<ParticleSystem>().Play();
        ZAudioMgr.Instance.PlaySFX(m_audioCatch);
    }

    public void HitHeadshot(Vector3 position)
    {
        m_objectParticleBlood.GetComponent<ParticleSystem>().Clear();
        m_objectParticleBlood.transform.position = position;
        m_objectParticleBlood.SetActive(true);
        m_objectParticleBlood.GetComponent<ParticleSystem>().Play();

        m_objectHeadshot.SetActive(true);
        // Grows the banner to 1.2 and back over two 0.4 s ping-pong loops, then HitHeadshotRoutine
        // hides it.
        LeanTween.scale(m_objectHeadshot, new Vector3(1.2f, 1.2f, 1.2f), .4f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong().setOnComplete(HitHeadshotRoutine);
        ZAudioMgr.Instance.PlaySFX(m_audioHeadshot);
    }

    void HitHeadshotRoutine()
    {
        m_objectHeadshot.SetActive(false);
    }

    /// <summary>
    /// Ends the player's round without a win. It shows the miss UI, places the player by the finish
    /// count, stops the button cycle, saves coins and best time, then schedules exactly one
    /// follow-up screen.
    /// </summary>
    public void Die()
    {
        // Both guards make a second call in the same round do nothing.
        if (m_eState == GAME_STATE.RESULTS)
            return;

        if (m_isCharacterFinished)
            return;

        m_textScore.color = m_colorTextMiss;
        m_objectMiss.SetActive(true);
        // Counts the player in. When reached from Score at least one opponent has already
        // finished, so the result is 2 or 3.
        m_currentPlayerHasFinished++;
        m_imageReset1.sprite = m_spriteReset;
        m_imageReset2.sprite = m_spriteReset;

        m_isCharacterFinished = true;

        ZAnalytics.Instance.SendLevelFail("mode" + m_currentMode, m_currentLevel, m_currentScore);

        m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].spriteImage;

        m_objectPlayerPositionIndicator.SetActive(true);

        LeanTween.scale(m_objectPlayerPositionIndicator, new Vector3(0.9f, 0.9f, 0.9f), 0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();

        if (m_currentPlayerHasFinished == 1)
        {
            m_textPlayer.text = "1ST";
            m_imageMedalBanners.sprite = m_listMedalBanners[0];
        }

        if (m_currentPlayerHasFinished == 2)
        {
            m_textPlayer.text = "2ND";
            m_imageMedalBanners.sprite = m_listMedalBanners[1];
        }

        if (m_currentPlayerHasFinished == 3)
        {
            m_textPlayer.text = "3RD";
            m_imageMedalBanners.sprite = m_listMedalBanners[2];
        }

        // The miss label gets a place only for 2 or 3. For any other count it keeps its previous
        // text.
        if (m_currentPlayerHasFinished == 3)
        {
            m_textMiss.text = "3RD PLACE";
        }
        else if (m_currentPlayerHasFinished == 2)
        {
            m_textMiss.text = "2ND PLACE";
        }

        m_objectResultsContainer.SetActive(true);
        // Starts flat on y and grows to 0.9, so the results panel pops open.
        m_objectResultsContainer.transform.localScale = new Vector3(.9f, 0, 0.8f);
        LeanTween.scale(m_objectResultsContainer, new Vector3(0.9f, 0.9f, 0.9f), 0.2f).setEase(LeanTweenType.easeInOutCubic);

        // Hides the tap button and stops it taking touches. Cancelling its tweens first keeps the
        // Play scale-in from fighting the shrink.
        m_listStrokes[0].raycastTarget = false;
        LeanTween.cancel(m_listStrokes[0].gameObject);
        LeanTween.scale(m_listStrokes[0].gameObject, Vector3.zero, .2f);
        ZAudioMgr.Instance.PlaySFX(m_audioWin);
        // Stopping by name works because Play started the coroutine by the same string.
        // CancelInvoke clears anything scheduled with Invoke on the button component.
        StopCoroutine("ButtonRandomRoutine");
        m_listStrokes[0].GetComponent<Button>().CancelInvoke();

        m_eState = GAME_STATE.RESULTS;

        PlayerPrefs.SetInt("Hit", m_currentHits);
        m_textHit.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;
        m_textHit2.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;

        // A lower time, or no saved best (0), replaces LevelBest rounded to two decimals. This
        // check runs on a loss as well as on a win.
        if (m_currentTimeRedButton < PlayerPrefs.GetFloat("LevelBest") || PlayerPrefs.GetFloat("LevelBest") == 0)
        {
            m_textBest.text = "BEST " + m_currentTimeRedButton;
            PlayerPrefs.SetFloat("LevelBest", (float)Math.Round(m_currentTimeRedButton, 2));
            PlayerPrefs.Save();
        }

        // The first matching case wins. An interstitial needs level above 2, more than 2 races
        // since the last one and a loaded ad, then a reward or results follow. Otherwise the shop
        // prompt shows when coins cover the next price and fewer than Count - 2 birds were bought.
        // Otherwise a reward, else results.
        if (m_currentLevel > 2 &&
            m_currentAds > 2 &&
            ZAdsMgr.Instance.IsInterstitialAvailable())
        {
            ZAdsMgr.Instance.ShowInsterstitial();
            m_currentAds = 0;

            if (ZRewardsMgr.instance.WillShowReward())
                LeanTween.delayedCall(.5f, ShowReward);
            else
                LeanTween.delayedCall(.5f, ShowResults);
        }
        else if (m_currentHits >= GetCurrentShopPrice() && 
            m_currentPurchaseCount < m_listShopBirds.Count - 2 && 
            ZRewardsMgr.instance.WillShowShopButton())
        {
            ZRewardsMgr.instance.ShowShopButton(false);
            LeanTween.delayedCall(.3f, ShowShopAvailable);
        }
        else if (ZRewardsMgr.instance.WillShowReward()) {
            LeanTween.delayedCall(.5f, ShowReward);
        }
        else
        {
            LeanTween.delayedCall(.5f, ShowResults);
        }

        // Incremented after the ad decision, so this loss counts toward the next interstitial.
        m_currentAds++;
        m_currentAttempts++;

        PlayerPrefs.SetInt("attempts", m_currentAttempts);

        m_textLevel.text = "SCORE";

    }

    /// <summary>
    /// Runs after a reward. It uses the same coin test as Die but allows purchase counts up to
    /// Count - 1, and it passes true to ShowShopButton.
    /// </summary>
    public void AfterRewardAction()
    {
        if (m_currentHits >= GetCurrentShopPrice() && m_currentPurchaseCount < m_listShopBirds.Count - 1)
        {
            ZRewardsMgr.instance.ShowShopButton(true);
            LeanTween.delayedCall(.3f, ShowShopAvailable);
        }
        else {
            LeanTween.delayedCall(.5f, ShowResults);
        }
    }

    /// <summary>
    /// Hides the home, results and shop-results button groups together.
    /// </summary>
    public void DisableAllRetryButtons()
    {
        m_objectHome.SetActive(false);
        m_objectResults.SetActive(false);
        m_objectShopResults.SetActive(false);
    }

    /// <summary>
    /// Scheduled from ShowReward and ShowRewardSuccess. It does nothing when the earned popup or
    /// the results buttons are already up, so it never replaces them.
    /// </summary>
    void ShowShopResults()
    {
        if (m_objectEarned.activeSelf)
            return;

        if (m_objectResults.activeSelf)
            return;

        m_objectHome.SetActive(false);
        m_objectResults.SetActive(false);
        m_objectShopResults.SetActive(true);

        LeanTween.cancel(m_objectShopResults);
        // Pulses the group by growing it 0.2 and back over two 0.2 s ping-pong loops.
        LeanTween.scale(m_objectShopResults, m_objectShopResults.transform.localScale + new Vector3(0.2f, 0.2f, 0.2f), 0.2f).setLoopCount(2).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Shows the final results buttons. It also hides the unlock prompt and every button set, so no
    /// tap target stays on screen.
    /// </summary>
    public void ShowResults()
    {
        m_objectHome.SetActive(false);
        m_objectResults.SetActive(true);
        m_objectShopResults.SetActive(false);
        m_objectReadyUnlock.SetActive(false);
        LeanTween.cancel(m_objectResults);
        LeanTween.scale(m_objectResults, m_objectResults.transform.localScale + new Vector3(0.2f, 0.2f, 0.2f), 0.2f).setLoopCount(2).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);


        foreach (ButtonList tempButtonList in m_listButtonStrokeTypes)
        {
            tempButtonList.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ShowBG fades the splash back in, and the 0.5 s delay lets it cover the screen before
    /// SetupLevel moves the racers back.
    /// </summary>
    public void Replay()
    {
        m_objectSuccess.SetActive(false);
        m_objectEarned.SetActive(false);
        m_objectNoInternet.SetActive(false);
        ShowBG();
        LeanTween.delayedCall(.5f, SetupLevel);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Offers a video to continue and resets the incentive countdown to 120.
    /// </summary>
    void ShowContinueRoutine()
    {
        ShowRewardedAdPopup("Continue?", "Watch an ad to continue!");
        m_currentIncentifiedAdsTime = 120;
    }

    /// <summary>
    /// The unlock prompt stays for 2.1 s, after which ShowResults hides it and shows the results
    /// buttons.
    /// </summary>
    void ShowShopAvailable()
    {
        m_objectReadyUnlock.SetActive(true);
        LeanTween.scale(m_objectReadyUnlock, m_objectReadyUnlock.transform.localScale + new Vector3(0.2f, 0.2f, 0.2f), 0.2f).setLoopCount(2).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        LeanTween.delayedCall(2.1f, ShowResults);
    }

    /// <summary>
    /// Shows the reward popup, then brings up the shop-results buttons 0.5 s later.
    /// </summary>
    void ShowReward()
    {
        m_objectReadyUnlock.SetActive(false);
        LeanTween.delayedCall(0.5f, ShowShopResults);
        ZRewardsMgr.instance.ShowReward();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);


        foreach (ButtonList tempButtonList in m_listButtonStrokeTypes)
        {
            tempButtonList.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Win-side version of ShowReward: shows the reward success popup and the shop-results buttons
    /// 1.5 s later.
    /// </summary>
    void ShowRewardSuccess()
    {
        LeanTween.delayedCall(1.5f, ShowShopResults);
        ZRewardsMgr.instance.ShowRewardSuccess();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);


        foreach (ButtonList tempButtonList in m_listButtonStrokeTypes)
        {
            tempButtonList.gameObject.SetActive(false);
        }
    }


    void DieForce()
    {

    }

    /// <summary>
    /// A positive score is a forward step and a negative one a penalty. In mode 2, scores
    /// accumulate and become the level. In other modes, m_currentScore counts the remaining steps
    /// down from DEFAULT_SCORE, and reaching 0 ends the round.
    /// </summary>
    public void Score(int score)
    {
        if (m_eState == GAME_STATE.RESULTS)
            return;

        if (m_currentMode == 2)
        {
            m_currentScore += score;
            m_currentLevel = m_currentScore;
        }
        else
        {
            m_currentScore -= score;

            // Example: with 40 strokes and no penalties, the 40th forward tap lands here. If no
            // opponent has finished, the player wins; otherwise Die assigns 2nd or 3rd.
            if (m_currentScore <= 0)
            {
                if (m_currentPlayerHasFinished <= 0)
                {
                    Success();
                }
                else
                {
                    Die();
                }
            }
        }
    }

    /// <summary>
    /// Ends the round with the player first. It mirrors Die: it saves coins and best time, stops
    /// the button cycle, and may show an interstitial. It then hands off to SuccessRoutine after
    /// 3.5 s.
    /// </summary>
    void Success()
    {
        if (m_eState == GAME_STATE.RESULTS)
            return;

        if (m_isCharacterFinished)
            return;

        ZAnalytics.Instance.SendEarnCoinsEvent("mode" + m_currentMode, m_currentLevel);
        ZAnalytics.Instance.SendLevelComplete("mode" + m_currentMode, m_currentLevel, m_currentAttempts);

        m_textScore.color = m_colorTextSuccess;
        m_textLevel.color = m_colorTextSuccess;
        ZAudioMgr.Instance.PlaySFX(m_audioWin);
        m_objectSuccess.SetActive(true);
        m_objectParticle.SetActive(true);
        LeanTween.delayedCall(3.5f, SuccessRoutine);
        // RESULTS is set before the counter below increments, so the guards above stop any repeat
        // call within this round.
        m_eState = GAME_STATE.RESULTS;

        m_isCharacterFinished = true;

        PlayerPrefs.SetFloat("currentLocation", 100);

        m_currentPlayerHasFinished++;

        m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].spriteImage;

        // A win clears the loss streak, so SetupButton's difficulty goes back to the plain level.
        m_currentAttempts = 0;
        PlayerPrefs.SetInt("attempts", 0);

        PlayerPrefs.SetInt("Hit", m_currentHits);
        m_textHit.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;
        m_textHit2.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;

        m_objectResultsContainer.SetActive(true);
        // Greys out every button so none looks tappable on the results screen.
        foreach (Image image in m_listStrokes)
        {
            image.overrideSprite = m_spriteStrokeDeactive;
        }

        ZAudioMgr.Instance.PlaySFX(m_audioSuccess);

        ZAnalytics.Instance.SendCurrentCoins(m_currentHits);

        StopCoroutine("ButtonRandomRoutine");
        m_listStrokes[0].GetComponent<Button>().CancelInvoke();
        m_textScoreEnemyLeft.text = string.Empty;
        m_textScoreEnemyRight.text = string.Empty;
        m_textLevel.text = "SCORE";

        m_imageReset1.sprite = m_spriteNextLevel;
        m_imageReset2.sprite = m_spriteNextLevel;

        if (m_currentTimeRedButton < PlayerPrefs.GetFloat("LevelBest") || PlayerPrefs.GetFloat("LevelBest") == 0)
        {
            m_textBest.text = "BEST " + m_currentTimeRedButton.ToString("F2");
            PlayerPrefs.SetFloat("LevelBest", (float)Math.Round(m_currentTimeRedButton, 2));
            PlayerPrefs.Save();
        }

        // In mode 1, every bird in m_listBirds is sent left at 10 units per second.
        if (m_currentMode == 1)
        {
            foreach (GameObject bird in m_listBirds)
            {
                bird.GetComponent<Rigidbody2D>().velocity = new Vector2(-10.0f, 0);
            }
        }

        // Incremented before the ad test below, unlike in Die.
        m_currentAds++;

        // Posts the level saved for this mode. The value is read before SuccessRoutine2 increments
        // it.
        ZPlatformCenterMgr.Instance.PostScore(PlayerPrefs.GetInt(ZGameMgr.instance.m_listLeaderboard[m_currentMode].saveName), ZGameMgr.instance.m_listLeaderboard[m_currentMode].leaderboardAndroid);

        m_objectPlayerPositionIndicator.SetActive(true);

        m_objectResultsContainer.SetActive(true);
        m_objectResultsContainer.transform.localScale = new Vector3(0.9f, 0, 0.8f);
        LeanTween.scale(m_objectResultsContainer, new Vector3(0.9f, 0.9f, 0.9f), 0.2f).setEase(LeanTweenType.easeInOutCubic);

        m_listStrokes[0].raycastTarget = false;
        LeanTween.scale(m_listStrokes[0].gameObject, Vector3.zero, .2f);

        LeanTween.scale(m_objectPlayerPositionIndicator, new Vector3(0.7f, 0.7f, 0.7f), 0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();

        if (m_currentPlayerHasFinished == 1)
        {
            m_textPlayer.text = "1ST";
            m_imageMedalBanners.sprite = m_listMedalBanners[0];
        }

        if (m_currentPlayerHasFinished == 2)
        {
            m_textPlayer.text = "2ND";
            m_imageMedalBanners.sprite = m_listMedalBanners[1];
        }

        if (m_currentPlayerHasFinished == 3)
        {
            m_textPlayer.text = "3RD";
            m_imageMedalBanners.sprite = m_listMedalBanners[2];
        }

        if (m_currentLevel > 2 &&
                m_currentAds > 2)
        {
            if (ZAdsMgr.Instance.IsInterstitialAvailable())
            {
                ZAdsMgr.Instance.ShowInsterstitial();
                m_currentAds = 0;
            }
        }
    }

    /// <summary>
    /// Offers a video only when ads are not removed and the placement is ready. A YES answer plays
    /// it without a result callback, so this path never reaches ContinueLevel.
    /// </summary>
    public void ShowAdPopup(string title, string message)
    {
        if (ZAdsMgr.Instance.removeAds > 0)
            return;

        if (!Advertisement.IsReady("rewardedVideo"))
            return;

        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnShowAdPopUpClose;

    }

    void OnShowAdPopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.YES:
                Advertisement.Show("rewardedVideo");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the rewarded video with AdCallbackHandler attached, so a fully watched view continues
    /// the level.
    /// </summary>
    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;
        Advertisement.Show("rewardedVideo", options);

        m_objectWatchVideo.SetActive(false);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Unlike ShowAdPopup, this version checks neither removeAds nor readiness before asking.
    /// </summary>
    public void ShowRewardedAdPopup(string title, string message)
    {
        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnShowRewardedAdPopUpClose;

    }

    void OnShowRewardedAdPopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            case MNDialogResult.YES:
                ShowOptions options = new ShowOptions();
                options.resultCallback = AdCallbackHandler;
                Advertisement.Show("rewardedVideo", options);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only a finished view continues the round. Skipped and failed views change nothing.
    /// </summary>
    private void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ContinueLevel();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    void SuccessRoutine()
    {
        SuccessRoutine2();
    }

    /// <summary>
    /// The labels show m_currentLevel + 2 because the level is incremented at the end of this
    /// method, matching the + 1 that SetupLevel shows. The new level is saved under the mode's
    /// leaderboard key, which RefreshMode reads back.
    /// </summary>
    void SuccessRoutine2()
    {
        m_textModes.text = "LEVEL " + (m_currentLevel + 2);
        m_textModes2.text = "LEVEL " + (m_currentLevel + 2);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        if (ZRewardsMgr.instance.WillShowRewardSuccess())
        {
            ShowRewardSuccess();
        }
        else
        {
            ShowResults();
        }

        m_currentLevel++;
        PlayerPrefs.SetInt(ZGameMgr.instance.m_listLeaderboard[m_currentMode].saveName, m_currentLevel);
        m_textMeshLevel.text = "LEVEL " + m_currentLevel;
    }

    /// <summary>
    /// Spawns an enemy in every mode except mode 1.
    /// </summary>
    void ScoreRoutine()
    {
        if (m_currentMode != 1)
            SpawnEnemy();
    }

    public int GetLevel()
    {
        return m_currentLevel;
    }

    /// <summary>
    /// Starts a round from the START screen. It shows the level's button set, places coins, hides
    /// menus, refills the off-time budget and starts the on/off cycle. The clock itself waits for
    /// StartLevel on the first stroke.
    /// </summary>
    public void Play()
    {
        if (m_eState == GAME_STATE.RESULTS)
            return;

        if (m_isCharacterFinished)
            return;

        // A buttonCount of 1 selects list 0, 2 selects list 1, and so on. Only that ButtonList is
        // shown.
        int index = m_currentButtonLevel.buttonCount - 1;

        int iTemp = 0;
        foreach (ButtonList tempButtonList in m_listButtonStrokeTypes)
        {
            if (index == iTemp)
                tempButtonList.gameObject.SetActive(true);
            else
                tempButtonList.gameObject.SetActive(false);

            iTemp++;
        }

        m_tutorialHands.SetActive(true);
        m_listStrokes[0].raycastTarget = true;

        m_listStrokes = m_currentButtonListStrokeTypes.m_listButtons;
        foreach (Image image in m_listStrokes)
        {
            image.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            // Each button grows from zero over a random 0.2 to 0.3 s with a spring ease, so they
            // don't all pop in together.
            LeanTween.scale(image.gameObject, new Vector3(1f, 1f, 1f), UnityEngine.Random.Range(0.2f, 0.3f)).setEase(LeanTweenType.easeSpring);
        }

        m_textScore.text = "0.0";

        m_listStrokes = m_currentButtonListStrokeTypes.m_listButtons;

        m_currentTimeRedButton = 0;

        // The int Range excludes its max, so 1 to Count - 1 coins appear, always taken from the
        // front. For example, with 4 coins, between 1 and 3 are shown.
        m_randomCoins = UnityEngine.Random.Range(1, m_listCoins.Count);
        for (int i = 0; i < m_randomCoins; i++)
        {
            m_listCoins[i].SetActive(true);
        }

        foreach (Image image in m_listStrokes)
        {
            image.gameObject.SetActive(true);
        }

        m_textLevel.text = string.Empty;
        m_textScore.color = m_colorTextCorrect;
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        m_objectTopBar.SetActive(false);
        m_objectEarned.SetActive(false);
        m_objectNoInternet.SetActive(false);

        foreach (GameObject objectButtons in m_listButtons)
        {
            objectButtons.SetActive(false);
        }

        m_objectWatchVideo.SetActive(false);

        // A near-instant fade hides the title and level text during the race.
        LeanTween.alpha(m_textMeshLevel.gameObject, 0, .01f);
        LeanTween.alpha(m_objectSpriteTitle, 0, .01f);

        // The round starts in the off phase, so the coroutine's first SetupButton call turns the
        // button on.
        m_currentRedButtonType = 0;

        // A level above 7 gives 8 s of off-time, above 3 gives 7.5 s, otherwise 7 s.
        if (m_currentLevel > 7)
            m_redButtonDeactivateLimit = HARD_DEFAULT_DEACTIVATE_LIMIT;
        else if (m_currentLevel > 3)
            m_redButtonDeactivateLimit = MEDIUM_DEFAULT_DEACTIVATE_LIMIT;
        else
            m_redButtonDeactivateLimit = EASY_DEFAULT_DEACTIVATE_LIMIT;

        m_spriteStrokeActive = m_currentButtonListStrokeTypes.m_imageOn;
        m_listStrokes[0].overrideSprite = m_imageOn;
        // Started by name so that Die and Success can stop it by name.
        StartCoroutine("ButtonRandomRoutine");
    }

    /// <summary>
    /// Cycles to the next leaderboard mode, wrapping to 0 after the last. It then reloads that
    /// mode's saved level and saves the choice.
    /// </summary>
    public void ChangeMode()
    {
        m_currentMode++;

        if (m_currentMode >= ZGameMgr.instance.m_listLeaderboard.Count)
            m_currentMode = 0;

        RefreshMode();
        ZAnalytics.Instance.SendModesButton();

        m_textModes.text = ZGameMgr.instance.m_listLeaderboard[m_currentMode].name + " MODE";
        m_textModes2.text = ZGameMgr.instance.m_listLeaderboard[m_currentMode].name + " MODE";

        PlayerPrefs.SetInt("Mode", m_currentMode);
        

        ResetModeText();

        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Every branch clears the level label.
    /// </summary>
    void ResetModeText()
    {
        if (m_currentMode == 0)
        {
            m_textLevel.text = string.Empty;
        }
        else if (m_currentMode == 1)
        {
            m_textLevel.text = string.Empty;
        }
        else if (m_currentMode == 2)
        {
            m_textLevel.text = string.Empty;
        }
        else
        {
            m_textLevel.text = string.Empty;
        }
    }

    public void RemoveAds()
    {
        ZIAPMgr.Instance.PurchaseRemoveAds();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        ZAnalytics.Instance.SendNoAdsButton();
    }

    public void FollowUs()
    {
        Application.OpenURL(ZGameMgr.instance.FOLLOWUS_URL_ANDROID);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Deletes the old file first, so that ScreenshotWriteCheck can treat the file reappearing as
    /// proof the new capture is written.
    /// </summary>
    public void ShareScreenshotWithText(string text)
    {
        m_screenshotText = text;

        // Uses persistentDataPath because CaptureScreenshot writes a relative file name there on
        // mobile platforms.
        m_screenshotPath = Application.persistentDataPath + "/" + ScreenshotName;
        File.Delete(m_screenshotPath);
        Application.CaptureScreenshot(ScreenshotName);
        StartCoroutine("ScreenshotWriteCheck");
    }

    /// <summary>
    /// Polls every 0.5 s. Once the file exists it starts the share, and ShareScreenshotRoutine
    /// stops this loop by name.
    /// </summary>
    IEnumerator ScreenshotWriteCheck()
    {
        while (true)
        {
            if (File.Exists(m_screenshotPath))
            {
                ShareScreenshotRoutine();
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(.5f);
            }
        }
    }

    void ShareScreenshotRoutine()
    {
        StartCoroutine(AndroidShare(m_screenshotText, m_screenshotPath, string.Empty, ZGameMgr.instance.GAME_HASHTAG));
        StopCoroutine("ScreenshotWriteCheck");
    }

    IEnumerator AndroidShare(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", jChooser);
        yield return null;
    }

    public void Share(string shareText, string imagePath, string url, string subject = "")
    {
        StartCoroutine(AndroidShare(shareText, imagePath, url, subject));
    }

    public void SharePhoto()
    {
        ShareScreenshotWithText(string.Empty);
        ZAnalytics.Instance.SendShareButton();
    }

    public void OpenLeaderboard()
    {
        ZPlatformCenterMgr.Instance.ShowLeaderboardUI(ZGameMgr.instance.m_listLeaderboard[m_currentMode].leaderboardAndroid);
    }

    public void LikeUs()
    {
        Application.OpenURL(ZGameMgr.instance.LIKEUS_URL_ANDROID);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    public void ShowShop()
    {
        m_objectShop.SetActive(true);
        ShopScene.instance.SetupScene(true, true);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        ZAnalytics.Instance.SendShopButton();
    }

    public void RateUs()
    {
        Application.OpenURL(ZGameMgr.instance.RATEUS_URL_ANDROID);
        ZAnalytics.Instance.SendRateUsButton();
    }

    public void BuyCoins()
    {

        ZIAPMgr.Instance.PurchaseCoins();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }
    public void Resume()
    {
        ZGameMgr.instance.Resume();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);
    }

    /// <summary>
    /// Adds coins, saves them, refreshes both labels, then pulses the label from a fixed 0.5 scale
    /// so repeated calls don't compound the size.
    /// </summary>
    public void AddCoins(int coins)
    {
        m_currentHits += coins;
        PlayerPrefs.SetInt("Hit", m_currentHits);
        m_textHit.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;
        m_textHit2.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;

        LeanTween.cancel(m_textHit.gameObject);
        m_textHit.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        LeanTween.scale(m_textHit.gameObject, m_textHit.gameObject.transform.localScale + new Vector3(0.08f, 0.08f, 0.08f), 0.05f).setLoopCount(2).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
        ZAudioMgr.Instance.PlaySFX(m_audioCoin);
    }

    /// <summary>
    /// Shows the shop button, then the unlock prompt after 1 s.
    /// </summary>
    void AddCoinRoutine()
    {
        
        ZRewardsMgr.instance.ShowShopButton(true);
        LeanTween.delayedCall(1.0f, ShowShopAvailable);
    }

    public void RestoreAds()
    {
        ZIAPMgr.Instance.RestorePurchases();
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        ZAnalytics.Instance.SendRestoreIAPButton();
    }

    public void MoreGames()
    {
        Application.OpenURL(ZGameMgr.instance.MOREGAMES_URL_ANDROID);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        ZAnalytics.Instance.SendMoreGamesButton();
    }

    void SpawnViaMode()
    {
        switch (m_currentMode)
        {
            case 0:

                break;
            case 1:

                break;
            case 2:

                break;
        }
    }

    public void UpdateCharacter(int index)
    {
        m_rendererCharacter.sprite = m_listShopBirds[index].spriteImage;
    }

    /// <summary>
    /// Owned birds are equipped and saved, the shop closes and the title screen returns. Unowned
    /// birds go to BuyBird, which charges only if coins suffice; the unlock sound plays either way.
    /// </summary>
    public void UseBird(int index)
    {

        if (PlayerPrefs.GetInt("birdbought" + index) > 0)
        {
            m_currentBird = index;
            m_objectShop.SetActive(false);
            PlayerPrefs.SetInt("currentBird", m_currentBird);

            ZAudioMgr.Instance.PlaySFX(m_audioButton);

            ZAnalytics.Instance.SendUseChar(index);

            UpdateCharacter(index);
            m_objectSplashBG.SetActive(true);
            m_objectPhelpsBG.SetActive(true);
            m_objectSpriteTitle.SetActive(true);
            m_textMeshLevel.gameObject.SetActive(true);
        }
        else
        {
            BuyBird(index);

            ZAudioMgr.Instance.PlaySFX(m_audioUnlock);
        }

    }

    /// <summary>
    /// Reads the price for the number of purchases made so far.
    /// </summary>
    public int GetCurrentShopPrice()
    {
        return m_listPrices[m_currentPurchaseCount];
    }

    /// <summary>
    /// The cost is set by how many purchases were made, not by the bird. For example, after two
    /// purchases any locked bird costs m_listPrices[2]. The counter advances after buying, so the
    /// labels then show the following price.
    /// </summary>
    public void BuyBird(int index) {
        if (m_currentHits >= m_listPrices[m_currentPurchaseCount])
        {
            m_currentHits -= m_listPrices[m_currentPurchaseCount];
            PlayerPrefs.SetInt("Hit", m_currentHits);
            PlayerPrefs.SetInt("birdbought" + index, 1);

            ZAnalytics.Instance.SendSpendShopItemEvent("birdbought" + index, m_listPrices[m_currentPurchaseCount]);
            ZAnalytics.Instance.SendCharComplete("char", m_currentPurchaseCount);

            m_currentPurchaseCount++;
            PlayerPrefs.SetInt("currentPurchaseCount", m_currentPurchaseCount);
            PlayerPrefs.Save();

            m_textHit.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;
            m_textHit2.text = m_currentHits + "/" + GetCurrentShopPrice() + m_coinText;

            ShopScene.instance.SetupScene(true, false);
        }
    }

    /// <summary>
    /// Level tiers set the ranges for the enemy's delta and scale. The enemy then enters from a
    /// random side, carrying the current bird and mode.
    /// </summary>
    public void SpawnEnemy(int direction = 0, bool force = false)
    {
        GameObject objectSpawn;
        int forceValue = UnityEngine.Random.Range(0, 100);

        float minScale = 1f;
        float maxScale = 1f;
        float minDelta = 1;
        float maxDelta = 2f;

        // Higher levels widen the delta range, up to 0.5 to 4.5 above level 60, and shrink the
        // scale range. Levels up to 5 use 0.5 to 2 and scale 0.9 to 1.2.
        if (m_currentLevel > 60)
        {
            maxDelta = 4.5f;
            minScale = .7f;
            maxScale = .8f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 45)
        {
            maxDelta = 4.25f;
            minScale = .7f;
            maxScale = .9f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 35)
        {
            maxDelta = 4f;
            minScale = .7f;
            maxScale = .9f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 30)
        {
            maxDelta = 3.5f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 25)
        {
            maxDelta = 3f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 20)
        {
            maxDelta = 2.75f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 15)
        {
            maxDelta = 2.5f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 10)
        {
            maxDelta = 2.25f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else if (m_currentLevel > 5)
        {
            maxDelta = 2f;
            minScale = .8f;
            maxScale = 1f;
            minDelta = .5f;
        }
        else
        {
            maxDelta = 2;
            minScale = .9f;
            maxScale = 1.2f;
            minDelta = .5f;
        }

        float angle = 0;
        Vector3 angleVelocity = new Vector3(0, angle, angle);
        float delta = UnityEngine.Random.Range(minDelta, maxDelta);

        // Range(0, 100) returns 0 to 99, so 51 to 99 (49 of 100 values) spawn on the right with
        // direction 1, and the rest on the left with -1.
        if (forceValue > 50)
        {
            objectSpawn = ZObjectMgr.Instance.Spawn2D(m_prefabEnemy.name, m_rootSpawnLocationRight.transform.position + angleVelocity);
            objectSpawn.transform.localPosition = m_rootSpawnLocationRight.transform.position + angleVelocity;
            objectSpawn.GetComponent<MTEnemy>().Reset(1, delta);
            objectSpawn.GetComponent<MTEnemy>().SetChant(m_currentBird);
            objectSpawn.GetComponent<MTEnemy>().SetMinMaxScale(minScale, maxScale);
        }
        else
        {
            objectSpawn = ZObjectMgr.Instance.Spawn2D(m_prefabEnemy.name, m_rootSpawnLocationLeft.transform.position + angleVelocity);
            objectSpawn.transform.localPosition = m_rootSpawnLocationLeft.transform.position + angleVelocity;
            objectSpawn.GetComponent<MTEnemy>().Reset(-1, delta);
            objectSpawn.GetComponent<MTEnemy>().SetChant(m_currentBird);
            objectSpawn.GetComponent<MTEnemy>().SetMinMaxScale(minScale, maxScale);
        }

        objectSpawn.GetComponent<MTEnemy>().m_currentMode = m_currentMode;

        // Every owned bird has a 30% chance to overwrite the pick, so later owned birds beat
        // earlier ones. Bird 0 is used if none hits.
        int enemyBird = 0;

        int iTemp = 0;
        foreach (ShopBird bird in m_listShopBirds)
        {
            if (PlayerPrefs.GetInt("birdbought" + iTemp) > 0 && UnityEngine.Random.Range(0, 100) < 30)
            {
                enemyBird = iTemp;
            }
            iTemp++;
        }

        objectSpawn.GetComponent<MTEnemy>().m_rendererImage.sprite = m_listShopBirds[enemyBird].spriteImage;
        m_listEnemies.Add(objectSpawn);
    }

    /// <summary>
    /// Tween callback for the left opponent reaching the finish. It takes the next place, swaps to
    /// the still sprite and records the race clock as its time.
    /// </summary>
    void PlayerFinishedLeft()
    {
        m_objectEnemyLeftPositionIndicator.SetActive(true);

        m_objectEnemyLeftPositionIndicator.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        LeanTween.scale(m_objectEnemyLeftPositionIndicator, new Vector3(0.7f, 0.7f, 0.7f), 0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();

        m_currentPlayerHasFinished++;

        if (m_currentPlayerHasFinished == 1)
            m_textEnemyLeft.text = "1ST";

        if (m_currentPlayerHasFinished == 2)
            m_textEnemyLeft.text = "2ND";

        if (m_currentPlayerHasFinished == 3)
            m_textEnemyLeft.text = "3RD";

        m_objectEnemyNoAnimLeft.SetActive(true);
        m_objectEnemyAnimLeft.SetActive(false);

        m_textScoreEnemyLeft.text = m_currentTimeRedButton.ToString("F2");

        ZAudioMgr.Instance.PlaySFX(m_audioWin);
    }

    /// <summary>
    /// Right-side twin of PlayerFinishedLeft, sharing the same finish counter, so places follow the
    /// true arrival order.
    /// </summary>
    void PlayerFinishedRight()
    {
        m_objectEnemyRightPositionIndicator.SetActive(true);
        m_objectEnemyRightPositionIndicator.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        LeanTween.scale(m_objectEnemyRightPositionIndicator, new Vector3(0.7f, 0.7f, 0.7f), 0.2f).setEase(LeanTweenType.easeInOutCubic).setLoopCount(2).setLoopPingPong();

        m_currentPlayerHasFinished++;

        if (m_currentPlayerHasFinished == 1)
            m_textEnemyRight.text = "1ST";

        if (m_currentPlayerHasFinished == 2)
            m_textEnemyRight.text = "2ND";

        if (m_currentPlayerHasFinished == 3)
            m_textEnemyRight.text = "3RD";

        m_objectEnemyNoAnimRight.SetActive(true);
        m_objectEnemyAnimRight.SetActive(false);

        m_textScoreEnemyRight.text = m_currentTimeRedButton.ToString("F2");

        ZAudioMgr.Instance.PlaySFX(m_audioWin);
    }

    /// <summary>
    /// The first stroke starts the race. A coin flip picks one opponent to arrive in exactly
    /// DEFAULT_TIME, while the other takes 1.1 to 1.5 times as long. For example, a DEFAULT_TIME of
    /// 10 gives 10 s and somewhere between 11 and 15 s.
    /// </summary>
    public void StartLevel()
    {
        if (m_isCharacterFinished)
            return;

        float timeLeft;
        float timeRight;

        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            // A float Range with equal bounds returns that bound.
            timeLeft = UnityEngine.Random.Range(DEFAULT_TIME, DEFAULT_TIME);
            timeRight = DEFAULT_TIME * UnityEngine.Random.Range(1.1f, 1.5f);
        }
        else
        {
            timeLeft = DEFAULT_TIME * UnityEngine.Random.Range(1.1f, 1.5f);
            timeRight = UnityEngine.Random.Range(DEFAULT_TIME, DEFAULT_TIME);
        }

        // Each tween's completion callback registers that opponent's finish.
        LeanTween.moveLocal(m_objectEnemyLeft, new Vector3(m_objectEnemyLeft.transform.localPosition.x, GOAL_POSITION, m_objectEnemyLeft.transform.localPosition.z), timeLeft).setOnComplete(PlayerFinishedLeft);
        LeanTween.moveLocal(m_objectEnemyRight, new Vector3(m_objectEnemyRight.transform.localPosition.x, GOAL_POSITION, m_objectEnemyRight.transform.localPosition.z), timeRight).setOnComplete(PlayerFinishedRight);

        LeanTween.cancel(m_objectTutorial);
        LeanTween.scale(m_objectTutorial, Vector3.zero, .2f).setEase(LeanTweenType.easeInOutCubic);

        m_objectEnemyNoAnimLeft.SetActive(false);
        m_objectEnemyNoAnimRight.SetActive(false);
        m_objectEnemyAnimLeft.SetActive(true);
        m_objectEnemyAnimRight.SetActive(true);
        m_tutorialHands.SetActive(false);
        // Switching to INGAME starts the clock in Update and lets SetupButton spend the off-time
        // budget.
        m_eState = GAME_STATE.INGAME;
    }

    public void Stroke(int index)
    {
        if (m_isCharacterFinished)
            return;

        if (m_eState == GAME_STATE.RESULTS)
            return;

        // The first tap of a round starts the opponents and the clock.
        if (m_eState == GAME_STATE.START)
            StartLevel();

        // While the button is on, each tap flips between the two frames. Any other sprite restarts
        // at the first frame.
        if (m_currentRedButtonType == 1)
        {
            if (m_rendererCharacter.sprite == m_listShopBirds[m_currentBird].animImage1)
            {
                m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].animImage2;
            }
            else if (m_rendererCharacter.sprite == m_listShopBirds[m_currentBird].animImage2)
            {
                m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].animImage1;
            }
            else
            {
                m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].animImage1;
            }
        }

        if (m_isRedButton)
        {
            if (m_currentRedButtonType == 0)
            {
                // An off-phase tap pushes the player one step back and adds one remaining step,
                // but only while the player is below the left spawn root's y. A wrong tap
                // therefore costs up to two steps and never moves the player behind the start.
                // Only the first push plays the error sound and shakes the camera.
                if (m_objectPlayer.transform.localPosition.y < m_rootSpawnLocationLeft.transform.localPosition.y)
                {
                    m_objectPlayer.transform.localPosition += new Vector3(0, (m_rootSpawnLocationLeft.transform.localPosition.y - GOAL_POSITION) / DEFAULT_SCORE, 0);
                    Score(-1);
                    ZAudioMgr.Instance.PlaySFX(m_audioButtonWrong);
                    ZCameraMgr.instance.DoShake();
                }

                if (m_objectPlayer.transform.localPosition.y < m_rootSpawnLocationLeft.transform.localPosition.y)
                {
                    m_objectPlayer.transform.localPosition += new Vector3(0, (m_rootSpawnLocationLeft.transform.localPosition.y - GOAL_POSITION) / DEFAULT_SCORE, 0);
                    Score(-1);
                } 
            }
            else
            {
                // An on-phase tap moves one step toward GOAL_POSITION. For example, a start y of
                // 2.3 with 100 strokes gives (2.3 - (-4.7)) / 100 = 0.07 units per tap.
                m_objectPlayer.transform.localPosition -= new Vector3(0, (m_rootSpawnLocationLeft.transform.localPosition.y - GOAL_POSITION) / DEFAULT_SCORE, 0);
                Score(1);
                ZAudioMgr.Instance.PlaySFX(m_audioButton);
                m_objectParticleBoost.GetComponent<ParticleSystem>().Emit(25);
            }
        }
        else
        {
            // Rolls the next lit button before stepping forward, so every tap changes the layout.
            SetupButton();
            m_objectPlayer.transform.localPosition -= new Vector3(0, (m_rootSpawnLocationLeft.transform.localPosition.y - GOAL_POSITION) / DEFAULT_SCORE, 0);
            Score(1);
            ZAudioMgr.Instance.PlaySFX(m_audioButton);
        }

        // A coin is collected once the player's y drops below the coin's y plus 0.9. Deactivating
        // it keeps it from paying twice.
        for (int i = 0; i < m_randomCoins; i++)
        {
            if (m_listCoins[i].activeSelf)
            {
                if (m_objectPlayer.transform.localPosition.y < m_listCoins[i].transform.localPosition.y + .9f)
                {
                    m_listCoins[i].SetActive(false);
                    AddCoins(1);
                    m_objectHitParticle.GetComponent<ParticleSystem>().Clear();
                    m_objectHitParticle.transform.position = m_listCoins[i].transform.position;
                    m_objectHitParticle.SetActive(true);
                    m_objectHitParticle.GetComponent<ParticleSystem>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Runs until Die or Success stops it by name. Each pass lets SetupButton pick the next phase
    /// and its length, then waits that long. After the round ends, SetupButton returns early and
    /// the loop keeps waiting the last length.
    /// </summary>
    IEnumerator ButtonRandomRoutine()
    {
        while (true)
        {
            SetupButton();
            yield return new WaitForSeconds(m_currentRedButtonCount);
        }
    }

    /// <summary>
    /// Refreshes the tap buttons for the level type. NORMAL lights a random button. ALTERNATE
    /// lights the button before the previous one, wrapping to the end. REDBUTTON toggles the single
    /// button between on and off phases and sets the phase length.
    /// </summary>
    public void SetupButton()
    {
        if (m_eState == GAME_STATE.RESULTS)
            return;

        if (m_isCharacterFinished)
            return;

        m_listStrokes = m_currentButtonListStrokeTypes.m_listButtons;

        m_spriteStrokeActive = m_currentButtonListStrokeTypes.m_imageOn;
        m_spriteStrokeDeactive = m_currentButtonListStrokeTypes.m_imageOff;

        int iTemp = 0;

        switch (m_currentLevelType)
        {
            case LEVEL_TYPES.NORMAL:
                // The int Range excludes its max, so any button index can be picked.
                int random = UnityEngine.Random.Range(0, m_listStrokes.Count);
                iTemp = 0;

                foreach (Image image in m_listStrokes)
                {
                    if (iTemp == random)
                    {
                        image.overrideSprite = m_spriteStrokeActive;
                    }
                    else
                    {
                        image.overrideSprite = m_spriteStrokeDeactive;
                    }
                    iTemp++;
                    image.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                }

                m_currentStroke = random;

                break;
            case LEVEL_TYPES.ALTERNATE:
                // Example with 4 buttons: 2 → 1 → 0 → 3 → 2.
                int next = m_currentStroke;
                next--;
                if (next < 0)
                {
                    next = m_listStrokes.Count - 1;
                }
                iTemp = 0;

                foreach (Image image in m_listStrokes)
                {
                    if (iTemp == next)
                    {
                        image.overrideSprite = m_spriteStrokeActive;
                    }
                    else
                    {
                        image.overrideSprite = m_spriteStrokeDeactive;
                    }
                    iTemp++;
                    image.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                }

                m_currentStroke = next;
                break;
            case LEVEL_TYPES.REDBUTTON:
                // Switching to off needs the button currently on, off-time budget left, and at
                // most one racer finished. Otherwise the button turns on, or stays on.
                if (m_redButtonDeactivateLimit > 0 && m_currentRedButtonType == 1 && m_currentPlayerHasFinished <= 1)
                {
                    m_listStrokes[0].overrideSprite = m_imageOff;

                    // The off tier uses the level minus losses, so repeated losses fall back to
                    // easier tiers. For example, level 9 with 3 losses gives 6, the medium tier of
                    // 0.25 to 1.25 s.
                    if ((m_currentLevel - m_currentAttempts) > 7)
                        m_currentRedButtonCount = UnityEngine.Random.Range(HARD_RED_BUTTON_DISABLE_MIN, HARD_RED_BUTTON_DISABLE_MAX);
                    else if ((m_currentLevel - m_currentAttempts) > 3)
                        m_currentRedButtonCount = UnityEngine.Random.Range(MEDIUM_RED_BUTTON_DISABLE_MIN, MEDIUM_RED_BUTTON_DISABLE_MAX);
                    else
                        m_currentRedButtonCount = UnityEngine.Random.Range(EASY_RED_BUTTON_DISABLE_MIN, EASY_RED_BUTTON_DISABLE_MAX);

                    // After a long off phase, a second long one is replaced by one within 0.2 s
                    // above the tier minimum. Only the hard tier's range goes past 1.3 s.
                    if (m_isLongButton && m_currentRedButtonCount > 1.3f)
                    {
                        if ((m_currentLevel - m_currentAttempts) > 7)
                            m_currentRedButtonCount = UnityEngine.Random.Range(HARD_RED_BUTTON_DISABLE_MIN, HARD_RED_BUTTON_DISABLE_MIN + .2f);
                        else if ((m_currentLevel - m_currentAttempts) > 3)
                            m_currentRedButtonCount = UnityEngine.Random.Range(MEDIUM_RED_BUTTON_DISABLE_MIN, MEDIUM_RED_BUTTON_DISABLE_MIN + .2f);
                        else
                            m_currentRedButtonCount = UnityEngine.Random.Range(EASY_RED_BUTTON_DISABLE_MIN, EASY_RED_BUTTON_DISABLE_MIN + .2f);
                    }

                    if (m_currentRedButtonCount > 1.3f)
                    {
                        m_isLongButton = true;
                    }
                    else
                    {
                        m_isLongButton = false;
                    }

                    // Example: with 0.6 s of budget left, a 1.1 s pick shortens the phase to 0.6 s
                    // and empties the budget, after which no off phase is chosen. The budget is
                    // only spent once INGAME, so off phases before the first tap are free.
                    if (m_redButtonDeactivateLimit - m_currentRedButtonCount < 0)
                    {
                        m_currentRedButtonCount = m_redButtonDeactivateLimit;
                        m_redButtonDeactivateLimit = 0;
                    }
                    else if (m_eState == GAME_STATE.INGAME)
                    {
                        m_redButtonDeactivateLimit -= m_currentRedButtonCount;
                    }

                    // Before the race starts, the hint hands hide while the button is off and
                    // reappear while it is on, showing when to tap.
                    if (m_eState != GAME_STATE.INGAME)
                    {
                        m_tutorialHands.SetActive(false);
                    }

                    Debug.Log("Deactivate : " + m_redButtonDeactivateLimit);

                    m_currentRedButtonType = 0;

                    // Back to the idle sprite, since the tap animation only runs while the button
                    // is on.
                    UpdateCharacter(m_currentBird);
                }
                else
                {
                    m_listStrokes[0].overrideSprite = m_imageOn;

                    // The on length depends on the level alone. Above 7 gives 0.25 to 2.8 s, above
                    // 3 gives 0.35 to 2.8 s, otherwise 0.4 to 2.8 s.
                    if (m_currentLevel > 7)
                        m_currentRedButtonCount = UnityEngine.Random.Range(HARD_RED_BUTTON_MIN, HARD_RED_BUTTON_MAX);
                    else if (m_currentLevel > 3)
                        m_currentRedButtonCount = UnityEngine.Random.Range(MEDIUM_RED_BUTTON_MIN, MEDIUM_RED_BUTTON_MAX);
                    else
                        m_currentRedButtonCount = UnityEngine.Random.Range(EASY_RED_BUTTON_MIN, EASY_RED_BUTTON_MAX);

                    if (m_eState != GAME_STATE.INGAME)
                    {
                        m_tutorialHands.SetActive(true);
                    }

                    m_currentRedButtonType = 1;
                    m_rendererCharacter.sprite = m_listShopBirds[m_currentBird].animImage2;
                }

                m_currentStroke = 0;
                break;
        }
    }

    /// <summary>
    /// m_currentScore holds the level only long enough to build the label, then is reset to
    /// DEFAULT_SCORE, the steps needed this round. SetupLevel clears the label again right after.
    /// </summary>
    void ResetScore()
    {
        m_textLevel.text = string.Empty;

        m_currentScore = m_currentLevel;
        m_textScore.text = string.Empty + m_currentScore + "m";
        m_currentScore = DEFAULT_SCORE;
    }

    /// <summary>
    /// GetInt returns 0 for a missing key, so a mode never completed starts at level 0, shown as
    /// LEVEL 1.
    /// </summary>
    void RefreshMode()
    {
        m_currentLevel = PlayerPrefs.GetInt(ZGameMgr.instance.m_listLeaderboard[m_currentMode].saveName);
	}

    /// <summary>
    /// Ends the splash: the blocker stops catching input and the splash fades out over 0.5 s.
    /// </summary>
    void SetupLevelRoutine()
    {
        m_objectBlocker.SetActive(false);
        LeanTween.alpha(m_objectSplashBG, 0, .5f);
    }

    /// <summary>
    /// Fades the splash, background, title and level text in over 0.5 s and blocks input. After 1.5
    /// s, SetupLevelRoutine unblocks input and fades the splash out.
    /// </summary>
    void ShowBG()
    {
        m_objectPhelpsBG.SetActive(true);
        LeanTween.alpha(m_objectSpriteTitle, 1, .5f);
        LeanTween.alpha(m_textMeshLevel.gameObject, 1, .5f);
        LeanTween.alpha(m_objectSplashBG, 1, .5f);
        LeanTween.alpha(m_objectPhelpsBG, 1, .5f);
        LeanTween.delayedCall(1.5f, SetupLevelRoutine);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        m_objectBlocker.SetActive(true);
    }

    /// <summary>
    /// Resets everything for a new round and returns to START. It hides coins and result UI,
    /// reloads the mode's level, chooses the button set and stroke count, derives DEFAULT_TIME, and
    /// moves all racers back to the start line.
    /// </summary>
    void SetupLevel()
    {
        foreach(GameObject objectCoin in m_listCoins)
        {
            objectCoin.SetActive(false);
        }

        m_isLongButton = false;
        m_isCharacterFinished = false;
        m_objectSplashBG.SetActive(true);
        m_objectPhelpsBG.SetActive(true);
        m_objectEnemyNoAnimLeft.SetActive(true);
        m_objectEnemyNoAnimRight.SetActive(true);
        m_objectEnemyAnimLeft.SetActive(false);
        m_objectEnemyAnimRight.SetActive(false);
        m_objectResultsContainer.SetActive(false);
        m_objectTutorial.SetActive(false);
        m_objectPlayerPositionIndicator.SetActive(false);
        m_objectHome.SetActive(true);
        m_objectResults.SetActive(false);
        m_objectShopResults.SetActive(false);
        m_currentPlayerHasFinished = 0;
        m_tutorialHands.SetActive(false);
        RefreshMode();
        m_textModes.text = "LEVEL " + (m_currentLevel+1);
        m_textModes2.text = "LEVEL " + (m_currentLevel + 1);
        m_objectEnemyLeftPositionIndicator.SetActive(false);
        m_objectEnemyRightPositionIndicator.SetActive(false);

        // Every level uses the first ButtonLevel entry. Its type, stroke count and button count
        // drive the round.
        m_currentButtonLevel = m_listButtonLevels[0];
        m_currentLevelType = m_currentButtonLevel.type;
        int index = m_currentButtonLevel.buttonCount - 1;
        DEFAULT_SCORE = m_currentButtonLevel.strokes;
        // Clamped so that levels past the end of the table reuse its last entry.
        int tempLevel = m_currentLevel;
        if (tempLevel >= m_listFibonacci.Count - 1)
            tempLevel = m_listFibonacci.Count - 1;

        // Example: an entry of 8 and a saved best of 12 s give ((8 × 1.2) + 12) / 2 = 10.8 s. With
        // no best, the time is 9.6 s.
        if (PlayerPrefs.GetFloat("LevelBest") > 0)
        {
            DEFAULT_TIME = (((m_listFibonacci[tempLevel] * 1.2f) + PlayerPrefs.GetFloat("LevelBest")) / 2);
        }
        else
        {
            DEFAULT_TIME = m_listFibonacci[tempLevel] * 1.2f;
        }

        ResetScore();

        if (PlayerPrefs.GetFloat("LevelBest") > 0)
        {
            m_textScore.text = string.Empty;
        }
        else
        {
            m_textScore.text = string.Empty;
        }

        m_textBest.text = "BEST " + PlayerPrefs.GetFloat("LevelBest");

        m_textMeshLevel.text = "LEVEL " + m_currentLevel;
        m_textScoreEnemyLeft.text = string.Empty;
        m_textScoreEnemyRight.text = string.Empty;

        m_currentButtonListStrokeTypes = m_listButtonStrokeTypes[index];

        foreach (ButtonList tempButtonList in m_listButtonStrokeTypes)
        {
            tempButtonList.gameObject.SetActive(false);
        }

        // Cancelling the opponents' tweens keeps a finish callback from a previous round from
        // firing after the reset.
        LeanTween.cancel(m_objectEnemyLeft);
        LeanTween.cancel(m_objectEnemyRight);

        // The opponents start halfway between their spawn roots and the screen edges. The edges
        // come from viewport x 0 and 1 at depth 10 converted to world x. The player stands at x 0
        // on the same line.
        m_objectEnemyLeft.transform.localPosition = new Vector3((m_rootSpawnLocationLeft.transform.localPosition.x + Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 10)).x) / 2, m_rootSpawnLocationLeft.transform.localPosition.y, m_rootSpawnLocationLeft.transform.localPosition.z);
        m_objectEnemyRight.transform.localPosition = new Vector3((m_rootSpawnLocationRight.transform.localPosition.x + Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 10)).x) / 2, m_rootSpawnLocationRight.transform.localPosition.y, m_rootSpawnLocationRight.transform.localPosition.z);
        m_objectPlayer.transform.localPosition = new Vector3(0, m_objectEnemyRight.transform.localPosition.y, 0);
        // Returns every pooled spawned object before the new round.
        ZObjectMgr.Instance.ResetAll();

        // Hides whichever button list m_listStrokes last pointed at. Play shows the new set.
        foreach (Image image in m_listStrokes)
        {
            image.gameObject.SetActive(false);
        }

        m_textLevel.color = m_colorTextSuccess;
        m_textScore.color = m_colorTextSuccess;
        m_objectMiss.SetActive(false);
        m_objectSuccess.SetActive(false);
        m_textHit.gameObject.SetActive(true);
        m_objectReadyUnlock.SetActive(false);
        m_objectHeadshot.SetActive(false);
        m_objectParticle.SetActive(false);
        m_objectTopBar.SetActive(true);
        foreach (GameObject objectButtons in m_listButtons)
        {
            objectButtons.SetActive(true);
        }

        UpdateCharacter(m_currentBird);

        m_eState = GAME_STATE.START;

        ZAnalytics.Instance.SendLevelStart("mode"+m_currentMode, m_currentLevel, m_currentAttempts);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Continues after a rewarded video. It clears pooled objects, shows the sixth entry of
    /// m_listButtons, and returns to START with the current remaining steps shown, so the next
    /// stroke calls StartLevel again.
    /// </summary>
    void ContinueLevel()
    {
        ZObjectMgr.Instance.ResetAll();
        m_listButtons[5].SetActive(true);
        m_textLevel.text = "Continue";
        m_textScore.text = string.Empty + m_currentScore + "m";

        m_textLevel.color = m_colorTextSuccess;
        m_textScore.color = m_colorTextSuccess;
        m_objectMiss.SetActive(false);
        m_objectSuccess.SetActive(false);
        m_textHit.gameObject.SetActive(true);
        m_objectParticle.SetActive(false);
        m_objectTutorial.SetActive(true);
        ZAudioMgr.Instance.PlaySFX(m_audioButton);

        ZAnalytics.Instance.SendSkipComplete();

        m_eState = GAME_STATE.START;
    }

    /// <summary>
    /// Spawns a pooled arrow just below the head, turned to the head's rotation minus 90 degrees.
    /// It pushes the arrow with a force of 1600 along its own up axis and parents it under
    /// m_objectRootArrows.
    /// </summary>
    private void ShootArrow()
    {
        GameObject objectArrow = ZObjectMgr.Instance.Spawn2D(m_prefabArrow.name, m_objectCharHead.transform.position - new Vector3(0.1f, 0.6f, 0));
        objectArrow.GetComponent<Rigidbody2D>().isKinematic = false;
        objectArrow.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        objectArrow.transform.eulerAngles = m_objectCharHead.transform.eulerAngles + new Vector3(0, 0, -90);
        objectArrow.GetComponent<Rigidbody2D>().AddForce(objectArrow.transform.TransformDirection(new Vector2(0, 1600)));
        objectArrow.transform.parent = m_objectRootArrows.transform;
        objectArrow.GetComponent<BoxCollider2D>().enabled = true;
        ZAudioMgr.Instance.PlaySFX(m_audioShoot);
    }

}
