/*
 * Each physics step applies the configured torque vector to the assigned rigidbody, using the
 * chosen force mode.
 */
using UnityEngine;

public class BoneTorque : MonoBehaviour
{
    public Vector3 torqueToApply;
    public Rigidbody rb;
    public ForceMode torqueForceMode;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    void FixedUpdate()
    {
        rb.AddTorque(torqueToApply,torqueForceMode);
    }
}
