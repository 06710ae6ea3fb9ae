using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps mouse positions from the last samplingDuration seconds and logs the velocity across that
/// window.
/// </summary>
public class MouseFlickDetector : MonoBehaviour
{
    public float samplingDuration = 0.1f; // Adjust this value to control the duration of the sampling window
    public int maxSamples = 10; // Adjust this value based on your needs

    private List<Vector2> mousePositions = new List<Vector2>();
    private List<float> timeStamps = new List<float>();

    void Update()
    {
            Vector2 currentMousePosition = Input.mousePosition;
            float currentTime = Time.time;

            Debug.Log("ONLY: " + Input.GetAxis("Mouse X").ToString());
            // Adding the current mouse position and timestamp to our lists
            mousePositions.Add(currentMousePosition);
            timeStamps.Add(currentTime);

            // Remove old entries
            while (timeStamps.Count > 0 && timeStamps[0] < currentTime - samplingDuration)
            {
                // The newest sample always survives, since its time equals currentTime. If
                // Time.timeScale is 0, Time.time stops and nothing expires.
                mousePositions.RemoveAt(0);
                timeStamps.RemoveAt(0);
            }

            // Calculate the flick force if we have enough samples
            if (mousePositions.Count > 1)
            {
                // Needs at least two samples to span a time interval.
                Vector2 flickForce = CalculateFlickForce();
                Debug.Log("Flick Force: " + flickForce.magnitude); // Use this information as needed
            }

    }

    Vector2 CalculateFlickForce()
    {
        Vector2 startPosition = mousePositions[0];
        Vector2 endPosition = mousePositions[mousePositions.Count - 1];

        float startTime = timeStamps[0];
        float endTime = timeStamps[timeStamps.Count - 1];

        Vector2 displacement = endPosition - startPosition;
        // Pixels per second. Example: 200 pixels over 0.1 s gives 2000.
        float timeElapsed = endTime - startTime;

        // Calculate velocity
        Vector2 flickForce = displacement / timeElapsed;

        return flickForce;
    }
}
