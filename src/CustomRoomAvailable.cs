/*
 * A room listing entry extended with metadata that carries the room name, password and size.
 */
using System;
using Colyseus;

[Serializable]
public class Metadata
{
    public string name;
    public string password;
    public int size;
}

[Serializable]
public class CustomRoomAvailable : RoomAvailable {
    public Metadata metadata;
}
