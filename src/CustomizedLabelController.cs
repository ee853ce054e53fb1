/*
 * Each frame, once a room exists, sets this Text to one of two strings depending on whether the
 * local player is the room's liar.
 */
using Colyseus;
using UnityEngine;
using UnityEngine.UI;

public class CustomizedLabelController : MonoBehaviour
{
    public string TextForLiar = "";
    public string TextForNonLiar = "";

    private void Update()
    {
        if (NetworkManager.room == null)
        {
            return;
        }

        bool isLiar = NetworkManager.room.State.liar != null && NetworkManager.MainPlayer.id == NetworkManager.room.State.liar.id;
        GetComponent<Text>().text = isLiar ? TextForLiar : TextForNonLiar;
    }
}
