/*
 * Main menu. Awake fills in first-run defaults in storage. The create button is enabled only when
 * a room name of at least two characters is entered and the network is connected. The players
 * dropdown index maps to a room size.
 */
using System;
using Colyseus;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public InputField InputName;
    public InputField InputPassword;
    public Dropdown InputPlayers;
    public Button ButtonCreate;

    public Animator SettingsPanel;

    void Awake()
    {
        InitUser();
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void InitUser() {
        var currentUsername = ProviderStorage.GetString("username");

        // An avatar of 0 counts as unset; a random one from 1 to 14 is stored, because the int
        // form of Random.Range excludes its upper bound.
        if (ProviderStorage.GetInt("avatar") == 0)
        {
            ProviderStorage.SetInt("avatar", UnityEngine.Random.Range(1, 15));            
        }

        // An empty username marks a first run, which also turns on sound effects, vibration and
        // music.
        if (currentUsername.Length == 0)
        {
            // Produces names from USER-1000 to USER-9998.
            ProviderStorage.SetString("username", $"USER-{UnityEngine.Random.Range(1000, 9999)}");

            ProviderStorage.SetBool(SettingKeys.SETTING_SOUND_EFFECTS_ENABLED, true);
            ProviderStorage.SetBool(SettingKeys.SETTING_VIBRATION_ENABLED, true);
            ProviderStorage.SetBool(SettingKeys.SETTINGS_MUSIC_ENABLED, true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        var roomName = InputName.text;
        // A one-character name such as "A" keeps the button disabled.
        ButtonCreate.interactable = roomName.Length > 1 && NetworkManager.Status == NetworkManager.STATUS.CONNECTED;
    }

    public void CreateRoom()
    {
        var roomName = InputName.text;
        var password = InputPassword.text;
        // Dropdown index 0 means 3 players, index 1 means 4, and so on.
        int players = InputPlayers.value + 3;

        NetworkManager.CreateRoom(roomName, password, players);
    }
}
