/*
 * Pushes a Rigidbody along its forward axis from horizontal mouse motion and mirrors the object
 * between hands. Update reads input, yaws the object while the left button is held, toggles
 * auto-move with G and flips hands with T. FixedUpdate then turns the stored mouse value, or a
 * fixed auto-move amount, into a clamped force. It adds no manual push while the button is held.
 * SpeedBoostEvent runs a coroutine that moves the transform directly for t seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateWithMouse : MonoBehaviour
{
    public float rotationSpeed = 100f;
    public float forwardSpeed = 10f;
    public float forwardSpeedFaster = 10f;

    public Vector3 leftHandPos = new Vector3(139f, -20f, -62f);
    public Vector3 leftHandRot = new Vector3(0f, 356.64053f, 0f);

    public Vector3 rightHandPos = new Vector3(129.3f, -17.9f, -54.5f);
    public Vector3 rightHandRot = new Vector3(0f, 88.564026f, 0f);
    


    public AnimationCurve speedBoostCurve;
    public float t = 2f;

    private float timeElapsed = 0f;

    public float forwardSpeedOG;

    public void SpeedBoostEvent()
    {
        StartCoroutine(LerpCurve(t));
    }

    IEnumerator LerpCurve(float duration)
    {
        // Each frame moves the object backward by (forwardSpeedFaster + curve value) units per
        // second. With t = 2 the curve is sampled from 0 to 1 over two seconds, and the clamp
        // makes the last frame sample exactly 1.
        timeElapsed = 0f;
        float startTime = Time.time;

        while (timeElapsed < duration)
        {
            timeElapsed = Time.time - startTime;
            float t = Mathf.Clamp01(timeElapsed / duration);
            float lerpedValue = speedBoostCurve.Evaluate(t);

            transform.position += -transform.forward * (forwardSpeedFaster + lerpedValue) * Time.deltaTime;


            yield return null; // Wait for the next frame
        }
    }

    public bool usingLeftHand = true;

    public float sensitivity = 0.1f;
    public float maxForce = 10f;

    private Rigidbody rb;


    public float moveAutoMultiplier = 5f;
    public ForceMode forceMode;


    private Vector3 previousMousePosition;
    private float mouseXXX;
    private float mouseYYY;

    private bool mouseBtnDown = false;

    void FixedUpdate()
    {
        Vector3 t = new Vector3();

        if (toggleAutoMove)
        {
            // In auto-move the push is moveAutoMultiplier × sensitivity along -forward, which is
            // 0.5 with the defaults, whatever the mouse does.
            t = (usingLeftHand ? -transform.forward : -transform.forward) * moveAutoMultiplier * sensitivity;
        }

        else if (!mouseBtnDown)
        {
            // The push direction follows the hand. With sensitivity 0.1, a Mouse X of 3 gives 0.3
            // along -forward for the left hand and along +forward for the right.
            t = (usingLeftHand ? -transform.forward : transform.forward) * mouseXXX  * sensitivity;

        }

        t = Vector3.ClampMagnitude(t, maxForce);
        rb.AddForce(t, forceMode);
    }

    public Transform handTransform;
    public Transform cameraTransform;

    public bool toggleAutoMove;

    void Update()
    {
       

        if (Input.GetKeyDown(KeyCode.G))
        {
            toggleAutoMove = !toggleAutoMove;
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            var parent = cameraTransform.parent;
            Transform t = cameraTransform;
            // The camera is detached so the mirroring and the sideways shift below do not move it.
            // It goes back under the same parent afterwards.
            cameraTransform.parent = null;

            usingLeftHand = !usingLeftHand;

            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);


            if (usingLeftHand)
            {
                // The sideways shift equals the current distance to handTransform, along -right or
                // right depending on the new hand.
                transform.position += -transform.right * (transform.position - handTransform.position).magnitude;
            }
            else
            {
                transform.position += transform.right * (transform.position - handTransform.position).magnitude;
            }

            cameraTransform.position = t.position;

            cameraTransform = t;
            cameraTransform.parent = parent;


        }


        
        previousMousePosition = Input.mousePosition;

        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");

        mouseXXX = mouseX;    
        mouseYYY = mouseY;


        if (Input.GetMouseButton(0))
        {
            mouseBtnDown = true;

            float rotationAmount = mouseXXX * rotationSpeed * Time.deltaTime;

            transform.Rotate(transform.up, rotationAmount, Space.World);


        }
        else
            mouseBtnDown = false;
    }



	void Start()
	{
		forwardSpeedOG = forwardSpeed;

        rb = GetComponent<Rigidbody>();
        previousMousePosition = Input.mousePosition;
    }
}
