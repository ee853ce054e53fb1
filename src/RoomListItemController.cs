/*
 * Shows one room entry from its public fields each frame; the password box appears only for
 * protected rooms, whose join button enables once the typed text matches the password.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomListItemController : MonoBehaviour
{
  public string Name = "No name";
  public string Id = "";
  public string Password = "";
  public int MaxPlayers;
  public int Players;

  public Text TextName;
  public InputField InputPassword;
  public Text TextDescription;
  public Button ButtonJoin;
  //------------
  // Reflect room info
  void Update()
  {
    TextName.text = Name;
    InputPassword.gameObject.SetActive(Password.Length > 0);
    TextDescription.text = string.Format("{0}/{1} players", Players, MaxPlayers);
    ButtonJoin.interactable = (Password.Length == 0 || Password == InputPassword.text);
  }

  public void OnJoinRequest()
  {
    // Open rooms still send the hidden box's text.
    NetworkManager.Join(Id, InputPassword.text);
  }
}
