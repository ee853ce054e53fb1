//----------------------------
using GameDevWare.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Colyseus;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : MonoBehaviour
{
  public enum STATUS
  {
    DISCONNECTED,
    CONNECTED,
    CONNECTING,
    CREATING
  }
  /// <summary>
  /// Shared by every caller: Connect sets CONNECTING before it tries and again on any failure, and
  /// sets CONNECTED after a successful probe. CreateRoom holds CREATING only while Create is
  /// pending and restores CONNECTED in its finally block.
  /// </summary>
  public static STATUS Status = STATUS.DISCONNECTED;

  /// <summary>
  /// Created once and then reused. It is assigned only after Auth.Login completes, so a failed
  /// login leaves it null and the next Connect call tries to create and log in again.
  /// </summary>
  private static Client client;
  /// <summary>
  /// Set by CreateRoom and Join, and reset to null by the OnLeave handler. SendMessage, LeaveRoom
  /// and GetRoomName check it for null before using it.
  /// </summary>
  public static Room<State> room;

  public static Player MainPlayer;
  //---------------------------
  // Logging
  private static void Log(string text)
  {
    Debug.Log("[NetworkManager] " + text);
  }
  //---------------------------
  private static void LogError(string text)
  {
    Debug.LogError("[NetworkManager] " + text);
  }
  //---------------------------
  private static void LogWarning(string text)
  {
    Debug.LogWarning("[NetworkManager] " + text);
  }
  //---------------------------
  // Scene Awake
  void Awake()
  {
    this.Connect();
  }
  //---------------------------
  // Try to connect to server
  public async void Connect()
  {
    try
    {
      if (client == null)
      {
        Status = STATUS.CONNECTING;
        Log("Connecting to " + Configuration.ENDPOINT + "...");
        // The new client stays in a local until login has succeeded, so the static field never
        // holds a client that has not logged in.
        Client connecting = ColyseusManager.Instance.CreateClient(Configuration.ENDPOINT);
        await connecting.Auth.Login();
        client = connecting;
      }
      // Once a client exists, this room query is the only step each later call performs, and it
      // serves as the check that the server is still reachable.
      await client.GetAvailableRooms();
      // I was connecting (startup)
      if (Status == NetworkManager.STATUS.DISCONNECTED || Status == NetworkManager.STATUS.CONNECTING)
      {
        Status = NetworkManager.STATUS.CONNECTED;
      }
    }
    catch (Exception error)
    {
      // Any exception from creating the client, logging in or querying rooms lands here. The
      // existing client is kept, so later calls go straight to the room query.
      Status = STATUS.CONNECTING;
      if (SceneManager.GetActiveScene().name != "Menu")
      {
        SceneManager.LoadScene("Menu");
      }
    }
    StartCoroutine(KeepConnected());
  }
  //---------------------------
  IEnumerator KeepConnected()
  {
    yield return new WaitForSeconds(1f);
    this.Connect();
  }
  //-------------
  // Create room
  public static async Task<Room<State>> CreateRoom(string name, string password, int players)
  {
    Dictionary<string, object> options = new Dictionary<string, object>();
    options.Add("name", ProviderStorage.GetString("username"));
    options.Add("avatar", ProviderStorage.GetInt("avatar"));
    options.Add("roomName", name);
    options.Add("roomPassword", password);
    options.Add("roomPlayers", players);
    Log("Creating room '" + name + "' for " + players + " players");
    
    // The finally block puts the status back to CONNECTED even if Create throws. The exception
    // then reaches the caller, and OnRoomConnection is skipped.
    Status = NetworkManager.STATUS.CREATING;

    try
    {
      room = await client.Create<State>(Configuration.GAME_NAME, options);
    }
    finally
    {
      Status = NetworkManager.STATUS.CONNECTED;
    }

    Log("Room '" + name + "' created");
    OnRoomConnection();
    return room;
  }
  //-----------------------------
  // When entered into a room...
  public static async void OnRoomConnection()
  {
    // The session id has to be stored before players.OnAdd is subscribed below, because
    // OnPlayerAdd compares each player id with it to find MainPlayer.
    ProviderStorage.SetString("roomId", room.Id);
    ProviderStorage.SetString("sessionId", room.SessionId);
    // 0. Exit handler
    room.OnLeave += (code) =>
    {
      // Clears both the stored room id and the room field, so later sends, leaves and name lookups
      // behave as if no room was ever joined.
      ProviderStorage.SetString("roomId", "");
      room = null;
    };
    // 1. Exception thows, etc...
    room.OnError += (message) =>
    {
      LogError(message);
    };
    // 2. Detect all room messages
    room.OnMessage += OnMessage;
    // 3. Detects all player changes (in/out)
    room.State.players.OnAdd += OnPlayerAdd;
    room.State.players.OnRemove += OnPlayerRemove;

    client.Auth.Username = PlayerPrefs.GetString("username");

    await client.Auth.Save();

    // PreGame loads only after Save completes. Because the method is async void, callers cannot
    // await this scene change.
    SceneManager.LoadScene("PreGame");
  }
  //-------------------
  private static void OnPlayerAdd(Player player, string key) 
  {
    Log("Player '" + player.name + "' joined.");
    if (player.id == ProviderStorage.GetString("sessionId"))
    {
      MainPlayer = player;
    }
  }
  //-------------------
  private static void OnPlayerRemove(Player player, string key)
  {
    Log("Player '" + player.name + "' leaved the room.");
    // With the null-conditional, a removal that arrives before MainPlayer is set compares against
    // null instead of throwing.
    if (player.id == MainPlayer?.id)
    {
      MainPlayer = null;
    }
  }
  //-------------------
  // Send a message to the room
  public static async void SendMessage(string key, string value)
  {
    if (room == null)
    {
      LogError("Trying to send a message without room. Aborted.");
      return;
    }

    await room.Send(new Message()
    {
     key = key,
     value = value
    });
  }
  //-------------------
  // Send a message to the room
  public static async void SendMessage(string key)
  {
    // Sends the key with an empty string as its value.
    SendMessage(key, "");
  }
  //-------------------
  // Send a chat message
  public static void SendChatMessage(string value)
  {
    SendMessage("chat-message", value);
  }
  //-------------
  // Send location
  internal static async void SendPlayerLocation(PlayerLocation state)
  {
    await room.Send(state);
  }

  //-------------
  // Leave room
  public async static void LeaveRoom()
  {
    if (room == null)
    {
      LogWarning("Trying to leave a room when not inside one. Aborted.");
      return;
    }

    // Leave itself does no local cleanup; the OnLeave handler registered in OnRoomConnection
    // resets room and the stored room id.
    await room.Leave();
  }
  //-------------
  // List Rooms
  public static async Task<CustomRoomAvailable[]> GetRooms()
  {
    if (client == null)
    {
      LogError("Trying to list rooms when not connected. Aborted.");
      // Callers receive null rather than an empty array when there is no client.
      return null;
    }

    return await client.GetAvailableRooms<CustomRoomAvailable>(Configuration.GAME_NAME);
  }
  //-------------
  // Join to a room as a player
  public async static void Join(string roomId, string password)
  {
    Log("Joining to room " + roomId);
    Dictionary<string, object> options = new Dictionary<string, object>();
    options.Add("name", ProviderStorage.GetString("username"));
    options.Add("avatar", ProviderStorage.GetInt("avatar"));
    options.Add("roomPassword", password);

    room = await client.JoinById<State>(roomId, options);
    OnRoomConnection();
  }
  //-------------------
  // Room name
  public static string GetRoomName()
  {
    if (room == null)
    {
      return "NO ROOM";
    }
    return room.State.name;
  }
  //-------------------
  // Chat Message Received
  public static Action<string, string> OnChatMessageReceived { get;  internal set; }
  //-------------------
  private static void OnMessage(object msg)
  {
    // Anything that does not deserialize to Message is logged and dropped.
    if (!(msg is Message message))
    {
      LogError("Message not following schema received. Ignored.");
      return;
    }

    Log("Message received from " + message.from + " :: (" + message.key + "): " + message.value);

    // Only "chat-message" is acted on; messages with any other key are just logged.
    switch (message.key)
    {
      // Controlled OK
      case "chat-message":
        // OnChatMessageReceived must be assigned before a chat message arrives, because calling
        // Invoke on a null delegate throws.
        OnChatMessageReceived.Invoke(message.from, message.value);
        break;
    } // ~switch (message.key)
  }
}
