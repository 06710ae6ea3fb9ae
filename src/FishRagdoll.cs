using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component adds no behaviour.
/// </summary>
public class FishRagdoll : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
