/*
 * Runs the example end to end, one test per job. Each test resets the world, loads a scene, issues
 * typed commands (type, choose, click, draw, look) and advances frames before checking objects by
 * name. The server's side is played by writing the shared room State directly and calling
 * Broadcast on the server room, while Sent reads back what the client sent. InGame builds on
 * InLobby, and Other joins extra players through clients of their own. State and ServerRoom both
 * follow NetworkManager.room, so they can only be read while the client holds a room.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Colyseus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>
/// Each job through the example's scenes, with typed commands, frames run by the engine stand-in
/// and the server's part played through the room's State and Broadcast.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Finds the server room whose Id matches the client's room. Single throws if there is no
    /// match.
    /// </summary>
    static GameServer.Room ServerRoom => GameServer.Instance.Rooms.Single(r => r.Id == NetworkManager.room.Id);
    static State State => NetworkManager.room.State;

    /// <summary>
    /// Keeps only Message payloads with the given key, together with the sender's session id. Other
    /// payloads, such as PlayerLocation, are skipped.
    /// </summary>
    static List<(string SessionId, object Message)> Sent(string key) =>
        ServerRoom.Messages.Where(m => m.Message is Message message && message.key == key).ToList();

    // Another player's device, joining through its own client.
    static Room<State> Other(string name, string roomId = null, string roomName = "Other room", string password = "", int players = 3)
    {
        var options = new Dictionary<string, object> { ["name"] = name, ["avatar"] = 3, ["roomName"] = roomName, ["roomPassword"] = password, ["roomPlayers"] = players };
        var client = ColyseusManager.Instance.CreateClient(Configuration.ENDPOINT);
        // A null roomId creates a new room with these options, and any other value joins that
        // room. Result blocks until the task finishes.
        var room = (roomId == null ? client.Create<State>(Configuration.GAME_NAME, options) : client.JoinById<State>(roomId, options)).Result;
        Frames(1);
        return room;
    }

    /// <summary>
    /// The players argument is the dropdown option index, not a count: in the create test, choosing
    /// option 2 gives a room of size 5.
    /// </summary>
    static void InLobby(string players = "0")
    {
        Fresh("Menu");
        Type("type InputName Room one");
        Type("choose InputPlayers " + players);
        Type("click ButtonCreate");
        Frames(2);
    }

    static void InGame(string state)
    {
        InLobby();
        // Starting a countdown moves the lobby to the Game scene within two frames, as the lobby
        // test shows with a countdown of 5. The phase is set only after that.
        State.countdown = 10;
        Frames(2);
        State.state = state;
        Frames(1);
    }

    [Fact]
    public void ConnectShowsTheStatusAndRetriesEachSecondUntilTheServerIsBack()
    {
        Fresh();
        // The server is down before the first scene loads, so the first connect attempt fails and
        // the status stays visible.
        GameServer.Instance.Up = false;
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Frames(2);
        Assert.Equal("CONNECTING", Text("Label"));
        Assert.NotNull(GameObject.Find("Icon"));
        Assert.True(Find<Animator>("NetworkStatus").GetBool("IsShown"));
        GameServer.Instance.Up = true;
        // Thirty-one frames reach the next retry, by which time the server is back up.
        Frames(31);
        Assert.Equal("CONNECTED", Text("Label"));
        Assert.Null(GameObject.Find("Icon"));
    }

    [Fact]
    public void LosingTheServerInAnyOtherSceneReturnsToTheMenu()
    {
        InLobby();
        GameServer.Instance.Up = false;
        // The server is lost in the lobby, not the menu, and the client is expected to return to
        // Menu and start connecting again.
        Frames(31);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(NetworkManager.STATUS.CONNECTING, NetworkManager.Status);
    }

    [Fact]
    public void FirstLaunchGivesANameAnAvatarAndSettingsThatASecondLaunchKeeps()
    {
        Fresh("Menu");
        var name = ProviderStorage.GetString("username");
        var avatar = ProviderStorage.GetInt("avatar");
        // The first launch makes a name of USER followed by four digits and an avatar from 1 to
        // 14, with all three settings on.
        Assert.Matches("^USER-[0-9]{4}$", name);
        Assert.InRange(avatar, 1, 14);
        Assert.True(new[] { SettingKeys.SETTINGS_MUSIC_ENABLED, SettingKeys.SETTING_SOUND_EFFECTS_ENABLED, SettingKeys.SETTING_VIBRATION_ENABLED }.All(ProviderStorage.GetBool));
        // Changing one setting before reloading shows that the reload keeps stored values and does
        // not reset them.
        ProviderStorage.SetBool(SettingKeys.SETTINGS_MUSIC_ENABLED, false);
        SceneManager.LoadScene("Menu");
        Frames(2);
        Assert.Equal(name, ProviderStorage.GetString("username"));
        Assert.Equal(avatar, ProviderStorage.GetInt("avatar"));
        Assert.False(ProviderStorage.GetBool(SettingKeys.SETTINGS_MUSIC_ENABLED));
    }

    [Fact]
    public void ProfileStoresTheNameAndTheChosenAvatarAndHighlightsOnlyItsButton()
    {
        Fresh("Menu");
        Type("type InputUsername Ann");
        Type("click AvatarButton5");
        Frames(1);
        Assert.Equal("Ann", ProviderStorage.GetString("username"));
        Assert.Equal(5, ProviderStorage.GetInt("avatar"));
        Assert.Equal(Color.red, Find<Image>("AvatarButton5").color);
        Assert.Equal(Color.white, Find<Image>("AvatarButton6").color);
        var avatar = Find<AvatarButtonController>("AvatarButton5").Avatar.transform;
        // The only active child of the avatar is Image5, which matches the chosen id.
        Assert.Equal(new[] { "Image5" }, avatar.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name));
        SceneManager.LoadScene("Menu");
        Frames(2);
        // The look output has one line per field. The line for InputUsername is split on ": " and
        // its trimmed value should read [Ann].
        Assert.Equal("[Ann]", Type("look").Split('\n').Single(l => l.Contains("InputUsername")).Split(": ")[1].Trim());
    }

    [Fact]
    public void AvatarShowsNegativeIdsAsDisconnectedFailureAndSuccess()
    {
        Fresh("Menu");
        var avatar = Find<AvatarButtonController>("AvatarButton1").Avatar;
        // Each negative id shows one negative image, -1 to index 0 through -3 to index 2, and
        // hides every regular image.
        foreach (var (id, shown) in new[] { (-1, 0), (-2, 1), (-3, 2) })
        {
            avatar.SetId(id);
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 3).Where(i => avatar.NegativeImages[i].activeInHierarchy));
            Assert.DoesNotContain(avatar.Images, image => image.activeInHierarchy);
        }
    }

    [Fact]
    public void SettingsToggleAndGateMusicSoundsAndVibration()
    {
        Fresh("Menu");
        // Music and vibration are switched off, while sound effects stay on.
        Type("click " + SettingKeys.SETTINGS_MUSIC_ENABLED);
        Type("click " + SettingKeys.SETTING_VIBRATION_ENABLED);
        Assert.Equal("OFF", Find<ToggleButtonController>(SettingKeys.SETTINGS_MUSIC_ENABLED).GetComponentInChildren<Text>().text);
        Assert.Equal("ON", Find<ToggleButtonController>(SettingKeys.SETTING_SOUND_EFFECTS_ENABLED).GetComponentInChildren<Text>().text);
        var sound = new GameObject("Sound").AddComponent<AudioSource>();
        ProviderSound.PlayMusic(sound);
        Assert.False(sound.isPlaying);
        // Sound effects still play with music off, but resuming music after a pause keeps it
        // silent.
        ProviderSound.PlaySound(sound, true, true);
        Assert.True(sound.isPlaying);
        ProviderSound.PauseMusic(sound);
        ProviderSound.ResumeMusic(sound);
        Assert.False(sound.isPlaying);
        ProviderSound.StopMusic(sound);
        ProviderSound.PlaySoundEffect(sound);
        Assert.True(sound.isPlaying);
        ProviderVibration.Vibrate();
        Assert.Equal(0, Handheld.Vibrations);
        // A second click switches vibration back on, so only the second Vibrate call is counted.
        Type("click " + SettingKeys.SETTING_VIBRATION_ENABLED);
        ProviderVibration.Vibrate();
        Assert.Equal(1, Handheld.Vibrations);
    }

    [Fact]
    public void CreateARoomFromTheFormOnlyWithANameOfTwoCharactersWhileConnected()
    {
        Fresh("Menu");
        Type("type InputName R");
        // A one-character name leaves the create button non-interactable, and Type reports the
        // click as refused.
        Assert.Contains("not interactable", Type("click ButtonCreate"));
        Type("type InputName Room one");
        Type("type InputPassword secret");
        Type("choose InputPlayers 2");
        Type("click ButtonCreate");
        Frames(1);
        var room = GameServer.Instance.Rooms.Single();
        // Option 2 of the dropdown gives a size of 5. The metadata holds the name, the password
        // and the size, in that order.
        Assert.Equal(("Room one", "secret", 5), (State.name, State.password, (int)State.size));
        Assert.Equal(new object[] { "Room one", "secret", 5 }, room.Metadata.Values);
        Assert.Equal("PreGame", SceneManager.GetActiveScene().name);
        // The main player is the same object as the state's entry for this session.
        Assert.Equal(NetworkManager.MainPlayer, State.players[NetworkManager.room.SessionId]);
    }

    [Fact]
    public void RoomListShowsTheRoomsAfterTwoSecondsAndTheNoRoomsItemWithoutThem()
    {
        Fresh("Menu");
        Other("Bob", roomName: "Open");
        Other("Eve", roomName: "Locked", password: "pw", players: 4);
        // Polls at most 100 times, 33 ms apart, which is over three seconds. That leaves time for
        // the list's two-second refresh.
        for (var i = 0; i < 100 && Find<RoomListItemController>("RoomListItem") == null; i++)
        {
            Thread.Sleep(33);
            Frames(1);
        }
        Assert.Equal(new[] { "Open", "Locked" }, new[] { Text("TextName"), Text("TextName", 2) });
        Assert.Equal(new[] { "1/3 players", "1/4 players" }, new[] { Text("TextDescription"), Text("TextDescription", 2) });
        Assert.Equal("Locked", Find<InputField>("InputPassword", 2).transform.parent.GetComponent<RoomListItemController>().Name);
        // Only two password fields are found, the form's and the locked room's, so the open room
        // shows none.
        Assert.Null(Find<InputField>("InputPassword", 3));
        Assert.Null(Find<Text>("NoRoomsListItem"));
        // Once the server has no rooms, a refresh shows the no-rooms item at once and removes
        // every room item.
        GameServer.Instance.Rooms.Clear();
        Type("click ButtonRefresh");
        Assert.NotNull(Find<Text>("NoRoomsListItem"));
        Assert.Null(Find<RoomListItemController>("RoomListItem"));
    }

    [Fact]
    public void AFullRoomIsNotListedAndCallsWithoutARoomAreRefused()
    {
        Fresh("Menu");
        var solo = Other("Bob", roomName: "Solo", players: 1);
        Type("click ButtonRefresh");
        Assert.NotNull(Find<Text>("NoRoomsListItem"));
        // The one-seat room is already full, so the join fails and the client stays in Menu
        // without a room.
        NetworkManager.Join(solo.Id, "");
        Frames(2);
        Assert.Equal(("Menu", null), (SceneManager.GetActiveScene().name, NetworkManager.room));
        NetworkManager.SendMessage("chat-message", "hello");
        NetworkManager.LeaveRoom();
        // Both calls without a room only log; the server receives nothing.
        Assert.Empty(GameServer.Instance.Rooms.Single().Messages);
        Assert.Contains("send a message without room", Log.ToString());
        Assert.Contains("leave a room when not inside one", Log.ToString());
    }

    [Fact]
    public void JoinALockedRoomOnceThePasswordMatches()
    {
        Fresh("Menu");
        var bob = Other("Bob", roomName: "Locked", password: "pw");
        Type("click ButtonRefresh");
        Assert.Contains("not interactable", Type("click ButtonJoin"));
        // The first InputPassword is the form's, so #2 is the locked room's own field. Join
        // becomes interactable once it holds the right password.
        Type("type InputPassword#2 pw");
        Type("click ButtonJoin");
        Frames(2);
        Assert.Equal("PreGame", SceneManager.GetActiveScene().name);
        Assert.Equal(bob.Id, NetworkManager.room.Id);
        // The seats follow join order, and the third seat of the default three-player room still
        // reads Waiting....
        Assert.Equal(new[] { "Bob", NetworkManager.MainPlayer.name, "Waiting..." }, new[] { Text("TextPlayerName"), Text("TextPlayerName", 2), Text("TextPlayerName", 3) });
        NoErrors();
    }

    [Fact]
    public void LobbyShowsTheSeatsStartsWhenFullAndLeaves()
    {
        InLobby();
        Assert.Equal("Room one", Text("TextRoomName"));
        Assert.Equal("WAITING FOR PLAYERS", Text("TextRoomDescription"));
        Assert.Equal("Waiting...", Text("TextPlayerName", 3));
        var bob = Other("Bob", NetworkManager.room.Id);
        // A disconnected player shows avatar -1 and a SUCCESS state shows -3, as the avatar list
        // below expects.
        State.players[bob.SessionId].isConnected = false;
        Other("Eve", NetworkManager.room.Id);
        State.players.Keys.Skip(2).Select(k => State.players[k]).Single().state = "SUCCESS";
        Frames(1);
        Assert.Equal("STARTING", Text("TextRoomDescription"));
        Assert.Equal(new[] { ProviderStorage.GetInt("avatar"), -1, -3 }, Object.FindObjectsOfType(typeof(PlayerListItemController)).Cast<PlayerListItemController>().Select(c => c.Avatar.Id));
        Assert.Equal("0", Text("TextPlayerScore", 2));

        // The session and state are taken before leaving, because State can no longer be read once
        // the client has no room.
        var (session, state) = (NetworkManager.room.SessionId, State);
        Type("click ButtonLeave");
        Frames(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain(session, state.players.Keys);
        NoErrors();
    }

    [Fact]
    public void LobbyOpensTheGameOnceTheCountdownStarts()
    {
        InLobby();
        State.countdown = 5;
        Frames(2);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The second countdown text shows 5 seconds as 00:05. At half a second, the countdown
        // texts are gone.
        Assert.Equal("00:05", Text("TextCountdown", 2));
        State.countdown = 0.5f;
        Frames(1);
        Assert.Null(Find<Text>("TextCountdown"));
    }

    [Fact]
    public void GameScreenShowsTheTurnTheWordAndThePanelsOfEachPhaseAndRole()
    {
        InGame("PREPLAYING");
        var me = NetworkManager.MainPlayer;
        var bob = Other("Bob", NetworkManager.room.Id);
        var bobPlayer = State.players[bob.SessionId];
        State.playerWithTurn = bobPlayer;
        State.remainingTurns = 3;
        State.whatToDraw = "cat";
        State.artist = me;
        Frames(1);
        Assert.Equal(("Bob is drawing", "3 remaining turns", "cat"), (Text("TextStatus"), Text("TextStatusRight"), Text("TextWhatToDraw")));
        // Lists the active panels in a fixed order, so each phase and role can be compared as one
        // string.
        string Panels() => string.Join(" ", new[] { "PanelLiar", "PanelArtist", "PanelCommonPlayer", "PanelSummaryLiar", "PanelSummaryNoLiar", "PanelVoting", "PanelFinished" }.Where(p => GameObject.Find(p) != null));
        Assert.Equal("PanelArtist", Panels());
        Assert.Equal("Draw the word and find the liar", Text("LiarLabel"));
        Type("type InputWhatToDraw cat");
        Assert.Equal("cat", ((Message)Sent("move/what-to-draw").Single().Message).value);

        // The main player becomes the liar with the turn, so the liar panel and You are drawing
        // are expected.
        State.artist = bobPlayer;
        State.liar = me;
        State.playerWithTurn = me;
        Frames(1);
        Assert.Equal(("PanelLiar", "You are drawing"), (Panels(), Text("TextStatus")));
        Assert.StartsWith("You are the liar", Text("LiarLabel"));
        State.liar = bobPlayer;
        Frames(1);
        Assert.Equal("PanelCommonPlayer", Panels());
        // In DRAWING with Bob as liar, the non-liar summary shows the word.
        State.state = "DRAWING";
        Frames(2);
        Assert.Equal("PanelSummaryNoLiar", Panels());
        Assert.Equal("cat", Text("WhatToDrawLabel"));
        State.liar = me;
        // With the main player as liar, VOTING shows the liar summary together with the voting
        // panel. FINISHED keeps voting and adds the finished panel.
        State.state = "VOTING";
        Frames(1);
        Assert.Equal("PanelSummaryLiar PanelVoting", Panels());
        State.state = "FINISHED";
        Frames(1);
        Assert.Equal("PanelVoting PanelFinished", Panels());
    }

    [Fact]
    public void TurnTokensCountdownAndServerMessagesPlayTheirSounds()
    {
        InGame("DRAWING");
        NetworkManager.MainPlayer.seconds = 12;
        Frames(1);
        var token = Find<Text>("TurnToken");
        // At 12 seconds the token is white, at 4 seconds red, and at 0 it is removed.
        Assert.Equal(("00:12", Color.white), (token.text, token.color));
        NetworkManager.MainPlayer.seconds = 4;
        Frames(1);
        Assert.Equal(("00:04", Color.red), (token.text, token.color));
        NetworkManager.MainPlayer.seconds = 0;
        Frames(1);
        Assert.Null(Find<Text>("TurnToken"));

        var music = Find<AudioSource>("Music");
        // Broadcast takes effect before the assertions, with no frames in between. The start
        // message plays the music, and next-turn plays the turn sound and vibrates once.
        ServerRoom.Broadcast(new Message { key = "start" });
        Assert.True(music.isPlaying);
        ServerRoom.Broadcast(new Message { key = "next-turn" });
        Assert.True(Find<AudioSource>("TurnSound").isPlaying);
        Assert.Equal(1, Handheld.Vibrations);
        NoErrors();
    }

    [Fact]
    public void GameSceneWithoutARoomCreatesThePlayground()
    {
        Fresh("Game");
        Frames(2);
        var room = GameServer.Instance.Rooms.Single();
        // Opening Game without a room creates a one-client playground named after the stored
        // username.
        Assert.Equal(("playground", 1), (room.State.name, room.MaxClients));
        Assert.Equal(ProviderStorage.GetString("username"), room.State.players[NetworkManager.room.SessionId].name);
    }

    [Fact]
    public void DrawingSendsTheSimplifiedStrokeAndDrawsEachServerLineOnceInItsColour()
    {
        InGame("DRAWING");
        NetworkManager.MainPlayer.seconds = 30;
        // Under German culture, the decimal separator would be a comma. The expected string keeps
        // dots, so the dots must be formatted without regard to culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Type("draw 640,360");
        Frames(3);
        // A single tap sends no stroke.
        Assert.Empty(Sent("move/draw"));
        Type("draw 640,360 704,360 768,360 832,360 832,424 2000,900");
        Frames(12);
        var dots = ((Message)Sent("move/draw").Single().Message).value;
        // The six-point drag arrives as a single move/draw message with only three dots.
        Assert.Equal("(0.977778,0.1,0) (2.933333,0.1,0) (2.933333,0.1,0.9777777) ", dots);

        var bob = new Player { color = "#00FF00" };
        var line = new Line { player = bob };
        line.dots.Add(new Dot { x = 1, z = 2 });
        var other = new Line { player = NetworkManager.MainPlayer };
        State.lines.Add(line);
        State.lines.Add(other);
        Frames(2);
        var lines = Object.FindObjectsOfType(typeof(LineRenderer)).Cast<LineRenderer>().Where(r => r.gameObject.tag == "Line").ToList();
        // Bob's line has one dot and the main player's has none. Each line takes its player's
        // colour as the emission colour.
        Assert.Equal(new[] { 1, 0 }, lines.Select(r => r.positionCount));
        Assert.Equal(new Color(0, 1, 0), lines[0].material.GetColor("_EmissionColor"));
        Assert.Equal(ProviderColor.parseHex(NetworkManager.MainPlayer.color), lines[1].material.GetColor("_EmissionColor"));
        var position = new Vector3[1];
        lines[0].GetPositions(position);
        // Each dot is drawn at height 0.1 above its x and z.
        Assert.Equal(new Vector3(1, 0.1f, 2), position[0]);
        State.lines.Clear();
        Frames(1);
        // Clearing the state's lines removes every child of the board.
        Assert.Empty(Find<PaintableController>("Board").transform.Cast<Transform>());
    }

    [Fact]
    public void DraggingOffTheBoardAddsNoPointAndOutOfTimeSendsNothing()
    {
        InGame("DRAWING");
        NetworkManager.MainPlayer.seconds = 30;
        Type("draw 700,360 760,360 5000,5000 5000,5000");
        Frames(9);
        // The two off-board points add nothing, so the stroke keeps only its two points on the
        // board.
        Assert.Equal("(1.8333334,0.1,0) (1.8333334,0.1,0) ", ((Message)Sent("move/draw").Single().Message).value);
        NetworkManager.MainPlayer.seconds = 0;
        Type("draw 640,360 700,360 760,360");
        Frames(8);
        // With no time left, the second stroke sends nothing, and the single message from before
        // remains.
        Assert.Single(Sent("move/draw"));
    }

    [Fact]
    public void CameraFitsTheBoardButNotTheBackgroundOrTheLinesAndTheSlaveFollows()
    {
        InGame("DRAWING");
        // The board is moved to x 10 and a line is added at x 100, so the fit can be checked
        // against the board alone.
        Find<PaintableController>("Board").transform.position = new Vector3(10, 0, 0);
        var line = new Line();
        line.dots.Add(new Dot { x = 100, z = 100 });
        State.lines.Add(line);
        Frames(61);
        var main = Camera.main;
        // The expected size is 9/2 times 18/9, divided by the 1280/720 aspect ratio, plus 1: 4.5 ×
        // 2 / 1.778 + 1 = 6.0625.
        Assert.Equal(9 / 2f * (18 / 9f) / (1280 / 720f) + 1, main.orthographicSize, 3);
        Assert.Equal(9, main.transform.position.x, 1);
        Assert.Equal(main.transform.position, Find<Camera>("SlaveCamera").transform.position);
    }

    [Fact]
    public void VotingSendsAVoteForOthersOnlyOnceAndShowsTheLiarTheShares()
    {
        InGame("VOTING");
        var bob = State.players[Other("Bob", NetworkManager.room.Id).SessionId];
        Frames(1);
        var buttons = Object.FindObjectsOfType(typeof(VotingButtonController)).Cast<VotingButtonController>().ToList();
        Assert.Equal(3, buttons.Count);
        Assert.Equal(ProviderColor.parseHex(bob.color), buttons[1].GetComponent<Image>().color);
        // The first voting button is the main player's own, so it cannot be clicked.
        Assert.Contains("not interactable", Type("click VotingButton"));
        Type("click VotingButton#2");
        // A vote sends the chosen player's id. Once hasVoted is set, the button is disabled and
        // shows no share.
        Assert.Equal(bob.id, ((Message)Sent("move/vote").Single().Message).value);
        NetworkManager.MainPlayer.hasVoted = true;
        Frames(1);
        Assert.Contains("not interactable", Type("click VotingButton#2"));
        Assert.Equal("", buttons[1].textVotes.text);

        State.liar = NetworkManager.MainPlayer;
        NetworkManager.MainPlayer.hasVoted = false;
        Frames(1);
        // The liar sees a share on each button and cannot vote: 2 votes out of 5 show as 40%.
        Assert.Equal("0%", buttons[1].textVotes.text);
        Assert.False(buttons[1].GetComponent<Button>().interactable);
        State.votes = 5;
        bob.votes = 2;
        Frames(1);
        Assert.Equal("40%", buttons[1].textVotes.text);
    }

    [Fact]
    public void ResultShowsTheLiarsCardRestartsAndLeaves()
    {
        InGame("FINISHED");
        var bob = State.players[Other("Bob", NetworkManager.room.Id).SessionId];
        State.liar = bob;
        Frames(2);
        // The finished panel's card shows the liar, here Bob.
        Assert.Equal("Bob", Find<PanelFinishedController>("PanelFinished").PlayerCard.TextPlayerName.text);
        Type("click ButtonRestart");
        Assert.Single(Sent("game/restart"));
        // ButtonLeave#2 is the finished panel's button, not the one on the canvas.
        Type("click ButtonLeave#2");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LayoutSizesTheGridByColumnsAndRowsAndTurnsTheSpinner()
    {
        // Option 2 gives five seats. The grid's 295 by 130 cell is derived from that and from the
        // grid's rect and spacing.
        InLobby("2");
        State.countdown = 5;
        Frames(2);
        State.state = "VOTING";
        Frames(2);
        Assert.Equal(new Vector2(295, 130), Find<GridLayoutGroup>("VotingGrid").cellSize);
        Assert.Equal(-180 * 3 * Program.FRAME, Find<RotationController>("Spinner").transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void CallsForOtherScriptsSendChatAndLocationAndReadTheRoom()
    {
        Fresh("Menu");
        // Without a room, the name reads NO ROOM.
        Assert.Equal("NO ROOM", NetworkManager.GetRoomName());
        InLobby();
        Assert.Equal("Room one", NetworkManager.GetRoomName());
        var chat = new List<string>();
        NetworkManager.OnChatMessageReceived = (from, text) => chat.Add(from + ": " + text);
        NetworkManager.SendChatMessage("hello");
        NetworkManager.SendPlayerLocation(new PlayerLocation { speed = 2 });
        Assert.Equal("hello", ((Message)Sent("chat-message").Single().Message).value);
        // A PlayerLocation goes out as its own object rather than as a Message, so it is read from
        // the raw messages.
        Assert.Equal(2, ServerRoom.Messages.Select(m => m.Message).OfType<PlayerLocation>().Single().speed);
        ServerRoom.Broadcast(new Message { from = "Bob", key = "chat-message", value = "hi" });
        // A broadcast that is not a Message only logs and never reaches the chat handler.
        ServerRoom.Broadcast("not a schema");
        Assert.Equal(new[] { "Bob: hi" }, chat);
        Assert.Contains("Message not following schema", Log.ToString());
    }
}
