/*
 * Keeps the in-memory money balance, refreshes the UI on every change and persists the balance
 * only when the app quits or pauses. It also pays idle earnings. The save time goes to PlayerPrefs
 * as LastOpenDate, and on start or resume the elapsed time (0 to 7 days) times the U4-based rate
 * is offered in the reward panel. Update turns taps in the middle band of the screen into Ibre's
 * stop-and-shoot.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{
    [HideInInspector]
    public double money;

    /// <summary>
    /// Guards saveLastState so that a pause or quit before Start loads money cannot write 0 over
    /// the saved balance.
    /// </summary>
    private bool isGameManagerInitialized = false;



    /// <summary>
    /// When true, the next resume skips the idle prize calculation; every resume clears it.
    /// </summary>
    public bool isComingFromVideoWatching = false;
    private bool isLastRewardCollected;

    #region Singleton

    public static GameManager instance;
    // Use this for initialization

    void Awake()
    {
        instance = this;
    }

    #endregion


    void Start()
    {
        this.money = FormulaDataManager.instance.getMoneyFromMemory();

        UIManager.instance.updateMoney(this.money);
        Invoke("calculateIdleWinningPrize", 0.5f);
        isGameManagerInitialized = true;
    }

    public void earnMoney(double amount)
    {
        money += amount;
        UIManager.instance.updateMoney(money);
        UIManager.instance.updateButtonStatus();

    }
    public void spendMoney(double amount)
    {

        // The balance never goes below 0; spending more than is held just empties it.
        money -= amount;
        if (money < 0)
        {
            money = 0;
        }
        UIManager.instance.updateMoney(money);
        UIManager.instance.updateButtonStatus();
    }

    public void collectIdleMoney(double amount)
    {
        money += amount;

        UIManager.instance.updateMoney(money);

        // Marks the prize as collected, so the next saveLastState moves LastOpenDate to now.
        idleWinningPrize = 0;

        isLastRewardCollected = true;

        UIManager.instance.updateButtonStatus();
    }


    public DateTime LastOpenDate
    {
        get
        {
            DateTime _lastOpenDate;
            // A missing key parses the default MinValue string, and an unparsable value also
            // yields MinValue, which means no saved date.
            if (DateTime.TryParse(PlayerPrefs.GetString("LastOpenDate", DateTime.MinValue.ToString()), out _lastOpenDate))
            {
                return _lastOpenDate;
            }
            else
            {
                return DateTime.MinValue;
            }
        }
        set
        {
            PlayerPrefs.SetString("LastOpenDate", "" + value);
        }
    }

    private double idleWinningPrize = 0;

    void calculateIdleWinningPrize()
    {
        // No saved date means a first run, so there is no prize.
        if (LastOpenDate == DateTime.MinValue)
            return;
        double _totalPassedSeconds = (DateTime.Now - LastOpenDate).TotalSeconds;

        Debug.Log(" $$$ totalPassedSeconds : " + _totalPassedSeconds);
        
        // Elapsed time is clamped to 0–604800 s (7 days); a clock set back gives 0.
        if (_totalPassedSeconds >= (7 * 24 * 3600))
        {
            _totalPassedSeconds = (7 * 24 * 3600);
        }
        else if (_totalPassedSeconds < 0)
        {
            _totalPassedSeconds = 0;
        }

        idleWinningPrize = FormulaDataManager.instance.getIdleWinningMultiplier() * _totalPassedSeconds;

        // Only prizes above 10 are offered.
        if (idleWinningPrize > 10)
        {
            UIManager.instance.showRewardPanel(idleWinningPrize, true);
        }
    }

    public void saveLastState()
    {
        if (!isGameManagerInitialized)
            return;
        FormulaDataManager.instance.saveMoneyToMemory(money);

        // LastOpenDate advances only after a collection or on the first save, so an uncollected
        // prize keeps accruing from the older date.
        if (isLastRewardCollected || LastOpenDate.Equals(DateTime.MinValue))
        {
            LastOpenDate = DateTime.Now;
            isLastRewardCollected = false;
        }
    }

    void OnApplicationQuit()
    {
        saveLastState();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            saveLastState();
        else
        {
            if (!isComingFromVideoWatching)
            {
                Debug.Log(" $$ Returning from Last State");
                Invoke("calculateIdleWinningPrize", 0.5f);
            }
            isComingFromVideoWatching = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Key M adds 100, and key D wipes all PlayerPrefs and zeroes the balance through
        // spendMoney.
        if (Input.GetKeyDown(KeyCode.M))
        {
            earnMoney(100);
        }

        //for test only !!
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
            spendMoney(money);
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Mouse y counts from the bottom of the screen. Only taps between 35% and 75% of the
            // screen height count, and only while the idle panel is hidden and the slider is
            // running.
            if (Input.mousePosition.y > Screen.height * 0.35f)
            {
                if (Input.mousePosition.y <= Screen.height * 0.75f)
                {
                    if (!UIManager.instance.idlePrizePanel.activeInHierarchy)
                    {
                        if (Ibre.instance.isPlaying)
                        {
                            Ibre.instance.stopAndShoot();
                        }
                    }
                }
            }
        }
    }
}
