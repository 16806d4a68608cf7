/*
 * Checks logging and background pauses. Each log line must reach both OnUnityLog and log.txt under
 * persistentDataPath, the file must stop growing at its cap, and a pause must be reported and left
 * out of real time.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Logging and the application going to the background.</summary>
public class ServiceTests
{
    static string LogFile
    {
        get { return Path.Combine(Application.persistentDataPath, "log.txt"); }
    }

    [Fact]
    public void EveryLogLineReachesOnUnityLogAndTheLogFile()
    {
        File.Delete(LogFile);
        Play.Start();
        using (new StopwatchUtil("match start"))
        {
        }
        Debug.LogWarning("ring shaken");

        Assert.Contains(Play.Logs, l => l.StartsWith("Profiled match start:"));
        string log = File.ReadAllText(LogFile);
        // File lines carry the frame count and the level, with the message in brackets; warnings
        // also add an empty stack trace.
        Assert.Contains("F: " + Time.frameCount + " Log: [Profiled match start:", log);
        Assert.Contains("F: " + Time.frameCount + " Warning: [ring shaken]\nStackTrace: \n", log);
    }

    [Fact]
    public void LogFileAtItsCapTakesNoMore()
    {
        Play.Start();
        using (FileStream file = File.Open(LogFile, FileMode.Create))
        {
            // The file is padded to the cap of 104,857,600 bytes. It is deleted before the assert,
            // so a failure leaves no large file behind.
            file.SetLength(1024 * 1024 * 100);
        }
        Debug.Log("one line too many");
        long length = new FileInfo(LogFile).Length;
        File.Delete(LogFile);
        Assert.Equal(1024 * 1024 * 100, length);
    }

    [Fact]
    public void BackgroundPauseIsReportedAndItsSpanIsNotCounted()
    {
        Play.Start();
        Play.Type("pause true");
        Assert.Equal(ScenesManager.EApplicationLaunchType.IS_PAUSED, Singleton.ScenesManager.ApplicationLaunchType);
        // The half-second sleep while paused must not count: real time grows by less than 0.1 s
        // across the unpause frame.
        System.Threading.Thread.Sleep(500);
        float before = Singleton.TimeMachine.totalTimeReal;
        Play.Type("pause false");
        Play.Frames(1);
        Assert.Equal(ScenesManager.EApplicationLaunchType.IS_LAUNCH_FROM_BACKGROUND, Singleton.ScenesManager.ApplicationLaunchType);
        Assert.InRange(Singleton.TimeMachine.totalTimeReal - before, 0f, 0.1f);
    }
}
