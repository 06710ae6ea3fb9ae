using UnityEngine;

/// <summary>
/// Moves the player to a checkpoint on start, and lets number keys teleport the player to the
/// preset spawn points.
/// </summary>
public class Spawner : MonoBehaviour
{
    public GameObject entityToSpawn;
    public CheckpointManagerScriptableObject spawnManagerValues; //Holds all data needed for spawn behaviour

    public Transform playerTransform;

    public Transform currentCheckpointTransform;

    private int instanceNumber = 1; //Count total number of instances

    void Start()
    {

        Debug.Log("CHECK: " + currentCheckpointTransform);
        
        if(currentCheckpointTransform != null)
        {

            Debug.Log("SETTING POS: " + currentCheckpointTransform.position);

            playerTransform.position = currentCheckpointTransform.position;
        }
    }

    void Update()
    {
        // Check for number key presses
        for (int i = 0; i <= 9; i++)
        {
            // Keys 0 to 9 index spawnPoints directly; a key with no point does nothing.
            if (Input.GetKeyDown(i.ToString()) && i < spawnManagerValues.spawnPoints.Length)
            {
                // Move the transform to the corresponding index in spawningPoints
                playerTransform.position = spawnManagerValues.spawnPoints[i];
            }
        }
        
    }


    void SpawnEntities()
    {
        int spawnPointIndex = 0; //Reset the spawnPointIndex
        
        for(int i = 0; i < spawnManagerValues.numberOfPrefabsToCreate; i++)
        {
            GameObject tempEntity = Instantiate(entityToSpawn, spawnManagerValues.spawnPoints[spawnPointIndex],Quaternion.identity); //Since entities are gameObjects
            tempEntity.name = spawnManagerValues.prefabName + instanceNumber;
            // Wraps around, so with 3 points and 5 prefabs the spawns use points 0, 1, 2, 0, 1.
            spawnPointIndex = (spawnPointIndex + 1) % spawnManagerValues.spawnPoints.Length; //Ensure that spawnPointIndex doesn't exceed the length of spawningPoints
            instanceNumber++;
        }
    }
}
