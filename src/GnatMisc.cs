/*
 * Static helpers for random draws and vector math. The shared generator in random feeds
 * RandomPermutation and RandomEnumValue, while the NextExcluding extensions use whichever
 * generator they are called on. The mod overloads return non-negative remainders. The vector
 * helpers project vectors, measure distance from a line and tell which side of a direction another
 * lies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GnatMisc
{
    public static System.Random random = new System.Random();

    /// <summary>
    /// This redraws until the result differs from excluding, so it returns a value in 0..maxValue-1
    /// other than that one.
    /// </summary>
    public static int NextExcluding(this System.Random rand, int maxValue, int excluding) {
      int result = rand.Next(maxValue);
      while (result == excluding)
        result = rand.Next(maxValue);
      return result;
    }

    public static int NextExcluding(this System.Random rand, int maxValue, IEnumerable<int> excluding) {
      int result = rand.Next(maxValue - excluding.Count());
      // The draw counts allowed values only: each excluded value at or below it moves it up one.
      foreach (int excluded in excluding.OrderBy(e => e))
        if (excluded <= result)
          result++;
      // Example: maxValue 5, excluding {3, 1} draws 0..2, and a draw of 2 passes 1 to become 3,
      // then passes 3 to become 4.
      return result;
    }

    public static IEnumerable<T> RandomPermutation<T>(IEnumerable<T> sequence)
    {
      T[] retArray = sequence.ToArray();


      // Each position i is swapped with a random slot in i+1..Length-1, and arrays of length 0 or
      // 1 come back unchanged.
      for (int i = 0; i < retArray.Length - 1; i += 1)
      {
        int swapIndex = random.Next(i + 1, retArray.Length);
        T temp = retArray[i];
        retArray[i] = retArray[swapIndex];
        retArray[swapIndex] = temp;
      }

      return retArray;
    }

    public static T RandomEnumValue<T>() {
      var v = Enum.GetValues(typeof (T));
      return (T) v.GetValue(random.Next(v.Length));
    }

    public static int mod(int x, int m)
    {
      // x % m keeps the sign of x, so a negative remainder gets m added, as in mod(-1, 5) = -1 + 5
      // = 4.
      int r = x % m;
      return r < 0 ? r + m : r;
    }

    public static float mod(float x, float m)
    {
      float r = x % m;
      return r < 0 ? r + m : r;
    }

    public static Vector3 ProjectOntoPlane(this Vector3 vec, Vector3 planeNormal)
    {
      return vec - Vector3.Dot(vec, planeNormal) * planeNormal;
    }

    public static Vector3 Project(this Vector3 vec, Vector3 targetVec)
    {
      return Vector3.Project(vec, targetVec);
    }

    public static float DistanceFromLine(Vector3 lineStartPoint, Vector3 lineEndPoint, Vector3 myPosition)
    {
      // The cross product of the unit line direction with the offset from the start has the
      // perpendicular distance to the infinite line as its magnitude.
      return Vector3.Cross((lineEndPoint - lineStartPoint).normalized, myPosition - lineStartPoint).magnitude;
    }

    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
      // In Unity's axes, Cross(forward, right) is up, so fwd = forward with targetDir = right
      // gives 1, and parallel vectors give 0.
      var perp = Vector3.Cross(fwd, targetDir);
      var dir = Vector3.Dot(perp, up);

      if (dir > 0.0) {
          return 1.0f;
      } else if (dir < 0.0) {
          return -1.0f;
      } else {
          return 0.0f;
      }
    }
}
