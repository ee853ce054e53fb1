/*
 * Flips a stored bool on Toggle and relabels its child text ON or OFF each frame from storage, so
 * changes made elsewhere show too.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonController : MonoBehaviour
{
  public string SettingKey = "";
  //-----------------
  public void Toggle()
  {
    bool value = ProviderStorage.GetBool(SettingKey);
    ProviderStorage.SetBool(SettingKey, !value);
  }

  //-------------
  // Update is called once per frame
  void Update()
  {
    bool value = ProviderStorage.GetBool(SettingKey);
    GetComponentInChildren<Text>().text = value ? "ON" : "OFF";
  }
}
