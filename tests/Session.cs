using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host on a fresh data folder, as a new user does, and runs typed commands; each
/// command's output is returned and must hold no exception.
/// </summary>
public class Session : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "memory-tests-" + Guid.NewGuid().ToString("N"));

    public Session(string clipboard = "")
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        GUIUtility.systemCopyBuffer = clipboard;
        Restart();
    }

    /// <summary>A new start of the program on the same data folder.</summary>
    public string Restart()
    {
        UserManager.Group = UserManager.User = UserManager.Username = null;
        return Capture(Program.Start);
    }

    public string Do(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines)
                Program.Execute(line);
        });
    }

    static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", output.ToString());
        return output.ToString();
    }

    /// <summary>Enters a name and a key in the key overlay and closes the welcome overlay.</summary>
    public Session Licensed()
    {
        Do("type KeyCodeOverlay/nameInput Test Schule",
            "type KeyCodeOverlay/keyCodeInputs[0] abcde", "type KeyCodeOverlay/keyCodeInputs[1] fghij",
            "type KeyCodeOverlay/keyCodeInputs[2] klmno", "type KeyCodeOverlay/keyCodeInputs[3] pqrst",
            "call LicensingManager.CheckLicense", "call Overlay.Hide");
        return this;
    }

    /// <summary>Licensed, then creates the group "Klasse" with the user "Anna", who is logged in.</summary>
    public Session LoggedIn()
    {
        Licensed().Do("call UserMenu.Show", "call UserMenu.ShowNewGroupOverlay", "type InputOverlay/inputField Klasse", "click InputOverlay/okayButton",
            "call UserMenu.ShowNewNameOverlay", "type InputOverlay/inputField Anna", "click InputOverlay/okayButton");
        return this;
    }

    /// <summary>The path of the shown button or toggle with this label.</summary>
    public static string PathOf(string shown, string label)
    {
        string line = shown.Split('\n').First(l => l.EndsWith("; \"" + label + "\""));
        return line.Substring(0, line.IndexOf(": "));
    }

    public void Dispose()
    {
        if (Directory.Exists(DataPath))
            Directory.Delete(DataPath, true);
    }
}
