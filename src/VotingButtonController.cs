/*
 * A vote button for one player. Clicking sends move/vote with that player's id. Each frame the
 * button takes the player's color, and it is enabled only for a local player who is not the liar,
 * has not voted and is not the player shown.
 */
using Colyseus.Schema;
using Colyseus;
using UnityEngine;
using UnityEngine.UI;

public class VotingButtonController: MonoBehaviour
{
    public Player player;
    public Text textVotes;

    public void OnClick()
    {
        NetworkManager.SendMessage("move/vote", player.id);
    }

    public void Update()
    {
        // Buttons without a player do nothing; VotingController clears and reassigns players every
        // frame.
        if (player == null)
        {
            return;
        }

        bool isMyself = NetworkManager.MainPlayer.id == player.id;
        bool isLiar = NetworkManager.room.State.liar != null && NetworkManager.MainPlayer.id == NetworkManager.room.State.liar.id;

        // Only the liar sees percentages; for example, 2 of 5 votes shows 40%, and a zero total
        // shows 0%.
        var percentage = NetworkManager.room.State.votes > 0
            ? $"{Mathf.Round((player.votes * 100) / NetworkManager.room.State.votes)}%"
            : "0%";

        textVotes.text = isLiar ? percentage : "";

        GetComponent<Button>().interactable = !isLiar && !NetworkManager.MainPlayer.hasVoted && !isMyself;

        GetComponent<Image>().color = ProviderColor.parseHex(player.color);
    }
}
