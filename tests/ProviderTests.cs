/*
 * Xunit checks on the Provider helpers: time formatting as two-digit minutes and seconds, hex
 * colour parsing, and key-value storage that falls back to defaults, including flags grouped under
 * one key. The storage tests start with World.Fresh, which resets the engine first.
 */
using UnityEngine;
using Xunit;

public class ProviderTests
{
    [Fact]
    public void TimeIsMinutesAndSecondsOfTwoDigits()
    {
        Assert.Equal("00:00", ProviderFormat.time(0));
        Assert.Equal("00:05", ProviderFormat.time(5));
        // 125 seconds is 2 minutes and 5 seconds, and each part is padded to two digits.
        Assert.Equal("02:05", ProviderFormat.time(125));
    }

    [Fact]
    public void ParseHexReadsThreeSixAndEightDigitsAndGivesNothingForOthers()
    {
        Assert.Equal(new Color(1, 0, 0), ProviderColor.parseHex("#FF0000"));
        // Each digit of the short form is doubled, so #0F0 is read as #00FF00: pure green with
        // full alpha.
        Assert.Equal(new Color(0, 1, 0), ProviderColor.parseHex("#0F0"));
        // In the eight-digit form the last pair is alpha, so 00 makes this blue fully transparent.
        Assert.Equal(new Color(0, 0, 1, 0), ProviderColor.parseHex("#0000FF00"));
        // Input that cannot be read, empty or not hex, is expected to give default(Color) with
        // every channel 0, and not an exception.
        Assert.Equal(default(Color), ProviderColor.parseHex(""));
        Assert.Equal(default(Color), ProviderColor.parseHex("red"));
    }

    [Fact]
    public void StorageKeepsValuesWithTheirDefaults()
    {
        World.Fresh();
        Assert.False(ProviderStorage.GetBool("b"));
        Assert.Equal(0, ProviderStorage.GetInt("i"));
        Assert.Equal("", ProviderStorage.GetString("s"));
        ProviderStorage.SetBool("b", true);
        ProviderStorage.SetInt("i", 7);
        ProviderStorage.SetString("s", "text");
        Assert.True(ProviderStorage.GetBool("b"));
        Assert.Equal(7, ProviderStorage.GetInt("i"));
        Assert.Equal("text", ProviderStorage.GetString("s"));
        ProviderStorage.SetBool("b", false);
        Assert.False(ProviderStorage.GetBool("b"));
        // After Remove, the getter goes back to its default, the empty string.
        ProviderStorage.Remove("s");
        Assert.Equal("", ProviderStorage.GetString("s"));
    }

    [Fact]
    public void HashBoolsAddAndRemoveKeysInOneString()
    {
        World.Fresh();
        ProviderStorage.SetHashBool("seen", "tutorial", true);
        ProviderStorage.SetHashBool("seen", "rules", true);
        Assert.True(ProviderStorage.GetHashBool("seen", "tutorial"));
        // Clearing one flag in the group must leave the other flag in that group set.
        ProviderStorage.SetHashBool("seen", "tutorial", false);
        Assert.False(ProviderStorage.GetHashBool("seen", "tutorial"));
        Assert.True(ProviderStorage.GetHashBool("seen", "rules"));
    }
}
