/*
 * Flies a rigidbody forward under player keys. Update samples S, W and Q into flags, turns the
 * glider on D, and respawns it. FixedUpdate reads those flags to add a constant forward push, a
 * downward force while ePressed, lift on S, extra downward force on W, and on Q strips sideways
 * drift. Debug lines show the up axis and the velocity.
 */
using UnityEngine;

public class Glider : MonoBehaviour
{
    [Header("Spawning")]
    public Vector3 endPoint;
    public Vector3 spawnPoint;


    [Header("Physics")]
    public float forwardForce = 10;
    public ForceMode forceMode;
    public float upForce = 20;
    public ForceMode upForceMode;
    public float localGravity = 10;
    public ForceMode localGravityForceMode;
    public float downForceW = 20;
    public ForceMode downForceWMode;

    public Rigidbody rb;

    [Header("Rotation")]
    public Vector3 rot;


    [Header("Keys")]
    public bool ePressed = true;
    public bool sPressed;
    public bool wPressed;
    public bool wasEpressed;
    public bool qPressed;

    [Header("Debugging")]
    public float blueLength = 20;
    public float blueDuration = 10;
    public float redLength = 10;
    public float redDuration = 10;
    public float lineDrawDuration = 1f;




    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // wasEpressed keeps the previous frame's value; ePressed starts true and nothing here
        // changes it.
        wasEpressed = ePressed;
        sPressed = Input.GetKey(KeyCode.S);
        wPressed = Input.GetKey(KeyCode.W);
        qPressed = Input.GetKey(KeyCode.Q);

        // Once the glider passes below endPoint.x it restarts at spawnPoint; zeroing velocity
        // stops it carrying old speed into the restart.
        if (transform.position.x < endPoint.x)
        {
            transform.position = spawnPoint;
            rb.velocity = Vector3.zero;
        }

        if(Input.GetKey(KeyCode.D))
        {
            // rot is degrees per second about local axes, scaled by frame time.
            transform.Rotate(rot * Time.deltaTime);
        }




    }

    void FixedUpdate()
    {
        Vector3 prevVelocty = rb.velocity;

        if (ePressed)
        {
            rb.AddForce(localGravity * Vector3.down, localGravityForceMode);
        }

        rb.AddForce(forwardForce * transform.forward, forceMode);


        if (qPressed)
        {

            // This is the velocity part across the facing direction; removing it keeps only
            // forward motion, e.g. forward along z and velocity (3,0,5) gives across (3,0,0) and
            // result (0,0,5).
            Vector3 velocityAcrossForward = Vector3.ProjectOnPlane(rb.velocity, transform.forward);
            rb.velocity = Vector3.ProjectOnPlane(rb.velocity, velocityAcrossForward);


        }

        if (sPressed)
        {
            rb.AddForce(upForce * Vector3.up, upForceMode);
        }



        if (wPressed)
        {
            rb.AddForce(downForceW * Vector3.down, downForceWMode);
        }

        Debug.DrawLine(transform.position, transform.position + Vector3.up * redLength, Color.red, redDuration);
        Debug.DrawLine(transform.position, transform.position + rb.velocity * blueLength, Color.blue, blueDuration);

        // AddForce only queues force for the simulation step, so velocity differs here only when
        // the Q branch rewrote it.
        if (prevVelocty != rb.velocity)
        {
            Debug.Log("HOLY FUCK");
        }

    }
}
