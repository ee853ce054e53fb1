/*
 * Parses HTML color strings and caches each result by its exact text.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ProviderColor
{
  private static Dictionary<string, Color> cache = new Dictionary<string, Color>();
  //----------------------
  public static Color parseHex(string hex)
  {
    // Keys match case-sensitively, so "#FFF" and "#fff" are parsed and cached separately.
    if(cache.ContainsKey(hex))
    {
      return cache[hex];
    }

    Color color;
    ColorUtility.TryParseHtmlString(hex, out color);
    cache.Add(hex, color);

    return color;
  }
}
