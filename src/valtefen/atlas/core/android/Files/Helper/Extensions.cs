/*
 * Small extension helpers: one walks a sequence, passing each element with its zero-based
 * position, and the other converts an enum value to int.
 */
using System;
using System.Collections.Generic;

namespace valtefen.atlas.core.android.Files.Helper
{
  public static class Extensions
  {
    public static void Each<T>(this IEnumerable<T> items, Action<T, int> action)
    {
      var index = 0;
      foreach (var item in items) action(item, index++);
    }

    public static int ToInt(this Enum value)
    {
      return Convert.ToInt32(value);
    }
  }
}
