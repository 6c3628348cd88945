// Starts the host program as a user does, with its own PERSISTENT_DATA_PATH, types the commands into
// it and keeps what it prints.
using System;
using System.Diagnostics;
using System.IO;

public sealed class GameRun
{
    public string DataPath { get; }
    public string Output { get; private set; } = "";

    public GameRun(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
    }

    public string ProfileFile => Path.Combine(DataPath, "Demo_Player 2.0.json");

    /// <summary>Boots the game to the main menu (past the title), then types the commands.</summary>
    public string FromMainMenu(params string[] commands) =>
        Run(new[] { "wait 20", "key Space", "wait 3" }, commands);

    public string Run(params string[] commands) => Run(new string[0], commands);

    string Run(string[] first, string[] commands)
    {
        string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        var start = new ProcessStartInfo("dotnet", "\"" + host + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        using var p = Process.Start(start);
        var stderr = p.StandardError.ReadToEndAsync();
        var stdout = p.StandardOutput.ReadToEndAsync();
        foreach (var c in first) p.StandardInput.WriteLine(c);
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException("host did not end"); }
        Output = stdout.Result + stderr.Result;
        return Output;
    }
}
