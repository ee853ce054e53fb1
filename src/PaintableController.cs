/*
 * Handles drawing on this surface. Each frame Update first mirrors the server's line list as child
 * objects, one line at a time, or clears them once the server list is empty. Then, only while the
 * state is DRAWING and the local player has seconds left, it turns pointer input on this object
 * into a temporary LineRenderer. A stroke starts when the pointer moves after a press and gains
 * points at most PAINTING_FREQUENCY times a second. On release the stroke is simplified,
 * serialized, sent as move/draw and then cleared.
 */
using Colyseus.Schema;
using System;
using System.Collections.Generic;
using System.Globalization;
using Colyseus;
using UnityEngine;

public class PaintableController: MonoBehaviour
{
    /// <summary>
    /// The last recorded point, also returned when the raycast misses this surface.
    /// </summary>
    private Vector3 LastDotPosition = Vector3.zero;
    private Vector3 CurrentDotPosition = Vector3.zero;
    /// <summary>
    /// Caps the rate of added points: 20 means more than 0.05 s must pass between them.
    /// </summary>
    private float PAINTING_FREQUENCY = 20f;

    private float TOLERANCE = 0.05f;
    /// <summary>
    /// Y offset added to every point drawn, both for temporary and for server lines.
    /// </summary>
    private float DRAWING_HEIGHT = 0.1f;

    public GameObject LinePrefab;
    public Material TempLineMaterial;
    private float LastUpdateAt;

    /// <summary>
    /// Child line objects in the same order as State.lines; its Count is the index of the next
    /// server line to render.
    /// </summary>
    private List<GameObject> lines = new List<GameObject>();
    private int DotIndex;
    private bool IsPainting;
    /// <summary>
    /// The point where the press began; a stroke starts only once the pointer leaves it.
    /// </summary>
    private Vector3 startsTouchingPosition;

    void Start()
    {
        // The temporary line lives on this object itself, while server lines are separate prefab
        // instances.
        var lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = TempLineMaterial;
        lineRenderer.widthMultiplier = 0.2f;
        lineRenderer.positionCount = 0;
    }


    private void SendLineToServer()
    {
        var lineRenderer = GetComponent<LineRenderer>();
        // Simplify drops points within TOLERANCE before the positions are read, so fewer points
        // may be sent than were drawn.
        lineRenderer.Simplify(TOLERANCE);
        var positions = new Vector3[lineRenderer.positionCount];
        lineRenderer.GetPositions(positions);
        string valueString = "";
        foreach (var position in positions)
        {
            // Invariant culture keeps "." as the decimal separator. Each point becomes "(x,y,z) "
            // with a trailing space, and y already includes DRAWING_HEIGHT.
            valueString += string.Format(CultureInfo.InvariantCulture, "({0},{1},{2}) ", position.x, position.y, position.z);
        }
        NetworkManager.SendMessage("move/draw", valueString);
    }

    void OnAddLine(Line line)
    {
        ProviderVibration.Vibrate();

        var lineGameObject = Instantiate(LinePrefab, transform);

        lines.Add(lineGameObject);

        // Layer 8 and the Line tag; CameraController leaves Line-tagged renderers out of its
        // framing.
        lineGameObject.layer = 8;
        lineGameObject.tag = "Line";

        var lineRenderer = lineGameObject.GetComponent<LineRenderer>();
        // The stroke is colored through the emission color, parsed from the drawing player's hex
        // color.
        lineRenderer.material.SetColor("_EmissionColor", ProviderColor.parseHex(line.player.color));

        lineRenderer.positionCount = line.dots.Count;

        for (int i = 0; i < line.dots.Count; i++)
        {
            var dot = line.dots[i];
            lineRenderer.SetPosition(
                i,
                new Vector3(dot.x, dot.y + DRAWING_HEIGHT ,dot.z)
            );
        }
    }

    private void AddPointToTemporalLine(Vector3 position)
    {
        var line = GetComponent<LineRenderer>();
        // The color is set again on every added point, using the local player's color.
        line.material.SetColor("_EmissionColor", ProviderColor.parseHex(NetworkManager.MainPlayer.color));
        // Growing the count by one and writing the last slot appends the point.
        line.positionCount += 1;
        line.SetPosition(line.positionCount - 1, new Vector3(position.x, position.y + DRAWING_HEIGHT, position.z));
    }

    private void ResetTemporalLine()
    {
        var line = GetComponent<LineRenderer>();
        line.positionCount = 0;
    }

    private Vector3 getMousePosition()
    {
        RaycastHit hit = new RaycastHit();

        // Only hits on this object count; a ray that hits another object or nothing falls through.
        if ((Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) && hit.transform.gameObject == gameObject)
        {
            return hit.point;
        };

        // A miss returns the previous point, so it reads as no movement and adds nothing.
        return LastDotPosition;
    }

    private void OnCleanup()
    {
        // The list is reset and every child destroyed; Unity applies Destroy at the end of the
        // frame.
        lines = new List<GameObject>();

        foreach (Transform child in this.transform)
        {
            Destroy(child.gameObject);
        }
    }

    void Update()
    {
        if (NetworkManager.room == null)
        {
            return;
        }

        // One server line is added per frame, in order; if several arrive together, the rest are
        // picked up over the following frames.
        if (NetworkManager.room.State.lines.Count > lines.Count)
        {
            Line line = NetworkManager.room.State.lines.Items[lines.Count];
            OnAddLine(line);
        }
        else if (NetworkManager.room.State.lines.Count == 0 && lines.Count > 0)
        {
            OnCleanup();
        }

        // Outside DRAWING, or with no seconds left, any stroke in progress is dropped without
        // being sent.
        if (NetworkManager.MainPlayer.seconds <= 0 || NetworkManager.room.State.state != "DRAWING")
        {
            IsPainting = false;
            ResetTemporalLine();
            return;
        }

        CurrentDotPosition = getMousePosition();

        bool startsPainting = false;
        bool finishesPainting = false;
        // The press frame only records the start point and never adds a point.
        if (Input.GetMouseButtonDown(0))
        {
            startsTouchingPosition = CurrentDotPosition;
        } else if (Input.GetMouseButton(0))
        {
            // A held button starts a stroke only after the pointer has moved from the press point,
            // so a plain tap draws nothing.
            startsPainting = !IsPainting && CurrentDotPosition != startsTouchingPosition;
        } else {
            // With the button up, finishing is true only if a stroke was in progress.
            finishesPainting = IsPainting;
        }

        if (startsPainting)
        {
            print("Starts painting");
            IsPainting = true;
            AddPointToTemporalLine(CurrentDotPosition);
            LastDotPosition = CurrentDotPosition;
            // Time.fixedTime is the clock used for throttling.
            LastUpdateAt = Time.fixedTime;
        } else if (finishesPainting)
        {
            print("Finishes painting");
            IsPainting = false;
            // Adding the release point means even a very short stroke has at least two points.
            AddPointToTemporalLine(CurrentDotPosition);
            // Sending must come before the reset, because SendLineToServer reads the temporary
            // line's positions.
            SendLineToServer();
            ResetTemporalLine();
        }
        else
        {
            // A point is added only when the pointer has moved and more than 1/20 s has passed
            // since the last point.
            if (IsPainting &&
                LastDotPosition != CurrentDotPosition &&
                Time.fixedTime - LastUpdateAt > 1f / PAINTING_FREQUENCY
            ) {
                LastUpdateAt = Time.fixedTime;
                AddPointToTemporalLine(CurrentDotPosition);
                LastDotPosition = CurrentDotPosition;
            }
        }
    }
}
