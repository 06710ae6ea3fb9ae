using UnityEngine;

/// <summary>
/// Holds a rigidbody array that nothing in this file ever fills or reads.
/// </summary>
public class Ragdoll : MonoBehaviour
{

    private Rigidbody[] rbs;
    // Start is called before the first frame update
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
