/*
 * Plays a fish tail-slap animation from the A key and responds to animation events with sounds and
 * particles at bone5Transform. Each A press toggles AIsPressed and sets the animator Speed to plus
 * or minus animSpeed. As a result, the Tail clip plays forward on one press and backward on the
 * next. The backward press also fires the slap effects, and C resets to idle.
 */
using UnityEngine;
using System;

public class fingerBoardControllerNEW : MonoBehaviour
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
    private AudioSource audioSource;
    public AudioClip slapClip1,slapClip2,fishLand3clip;
    public AudioSource audioSource2;
    public GameObject fishRootObj;
    public GameObject particleSystemObj,particleSystemObj2;
    ParticleSystem particleSystem,particleSystem2;
    public Transform bone5Transform;
    public float jumpForce;
    public ForceMode jumpForceMode;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (particleSystemObj != null)
            particleSystem = particleSystemObj.GetComponent<ParticleSystem>();
        if (particleSystemObj2 != null)
            particleSystem2 = particleSystemObj2.GetComponent<ParticleSystem>();
    }
    public void NewEvent()
    {
        Debug.Log("HELLO");
        m_event.Invoke();
    }
    public void ollieLandedEvent()
    {
        // Moves the emitter to the tail bone before playing, so the particles appear where the
        // tail is.
        particleSystemObj2.transform.position = bone5Transform.position;
        particleSystem2.Play();
    }

    public void ollieLandEvent()
    {
        audioSource2.Play();
    }
    public void TailDownEvent()
    {
        // Picks either slap clip with roughly even odds.
        if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
        {
            audioSource.clip = slapClip1;
            audioSource.Play();
        }
        else
        {
            audioSource.clip = slapClip2;
            audioSource.Play();
        }
        particleSystemObj.transform.position = bone5Transform.position;
        particleSystem.Play();

        particleSystemObj2.transform.position = bone5Transform.position;
        particleSystem2.Play();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("A PRESSED");
            // On every second press AIsPressed becomes false, so the slap fires as the tail comes
            // back down.
            AIsPressed = !AIsPressed;
            if(AIsPressed == false)
            {
                TailDownEvent();
            }
            lastAPressTime = Time.time;
            // A negative Speed plays the state in reverse; with animSpeed 0.2, the values
            // alternate between 0.2 and -0.2.
            animator.SetFloat("Speed", (AIsPressed ? 1.0f : -1f) * animSpeed);
            animator.SetTrigger("Tail");
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            animator.SetTrigger("Idle");
            AIsPressed = false;
            animator.enabled= true;
        }
    }
}
