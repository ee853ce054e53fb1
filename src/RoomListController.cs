/*
 * Fills this transform with room entries. Start shows the empty placeholder and asks for the first
 * refresh two seconds later. Refresh clears the children, fetches rooms through
 * NetworkManager.GetRooms, and then shows either the placeholder or one item per room filled with
 * its id, name, password and player counts. Any exception is only logged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class RoomListController : MonoBehaviour
{
  public GameObject NoRoomsListItemPrefab;
  public GameObject ListItemPrefab;
  private CustomRoomAvailable[] rooms;
  //------------
  // Scene Start
  void Start()
  {
    this.RemoveAll();
    Instantiate<GameObject>(NoRoomsListItemPrefab, transform);
    this.RefreshAfterAWhile();
  }
  private void RemoveAll()
  {
    foreach(Transform card in transform)
    {
      Destroy(card.gameObject);
    }
  }
  //------------
  // Refresh after a while
  public async void RefreshAfterAWhile()
  {
    await Task.Delay(TimeSpan.FromSeconds(2));
    this.Refresh();
  }
  //------------
  // Refresh List
  public async void Refresh()
  {
    try
    {
    // Clean list
    this.RemoveAll();

    // Fetch rooms
    rooms = await NetworkManager.GetRooms();

    // If GetRooms returned null, reading Length throws and the catch logs it. Because RemoveAll
    // has already run, the list is then left empty.
    if (rooms.Length == 0)
    {
      Instantiate<GameObject>(NoRoomsListItemPrefab, transform);
      return;
    }

    foreach (CustomRoomAvailable room in rooms)
    {
      RoomListItemController item = Instantiate<GameObject>(ListItemPrefab, transform).GetComponent<RoomListItemController>();

      item.Id = room.roomId;
      item.Name = room.metadata.name;
      item.Password = room.metadata.password;
      // The client counts are cast to int to fit the item fields.
      item.MaxPlayers = (int) room.maxClients;
      item.Players = (int)room.clients;
    }

    } catch (Exception error) { Debug.LogError(error); }
  }
}
