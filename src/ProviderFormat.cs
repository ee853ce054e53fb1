/*
 * Formats a count of seconds as zero-padded minutes and seconds.
 */
using UnityEngine;

public static class ProviderFormat
{
  //----------------
  // Seconds in format 00:00
  public static string time(int seconds)
  {
    // For 125 this gives 2 and 5, so "02:05"; minutes above 99 just widen the output.
    int minutes = seconds / 60;
    int sec = seconds % 60;

    return string.Format("{0,2:00}", minutes)+":"+string.Format("{0,2:00}", sec);
  }
}
