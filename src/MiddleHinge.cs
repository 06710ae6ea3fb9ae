using UnityEngine;

/// <summary>
/// Holds a Rigidbody reference; every callback has an empty body.
/// </summary>
public class MiddleHinge : MonoBehaviour
{
    public Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
    }
}
