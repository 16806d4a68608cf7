/*
 * Times the span from construction to Dispose, usually via using, and logs the label with the
 * elapsed whole milliseconds.
 */
using UnityEngine;
using System.Diagnostics;

public class StopwatchUtil : System.IDisposable
{
  private string _text;
  private Stopwatch _stopwatch;

  public StopwatchUtil(string text = null)
  {
    this._text = text;
    _stopwatch = Stopwatch.StartNew();
  }

  public virtual void Dispose()
  {
    _stopwatch.Stop();
    UnityEngine.Debug.Log(string.Format("Profiled {0}: {1:0.00}ms", _text, _stopwatch.ElapsedMilliseconds));
  }
}
