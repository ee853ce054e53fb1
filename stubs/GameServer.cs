// A plain stand-in for the game's server, in-process at the endpoint that Configuration.ENDPOINT
// names: it keeps rooms, players and messages and runs no game. Runs and tests play the rest of the
// server's part through a room's State and Broadcast.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public class GameServer
{
    public class Room
    {
        public string Id, Name;
        public int MaxClients;
        public Dictionary<string, object> Metadata;
        public State State = new State();
        public List<(string SessionId, object Message)> Messages = new List<(string, object)>();
        internal Dictionary<string, System.Action<object>> Clients = new Dictionary<string, System.Action<object>>();

        public void Broadcast(object message)
        {
            foreach (var deliver in Clients.Values.ToList()) deliver(message);
        }
    }

    static readonly string[] Colors = { "#E53935", "#1E88E5", "#43A047", "#FDD835", "#8E24AA", "#FB8C00", "#00ACC1" };
    public static GameServer Instance = new GameServer();
    public bool Up = true;
    public List<Room> Rooms = new List<Room>();

    internal static GameServer At(string endpoint)
    {
        if (endpoint != Configuration.ENDPOINT || !Instance.Up) throw new Exception("Connection refused: " + endpoint);
        return Instance;
    }

    static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 9);

    internal Room Create(string name, Dictionary<string, object> options)
    {
        var room = new Room { Id = NewId(), Name = name, MaxClients = Convert.ToInt32(options["roomPlayers"]) };
        room.Metadata = new Dictionary<string, object> { ["name"] = options["roomName"], ["password"] = options["roomPassword"], ["size"] = room.MaxClients };
        room.State.name = (string)options["roomName"];
        room.State.password = (string)options["roomPassword"];
        room.State.size = room.MaxClients;
        Rooms.Add(room);
        return room;
    }

    internal (Room, string) Join(string roomId, Dictionary<string, object> options, System.Action<object> deliver)
    {
        var room = Rooms.FirstOrDefault(r => r.Id == roomId && r.Clients.Count < r.MaxClients) ?? throw new Exception("No room to join: " + roomId);
        if ((string)options["roomPassword"] != room.State.password) throw new Exception("Wrong password for room " + roomId);
        var sessionId = NewId();
        var player = new Player { id = sessionId, name = (string)options["name"], avatar = Convert.ToSingle(options["avatar"]), color = Colors[room.Clients.Count % Colors.Length], isConnected = true };
        room.Clients.Add(sessionId, deliver);
        // The first state reaches the client after the join, in the next frame.
        SynchronizationContext.Current.Post(_ => room.State.players.Add(sessionId, player), null);
        return (room, sessionId);
    }

    internal void Leave(Room room, string sessionId)
    {
        room.Clients.Remove(sessionId);
        // The state without the player follows in the next frame, as a patch from the server does.
        SynchronizationContext.Current.Post(_ => room.State.players.Remove(sessionId), null);
    }
}
