/*
 * Keeps the on-screen numbers and panels in step with game state. Other scripts push distance,
 * best score, money and rewards in through its update and show methods. The panel and upgrade
 * buttons call its collect and upgrade handlers, which hand the money side to GameManager and
 * FormulaDataManager. Awake publishes the instance when the component is added. Start then reads
 * the saved best score, next target and upgrade costs, so both data managers must be reachable by
 * the first frame. Amounts shown on a panel stay stored until its collect handler pays them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows money, distance, best score and target, the reward and idle prize panels and the four upgrade
/// buttons; the scene's buttons call its collect and upgrade handlers.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public Text moneyText;
    public Text distanceText;
    public Text bestDistanceText;
    public Text targetDistanceText;

    public GameObject progressBar;
    public Image progressBarFillImage;

    public GameObject rewardPanel;
    public Text rewardText;

    public GameObject idlePrizePanel;
    public Text idlePrizeText;

    // Index 0 to 3 hold upgrades 1 to 4.
    public Button[] upgradeButtons;
    public Text[] upgradeTexts;

    private double _newTargetDistance;
    private double rewardAmount;
    private double idlePrizeAmount;

    void Awake()
    {
        // Set in Awake so other scripts' Start can already reach it.
        instance = this;
    }

    void Start()
    {
        updateBestDistance(FormulaDataManager.instance.BEST_SCORE);
        newTargetDistance = FormulaDataManager.instance.getNextDistanceForTarget();
        updateButtonStatus();
    }

    public double newTargetDistance
    {
        get
        {
            return _newTargetDistance;
        }
        set
        {
            _newTargetDistance = value;
            targetDistanceText.text = "Target " + value + " m";
        }
    }

    public void UpdateDistance(float distance)
    {
        // Floored for display, so 123.9 shows as 123 m; the bar below uses the unfloored distance.
        distanceText.text = System.Math.Floor(distance) + " m";
        // Share of the target reached: 250 m of a 500 m target gives 0.5. Image keeps the value
        // between 0 and 1, so past the target the bar stays full.
        progressBarFillImage.fillAmount = (float)(distance / newTargetDistance);
    }

    public void updateBestDistance(double bestDistance)
    {
        bestDistanceText.text = "Best " + bestDistance + " m";
    }

    public void updateMoney(double money)
    {
        moneyText.text = "$" + System.Math.Floor(money);
    }

    public void updateButtonStatus()
    {
        for (int i = 0; i < upgradeButtons.Length; i++)
        {
            int _type = i + 1;
            double _cost = FormulaDataManager.instance.getUpgradeValue(_type);
            upgradeTexts[i].text = "Level " + FormulaDataManager.instance.getUpgradeLevel(_type)
                                   + "  Cost $" + _cost
                                   + "  Value " + FormulaDataManager.instance.getDescriptionValue(_type);
            // Pressable exactly when money covers the cost: with $200 and a cost of $200 it is on.
            upgradeButtons[i].interactable = GameManager.instance.money >= _cost;
        }
    }

    public void showRewardPanel(double amount, bool isIdlePrize = false)
    {
        // The two kinds keep separate amounts and panels, so an idle prize and a throw reward can
        // be shown together without overwriting each other.
        if (isIdlePrize)
        {
            idlePrizeAmount = amount;
            idlePrizeText.text = "Idle prize $" + System.Math.Floor(amount);
            idlePrizePanel.SetActive(true);
        }
        else
        {
            rewardAmount = amount;
            rewardText.text = "Reward $" + System.Math.Floor(amount);
            rewardPanel.SetActive(true);
        }
    }

    public void showProgressBar()
    {
        progressBar.SetActive(true);
    }

    // The reward panel's button: pays the throw's reward and makes the ball and meter ready again.
    public void collectReward()
    {
        GameManager.instance.earnMoney(rewardAmount);
        rewardPanel.SetActive(false);
        progressBar.SetActive(false);
        Ball.instance.reload();
        Ibre.instance.hideShow(true);
        Ibre.instance.startIbre();
    }

    // The idle prize panel's button.
    public void collectIdlePrize()
    {
        GameManager.instance.collectIdleMoney(idlePrizeAmount);
        idlePrizePanel.SetActive(false);
    }

    // An upgrade button: type is 1,2,3,4 for U1,U2,U3,U4; bought only when money covers its cost.
    public void upgrade(int type)
    {
        // The cost is read before updateLevel, since the cost follows the level: buying upgrade 1
        // at level 1 charges 200, not the 232 of level 2.
        double _cost = FormulaDataManager.instance.getUpgradeValue(type);
        // Checked here as well, so a direct call cannot buy what the button check would refuse;
        // with too little money nothing changes.
        if (GameManager.instance.money < _cost)
            return;
        FormulaDataManager.instance.updateLevel(type);
        GameManager.instance.spendMoney(_cost);
    }
}
