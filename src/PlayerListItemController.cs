/*
 * Redraws one player slot on every frame. An empty slot shows "Waiting..." and avatar 0. Otherwise
 * the avatar id starts from the player's avatar, is replaced by -1 when the player is
 * disconnected, and is then replaced by -3 or -2 when a result state exists. When a token prefab
 * is set, a countdown token is created under the object named "Canvas", kept on TokenPosition,
 * turned red under 5 seconds and destroyed at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerListItemController : MonoBehaviour
{
  public Player player;
  public Transform TokenPosition;
  public GameObject TurnTokenPrefab=null;
  private GameObject turnToken=null;
  public Text TextPlayerName;
  public Text TextPlayerScore;
  public AvatarController Avatar;
  public Image ColorToken;
  //-----------------
  void Update()
  {
    // Fallback player
    if (player == null)
    {
      TextPlayerName.text = "Waiting...";
      Avatar.SetId(0);
      return;
    }

    // Connected player
    int avatar = (int)player.avatar;

    // Color (Liartist only)
    if(ColorToken != null)
    {
      ColorToken.color = ProviderColor.parseHex(player.color);
    }

    // Disconnected
    if (player.isConnected == false)
    {
      avatar = -1;
    }

    //Result state:
    if(player.state != "")
    {
      // Checked after the disconnect test, so it wins over it. A disconnected player whose state
      // is "SUCCESS" gets -3, and any other non-empty state gives -2.
      avatar = player.state == "SUCCESS" ? -3 : -2;
    }

    // Turn player
    if (TurnTokenPrefab)
    {
      // Once destroyed at zero, the token is created again from the prefab the next time the
      // player's seconds become positive, so it starts with the prefab's colour.
      if (turnToken == null && player.seconds > 0)
      {
        turnToken = Instantiate(TurnTokenPrefab, GameObject.Find("Canvas").transform);
        print("TOKEN ADDED");
      }
      if (turnToken != null)
      {
        turnToken.GetComponent<Text>().text = ProviderFormat.time((int)player.seconds);
        turnToken.transform.position = TokenPosition.position;
        if (player.seconds < 5)
        {
          turnToken.GetComponent<Text>().color = Color.red;
        }
        if (player.seconds <= 0)
        {
          print("TOKEN DESTROYED");
          Destroy(turnToken);
          turnToken = null;
        }
      }
    }

    // Fallbac to store previous id in order to avoid animations
    if (Avatar.Id != avatar)
    {
      Avatar.SetId(avatar);
    }

    // Personal Info
    TextPlayerName.text = player.name;
    if (TextPlayerScore != null)
    {
      TextPlayerScore.text = string.Format("{0}", player.score);
    }
  }
}
