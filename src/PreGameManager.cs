/*
 * Runs the waiting-room screen: Start keeps the device awake, and Update polls the joined room
 * each frame to show its name and readiness, switching to the game scene as soon as the room's
 * countdown turns positive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreGameManager : MonoBehaviour
{
  public Text TextRoomName;
  public Text TextRoomDescription;
  public PlayerListController PlayerList;
  //------------
  // Scene Start
  void Start()
  {
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }
  //-----------------
  // Exit button handler
  public void LeaveRoom()
  {
    NetworkManager.LeaveRoom();
    SceneManager.LoadScene("Menu");
  }
  //--------------------
  // Something changed?
  void Update()
  {
    if (NetworkManager.room == null)
    {
      return;
    }

    TextRoomName.text = NetworkManager.room.State.name;

    TextRoomDescription.text = PlayerList.IsReady ? "STARTING" : "WAITING FOR PLAYERS";

    if (NetworkManager.room.State.countdown > 0)
    {
      SceneManager.LoadScene("Game");
    }
  }
}
