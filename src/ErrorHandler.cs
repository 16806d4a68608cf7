/*
 * Routes every Unity log message through a per-type table of handlers that either append it to a
 * size-capped text file under the persistent data path, store it in an in-memory ring drawn by
 * OnGUI, or do both. Initialize must run first: it fills the table with empty delegates, attaches
 * both outputs for all five types through the mask setters, and only then hooks the Unity log
 * callback. SplitLog is the single entry point: it raises OnUnityLog for outside listeners, then
 * calls the table slot picked by the LogType value. The mask setters can later add or drop either
 * output for each type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ErrorHandler
{
    /// <summary>
    /// Raised for each message before the per-type handlers run; the empty default delegate lets
    /// SplitLog invoke it with no subscribers.
    /// </summary>
    public event Application.LogCallback OnUnityLog = delegate { };

    /// <summary>
    /// Matches the five LogType values (Error=0, Assert=1, Warning=2, Log=3, Exception=4), so each
    /// one is a valid index into logHandler.
    /// </summary>
    private const int LOG_TYPE_COUNT = 5;
    // this delegate is used to map log handlers to certain log types. Since the log type has an int value,
    // it is used as the delegate array index.
    private delegate void LogHandler(string logString, string stackTrace, LogType logType);
    private LogHandler[] logHandler = new LogHandler[LOG_TYPE_COUNT];

    private Console _console = new Console();

    /// <summary>
    /// Each bit equals 1 shifted left by the matching LogType value, e.g. WARNING = 1 &lt;&lt; 2 =
    /// 4, but the setters test the bits by name rather than through that shift.
    /// </summary>
    public enum LogTypeMask
    {
        NONE = 0,
        ERROR = 1,
        ASSERT = 2,
        WARNING = 4,
        LOG = 8,
        EXCEPTION = 16,
        ALL = ERROR | ASSERT | WARNING | LOG | EXCEPTION
    }

    /// <summary>
    /// The masks last applied; the setters compare against them to know which handlers to add or
    /// remove.
    /// </summary>
    private LogTypeMask _maskFile;
    private LogTypeMask _maskScreen;
    private bool _showScreen;
    private string _logFilename = string.Empty;

    /// <summary>
    /// 100 MiB, i.e. 104,857,600 bytes.
    /// </summary>
    private const int MAX_LOGS_SIZE = 1024 * 1024 * 100;

    private string CreateLogFromData(string logString, string stackTrace, LogType type)
    {
        // Example: a message "boom" of type Error on frame 120 becomes "F: 120 Error: [boom]",
        // then a "StackTrace: " line, the trace and a newline.
        return "F: " + Time.frameCount + " " + type.ToString() + ": " + "[" + logString + "]" + "\nStackTrace: \n" + stackTrace + "\n";
    }

    /// <summary>
    /// A handler is only changed for a bit whose value changes: clear in the old mask and set in
    /// the new adds AppendToFile to that type's slot, set then clear removes it, and an unchanged
    /// bit leaves the slot alone. Calling it twice with ALL therefore subscribes each type once,
    /// not twice.
    /// </summary>
    public void SetMaskFile(LogTypeMask maskFile)
    {
        if ((_maskFile & LogTypeMask.LOG) < (maskFile & LogTypeMask.LOG))
        {
            logHandler[(int)LogType.Log] += AppendToFile;
        }
        else if ((_maskFile & LogTypeMask.LOG) > (maskFile & LogTypeMask.LOG))
        {
            logHandler[(int)LogType.Log] -= AppendToFile;
        }

        if ((_maskFile & LogTypeMask.WARNING) < (maskFile & LogTypeMask.WARNING))
        {
            logHandler[(int)LogType.Warning] += AppendToFile;
        }
        else if ((_maskFile & LogTypeMask.WARNING) > (maskFile & LogTypeMask.WARNING))
        {
            logHandler[(int)LogType.Warning] -= AppendToFile;
        }

        if ((_maskFile & LogTypeMask.ERROR) < (maskFile & LogTypeMask.ERROR))
        {
            logHandler[(int)LogType.Error] += AppendToFile;
        }
        else if ((_maskFile & LogTypeMask.ERROR) > (maskFile & LogTypeMask.ERROR))
        {
            logHandler[(int)LogType.Error] -= AppendToFile;
        }

        if ((_maskFile & LogTypeMask.EXCEPTION) < (maskFile & LogTypeMask.EXCEPTION))
        {
            logHandler[(int)LogType.Exception] += AppendToFile;
        }
        else if ((_maskFile & LogTypeMask.EXCEPTION) > (maskFile & LogTypeMask.EXCEPTION))
        {
            logHandler[(int)LogType.Exception] -= AppendToFile;
        }

        if ((_maskFile & LogTypeMask.ASSERT) < (maskFile & LogTypeMask.ASSERT))
        {
            logHandler[(int)LogType.Assert] += AppendToFile;
        }
        else if ((_maskFile & LogTypeMask.ASSERT) > (maskFile & LogTypeMask.ASSERT))
        {
            logHandler[(int)LogType.Assert] -= AppendToFile;
        }

        // Stored last, since every comparison above needs the previous mask.
        _maskFile = maskFile;
    }

    /// <summary>
    /// Same per-bit comparison as SetMaskFile, applied to AppendToScreen and _maskScreen.
    /// </summary>
    public void SetMaskScreen(LogTypeMask maskScreen)
    {
        if ((_maskScreen & LogTypeMask.LOG) < (maskScreen & LogTypeMask.LOG))
        {
            logHandler[(int)LogType.Log] += AppendToScreen;
        }
        else if ((_maskScreen & LogTypeMask.LOG) > (maskScreen & LogTypeMask.LOG))
        {
            logHandler[(int)LogType.Log] -= AppendToScreen;
        }

        if ((_maskScreen & LogTypeMask.WARNING) < (maskScreen & LogTypeMask.WARNING))
        {
            logHandler[(int)LogType.Warning] += AppendToScreen;
        }
        else if ((_maskScreen & LogTypeMask.WARNING) > (maskScreen & LogTypeMask.WARNING))
        {
            logHandler[(int)LogType.Warning] -= AppendToScreen;
        }

        if ((_maskScreen & LogTypeMask.ERROR) < (maskScreen & LogTypeMask.ERROR))
        {
            logHandler[(int)LogType.Error] += AppendToScreen;
        }
        else if ((_maskScreen & LogTypeMask.ERROR) > (maskScreen & LogTypeMask.ERROR))
        {
            logHandler[(int)LogType.Error] -= AppendToScreen;
        }

        if ((_maskScreen & LogTypeMask.EXCEPTION) < (maskScreen & LogTypeMask.EXCEPTION))
        {
            logHandler[(int)LogType.Exception] += AppendToScreen;
        }
        else if ((_maskScreen & LogTypeMask.EXCEPTION) > (maskScreen & LogTypeMask.EXCEPTION))
        {
            logHandler[(int)LogType.Exception] -= AppendToScreen;
        }

        if ((_maskScreen & LogTypeMask.ASSERT) < (maskScreen & LogTypeMask.ASSERT))
        {
            logHandler[(int)LogType.Assert] += AppendToScreen;
        }
        else if ((_maskScreen & LogTypeMask.ASSERT) > (maskScreen & LogTypeMask.ASSERT))
        {
            logHandler[(int)LogType.Assert] -= AppendToScreen;
        }

        _maskScreen = maskScreen;
    }

    void AppendToFile(string logString, string stackTrace, LogType type)
    {
        AppendToLogFile(CreateLogFromData(logString, stackTrace, type));
    }

    /// <summary>
    /// Once the file exists and has reached MAX_LOGS_SIZE, every later message is dropped. The size
    /// check runs before writing, so the last accepted message can carry the file past the limit by
    /// its own length.
    /// </summary>
    public void AppendToLogFile(string logString)
    {
        if (File.Exists(_logFilename) && new FileInfo(_logFilename).Length >= MAX_LOGS_SIZE)
        {
            return;
        }
        File.AppendAllText(_logFilename, logString);
    }

    /// <summary>
    /// Stores only the message text, not the stack trace or type. Below MAX_NUMBER_OF_LOGS_SCREEN
    /// the list grows and CurrentIndex follows the newest entry: after the first add (0+1)%1 = 0,
    /// after the second (0+1)%2 = 1. Once full, it steps to the next slot and overwrites it, so
    /// index 4999 wraps to 0 and the oldest message is replaced.
    /// </summary>
    private void AppendToScreen(string logString, string stackTrace, LogType type)
    {
        if (_console.LogList.Count < Console.MAX_NUMBER_OF_LOGS_SCREEN)
        {
            _console.LogList.Add(logString);
            _console.MoveIndexRight();
        }
        else
        {
            _console.MoveIndexRight();
            _console.LogList[_console.CurrentIndex] = logString;
        }
    }

    /// <summary>
    /// Order matters: the slots are reset before the masks attach outputs, and the Unity callback
    /// is registered last so no message arrives before the handlers are in place.
    /// </summary>
    public void Initialize()
    {
        InitializeLogHandlers();
        InitializeFileLoger();
        InitializeUnityCallBackToLogs();
    }

    private void InitializeLogHandlers()
    {
        for (int i = 0; i < logHandler.Length; ++i)
        {
            // An empty delegate in each slot lets SplitLog call any slot without a null check,
            // even when no output is attached.
            logHandler[i] = delegate { };
        }
    }

    private void InitializeUnityCallBackToLogs()
    {
        Application.RegisterLogCallback(SplitLog);
    }

    private void SplitLog(string logString, string stackTrace, LogType logType)
    {
        OnUnityLog(logString, stackTrace, logType);

        // The LogType's int value picks the slot, as laid out at LOG_TYPE_COUNT.
        logHandler[(int)logType](logString, stackTrace, logType);
    }

    private void InitializeFileLoger()
    {
        _logFilename = Path.Combine(Application.persistentDataPath, "log.txt");
        InitializeInternal();
    }

    private void InitializeInternal()
    {
        // Both masks start at NONE, so applying ALL attaches both outputs to all five types.
        SetMaskFile(LogTypeMask.ALL);
        SetMaskScreen(LogTypeMask.ALL);
    }

    void OnDestroy()
    {
        Application.RegisterLogCallback(null);
    }

    public void OnGUI()
    {
        if (_showScreen)
        {
            // The area spans the top 12/20 of the screen height with a 10-pixel side margin; the
            // "* 0" term puts its top edge at 0.
            GUILayout.BeginArea(new Rect(10, (int)((float)Screen.height * 0) / 20, Screen.width - 20, (int)((float)Screen.height * 12) / 20));

            string logText = string.Empty;
            if (_console.LogList.Count > 0)
            {
                logText = string.Empty;
                // Shows at most 25 entries, newest first, walking back from CurrentIndex. It stops
                // at index 0 and does not wrap, so with CurrentIndex at 3 only four entries
                // appear, each numbered as its slot plus one over the list count.
                for (int i = 0; i < 25; ++i)
                {
                    if (_console.CurrentIndex - i >= 0)
                    {
                        logText = logText + (_console.CurrentIndex + 1 - i) + " / " + _console.LogList.Count + ":\t" + _console.LogList[_console.CurrentIndex - i] + '\n';
                    }
                }
            }
            else
            {
                logText = "No logs";
            }

            GUILayout.Box(logText);
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// Fixed-capacity ring of on-screen messages; CurrentIndex marks the slot written most
    /// recently.
    /// </summary>
    private class Console
    {
        public const int MAX_NUMBER_OF_LOGS_SCREEN = 5000;

        int _currentIndex;
        List<string> _logList = new List<string>(MAX_NUMBER_OF_LOGS_SCREEN);

        public List<string> LogList
        {
            get
            {
                return _logList;
            }
        }

        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                _currentIndex = value;
            }
        }

        /// <summary>
        /// Steps back one slot, wrapping from 0 to the last entry; does nothing on an empty list.
        /// </summary>
        public void MoveIndexLeft()
        {
            if (LogList.Count == 0)
            {
                return;
            }
            CurrentIndex--;
            if (CurrentIndex < 0)
            {
                CurrentIndex = LogList.Count - 1;
            }
        }

        /// <summary>
        /// Steps forward one slot modulo the current count, wrapping to 0 past the end; does
        /// nothing on an empty list.
        /// </summary>
        public void MoveIndexRight()
        {
            if (LogList.Count == 0)
            {
                return;
            }
            CurrentIndex = (CurrentIndex + 1) % LogList.Count;
        }
    }
}
