/*
 * Wraps PlayerPrefs with typed getters and setters that save to disk after each write, plus a set
 * of keys kept as one comma-joined string under a hash key. Bools are stored as the ints 1 and 0,
 * and missing keys read as false, empty or zero.
 */
using System.Linq;
using UnityEngine;

public static class ProviderStorage
{
  private static void Log(string text)
  {
    Debug.Log("[ProviderStorage] "+text);
  }
  //------------
  // Get
  public static bool GetBool(string key)
  {
    // Any stored value other than 1 reads as false.
    return PlayerPrefs.GetInt(key, 0) == 1;
  }

  public static string GetString(string key)
  {
    return PlayerPrefs.GetString(key, "");
  }

  //------------
  // Set
  public static void SetBool(string key, bool value)
  {
    int playerPrefValue = value ? 1 : 0;

    PlayerPrefs.SetInt(key, playerPrefValue);
    PlayerPrefs.Save();
  }
  //------------
  // Remove 
  public static void Remove(string key)
  {
    PlayerPrefs.DeleteKey(key);
    PlayerPrefs.Save();
  }
  //------------
  // Set value inside string by deviding using commas
  public static void SetHashBool(string hashKey, string key, bool value)
  {
    string inside = PlayerPrefs.GetString(hashKey, "");

    // Just remove previous entry...
    if(!value)
    {
      // Drops every entry equal to key, so a key added more than once is removed in one call.
      inside = string.Join(",", inside.Split(',').Where(entry => entry != key));
    }
    // else.. append entry...
    else
    {
      // Starting from empty this gives ",a"; the blank first entry never matches a real key.
      inside = inside + "," + key;
    }
    PlayerPrefs.SetString(hashKey, inside);
    Log("Set hash bool '"+ inside+"'");
    PlayerPrefs.Save();
  }

  //------------
  // Get value inside string by deviding using commas
  public static bool GetHashBool(string hashKey, string key)
  {
    string inside = PlayerPrefs.GetString(hashKey, "");
    Log(string.Format("Get hash bool ({0}, {1}): '{2}'", key, inside.Split(',').Contains(key), inside));

    // Matches whole entries only, so key "a" is not found in "ab,c".
    return inside.Split(',').Contains(key);
  }

  //------------
  // INT STORE
  public static int GetInt(string key)
  {
    return PlayerPrefs.GetInt(key, 0);
  }

  public static void SetInt(string key, int value)
  {
    PlayerPrefs.SetInt(key, value);
    PlayerPrefs.Save();
  }
  //------------
  // STRING STORE
  public static void SetString(string key, string value)
  {
    PlayerPrefs.SetString(key, value);
    PlayerPrefs.Save();
  }
}
