using UnityEngine;

/// <summary>
/// Logs every frame whether this object lies inside an axis-aligned box.
/// </summary>
public class CheckInCuboid : MonoBehaviour
{
    // Define the center and size of the cuboid in the inspector or script
    public Vector3 cuboidCenter = new Vector3(0, 0, 0);
    public Vector3 cuboidSize = new Vector3(10, 10, 10);

    // Update is called once per frame
    void Update()
    {
        // Get player's position
        Vector3 playerPosition = transform.position;

        // Calculate min and max boundaries of the cuboid
        Vector3 min = cuboidCenter - cuboidSize / 2;
        // With the default centre at the origin and size 10, the box runs from -5 to 5 on each
        // axis; the bounds are inclusive.
        Vector3 max = cuboidCenter + cuboidSize / 2;

        // Check if player is within the cuboid boundaries
        if (playerPosition.x >= min.x && playerPosition.x <= max.x &&
            playerPosition.y >= min.y && playerPosition.y <= max.y &&
            playerPosition.z >= min.z && playerPosition.z <= max.z)
        {
            // Player is within the cuboid
            Debug.Log("Player is inside the cuboid.");
        }
        else
        {
            // Player is outside the cuboid
            Debug.Log("Player is outside the cuboid.");
        }
    }
}
