using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Launches the body with a set velocity on W, and draws the expected arc as gizmos.
/// </summary>
public class TrajectoryPredictor : MonoBehaviour
{
    public int numberOfPoints = 30;
    public float timeStep = 0.1f;
    public Vector3 initialVelocity = new Vector3(10f, 10f, 0f);
    public float sphereRadius = 10f;
    public float localGravity = 4720f;
    public LayerMask layerMask;
    public Rigidbody rb;
    public bool send;
    public ForceMode gravityForceMode;

    void Update (){

      
        // Stored as a flag so the key press seen in Update is used by the next physics step and
        // then cleared.
        if (Input.GetKeyDown(KeyCode.W))
            send = true;
		
	}

	void FixedUpdate()
	{



        if (send)
        {
            rb.velocity = initialVelocity;
        }

            
        // Custom gravity is applied every physics step, on top of any Rigidbody gravity.
        rb.AddForce(localGravity * Vector3.down, gravityForceMode);

        send = false;
    }
        // Simulate trajectory prediction.
       

        public List<Vector3> PredictTrajectory(Vector3 initialPosition, Vector3 initialVelocity, float gravity)
    {
        List<Vector3> points = new List<Vector3>();

        for (int i = 0; i < numberOfPoints; i++)
        {
            float t = i * timeStep;
            // Uses the projectile formula p = p0 + v*t + 0.5*g*t², with gravity along +Y, so a
            // caller passes it negative for the arc to bend down as the runtime force pushes.
            Vector3 point = initialPosition + initialVelocity * t + 0.5f * new Vector3(0f, gravity, 0f) * t * t;

            // Stops at the first sample that overlaps geometry, so the arc ends just before a hit.
            // If the first point already overlaps, the list is empty.
            if (Physics.OverlapSphere(point, sphereRadius, layerMask).Length > 0)
            {
                break;
            }

            points.Add(point);
        }

        return points;
    }

    void OnDrawGizmos()
    {
        // Calculate the trajectory points.
        Vector3 initialPosition = transform.position;
        List<Vector3> trajectoryPoints = PredictTrajectory(initialPosition, initialVelocity, -localGravity);

        // Draw the trajectory points.
        Gizmos.color = Color.red;
        for (int i = 0; i < trajectoryPoints.Count - 1; i++)
        {
            Gizmos.DrawLine(trajectoryPoints[i], trajectoryPoints[i + 1]);
        }


    }
}
