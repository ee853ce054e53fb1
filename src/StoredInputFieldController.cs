/*
 * Keeps the sibling InputField bound to a stored string: Start loads it, and OnChange writes the
 * current text back and saves immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoredInputFieldController : MonoBehaviour
{
  public string SettingKey = "";
  //--------------------
  void Start()
  {
    this.GetComponent<InputField>().text = ProviderStorage.GetString(SettingKey);
  }
  //--------------------
  public void OnChange()
  {
    string value = this.GetComponent<InputField>().text;
    ProviderStorage.SetString(SettingKey, value);
  }
}
