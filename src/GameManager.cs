/*
 * Drives the in-game screen from the synced room state. Start creates a one-player room named
 * playground if none exists, subscribes to room messages and keeps the screen awake. OnMessage
 * restarts the music when a game starts, and plays a sound with a vibration on each next turn.
 * Update polls the state every frame to fill the status texts, show the panels for the current
 * phase and the local player's role, and update the countdown. LeaveRoom and SetWhatToDraw pass
 * user actions on to NetworkManager.
 */
using System;
using Colyseus;
using Colyseus.Schema;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager: MonoBehaviour
{
    public GameObject PanelVoting;
    public PanelFinishedController PanelFinished;
    public GameObject PanelLiar;
    public GameObject PanelSummaryLiar;
    public GameObject PanelSummaryNoLiar;
    public Text TextWhatToDraw;
    public GameObject PanelCommonPlayer;
    public GameObject PanelArtist;
    public GameObject PanelCountdown;

    /// <summary>
    /// Every text in this array shows the same countdown.
    /// </summary>
    public Text[] TextCountdowns;

    public AudioSource TurnSound;
    public AudioSource Music;
    public AudioSource FailureSound;

    public Text TextStatus;
    public Text TextStatusRight;

    /// <summary>
    /// Because Start is async, the message handler is attached only after room creation has
    /// completed.
    /// </summary>
    async void Start()
    {
        if (NetworkManager.room == null)
        {
            await NetworkManager.CreateRoom("playground", "", 1);
        }
        // This runs after the await, so the room exists when the handler is attached.
        NetworkManager.room.OnMessage += OnMessage;
        // Keeps the device screen from dimming during a match.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void OnMessage(object msg)
    {
        Message message = (Message)msg;

        if (message.key == "start")
        {
            ProviderSound.StopMusic(Music);
            ProviderSound.PlayMusic(Music);
        }

        if (message.key == "next-turn")
        {
            ProviderSound.PlaySoundEffect(TurnSound);
            ProviderVibration.Vibrate();
        }
    }

    public void LeaveRoom()
    {
        NetworkManager.LeaveRoom();
        SceneManager.LoadScene("Menu");
    }

    public void SetWhatToDraw(string value)
    {
        NetworkManager.SendMessage("move/what-to-draw", value);
    }

    void Update()
    {
        // Update runs while Start may still be awaiting room creation, so nothing happens until
        // the room exists.
        if (NetworkManager.room == null)
        {
            return;
        }

        TextStatusRight.text = $"{NetworkManager.room.State.remainingTurns} remaining turns";

        PanelFinished.gameObject.SetActive(NetworkManager.room.State.state == "FINISHED");

        var player = NetworkManager.room.State.playerWithTurn;

        if (player != null && NetworkManager.MainPlayer != null)
        {
            // Switches to the second person when the turn belongs to the local player: "You are
            // drawing" versus "<name> is drawing".
            var name = player.id == NetworkManager.MainPlayer.id ? "You are" : player.name + " is";

            TextStatus.text = $"{name} drawing";
        }

        TextWhatToDraw.text = NetworkManager.room.State.whatToDraw;

        bool isPreplaying = NetworkManager.room.State.state == "PREPLAYING";
        bool isDrawing = NetworkManager.room.State.state == "DRAWING";
        bool isVoting = NetworkManager.room.State.state == "VOTING";
        bool isFinished = NetworkManager.room.State.state == "FINISHED";

        // The drawing and voting phases both show a role summary panel.
        bool isSummaryState = isDrawing || isVoting;

        bool isLiar = NetworkManager.room.State.liar != null && NetworkManager.room.State.liar.id == NetworkManager.MainPlayer.id;
        bool isArtist = NetworkManager.room.State.artist != null && NetworkManager.room.State.artist.id == NetworkManager.MainPlayer.id;

        // In PREPLAYING the role panels exclude each other; a player who is both liar and artist
        // sees only the artist panel.
        PanelLiar.SetActive(isPreplaying && isLiar && !isArtist);
        PanelArtist.SetActive(isPreplaying && isArtist);
        PanelCommonPlayer.SetActive(isPreplaying && !isLiar && !isArtist);
        PanelSummaryLiar.SetActive(isSummaryState && isLiar);
        PanelSummaryNoLiar.SetActive(isSummaryState && !isLiar);
        // The voting panel stays active in FINISHED as well as in VOTING.
        PanelVoting.SetActive(isVoting || isFinished);
        PanelFinished.gameObject.SetActive(isFinished);
        
        // The cast drops the fraction, so 4.7 seconds shows as 4, and the countdown panel hides
        // once this reaches 0.
        var currentCountdownSeconds = (int)NetworkManager.room.State.countdown;
        PanelCountdown.SetActive(currentCountdownSeconds > 0);

        foreach (var text in TextCountdowns) {
            text.text = ProviderFormat.time(currentCountdownSeconds);
        }
    }
}
