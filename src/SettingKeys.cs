/*
 * Storage keys for the music, sound effect and vibration toggles; each key's value equals its own
 * name.
 */
using UnityEngine;

public static class SettingKeys {
    public static string SETTINGS_MUSIC_ENABLED = "SETTINGS_MUSIC_ENABLED";
    public static string SETTING_SOUND_EFFECTS_ENABLED = "SETTING_SOUND_EFFECTS_ENABLED";
    public static string SETTING_VIBRATION_ENABLED = "SETTING_VIBRATION_ENABLED";
}
