using System;
using UnityEngine;
using Xunit;

// Prefs, singletons and the scene are static: one test at a time, each from cleared prefs and a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The player's jobs, through the start's scene and commands.</summary>
public class JobTests
{
    private static UIManager ui => UIManager.instance;
    private static double money => GameManager.instance.money;

    public JobTests()
    {
        // Prefs are wiped before the scene is built, so every Start reads empty saves and money
        // starts at 0.
        PlayerPrefs.DeleteAll();
        Program.BuildScene();
    }

    // The tap's frame is the 30th, half a second in, where the slider stands at its centre.
    private static void TapAtCentre()
    {
        Engine.Run(29 / 60f);
        Program.Do("tap");
    }

    private static void RunWhile(Func<bool> moving)
    {
        // Capped at 1800 frames (30 s), so a ball that never stops fails the asserts instead of
        // hanging.
        for (int frame = 0; frame < 60 * 30 && moving(); frame++)
            Engine.Run(1 / 60f);
    }

    [Fact]
    public void ThrowLandsHundredsOfMetresOutAndShowsTheReward()
    {
        Engine.Run(14 / 60f);
        // Tap on frame 15 at 80% height (1536 px); the meter is still playing afterwards.
        Program.Do("tap " + Screen.height * 0.8f);
        Assert.True(Ibre.instance.isPlaying);

        Engine.Run(14 / 60f);
        // The second tap lands on frame 30, the slider's centre, which at strike level 1 gives
        // launch speed 80.
        Program.Do("tap");
        Engine.Run(1);
        Assert.Equal(80, Ball.instance.GetComponent<Rigidbody>().velocity.z, 2);

        RunWhile(() => Ball.instance.move);
        double metres = Math.Floor(Ball.instance.transform.position.z);
        Assert.InRange(metres, 300, 1000);
        Assert.Equal(metres, FormulaDataManager.instance.BEST_SCORE);
        // The reward panel appears 88 to 90 frames after the ball stops: it is still hidden after
        // 1.45 s and shown 0.05 s later.
        Engine.Run(1.45f);
        Assert.False(ui.rewardPanel.activeSelf);
        Engine.Run(0.05f);
        Assert.True(ui.rewardPanel.activeSelf);
        Assert.Equal("Reward $" + metres, ui.rewardText.text);
        Assert.Equal(-1, Ball.instance.transform.position.y, 3);
    }

    [Fact]
    public void CollectingTheRewardPaysItAndMakesTheBallAndMeterReady()
    {
        TapAtCentre();
        Engine.Run(20);
        double reward = Math.Floor(Ball.instance.transform.position.z);

        Program.Do("collect");
        Assert.Equal(reward, money);
        Assert.Equal(new Vector3(0, 1, 0), Ball.instance.transform.position);
        Assert.True(Ibre.instance.ibreContainer.activeSelf);
        float slider = Ibre.instance.ibreSliderImage.transform.localPosition.x;
        Engine.Run(0.1f);
        Assert.NotEqual(slider, Ibre.instance.ibreSliderImage.transform.localPosition.x);
    }

    [Fact]
    public void AnUpgradeIsBoughtOnlyWhenMoneyCoversIt()
    {
        // Each key M adds 100, giving exactly the 200 that upgrade 1 costs at level 1.
        Program.Do("key M");
        Program.Do("key M");
        Program.Do("upgrade 1");
        Assert.Equal(2, FormulaDataManager.instance.U1_LEVEL);
        Assert.Equal(0, money);
        Assert.Equal("Level 2  Cost $232  Value 20", ui.upgradeTexts[0].text);

        Program.Do("key M");
        // Called straight on UIManager, skipping Program's button check, so this shows upgrade's
        // own money check refusing with only 100.
        ui.upgrade(2);
        Assert.Equal(1, FormulaDataManager.instance.U2_LEVEL);
        Assert.Equal(100, money);
    }

    [Fact]
    public void AnIdlePrizeIsShownAndCollected()
    {
        // An hour away at U4 level 1 pays 3600 s × 0.05 = 180, the per-second rate checked in
        // RuleTests.
        PlayerPrefs.SetString("LastOpenDate", "" + DateTime.Now.AddHours(-1));
        Engine.Run(0.6f);
        Assert.Equal("Idle prize $180", ui.idlePrizeText.text);
        Assert.True(ui.idlePrizePanel.activeSelf);

        Program.Do("tap");
        Assert.True(Ibre.instance.isPlaying);

        Program.Do("collect idle");
        Assert.InRange(money, 180, 181);
        Assert.False(ui.idlePrizePanel.activeSelf);
        Program.Do("pause");
        Assert.InRange((DateTime.Now - GameManager.instance.LastOpenDate).TotalSeconds, 0, 5);

        // A later prize left uncollected keeps its time on the idle clock.
        PlayerPrefs.SetString("LastOpenDate", "" + DateTime.Now.AddHours(-1));
        Program.Do("resume");
        Engine.Run(0.6f);
        Assert.True(ui.idlePrizePanel.activeSelf);
        Program.Do("pause");
        Assert.InRange((DateTime.Now - GameManager.instance.LastOpenDate).TotalMinutes, 59, 61);
    }

    [Theory]
    [InlineData("pause")]
    [InlineData("quit")]
    public void MoneySavedOnPauseOrQuitIsLoadedByANewScene(string command)
    {
        Program.Do("key M");
        Program.Do(command);
        // Prefs are not wiped here, so the new scene loads what pause or quit saved; one frame
        // runs its Start.
        Program.BuildScene();
        Engine.Run(1 / 60f);
        Assert.Equal(100, money);
    }

    [Fact]
    public void KeyMEarnsAndKeyDWipesTheProgress()
    {
        Program.Do("key M");
        Assert.Equal(100, money);
        Program.Do("pause");

        Program.Do("key D");
        Assert.Equal(0, money);
        Assert.Equal(0, FormulaDataManager.instance.getMoneyFromMemory());
        Assert.Equal(DateTime.MinValue, GameManager.instance.LastOpenDate);
    }

    [Fact]
    public void ThrowByAngleLandsToThatSide()
    {
        // One frame first, so every behaviour's Start has run before aim.
        Engine.Run(1 / 60f);
        Program.Do("aim 20");
        Engine.Run(1);
        RunWhile(() => BallNew.instance.move);
        Assert.True(BallNew.instance.transform.position.x > 0);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1.5f);
        Assert.True(ui.rewardPanel.activeSelf);
    }
}

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    private static FormulaDataManager data => FormulaDataManager.instance;

    public RuleTests()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// The last two rows are two levels apart, and their costs differ by 2 × 206 = 412.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 200)]
    [InlineData(2, 19, 2892)]
    [InlineData(3, 20, 2914)]
    [InlineData(4, 22, 3326)]
    public void UpgradeCostFollowsTheTableThenGrowsBy206(int type, int level, double cost)
    {
        PlayerPrefs.SetInt("U" + type + "_LEVEL", level);
        Assert.Equal(cost, data.getUpgradeValue(type));
    }

    [Theory]
    [InlineData(1, 3, 30)]
    [InlineData(3, 5, 50)]
    [InlineData(4, 1, 180)]
    [InlineData(4, 21, 3120)]
    [InlineData(4, 22, 3260)]
    [InlineData(4, 30, 4950)]
    public void DescriptionValue(int type, int level, double value)
    {
        PlayerPrefs.SetInt("U" + type + "_LEVEL", level);
        Assert.Equal(value, data.getDescriptionValue(type));
    }

    /// <summary>
    /// Level 1 pays 180 an hour, which is 180 / 3600 = 0.05 a second; level 3 pays 240 an hour.
    /// </summary>
    [Theory]
    [InlineData(1, 0.05)]
    [InlineData(3, 240 / 3600.0)]
    public void IdleMultiplierPaysTheHourlyValuePerSecond(int level, double perSecond)
    {
        data.U4_LEVEL = level;
        Assert.Equal(perSecond, data.getIdleWinningMultiplier(), 9);
    }

    /// <summary>
    /// The target is the next multiple of 500 strictly above the best, so 499 gives 500 but 500
    /// gives 1000.
    /// </summary>
    [Theory]
    [InlineData(0, 500)]
    [InlineData(499, 500)]
    [InlineData(500, 1000)]
    [InlineData(1234, 1500)]
    public void NextTargetIsTheNextStepOf500(double best, double target)
    {
        data.BEST_SCORE = best;
        Assert.Equal(target, data.getNextDistanceForTarget());
    }

    // The slider stands at -96.7 in frame 20, +96.7 in frame 40, -241.7 in frame 5 and 0 in frame 30.
    [Theory]
    [InlineData(20, 1, 53.333f)]
    [InlineData(40, 1, 53.333f)]
    [InlineData(5, 1, 40)]
    [InlineData(30, 3, 96)]
    public void LaunchSpeedFollowsMeterValueFlooredAtHalfAndStrikeLevel(int tapFrame, int strikeLevel, float speed)
    {
        data.U1_LEVEL = strikeLevel;
        Program.BuildScene();
        // Runs tapFrame - 1 frames, so the tap command's own frame is tapFrame.
        Engine.Run((tapFrame - 1) / 60f);
        Program.Do("tap");
        Engine.Run(1);
        // At level 1 the centre gives 80 (first job test). Either ±96.7 gives 53.333, two thirds
        // of that, and -241.7 gives 40, half of it. Level 3 at the centre gives 96.
        Assert.Equal(speed, Ball.instance.GetComponent<Rigidbody>().velocity.z, 2);
    }
}
