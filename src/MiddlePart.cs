/*
 * Keeps the middle rigidbody and the left and right HingeTest parts, and each physics step checks
 * whether either hinge has a nonzero tailForceDir. In the editor it draws green spheres at the
 * tail and head force points.
 */
using UnityEngine;


public class MiddlePart : MonoBehaviour
{
    public HingeTest leftHinge;
    public HingeTest rightHinge;


    public Rigidbody rb;
    public float sphereRadius = 10;
    public Vector3 tailForcePos;
    public Vector3 headForcePos;

    public float tailForceMultiplier = 2f;
    public float headForceMultiplier = 2f;

    public ForceMode tailForceMode;
    public ForceMode headForceMode;

    public Vector3 forceToApply;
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
        bool activeHinge = false;


        if (leftHinge.tailForceDir != Vector3.zero)
        {
            activeHinge = true;
        }

        if (rightHinge.tailForceDir != Vector3.zero)
        {
            activeHinge = true;
        }
    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // TransformPoint turns the local offsets into world positions, so the spheres follow the
        // body's movement, rotation and scale.
        Gizmos.DrawSphere(transform.TransformPoint(tailForcePos), sphereRadius);
        Gizmos.DrawSphere(transform.TransformPoint(headForcePos), sphereRadius);
    }
}
