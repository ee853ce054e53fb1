/*
 * Each frame, once the room and its liar both exist, hands that liar to the player card; the
 * buttons either ask the server to restart or leave the room and load the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelFinishedController : MonoBehaviour
{
  public PlayerListItemController PlayerCard;
  //-----------------
  void Update()
  {
    if (NetworkManager.room == null || NetworkManager.room.State.liar == null)
    {
      return;
    }
    PlayerCard.player = NetworkManager.room.State.liar;
  }
  //-----------------
  // Exit button handler
  public void RestartGame()
  {
    NetworkManager.SendMessage("game/restart");
  }
  public void LeaveRoom()
  {
    NetworkManager.LeaveRoom();
    SceneManager.LoadScene("Menu");
  }
}
