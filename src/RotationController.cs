using UnityEngine;

public class RotationController : MonoBehaviour
{
  public float SpeedX = 0;
  public float SpeedY = 0;
  public float SpeedZ = 0;
  // Update is called once per frame
  void Update()
  {
    // Speeds are degrees per second. Scaling by deltaTime keeps the rotation independent of frame
    // rate.
    transform.Rotate(new Vector3(SpeedX * Time.deltaTime, SpeedY * Time.deltaTime, SpeedZ * Time.deltaTime));
  }
}
