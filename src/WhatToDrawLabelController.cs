/*
 * Each frame, once a room exists, copies the room's whatToDraw word into this Text.
 */
using Colyseus;
using UnityEngine;
using UnityEngine.UI;

public class WhatToDrawLabelController : MonoBehaviour
{
    private void Update()
    {
        if (NetworkManager.room == null)
        {
            return;
        }

        GetComponent<Text>().text = NetworkManager.room.State.whatToDraw;
    }
}
