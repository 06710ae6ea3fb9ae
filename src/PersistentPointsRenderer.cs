/*
 * Draws a trail of this object's recent positions through the attached LineRenderer. Update stores
 * a position sample every updateInterval seconds in two parallel lists, drops samples older than
 * displayDuration from the front, and rebuilds the line from what remains.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(LineRenderer))]
public class PersistentPointsRenderer : MonoBehaviour
{
    public float updateInterval = 0.1f;
    public float displayDuration = 2f;

    private LineRenderer lineRenderer;
    private List<Vector3> positions;
    private List<float> times;

    private float timeSinceLastUpdate;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        positions = new List<Vector3>();
        times = new List<float>();
    }

    void Update()
    {

        timeSinceLastUpdate += Time.deltaTime;

        if (timeSinceLastUpdate >= updateInterval)
        {
            timeSinceLastUpdate = 0f;
            AddPosition();
        }

        RemoveOldPositions();

        UpdateLineRenderer();
    }

    void AddPosition()
    {
        positions.Add(transform.position);
        times.Add(Time.time);
    }

    void RemoveOldPositions()
    {
        // Samples are appended in time order, so the oldest sit at the front and the loop can stop
        // at the first one still young enough. With the defaults, roughly 2 / 0.1 = 20 points stay
        // on the line.
        while (times.Count > 0 && Time.time - times[0] > displayDuration)
        {
            times.RemoveAt(0);
            positions.RemoveAt(0);
        }
    }

    void UpdateLineRenderer()
    {
        lineRenderer.positionCount = positions.Count;
        lineRenderer.SetPositions(positions.ToArray());
    }
}
