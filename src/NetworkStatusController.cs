/*
 * Shows the connection state by polling the static network status each frame: the icon and the
 * animator's IsShown flag are on only while connecting, and the label always names the current
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkStatusController : MonoBehaviour
{
  public GameObject Icon;
  public Text Label;
  private Animator AnimatorController;
  //------------
  // Scene Awake
  void Awake()
  {
    AnimatorController = GetComponent<Animator> ();
  }
  //--------------------
  // Reflect status...
  void Update()
  {
    bool show = NetworkManager.Status == NetworkManager.STATUS.CONNECTING;

    Icon.SetActive(show);
    Label.text = string.Format("{0}", NetworkManager.Status);
    AnimatorController.SetBool("IsShown", show);
  }
}
