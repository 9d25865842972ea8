using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: lays the scene out in code, as the editor would have, then runs the player loop on the
/// engine stand-in, one command a line from standard input, printing what a player would see.
/// </summary>
public static class Program
{
    private const string Commands = "Commands: wait S | tap [Y] | key K | collect | collect idle | upgrade N (1-4) | aim A | pause | resume | quit";
    private static readonly List<Text> texts = new List<Text>();

    public static void Main()
    {
        BuildScene();
        Console.WriteLine(Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // A quit command returns here directly, so OnApplicationQuit is broadcast once and
                // not again by the closing call below.
                if (!Do(line))
                    return;
                Print();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // A missing argument gives ArgumentNullException, which is an ArgumentException. A
                // bad number gives FormatException, an unknown key name ArgumentException, and
                // upgrade 0 or 5 IndexOutOfRangeException. The loop then goes on; any other
                // exception still ends the program.
                Console.WriteLine(Commands);
            }
        }
        // Reached only when input runs out, so behaviours still get OnApplicationQuit.
        Do("quit");
    }

    /// <summary>A fresh scene: camera, ground, ball, hand, meter, GameManager, UIManager, and the ball thrown by angle.</summary>
    public static void BuildScene()
    {
        // Clear sends OnDestroy to the old scene and resets time; texts is emptied too, so Print
        // forgets the old scene's texts.
        Engine.Clear();
        texts.Clear();

        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 6, -10);

        new GameObject("Ground") { tag = "zemin" }.AddComponent<Collider>();

        GameObject ball = NewBall("Ball");
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<TrailRenderer>();
        ball.AddComponent<Ball>()._particleSystem = new GameObject("Ball particles").AddComponent<ParticleSystem>();

        new GameObject("Hand").AddComponent<Hand>();

        // Awake already ran inside AddComponent, so these fields are filled after Awake but before
        // Start, which waits for the first frame.
        Ibre ibre = new GameObject("Meter").AddComponent<Ibre>();
        ibre.ibreContainer = new GameObject("Meter container");
        ibre.ibreSliderImage = new GameObject("Meter slider").AddComponent<Image>();
        ibre.ibreCommentText = NewText("Meter comment", false);

        new GameObject("Game Manager").AddComponent<GameManager>();

        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        ui.moneyText = NewText("Money");
        ui.distanceText = NewText("Distance");
        ui.bestDistanceText = NewText("Best");
        ui.targetDistanceText = NewText("Target");
        ui.progressBar = new GameObject("Progress bar");
        ui.progressBarFillImage = ui.progressBar.AddComponent<Image>();
        ui.progressBar.SetActive(false);
        ui.rewardText = NewText("Reward panel", false);
        // The panel and its text share one object, so hiding the panel also hides the text from
        // Print; the idle prize panel works the same way.
        ui.rewardPanel = ui.rewardText.gameObject;
        ui.idlePrizeText = NewText("Idle prize panel", false);
        ui.idlePrizePanel = ui.idlePrizeText.gameObject;
        ui.upgradeButtons = new Button[4];
        ui.upgradeTexts = new Text[4];
        // Each button sits on its text's object, so Print's GetComponent<Button> finds it and
        // marks the affordable upgrades.
        for (int i = 0; i < 4; i++)
        {
            ui.upgradeTexts[i] = NewText("Upgrade " + (i + 1));
            ui.upgradeButtons[i] = ui.upgradeTexts[i].gameObject.AddComponent<Button>();
        }

        NewBall("Ball by angle").AddComponent<BallNew>().force = 10;
    }

    /// <summary>Carries out one command; false once the game has quit.</summary>
    public static bool Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : null;
        UIManager ui = UIManager.instance;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "wait":
                Engine.Run(Number(argument));
                break;
            case "tap":
                // With no height the click is mid-screen, 1920 / 2 = 960 px. The click counts for
                // one frame only, so exactly one frame is run to let scripts read it before
                // EndFrame clears it.
                Input.Click(argument == null ? Screen.height / 2f : Number(argument));
                Engine.Run(1 / 60f);
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(argument, true));
                Engine.Run(1 / 60f);
                break;
            case "collect":
                // Collects only while the matching panel is shown; any other argument does
                // nothing.
                if (argument == "idle" && ui.idlePrizePanel.activeSelf)
                    ui.collectIdlePrize();
                else if (argument == null && ui.rewardPanel.activeSelf)
                    ui.collectReward();
                break;
            case "upgrade":
                // The cast truncates, so upgrade 2.7 means 2.
                int type = (int)Number(argument);
                // interactable reflects money at the last updateButtonStatus; upgrade checks money
                // again itself.
                if (ui.upgradeButtons[type - 1].interactable)
                    ui.upgrade(type);
                break;
            case "aim":
                BallNew.instance.reload();
                BallNew.instance.StartCoroutine(BallNew.instance.shoot(Number(argument)));
                break;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                Engine.Broadcast("OnApplicationQuit");
                return false;
            default:
                Console.WriteLine(Commands);
                break;
        }
        return true;
    }

    private static void Print()
    {
        foreach (Text text in texts)
        {
            Button button = text.GetComponent<Button>();
            if (text.gameObject.activeSelf && text.text != "")
                Console.WriteLine("  " + text.gameObject.name + ": " + text.text + (button != null && button.interactable ? "  [can be pressed]" : ""));
        }
        if (Ibre.instance.ibreContainer.activeSelf)
            Console.WriteLine("  Meter slider: x " + Ibre.instance.ibreSliderImage.transform.localPosition.x.ToString("0.0"));
        if (UIManager.instance.progressBar.activeSelf)
            Console.WriteLine("  Progress bar: " + (UIManager.instance.progressBarFillImage.fillAmount * 100).ToString("0") + " %");
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same whatever the machine's locale.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    private static GameObject NewBall(string name)
    {
        GameObject ball = new GameObject(name);
        ball.transform.position = new Vector3(0, 1, 0);
        ball.AddComponent<Rigidbody>().isKinematic = true;
        return ball;
    }

    private static Text NewText(string name, bool active = true)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        text.gameObject.SetActive(active);
        texts.Add(text);
        return text;
    }
}
