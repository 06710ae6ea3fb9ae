/*
 * Controls a fingerboard animation from keys. A toggles the tail press and its playback direction,
 * and D either triggers an ollie or drops the board under gravity. C returns to idle with gravity
 * off. At Start, the rigidbody is taken from obj, replacing any inspector value.
 */
using UnityEngine;

public class fingerboardController : MonoBehaviour
{
    public Animator animator;
    public float animSpeed = 0.2f; // Speed for both forward and backward animation
    public float timeThing = 0.5f;
    public Rigidbody rb;

    private float lastAPressTime;
    private bool isYAnimationPlayingForward = false;
    private bool AIsPressed = false;
    public GameObject obj;
    public UnityEngine.Events.UnityEvent m_event;
    // Start is called before the first frame update
    void Start()
    {
        rb = obj.GetComponent<Rigidbody>();
    }
    public void NewEvent()
    {
        Debug.Log("HELLO");
        m_event.Invoke();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            AIsPressed = !AIsPressed;
            lastAPressTime = Time.time;
            animator.SetFloat("Speed", (AIsPressed ? 1.0f : -1f) * animSpeed);
            animator.SetTrigger("Tail");
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            // An ollie needs the tail toggled down and D pressed within timeThing seconds of that
            // A press, for example under 0.5 seconds. Otherwise the animator stops and gravity
            // takes over.
            if(AIsPressed && Time.time - lastAPressTime < timeThing)
            {
                animator.SetTrigger("Ollie");
                AIsPressed = false;
            }
            else
            {
                animator.enabled = false;
                rb.useGravity = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            animator.SetTrigger("Idle");
            AIsPressed = false;
            rb.useGravity = false;
            animator.enabled= true;
        }
    }
}
