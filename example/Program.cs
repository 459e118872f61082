/*
 * Drives the game with no engine running. It points PlayerPrefs at an emptied temporary folder and
 * creates the GameManager. It then alternates between advancing time through EngineLoop and
 * sending simulated clicks, printing a snapshot after each step. The run goes from the title to a
 * classic round, a pause and resume, a time-over at level 12, taking the extend, a second
 * time-over and finally quitting. Buttons and texts are found through ObjectRegister by their
 * register ids.
 */
using System;
using System.IO;
using System.Linq;
using ColorRush;
using ColorRush.Objects;
using UnityEngine;

// Does the engine's part: steps frames and clicks buttons; the game and the stand-ins print the rest.
public static class Program
{
    static void Main()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "colorrush-example");
        // Deleting the folder first means every run starts with no stored coins, best score or
        // counters.
        if (Directory.Exists(prefs)) Directory.Delete(prefs, true);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);

        new GameObject("GameManager").AddComponent<GameManager>();
        // Advances a single 1/60 s frame before the first snapshot is printed.
        EngineLoop.Step(1f / 60f);
        Show("start");

        Click("title.play");
        Show("play: " + Text("gameIntermission.text"));
        // Runs a little past one second, so this snapshot falls after the one-second mark.
        EngineLoop.Run(1.05f);
        Show("after 1 s: " + Text("gameIntermission.text"));
        EngineLoop.Run(5.45f);
        Show("classic round, 5 s in");

        Click("playing.pause");
        EngineLoop.Run(2f);
        Show("paused for 2 s");
        Click("gamePaused.resume");
        EngineLoop.Run(1f);
        Show("resumed for 1 s");

        // Sets the level directly instead of playing one; the same level 12 is passed to GetDirect
        // below.
        GameManager.ActiveScore.LevelIndex = 12;
        // Reads the remaining time at this moment and runs just past it, so the round's clock runs
        // out.
        EngineLoop.Run(GameManager.ActiveScore.TimeRemaining + 0.05f);
        Show("time over: " + Text("gameOver.timeOverText") + " " + Text("gameOver.gameTypeText"));
        EngineLoop.Run(1f);
        Show("extend offered, countdown " + Text("gameOver.extendCountdownText"));

        Click("gameOver.extend");
        Show("extend taken: " + Text("gameIntermission.text"));
        EngineLoop.Run(1.5f);
        Show("after the stages");

        EngineLoop.Run(GameManager.ActiveScore.TimeRemaining + 0.05f);
        Show("time over again");
        EngineLoop.Run(1f);
        Show("retry path");
        EngineLoop.Run(1f);
        // Samples the classic asset's money stream, rewardPerLevel curve, at level 12; the result
        // is 1 if any of those pieces is missing.
        float rate = LevelPropertyStreamManager.GetDirect<float>("classic", "money", "rewardPerLevel", 12, 1f);
        Show("count-up " + Text("gameOver.scoreText") + ", classic rate " + rate + " per level, coin text " + Text("shared.moneyAdjustText")
            + ", best " + Text("gameOver.bestText"));

        Click("shared.quitButton");
        Show("quit");
    }

    static string Text(string id)
    {
        return ObjectRegister.Get<TextMesh>(id).text;
    }

    static void Click(string id)
    {
        Console.WriteLine("-- click " + id);
        // Sends the message the engine raises when a click is released over an object's collider,
        // so the button's own handler runs.
        ObjectRegister.Get<GameObject>(id).SendMessage("OnMouseUpAsButton");
    }

    static void Show(string step)
    {
        Console.WriteLine("== " + step + " (t = " + Time.time.ToString("0.00") + " s)");
        // The false argument excludes inactive objects, so these lists show only the buttons and
        // Group objects that are currently active.
        Console.WriteLine("   buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<GUIHit>(false).Select(hit => hit.name)));
        Console.WriteLine("   groups: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Transform>(false).Where(t => t.name.EndsWith("Group")).Select(t => t.name)));
        GameObject clock = ObjectRegister.Get<GameObject>("gameClock.clockAnim");
        // The clock line is printed only while a clock is registered.
        if (clock != null)
            Console.WriteLine("   clock: " + (clock.activeSelf ? "shown" : "hidden") + ", face #"
                + ObjectRegister.Get<DynamicMaterial>("gameClock.clockFaceMaterial").ColorSource.ToHexString());
        if (GameManager.ActiveScore != null)
            Console.WriteLine("   round: level " + GameManager.ActiveScore.LevelIndex + ", time left " + GameManager.ActiveScore.TimeRemaining.ToString("0.00")
                + " s, best " + GameManager.ActiveScore.BestRecord);
        Console.WriteLine("   coins: " + GameEconManager.GetMoney() + ", achievements: " + string.Join(" ", Social.ReportedIds));
    }
}
