/*
 * Adds the constant vector localGravity to rb every physics step, using the chosen ForceMode.
 */
using UnityEngine;

public class LocalGravity : MonoBehaviour
{
    public Rigidbody rb;
    public Vector3 localGravity;
    public ForceMode forceMode;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        rb.AddForce(localGravity, forceMode);
    }
}
