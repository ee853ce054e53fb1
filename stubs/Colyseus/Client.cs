// A small working replacement of the Colyseus client SDK: a client, its rooms and the room listing,
// talking to the in-process GameServer stand-in that Configuration.ENDPOINT names. While that
// server is down, every call throws, as a failed connection does.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GameDevWare.Serialization;

namespace Colyseus
{
    public class ColyseusManager
    {
        public static ColyseusManager Instance = new ColyseusManager();
        public Client CreateClient(string endpoint) => new Client(endpoint);
    }

    /// <summary>A sign-in stand-in: Login fails only while the server is down; Save always succeeds; the name is only kept.</summary>
    public class Auth
    {
        internal string endpoint;
        public string Username;
        public Task Login() { GameServer.At(endpoint); return Task.CompletedTask; }
        public Task Save() => Task.CompletedTask;
    }

    public class RoomAvailable
    {
        public string roomId;
        public uint clients, maxClients;
    }

    public class Client
    {
        readonly string endpoint;
        public Auth Auth;
        public Client(string endpoint) { this.endpoint = endpoint; Auth = new Auth { endpoint = endpoint }; }

        public Task<RoomAvailable[]> GetAvailableRooms() => GetAvailableRooms<RoomAvailable>("");

        // Each listing goes through JSON, as it comes off the wire, so a subclass reads its
        // metadata by field name.
        public Task<T[]> GetAvailableRooms<T>(string roomName) => Task.FromResult(GameServer.At(endpoint).Rooms
            .Where(r => (roomName == "" || r.Name == roomName) && r.Clients.Count < r.MaxClients)
            .Select(r => Json.Deserialize<T>(Json.SerializeToString(new { roomId = r.Id, clients = r.Clients.Count, maxClients = r.MaxClients, metadata = r.Metadata })))
            .ToArray());

        public Task<Room<T>> Create<T>(string roomName, Dictionary<string, object> options) =>
            JoinById<T>(GameServer.At(endpoint).Create(roomName, options).Id, options);

        public Task<Room<T>> JoinById<T>(string roomId, Dictionary<string, object> options) =>
            Task.FromResult(new Room<T>(endpoint, roomId, options));
    }

    public class Room<T>
    {
        readonly string endpoint;
        readonly GameServer.Room room;
        public string Id => room.Id;
        public string SessionId;
        public T State => (T)(object)room.State;
        public event System.Action<object> OnMessage;
        public event System.Action<int> OnLeave;
        public event System.Action<string> OnError;

        internal Room(string endpoint, string roomId, Dictionary<string, object> options)
        {
            this.endpoint = endpoint;
            (room, SessionId) = GameServer.At(endpoint).Join(roomId, options, message => OnMessage?.Invoke(message));
        }

        public Task Send(object message)
        {
            GameServer.At(endpoint);
            room.Messages.Add((SessionId, message));
            return Task.CompletedTask;
        }

        public Task Leave()
        {
            GameServer.At(endpoint).Leave(room, SessionId);
            OnLeave?.Invoke(1000);
            return Task.CompletedTask;
        }
    }
}
