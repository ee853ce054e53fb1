// The engine's part for the three scenes: each builder creates the objects that its scripts look up
// or bind, wires their fields and events as the scene would, and names each after the field that
// holds it. Missing art is an empty GameObject.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name maps to its builder, and the tests load scenes by these three names.
    /// Assigning by key means a second call replaces the same three entries and adds no duplicates.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["PreGame"] = PreGame;
        Engine.Scenes["Game"] = Game;
    }

    /// <summary>
    /// Every builder names an object after the field that will hold it, because the tests find
    /// objects by name. A null parent puts the object at the scene root, as the cameras, board and
    /// audio sources use.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Returns the new component rather than the GameObject. Callers reach the object through
    /// .gameObject or .transform, for example to add more components or to parent children under
    /// it.
    /// </summary>
    static T Make<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// The listener is bound to the target instance when the scene is built, so the handler's owner
    /// (for example menu or list) must be created before the button.
    /// </summary>
    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Components and children are added to the object returned by Engine.Prefab, after it is made,
    /// so that object carries them. The room item, the voting button, the player card and the line
    /// are all built this way.
    /// </summary>
    static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    /// <summary>
    /// Names get a zero-based suffix: Blanks("Image", 15, t) yields Image0 through Image14. A count
    /// of zero yields an empty array.
    /// </summary>
    static GameObject[] Blanks(string name, int count, Transform parent) =>
        Enumerable.Range(0, count).Select(i => Make(name + i, parent)).ToArray();

    /// <summary>
    /// Fifteen images cover indexes 0 to 14, so an avatar id from 1 to 14 has a matching slot: the
    /// profile test expects only Image5 to be active for id 5. The three negative images map ids
    /// -1, -2 and -3 to indexes 0, 1 and 2.
    /// </summary>
    static AvatarController Avatar(Transform parent)
    {
        var avatar = Make<AvatarController>("Avatar", parent);
        avatar.Images = Blanks("Image", 15, avatar.transform);
        avatar.NegativeImages = Blanks("NegativeImage", 3, avatar.transform);
        return avatar;
    }

    /// <summary>
    /// Every scene gets its own NetworkManager and Canvas at the root. The returned canvas
    /// transform is the parent for that scene's UI.
    /// </summary>
    static Transform Common()
    {
        Make<NetworkManager>("NetworkManager", null);
        return Make("Canvas", null).transform;
    }

    static void Menu()
    {
        var canvas = Common();
        var status = Make<NetworkStatusController>("NetworkStatus", canvas);
        // The Animator lets the status controller set the IsShown flag, which the connection test
        // reads.
        status.gameObject.AddComponent<Animator>();
        status.Icon = Make("Icon", status.transform);
        status.Label = Make<Text>("Label", status.transform);

        var menu = Make<MainMenuManager>("MainMenu", canvas);
        menu.InputName = Make<InputField>("InputName", canvas);
        menu.InputPassword = Make<InputField>("InputPassword", canvas);
        menu.InputPlayers = Make<Dropdown>("InputPlayers", canvas);
        // Create is bound to the menu's own CreateRoom, so the menu must exist before this line
        // runs.
        menu.ButtonCreate = MakeButton("ButtonCreate", canvas, menu.CreateRoom);

        // The room item's controller and its four children live on the prefab. The join listener
        // targets the prefab's own controller.
        var item = Prefab("RoomListItem");
        var room = item.AddComponent<RoomListItemController>();
        room.TextName = Make<Text>("TextName", item.transform);
        room.InputPassword = Make<InputField>("InputPassword", item.transform);
        room.TextDescription = Make<Text>("TextDescription", item.transform);
        room.ButtonJoin = MakeButton("ButtonJoin", item.transform, room.OnJoinRequest);
        var noRooms = Prefab("NoRoomsListItem");
        noRooms.AddComponent<Text>().text = "No rooms";
        var list = Make<RoomListController>("RoomList", canvas);
        list.ListItemPrefab = item;
        list.NoRoomsListItemPrefab = noRooms;
        // Refresh is also bound to a button, which lets a list update right away instead of
        // waiting for its next cycle.
        MakeButton("ButtonRefresh", canvas, list.Refresh);

        var username = Make<InputField>("InputUsername", canvas);
        var stored = username.gameObject.AddComponent<StoredInputFieldController>();
        stored.SettingKey = "username";
        // The edited text passed to onEndEdit is discarded, and OnChange takes no argument. The
        // key "username" is the one the tests read back from ProviderStorage.
        username.onEndEdit.AddListener(_ => stored.OnChange());

        foreach (var key in new[] { SettingKeys.SETTINGS_MUSIC_ENABLED, SettingKeys.SETTING_SOUND_EFFECTS_ENABLED, SettingKeys.SETTING_VIBRATION_ENABLED })
        {
            // Each toggle object is named after its setting key, so clicking it by key works. Its
            // Text child shows ON or OFF.
            var toggle = Make<ToggleButtonController>(key, canvas);
            toggle.SettingKey = key;
            Make<Text>("Text", toggle.transform);
            toggle.gameObject.AddComponent<Button>().onClick.AddListener(toggle.Toggle);
        }

        // Ids run from 1 to 14, matching the avatar slots above. The Image lets the selected
        // button be tinted red and the others white.
        for (var id = 1; id <= 14; id++)
        {
            var avatar = Make<AvatarButtonController>("AvatarButton" + id, canvas);
            avatar.Id = id;
            avatar.gameObject.AddComponent<Image>();
            avatar.gameObject.AddComponent<Button>().onClick.AddListener(avatar.OnClick);
            // Each button gets its own avatar under it, with the full set of images and negative
            // images.
            avatar.Avatar = Avatar(avatar.transform);
        }
    }

    /// <summary>
    /// Builds a player card on an existing object: the PlayerListItem prefab in both the lobby and
    /// the game, and the finished panel's PlayerCard. A null turnTokenPrefab leaves that field
    /// empty.
    /// </summary>
    static PlayerListItemController Card(GameObject go, GameObject turnTokenPrefab)
    {
        var card = go.AddComponent<PlayerListItemController>();
        card.TextPlayerName = Make<Text>("TextPlayerName", go.transform);
        card.TextPlayerScore = Make<Text>("TextPlayerScore", go.transform);
        card.Avatar = Avatar(go.transform);
        card.ColorToken = Make<Image>("ColorToken", go.transform);
        card.TokenPosition = Make("TokenPosition", go.transform).transform;
        card.TurnTokenPrefab = turnTokenPrefab;
        return card;
    }

    static PlayerListController PlayerList(Transform canvas, GameObject turnTokenPrefab)
    {
        var list = Make<PlayerListController>("PlayerList", canvas);
        list.ListItemPrefab = Prefab("PlayerListItem");
        // The card controller that is returned is not kept; the prefab carries it.
        Card(list.ListItemPrefab, turnTokenPrefab);
        return list;
    }

    static void PreGame()
    {
        var canvas = Common();
        var manager = Make<PreGameManager>("PreGame", canvas);
        manager.TextRoomName = Make<Text>("TextRoomName", canvas);
        manager.TextRoomDescription = Make<Text>("TextRoomDescription", canvas);
        // The lobby's player list gets no turn token.
        manager.PlayerList = PlayerList(canvas, null);
        MakeButton("ButtonLeave", canvas, manager.LeaveRoom);
    }

    static void Game()
    {
        var canvas = Common();
        var game = Make<GameManager>("GameManager", canvas);
        // Panels are plain objects under the canvas. The tests detect which are shown through
        // GameObject.Find, which only returns active objects.
        GameObject Panel(string name) => Make(name, canvas);
        game.PanelVoting = Panel("PanelVoting");
        game.PanelLiar = Panel("PanelLiar");
        game.PanelSummaryLiar = Panel("PanelSummaryLiar");
        game.PanelSummaryNoLiar = Panel("PanelSummaryNoLiar");
        game.PanelCommonPlayer = Panel("PanelCommonPlayer");
        game.PanelArtist = Panel("PanelArtist");
        game.PanelCountdown = Panel("PanelCountdown");
        game.TextWhatToDraw = Make<Text>("TextWhatToDraw", canvas);
        game.TextStatus = Make<Text>("TextStatus", canvas);
        game.TextStatusRight = Make<Text>("TextStatusRight", canvas);
        game.TurnSound = Make<AudioSource>("TurnSound", null);
        game.Music = Make<AudioSource>("Music", null);
        game.FailureSound = Make<AudioSource>("FailureSound", null);
        MakeButton("ButtonLeave", canvas, game.LeaveRoom);
        // The field sits under PanelArtist, so it is only present while that panel is shown. Its
        // ended text goes straight to SetWhatToDraw, which the tests see as a move/what-to-draw
        // message.
        Make<InputField>("InputWhatToDraw", game.PanelArtist.transform).onEndEdit.AddListener(game.SetWhatToDraw);

        var countdown = game.PanelCountdown.transform;
        // Both texts share one name, so the tests reach the second one by index.
        game.TextCountdowns = new[] { Make<Text>("TextCountdown", countdown), Make<Text>("TextCountdown", countdown) };
        // The spinner test expects a rotation of SpeedZ times three frames of Program.FRAME.
        Make<RotationController>("Spinner", countdown).SpeedZ = -180;

        var voting = Make<VotingController>("VotingGrid", game.PanelVoting.transform);
        voting.gameObject.AddComponent<FlexibleGrid>();
        voting.gameObject.AddComponent<GridLayoutGroup>().spacing = new Vector2(10, 10);
        // With 10 spacing, this 600 by 400 rect is what the layout test expects to give a 295 by
        // 130 cell for a five-seat room.
        voting.gameObject.AddComponent<RectTransform>().rect = new Rect(0, 0, 600, 400);
        voting.VotingButtonPrefab = Prefab("VotingButton");
        var vote = voting.VotingButtonPrefab.AddComponent<VotingButtonController>();
        // The click listener is bound to the prefab's own VotingButtonController.
        voting.VotingButtonPrefab.AddComponent<Button>().onClick.AddListener(vote.OnClick);
        voting.VotingButtonPrefab.AddComponent<Image>();
        vote.textVotes = Make<Text>("TextVotes", vote.transform);

        game.PanelFinished = Make<PanelFinishedController>("PanelFinished", canvas);
        game.PanelFinished.PlayerCard = Card(Make("PlayerCard", game.PanelFinished.transform), null);
        MakeButton("ButtonRestart", game.PanelFinished.transform, game.PanelFinished.RestartGame);
        // This second ButtonLeave follows the canvas one built earlier, so the tests click it as
        // ButtonLeave#2.
        MakeButton("ButtonLeave", game.PanelFinished.transform, game.PanelFinished.LeaveRoom);

        var liarLabel = Make<CustomizedLabelController>("LiarLabel", canvas);
        // These strings are checked word for word by the game-screen test.
        liarLabel.TextForLiar = "You are the liar: draw as if you knew the word";
        liarLabel.TextForNonLiar = "Draw the word and find the liar";
        liarLabel.gameObject.AddComponent<Text>();
        Make<WhatToDrawLabelController>("WhatToDrawLabel", game.PanelSummaryNoLiar.transform).gameObject.AddComponent<Text>();
        var turnToken = Prefab("TurnToken");
        turnToken.AddComponent<Text>();
        // The game's player list is the only one given a turn token. Its controller is not stored
        // on the game.
        PlayerList(canvas, turnToken);

        var board = Make<PaintableController>("Board", null);
        // The board's 16 by 9 footprint, with a zero y scale, is the size the camera test expects
        // the main camera to fit.
        board.transform.localScale = new Vector3(16, 0, 9);
        board.gameObject.AddComponent<MeshRenderer>();
        board.gameObject.AddComponent<BoxCollider>();
        board.TempLineMaterial = new Material();
        board.LinePrefab = Prefab("Line");
        board.LinePrefab.AddComponent<LineRenderer>().sharedMaterial = new Material();
        var background = Make<MeshRenderer>("Background", null);
        // The Background tag and the large 100 by 100 footprint one unit below the board mark the
        // surface that the camera test expects the camera not to fit.
        background.gameObject.tag = "Background";
        background.transform.position = new Vector3(0, -1, 0);
        background.transform.localScale = new Vector3(100, 0, 100);

        var slave = Make<Camera>("SlaveCamera", null);
        var main = Make<Camera>("Main Camera", null);
        // Camera.main returns a camera tagged MainCamera, which is how the camera test finds this
        // one. The slave camera is expected to follow its position.
        main.gameObject.tag = "MainCamera";
        main.transform.position = new Vector3(0, 5, 0);
        main.gameObject.AddComponent<CameraController>().SlaveCamera = slave;
    }
}
