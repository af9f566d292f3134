using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene 0 afresh, with its own PlayerPrefs file, a seeded Random
/// and the console captured.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string prefs = Path.GetTempFileName();

    protected Play()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(7);
        Program.Boot(prefs);
    }

    public void Dispose()
    {
        CombatStandin._combatActive = false;
        File.Delete(prefs);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// What the "show" command prints now.
    /// </summary>
    protected string Show()
    {
        int start = output.ToString().Length;
        Run("show");
        return output.ToString().Substring(start);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static Squad Squad { get { return Squad.instance; } }

    protected void PickSquad()
    {
        Run("click MonitorButton", "frames 80");
        for (int i = 1; i <= 4; i++)
            Run("drag \"Solider " + i + "\" 1000 0");
        Run("frames 1");
    }

    // Squad picked and started; the first frames show Campaign event 0 on the head tile.
    protected void StartGame()
    {
        PickSquad();
        Run("send Start StartGame", "frames 5");
    }

    // The open event's first option, then Continue once it shows, click sound and all, as a player
    // clicks them.
    protected void AnswerTheEvent()
    {
        Run("send \"" + EventHandler.instance.eventPanel.optionTexts[0].text + "\" SetButtonChoice 0", "frames 1", "send Continue PlaySound", "send Continue FinishEvent");
    }

    // Soldier i, hurt to 50, is sent to draw fire in the General event whose outcome costs 60.
    protected void KillThroughAnEvent(int i)
    {
        Squad.GetUnit(i).ChangeHealth(-50);
        EventHandler.instance.SetSpecificEvent("General Events", 1);
        Run("pick Dropdown0 " + i, "send \"Draw their fire\" SetButtonChoice 0");
    }

    protected void NoExceptions()
    {
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
