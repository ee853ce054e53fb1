/*
 * Keeps one list item object for each slot of the current room under this transform, and on every
 * frame assigns the room's players to those items. Start clears the children and fills the list
 * once, but only if a room exists. Update then refreshes every frame and sets IsReady once the
 * player count reaches the room size. Items are only ever added, so the pool matches the largest
 * room size seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerListController : MonoBehaviour
{
  public GameObject ListItemPrefab;
  public bool IsReady = false;

  private List<GameObject> items = new List<GameObject>();
  //-------------
  // Remove all Room items
  private void RemoveAll()
  {
    foreach (Transform card in transform)
    {
      Destroy(card.gameObject);
    }
  }
  //------------
  // Scene Start
  void Start()
  {
    if (NetworkManager.room == null)
    {
      return;
    }

    RemoveAll();
    this.Refresh();
  }
  //-------------
  // Refresh all items
  public void Refresh()
  {
    float length = NetworkManager.room.State.size;
    // Creates only the missing items. For example, with 2 existing items and a size of 4, the loop
    // instantiates 2 more; if the size later drops, nothing is removed.
    for (int i = items.Count; i < length; i++)
    {
      GameObject item = Instantiate<GameObject>(ListItemPrefab, transform);

      items.Add(item);
    }

    // Clear slots
    foreach(GameObject item in items)
    {
      // Every slot is reset first, so a slot without a player falls back to its waiting display.
      item.GetComponent<PlayerListItemController> ().player = null;
    }

    // Paint players
    var set = NetworkManager.room.State.players;
    int i2 = 0;
    // Players fill the slots in key order. There must not be more players than items, or items[i2]
    // goes out of range.
    foreach (string key in set.Keys)
    {
      items[i2].GetComponent<PlayerListItemController>().player = set[key];
      i2++;
    }
  }
  //--------------------
  void Update()
  {
    if (NetworkManager.room == null)
    {
      return;
    }
    this.Refresh();

    // For example, 4 players with a size of 4 gives true, and 3 players gives false.
    IsReady = NetworkManager.room.State.players.Count >= NetworkManager.room.State.size;
  }
}
