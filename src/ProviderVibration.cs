/*
 * Makes the device vibrate with Handheld.Vibrate, but only when the stored vibration setting is
 * enabled.
 */
using UnityEngine;

public class ProviderVibration : MonoBehaviour
{
  public static void Vibrate()
  {
    if (!ProviderStorage.GetBool(SettingKeys.SETTING_VIBRATION_ENABLED))
    {
      return;
    }
    Handheld.Vibrate();
  }
}
