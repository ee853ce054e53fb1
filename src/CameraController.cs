/*
 * Keeps the view framing every renderer except those tagged Background or Line. Once a second a
 * coroutine recomputes their combined bounds, the main camera's orthographic size and a target
 * point above their centre. Each LateUpdate eases this object toward that point, then copies the
 * main camera's pose onto SlaveCamera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private Bounds targetBounds;
    public Camera SlaveCamera;

    private Vector3 targetPosition;

    private float SMOOTHNESS = 10f;

    public float PADDING = 1f;

    private void Start()
    {
        StartCoroutine(BoundsComputer());
    }

    private IEnumerator BoundsComputer()
    {
        ComputeBounds();
        yield return new WaitForSeconds(1);
        // Each run starts a fresh copy of itself after a one-second wait, so the bounds keep being
        // recomputed.
        StartCoroutine(BoundsComputer());
    }

    void ComputeBounds()
    {
        // Because the box starts as a zero box at the origin, the origin always ends up inside the
        // bounds.
        targetBounds = new Bounds(Vector3.zero, Vector3.zero);

        foreach (Renderer thisRender in FindObjectsOfType(typeof(Renderer)))
        {
            if (thisRender.gameObject.tag == "Background" || thisRender.gameObject.tag == "Line")
            {
                continue;
            }

            targetBounds.Encapsulate(thisRender.bounds);
        }

        var srcAspect = (float)Screen.width / Screen.height;
        var targetAspect = targetBounds.size.x / targetBounds.size.z;   
        // A screen narrower than the bounds scales the height up; for example, screen aspect 0.5
        // and bounds aspect 2 give factor 4.
        var factor = srcAspect >= targetAspect ? 1.0f : targetAspect / srcAspect;

        // Orthographic size is half the visible height; for example, depth 10, factor 1 and
        // padding 1 give size 6.
        Camera.main.orthographicSize = targetBounds.size.z / 2 * factor + PADDING;

        targetPosition = new Vector3(targetBounds.center.x, 5, targetBounds.center.z);
    }

    private void LateUpdate()
    {
        // Lerping by SMOOTHNESS times the frame time moves a fraction of the remaining distance,
        // so the motion slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, targetPosition, SMOOTHNESS * Time.deltaTime);

        SlaveCamera.transform.position = Camera.main.transform.position;
        SlaveCamera.transform.rotation = Camera.main.transform.rotation;
    }
}
