/*
 * Gates AudioSource playback on the settings saved in storage. Every play overload ends in the
 * three-argument PlaySound. That method picks the music or the sound-effects setting, lets force
 * skip the check, and leaves a source that is already playing alone. ResumeMusic also checks the
 * music setting, while PauseMusic and StopMusic act without any check.
 */
using UnityEngine;

public static class ProviderSound
{
  private static void Log(string text)
  {
    Debug.Log("[ProviderSound] " + text);
  }
  //------------
  // Play a sound from an audiosource
  public static void PlaySound(AudioSource sound, bool isMusic, bool force)
  {
    // Unity's implicit bool conversion is false for both null and destroyed objects, so either one
    // returns here.
    if (!sound)
    {
      return;
    }

    string key = isMusic ? SettingKeys.SETTINGS_MUSIC_ENABLED : SettingKeys.SETTING_SOUND_EFFECTS_ENABLED;
    // When force is true, storage is not read at all.
    bool isEnabled = force ? true : ProviderStorage.GetBool(key);
    if (!isEnabled)
    {
      Log("Sound is disabled. Playing omited.");
      return;
    }

    // A playing source is not restarted and carries on from its current position.
    if (sound.isPlaying)
    {
      Log("Sound is already playing. Ignored.");
      return;
    }

    Log("Playing sound " + sound.name);
    sound.Play();
  }
  //------------
  // Play a soundtrack if MUSIC ON
  public static void PlaySound(AudioSource sound, bool isMusic)
  {
    ProviderSound.PlaySound(sound, isMusic, false);
  }
  //------------
  // Play a soundtrack if MUSIC ON
  public static void PlayMusic(AudioSource sound)
  {
    ProviderSound.PlaySound(sound, true);
  }

  //------------
  // Play a Sound Effect if SOUND EFFECTS ON
  public static void PlaySoundEffect(AudioSource sound)
  {
    ProviderSound.PlaySoundEffect(sound, false);
  }
  public static void PlaySoundEffect(AudioSource sound, bool force)
  {
    ProviderSound.PlaySound(sound, false, force);
  }
  //------------
  // Resume music (changing scene in the middle)
  public static void ResumeMusic(AudioSource sound)
  {
    // When music is disabled, the source keeps its paused state.
    if (!ProviderStorage.GetBool(SettingKeys.SETTINGS_MUSIC_ENABLED))
    {
      return;
    }
    sound.UnPause();
  }
  //------------
  // Suspend music (changing scene in the middle)
  public static void PauseMusic(AudioSource sound)
  {
    sound.Pause();
  }
  //------------
  // Stop music
  public static void StopMusic(AudioSource sound)
  {
    sound.Stop();
  }
}
