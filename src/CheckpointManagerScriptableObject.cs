/*
 * Asset holding a prefab name, how many copies to create, and their spawn positions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/CheckpointManagerScriptableObject",order =1)]
public class CheckpointManagerScriptableObject : ScriptableObject
{
    public string prefabName;
    public int numberOfPrefabsToCreate;
    public Vector3[] spawnPoints;
}
