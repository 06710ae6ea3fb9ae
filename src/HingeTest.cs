/*
 * Drives a hinged body with the mouse and watches a sensing sphere. Update reads the keys, the
 * right mouse button and the raw mouse deltas. While the button is held, FixedUpdate twists the
 * rigidbody about its local axes by those deltas. Each physics step also tests a sphere at a local
 * offset against layerMask. On overlap it colours mat red and can push midRb along its up axis;
 * otherwise it colours mat blue. MiddlePart reads tailForceDir from two instances.
 */
using UnityEngine;

public class HingeTest : MonoBehaviour
{
    public Rigidbody rb;
    public Vector3 torqueToApply;
    public ForceMode torqueForceMode;

    public Vector3 forceToApply;
    public ForceMode forceMode;

    public bool applyForceToMid;
    public Rigidbody midRb;
    public float midMultiplier = 2f;
    public ForceMode midForceMode;


    public UnityEngine.LayerMask layerMask;
    public bool pressing;
    public bool sPressed;
    public float mouseSens = 2f;

    public float mouseX;
    public float mouseY;
    public Vector3 pressTorque2;
    public Vector3 sphereCastPos;
    public Material mat;
    public float sphereRadius = 10f;
    public float rayMaxDist = 100f;
    public bool rmb;
    public Vector3 pressTorque;
    public Vector3 tailForceDir;

    public bool colliding;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        pressing = Input.GetKey(KeyCode.W);
        sPressed = Input.GetKey(KeyCode.S);

        // Deltas are scaled by sensitivity and frame time here; FixedUpdate uses whatever the
        // latest frame stored.
        mouseX = Input.GetAxisRaw("Mouse X") * mouseSens * Time.deltaTime;
        mouseY = Input.GetAxisRaw("Mouse Y") * mouseSens * Time.deltaTime;

        rmb = Input.GetMouseButton(1);
    }

    void FixedUpdate()
    {
        if (rmb)
        {
            // Negated, so moving the mouse one way turns the body against pressTorque, e.g. mouseX
            // 0.1 with pressTorque (0,10,0) gives torque (0,-1,0).
            rb.AddRelativeTorque(mouseX * -pressTorque, torqueForceMode);



            rb.AddRelativeTorque(mouseY * -pressTorque2, torqueForceMode);

        }

        // The centre is sphereCastPos in local space, so the test volume moves and turns with the
        // object.
        if (Physics.CheckSphere(transform.TransformPoint(sphereCastPos), sphereRadius, layerMask))
        {
            mat.color = Color.red;

            if (applyForceToMid)
            {
                // Only velocity across midRb's forward counts: velocity (3,0,4) with forward along
                // z leaves (3,0,0), magnitude 3, so with midMultiplier 2 midRb gets 6 along its
                // up.
                Vector3 velocityToApply = Vector3.ProjectOnPlane(rb.velocity, midRb.transform.forward);
                midRb.AddForce(velocityToApply.magnitude * midRb.transform.up * midMultiplier, midForceMode);
            }
            Debug.Log("COLLISION SO VELOCITY: " + rb.velocity.ToString() + " MAG: " + rb.velocity.magnitude.ToString());

        }
        else
        {

            mat.color = Color.blue;

        }

    }

    void OnCollisionStay(Collision other)
    {
    }

    void OnCollisionExit(Collision other)
    {
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Uses the same centre and radius as the CheckSphere test, so the gizmo shows the
        // detection volume.
        Gizmos.DrawSphere(transform.TransformPoint(sphereCastPos), sphereRadius);
    }
}
