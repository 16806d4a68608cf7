/*
 * Static helpers are grouped in nested classes. They cover decimal rounding, min/max search with a
 * caller comparison, orthographic main-camera corners cached per frame, and screen/world offset
 * conversions. They also cover per-frame linear stepping toward a target, distance metrics, easing
 * curves over 0..1 progress, and random values. The interpolation helpers read deltas from
 * Singleton.TimeMachine, so a caller invokes them once per frame and feeds back the returned value
 * and remaining time. The static random helpers share one System.Random, while
 * PseudoRandomGenerator keeps its own seed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MathUtils
{
  public static float RoundToNumberOfDecimalPlaces(float value, int decimalPlaces)
  {
    // Rounds by formatting with the fixed-point "F<n>" format and parsing the text back, both
    // under the current culture, e.g. 3.14159 with 2 gives "3.14" and then 3.14.
    return float.Parse(value.ToString(@"F" + decimalPlaces));
  }

  public class Algorithms
  {
    /// <summary>
    /// Walks the sequence once, starting from the first element; an empty sequence is reported
    /// through DebugUtils.Panic before Current is read.
    /// </summary>
    public static T Min<T>(IEnumerable<T> list, Comparison<T> comp)
    {
      DebugUtils.Assert(list != null, "Can't find min in null array!");
      DebugUtils.Assert(comp != null, "Can't find min using null comparer!");

      IEnumerator<T> e = list.GetEnumerator();
      if (!e.MoveNext())
      {
        DebugUtils.Panic("Can't find min in null array!");
      }

      T min = e.Current;
      while (e.MoveNext())
      {
        // Replaces only when the kept value compares strictly greater, so on ties the earliest
        // element wins, e.g. ints {3,1,1} return the first 1.
        if (comp(min, e.Current) > 0)
        {
          min = e.Current;
        }
      }

      return min;
    }

    /// <summary>
    /// Mirror of Min: replaces only on a strictly smaller kept value, so the earliest of equal
    /// maxima is returned.
    /// </summary>
    public static T Max<T>(IEnumerable<T> list, Comparison<T> comp)
    {
      DebugUtils.Assert(list != null, "Can't find max in null array!");
      DebugUtils.Assert(comp != null, "Can't find max using null comparer!");

      IEnumerator<T> e = list.GetEnumerator();
      if (!e.MoveNext())
      {
        DebugUtils.Panic("Can't find max in null array!");
      }

      T max = e.Current;
      while (e.MoveNext())
      {
        if (comp(max, e.Current) < 0)
        {
          max = e.Current;
        }
      }

      return max;
    }

    /// <summary>
    /// Same search by index over an array, with emptiness checked by assertion instead of an
    /// enumerator step.
    /// </summary>
    public static T Max<T>(T[] array, Comparison<T> comparer)
    {
      DebugUtils.Assert(array != null, "Can't find max in null array!");
      DebugUtils.Assert(array.Length > 0, "Can't find max in empty array!");
      DebugUtils.Assert(comparer != null, "Can't find max using null comparer!");

      T max = array[0];
      for (int i = 1; i < array.Length; i++)
      {
        if (comparer(max, array[i]) < 0)
        {
          max = array[i];
        }
      }

      return max;
    }
  }

  public class CameraUtils
  {
    /// <summary>
    /// Caches one corner with the frame it was computed in; frame -1 forces a compute on the first
    /// read because Time.frameCount is never negative.
    /// </summary>
    private class LazyData
    {
      public int frame = -1;
      public Vector3 data = Vector3.zero;
    }
    private static LazyData _topLeft = new LazyData();
    private static LazyData _topRight = new LazyData();
    private static LazyData _bottomLeft = new LazyData();
    private static LazyData _bottomRight = new LazyData();

    /// <summary>
    /// The corner is the camera position shifted by half the view width (orthographicSize * aspect)
    /// and half the height (orthographicSize), keeping the camera's z. For example, a camera at
    /// (0,0,-10) with size 5 and aspect 2 gives (-10,5,-10). The value is computed at most once per
    /// frame, so moving the camera later in the same frame is not seen until the next frame.
    /// </summary>
    public static Vector3 TopLeft
    {
      get
      {
        if (_topLeft.frame != Time.frameCount)
        {
          _topLeft.frame = Time.frameCount;
          _topLeft.data = Camera.main.transform.position;
          _topLeft.data.x -= Camera.main.orthographicSize * Camera.main.aspect;
          _topLeft.data.y += Camera.main.orthographicSize;
        }
        return _topLeft.data;
      }
    }

    /// <summary>
    /// Same cached scheme as TopLeft with x shifted right; the bottom corners shift y down instead.
    /// </summary>
    public static Vector3 TopRight
    {
      get
      {
        if (_topRight.frame != Time.frameCount)
        {
          _topRight.frame = Time.frameCount;
          _topRight.data = Camera.main.transform.position;
          _topRight.data.x += Camera.main.orthographicSize * Camera.main.aspect;
          _topRight.data.y += Camera.main.orthographicSize;
        }
        return _topRight.data;
      }
    }


    public static Vector3 BottomLeft
    {
      get
      {
        if (_bottomLeft.frame != Time.frameCount)
        {
          _bottomLeft.frame = Time.frameCount;
          _bottomLeft.data = Camera.main.transform.position;
          _bottomLeft.data.x -= Camera.main.orthographicSize * Camera.main.aspect;
          _bottomLeft.data.y -= Camera.main.orthographicSize;
        }
        return _bottomLeft.data;
      }
    }

    public static Vector3 BottomRight
    {
      get
      {
        if (_bottomRight.frame != Time.frameCount)
        {
          _bottomRight.frame = Time.frameCount;
          _bottomRight.data = Camera.main.transform.position;
          _bottomRight.data.x += Camera.main.orthographicSize * Camera.main.aspect;
          _bottomRight.data.y -= Camera.main.orthographicSize;
        }
        return _bottomRight.data;
      }
    }

    /// <summary>
    /// Adds the offset to the screen centre, projects it, and subtracts the camera position;
    /// screenLength.z is passed through as the depth for ScreenToWorldPoint.
    /// </summary>
    public static Vector3 ScreenToWorldLength(Vector3 screenLength, Camera camera)
    {
      Vector3 pos = new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0);

      pos += screenLength;
      pos = camera.ScreenToWorldPoint(pos);
      pos -= camera.transform.position;
      return pos;
    }

    public static Vector3 ScreenToWorldVector(Vector3 vector, Camera camera)
    {
      // The start point is projected at depth 0 and the end point at vector.z.
      Vector3 startPoint = camera.ScreenToWorldPoint(Vector3.zero);
      Vector3 endPoint = camera.ScreenToWorldPoint(vector);
      return endPoint - startPoint;
    }

    /// <summary>
    /// Inverse of ScreenToWorldLength: it offsets the camera position, projects to the screen and
    /// removes the screen centre; z holds the depth from WorldToScreenPoint.
    /// </summary>
    public static Vector3 WorldToScreenLength(Vector3 worldLength, Camera camera)
    {
      Vector3 pos = camera.transform.position;
      pos += worldLength;
      pos = camera.WorldToScreenPoint(pos);
      pos -= new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0);
      return pos;
    }

    /// <summary>
    /// Compares x and y with the orthographic half extents around the camera, ignoring z; points
    /// exactly on an edge count as visible.
    /// </summary>
    public static bool IsPointVisible(Vector3 pos, Camera camera)
    {
      Vector3 cameraPos = camera.transform.position;

      if (Mathf.Abs(pos.x - cameraPos.x) > camera.orthographicSize * camera.aspect)
        return false;
      if (Mathf.Abs(pos.y - cameraPos.y) > camera.orthographicSize)
        return false;
      return true;
    }
  }

  public class Interpolation
  {
    /// <summary>
    /// Result of one interpolation step, fed back on the next call; a _timeLeft of 0 means the
    /// target was reached.
    /// </summary>
    public struct ValueChange
    {
      public float _value;
      public float _timeLeft;

      public ValueChange(float value, float timeLeft)
      {
        this._value = value;
        this._timeLeft = timeLeft;
      }
    }

    /// <summary>
    /// Moves start by the share of the remaining time that passed this frame, so feeding results
    /// back gives linear motion. For example, 0→10 over 1 with delta 0.25 returns (2.5, 0.75). The
    /// next call returns 5, since 7.5 * 0.25 / 0.75 = 2.5.
    /// </summary>
    public static ValueChange InterpolateInRealTime(float start, float stop, float totalTime)
    {
      if (start == stop)
      {
        return new ValueChange(stop, 0);
      }

      float totalTimeBackup = totalTime;
      totalTime -= Singleton.TimeMachine.deltaTimeReal;
      // A frame delta longer than the remaining time snaps to stop.
      if (totalTime < 0)
      {
        return new ValueChange(stop, 0);
      }

      float fDifference = stop - start;
      float fDelta = fDifference * (Singleton.TimeMachine.deltaTimeReal / totalTimeBackup);
      if (Mathf.Abs(fDifference) < fDelta)
        start = stop;
      else
        start += fDelta;

      return new ValueChange(start, totalTime);
    }

    /// <summary>
    /// Same stepping, driven by deltaTimeGame instead of deltaTimeReal.
    /// </summary>
    public static ValueChange InterpolateInGameTime(float start, float stop, float totalTime)
    {
      if (start == stop)
      {
        return new ValueChange(stop, 0);
      }

      float totalTimeBackup = totalTime;
      totalTime -= Singleton.TimeMachine.deltaTimeGame;
      if (totalTime < 0)
      {
        return new ValueChange(stop, 0);
      }

      float fDifference = stop - start;
      float fDelta = fDifference * (Singleton.TimeMachine.deltaTimeGame / totalTimeBackup);
      if (Mathf.Abs(fDifference) < fDelta)
        start = stop;
      else
        start += fDelta;

      return new ValueChange(start, totalTime);
    }
  }

  public class Metrics
  {
    /// <summary>
    /// Largest absolute axis difference, e.g. (0,0,0) and (3,-4,1) give 4.
    /// </summary>
    public static float distanceMaximumMetric(Vector3 v1, Vector3 v2)
    {
      float diffX = Mathf.Abs(v1.x - v2.x);
      float diffY = Mathf.Abs(v1.y - v2.y);
      float diffZ = Mathf.Abs(v1.z - v2.z);

      return Mathf.Max(diffX, diffY, diffZ);
    }

    /// <summary>
    /// Same on x and y only.
    /// </summary>
    public static float distanceXYMaximumMetric(Vector3 v1, Vector3 v2)
    {
      float diffX = Mathf.Abs(v1.x - v2.x);
      float diffY = Mathf.Abs(v1.y - v2.y);
      return Mathf.Max(diffX, diffY);
    }

    /// <summary>
    /// Sum of absolute axis differences: the example above gives 3+4+1 = 8.
    /// </summary>
    public static float distanceCityMetric(Vector3 v1, Vector3 v2)
    {
      float diffX = Mathf.Abs(v1.x - v2.x);
      float diffY = Mathf.Abs(v1.y - v2.y);
      float diffZ = Mathf.Abs(v1.z - v2.z);

      return diffX + diffY + diffZ;
    }

    /// <summary>
    /// Same on x and y only; the example gives 7.
    /// </summary>
    public static float distanceXYCityMetric(Vector3 v1, Vector3 v2)
    {
      float diffX = Mathf.Abs(v1.x - v2.x);
      float diffY = Mathf.Abs(v1.y - v2.y);
      return diffX + diffY;
    }
  }

  /// <summary>
  /// Each curve maps time progress t to value progress and returns 0 at t=0 and 1 at t=1.
  /// </summary>
  public class Progress
  {
    public static float Linear(float fTimeProgress)
    {
      return fTimeProgress;
    }

    public static float Accelerated(float fTimeProgress)
    {
      return fTimeProgress * fTimeProgress;
    }

    public static float DoubleAccelerated(float fTimeProgress)
    {
      return fTimeProgress * fTimeProgress * fTimeProgress * fTimeProgress;
    }

    /// <summary>
    /// Quadratic ease-in for the first half and mirrored ease-out for the second; both branches
    /// give 0.5 at t=0.5, so the curve is continuous.
    /// </summary>
    public static float AcceleratedSlowdown(float fTimeProgress)
    {
      if (fTimeProgress < 0.5f)
      {
        return fTimeProgress * fTimeProgress * 2;
      }
      else
      {
        return 1 - ((fTimeProgress - 1) * (fTimeProgress - 1) * 2);
      }
    }

    public static float Slowdown(float fTimeProgress)
    {
      // Ease-out; for example, t=0.5 gives 0.75.
      return 1 - ((fTimeProgress - 1) * (fTimeProgress - 1));
    }

    public static float DoubleSlowdown(float fTimeProgress)
    {
      // Quartic ease-out; for example, t=0.5 gives 0.9375.
      return 1 - ((fTimeProgress - 1) * (fTimeProgress - 1) * (fTimeProgress - 1) * (fTimeProgress - 1));
    }
  }

  public class Random
  {
    private static System.Random _random = new System.Random();

    public static int Range(int min, int max)
    {
      // The +1 makes max inclusive: Range(1,6) yields 1 through 6.
      return _random.Next(min, max + 1);
    }

    public static float Range(float min, float max)
    {
      if (min == max) return min;

      // NextDouble is below 1, so the result runs from min toward max.
      return min + (float)_random.NextDouble() * (max - min);
    }

    public static int About(int number, int variation)
    {
      // Symmetric band, e.g. About(10,2) yields 8 through 12.
      return Range(number - variation, number + variation);
    }

    public static float About(float number, float variation)
    {
      return Range(number - variation, number + variation);
    }

    public static bool Bool()
    {
      // The int overload yields 0 or 1.
      return Range(0, 1) > 0;
    }

    public static float AngleRad()
    {
      // The float bound selects the float overload, giving radians from 0 toward 2π.
      return Range(0, 2 * Mathf.PI);
    }

    public static float AngleDeg()
    {
      return Range(0f, 360f);
    }

    public static Vector2 UnitCircle()
    {
      float angle = Range(0, 2 * Mathf.PI);
      return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

    /// <summary>
    /// A uniform z with a uniform angle and the circle radius sqrt(1-z²) spreads points evenly over
    /// the sphere surface.
    /// </summary>
    public static Vector3 UnitSphere()
    {
      float angle = Range(0f, 2f) * Mathf.PI;
      float z = Range(-1f, 1f);
      float xy = Mathf.Sqrt(1f - z * z);
      return new Vector3(xy * Mathf.Cos(angle), xy * Mathf.Sin(angle), z);
    }

    public class PseudoRandomGenerator
    {
      /// <summary>
      /// Masks to the low 15 bits, so GetNext returns 0..32767.
      /// </summary>
      private const uint _randMax = 32767;

      private uint _seed;

      public PseudoRandomGenerator(uint seed = 1)
      {
        _seed = seed;
      }

      public uint GetNext()
      {
        // Multiply-with-carry step: the low 16 bits times 36969 plus the high 16 bits; a seed of 0
        // stays 0.
        _seed = 36969 * (_seed & 65535) + (_seed >> 16);
        return _seed & _randMax;
      }

      public float Range(float min, float max)
      {
        // Dividing by 32767 makes both bounds reachable: 0 gives min and 32767 gives max.
        return ((((float)GetNext()) / _randMax) * (max - min)) + min;
      }
    }
  }
}
