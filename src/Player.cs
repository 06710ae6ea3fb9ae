/*
 * Moves a Rigidbody from mouse input and tilts the m_skateboard transform to match the ground.
 * Update reads the mouse axes and, while the left button is held, yaws the body and raises
 * mouseBtnDown. FixedUpdate consumes that flag: it holds the body kinematic while turning, and
 * otherwise pushes it backward along its own or rootTransform's forward axis, scaled by horizontal
 * mouse motion. The collision callbacks keep m_onSurface and the contact normal. These choose
 * ground or air drag, add a downward push in the air, and feed the contact-based alignment path.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{


       
    public float m_alignSpeed = 5.0f;
    public float m_rayDistance = 5.0f;
    public float m_FwdForce = 10.0f;
    public bool m_useRaycast = true;

    public LayerMask layerMask;

    public float distanceMultiplier = 1;
    public float forwardSpeed = 2f;
    public float rayLineDistance = 2f;
    public float distanceThresholdForAlign = 2f;
    public float thresholdForCollision = 5f;
    
    public Transform m_skateboard;


    public float rotationSpeed = 100f;
    public float airForce = 5f;
    public float downForceOnHand = 100f;

    [Range(-1f, 1f)]
    public float m_Forward = 0f;

    private Vector3 m_surfaceNormal;
    private Vector3 m_collisionPoint;
    private bool m_onSurface;

    private Collision m_surfaceCollisionInfo;
    private Rigidbody m_rigidbody;
    public float mouseSens = 5f;

    public float mouseX;
    public float mouseY;


    public float downForceScale = 10f;
    public float airDrag = 10f;
    public float defaultDrag = 4f;
    public float distanceFromSurface = 2f;

    public Rigidbody rb;



    public float X = 1f;
    public float Y = 0.1f;
    public float Z= 2f;

    public Vector3 lastPos;
    public ForceMode forceMode;

    public Material handMat;

    public bool jumping;

    public Transform rootTransform;

    public ForceMode downForceMode;

    public float maxForce;

    private SphereCollider sphereCollider;

    void Start()
    {


        rb = GetComponent<Rigidbody>();

        m_rigidbody = rb;

        sphereCollider = GetComponent<SphereCollider>();

        
    }

    public bool mouseBtnDown = false;
    void Update()
    {
        mouseX = Input.GetAxis("Mouse X")  * mouseSens;

        mouseY = Input.GetAxis("Mouse Y");

        Debug.Log("ON SURFACE: " + m_onSurface);


        if (Input.GetMouseButton(0))
        {
            mouseBtnDown = true;

            float rotationAmount = mouseX * rotationSpeed * Time.deltaTime;

            transform.Rotate(transform.up, rotationAmount);


        }
        else
            mouseBtnDown = false;

    }
    void FixedUpdate()
    {

        // For the first two seconds of play, no alignment, drag or force is applied.
        if (Time.time <= 2f)
            return;


        AlignToSurface();


        if (mouseBtnDown)
        {


            rb.drag = defaultDrag;

            // While turning, the body is kinematic and the method returns before any force is
            // added. Clearing the flag means the next Update must set it again.
            rb.isKinematic = true;
            mouseBtnDown = false;
            return;
        }
        else
        {
            rb.isKinematic = false;
        }



        Vector3 forceDirection;

        if (jumping)
        {
            forceDirection = -rootTransform.forward * mouseX * forwardSpeed;
        }

        else
        {
            forceDirection = -transform.forward * mouseX * forwardSpeed;

        }

        // With mouseX 3 and forwardSpeed 2 the push is 6, cut down to maxForce if that is smaller.
        // A maxForce of 0 clamps the push to zero.
        forceDirection = Vector3.ClampMagnitude(forceDirection, maxForce);
        rb.AddForce(forceDirection, forceMode);
        
        
        if (m_onSurface)
        {
            handMat.color = Color.red;


            rb.drag = defaultDrag;

        }
        else
        {

            handMat.color = Color.blue;


            rb.drag = airDrag;
            // The push is applied at the sphere collider's world centre rather than at the centre
            // of mass.
            rb.AddForceAtPosition(Vector3.down * downForceScale, transform.TransformPoint(sphereCollider.center), downForceMode);
        }

        mouseBtnDown = false;
    }

    private void OnCollisionStay(Collision other)
    {
        m_onSurface = true;
        m_surfaceCollisionInfo = other;
        // Only the first contact is kept. OnCollisionStay runs every physics step while touching,
        // so the normal and point follow the latest contact.
        m_surfaceNormal = other.GetContact(0).normal;
        m_collisionPoint = other.GetContact(0).point;

        
        Debug.Log("COLLISION");
        Debug.DrawRay(m_collisionPoint, m_surfaceNormal * X, Color.blue, Z);
        Debug.DrawLine(m_collisionPoint - Vector3.one * Y, m_collisionPoint + Vector3.one * Y, Color.red, Z);
    }

    private void OnCollisionExit(Collision other)
    {
        m_surfaceCollisionInfo = null;
        m_onSurface = false;
    }

    private void AlignToSurface()
    {

        if (m_useRaycast)
        {
            RaycastHit hit;
           
            bool hasHit = Physics.Raycast(transform.TransformPoint(sphereCollider.center), Vector3.down, out hit, m_rayDistance);
            Debug.Log("ON SURFACE" + hasHit);

            if (hasHit)
            {
                Quaternion alignRotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                Vector3 EULER = alignRotation.eulerAngles;

                Debug.Log("EULER: " + EULER);

                // Zeroing the Euler Y removes heading, so only pitch and roll from the ground
                // reach the board. This raycast path snaps the board at once, while the contact
                // path below eases in.
                EULER.y = 0;
                alignRotation.eulerAngles = EULER;

                m_skateboard.localRotation = alignRotation;

            }
        }
        
        
        else if (m_onSurface)
        {


            Debug.Log("ON SURFACE");
            Quaternion alignRotation = Quaternion.FromToRotation(transform.up, m_surfaceNormal) * transform.rotation;

            Vector3 vNew = alignRotation.eulerAngles;
            vNew.y = 0;
            alignRotation.eulerAngles = vNew;

            // The factor is m_alignSpeed × fixedDeltaTime, which is 5 × 0.02 = 0.1 at the default
            // step, so the board moves a tenth of the way each step. A factor above 1 overshoots
            // the target.
            m_skateboard.localRotation = Quaternion.LerpUnclamped(m_skateboard.localRotation, alignRotation, m_alignSpeed * Time.fixedDeltaTime);
        }
    }
}
