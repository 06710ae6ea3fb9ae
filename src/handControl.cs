using UnityEngine;

public class handControl : MonoBehaviour
{
  public GameObject indexFinger;
  public float pressForceAmount = 2f;
  public float liftForceAmount = 0.5f;
  public ForceMode forceMode = ForceMode.Impulse;
  public float minYPosition = 0.5f;
  public float maxYPosition = 2f;

  private Rigidbody rb;
  private bool pressed = false;

  void Start()
  {
    // indexFinger must carry a Rigidbody. All forces below act on the finger, not on this object.
    rb = indexFinger.GetComponent<Rigidbody>();
  }

  /// <summary>
  /// Held state is sampled per frame and consumed by the next physics step.
  /// </summary>
  void Update()
  {
    // Check for the button press
    if (Input.GetKey("3"))
    {
      pressed = true;
    }
    else
    {
      pressed = false;
    }
  }

  void FixedUpdate()
  {
    if (pressed)
    {
      // Apply force to the Rigidbody when pressed
      ApplyPressForce();
    }
    else
    {
      // Apply the lifting force when the button is not pressed
      ApplyLiftForce();

      LimitPosition();
    }

    // Clamp the velocity to ensure the object stays within the specified height
    Vector3 nextPosition = rb.position + rb.velocity * Time.deltaTime;
    // Predicts the height after one step and clamps it. Velocity is then set so the body lands
    // exactly there.
    nextPosition.y = Mathf.Clamp(nextPosition.y, minYPosition, maxYPosition);

    // Apply the clamped velocity to the Rigidbody
    Vector3 desiredVelocity = (nextPosition - rb.position) / Time.deltaTime;
    // Example: y 1.95, vy 5, step 0.02 predicts 2.05. That clamps to 2.0, so vy becomes 2.5.
    rb.velocity = desiredVelocity;
  }

  void ApplyPressForce()
  {
    // Apply downward force to push the object down (negative y-axis)
    rb.AddForce(Vector3.down * pressForceAmount, forceMode);
  }

  void ApplyLiftForce()
  {
    // Apply upward force to lift the object back up (positive y-axis)
    rb.AddForce(Vector3.up * liftForceAmount, ForceMode.Force);
  }

  void LimitPosition()
  {

  }
}
