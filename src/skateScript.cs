using UnityEngine;

/// <summary>
/// Key-combo state machine: tail (D), then air (A), then kick (X), then land (hold A and press D).
/// </summary>
public class skateScript : MonoBehaviour
{
    private Animator animator;
    private bool isTailDown = false;
    private bool isInAir = false;

    private float tailPressTime = 0f;
    private float airPressTime = 0f;
    private float kickPressTime = 0f;

    public float tailToAirWindow = 0.5f;
    public float airToKickWindow = 0.5f;
    public float kickToLandWindow = 0.5f;

    private void Start()
    {
        animator = GetComponent<Animator>();
        animator.Play("land");
    }

    private void Update()
    {
        // A missed window drops the combo: the board goes back to rest and D starts it again.
        if ((isTailDown && Time.time - tailPressTime > tailToAirWindow)
            || (isInAir && Time.time - airPressTime > airToKickWindow && Time.time - kickPressTime > kickToLandWindow))
        {
            isTailDown = false;
            PlayLandAnimation();
        }

        if (Input.GetKeyDown(KeyCode.D) && !isTailDown && !isInAir)
        {
            PlayTailAnimation();
        }

        // Each step must come within its window of the step before it.
        if (isTailDown && Input.GetKeyDown(KeyCode.A) && Time.time - tailPressTime <= tailToAirWindow)
        {
            PlayAirAnimation();
        }

        if (isInAir && Input.GetKeyDown(KeyCode.X) && Time.time - airPressTime <= airToKickWindow)
        {
            PlayKickAnimation();
        }

        // kickPressTime starts at 0, so landing before any kick only works within
        // kickToLandWindow of the start of play.
        if (Input.GetKey(KeyCode.A) && Input.GetKeyDown(KeyCode.D) && isInAir && Time.time - kickPressTime <= kickToLandWindow)
        {
            PlayLandAnimation();
        }
    }

    private void PlayTailAnimation()
    {
        animator.Play("tail");
        isTailDown = true;
        tailPressTime = Time.time;
    }

    private void PlayAirAnimation()
    {
        animator.Play("air");
        isTailDown = false;
        isInAir = true;
        airPressTime = Time.time;
    }

    private void PlayKickAnimation()
    {
        animator.Play("kick");
        kickPressTime = Time.time;
    }

    private void PlayLandAnimation()
    {
        animator.Play("land");
        isInAir = false;
    }
}
