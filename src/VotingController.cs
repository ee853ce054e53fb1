/*
 * Keeps one voting button per room slot and, each frame, assigns the players to them in map key
 * order. Buttons beyond the player count are left without a player.
 */
using System.Collections.Generic;
using Colyseus;
using UnityEngine;

public class VotingController: MonoBehaviour
{

    public GameObject VotingButtonPrefab;

    private List<GameObject> items = new List<GameObject>();

    void Start()
    {
        // Clears any children placed in the scene; the items list stays empty, so Refresh builds
        // its buttons from scratch.
        RemoveAll();
    }

    void RemoveAll()
    {
        foreach (Transform child in this.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void Refresh()
    {
        float size = NetworkManager.room.State.size;
        // Buttons are added only up to State.size and never removed; for example, size 4 with 2
        // existing buttons adds 2.
        for (int i = items.Count; i < size; i++)
        {
            var gameObject = Instantiate(VotingButtonPrefab, transform);
            items.Add(gameObject);
        }

        // Every assignment is cleared first, so players from earlier frames don't stay on buttons.
        foreach (var item in items)
        {
            item.GetComponent<VotingButtonController>().player = null;
        }

        var players = NetworkManager.room.State.players;
        var pos = 0;
        // The player count must not exceed the number of buttons, because pos indexes items
        // directly.
        foreach (var key in players.Keys)
        {
            items[pos].GetComponent<VotingButtonController>().player = players[key];

            pos++;
        }
    }

    void Update()
    {
        if (NetworkManager.room == null)
        {
            return;
        }

        Refresh();
    }
}
