/*
 * Moves the object backward every frame, faster while Left Shift is held. Alt swaps which of two
 * cameras is enabled. Animator triggers fire for a "1" then "3" key combo, where "3" counts only
 * within timeWindow of the last "1".
 */
using UnityEngine;

public class playerScript : MonoBehaviour
{


 

    public Animator animator;

    public float moveForwardSpeed = 2f;
    public float fasterSpeed = 7f;

    
    private float time1Pressed;
    public float timeWindow = 0.05f;
    public AudioClip snare2clip;
    public AudioSource audioSource;
    public AudioClip kickDrumClip;   
    public AudioClip snareClip;



    public Camera camera1;
    public Camera camera2;

    

    void Start()
    {
        // Seeding with -timeWindow puts the last "1" press a full window before time zero. Any
        // later time then already exceeds the 0.05 s window, so "3" does nothing until "1" is
        // pressed.
        time1Pressed = -timeWindow;
    
        camera1.enabled = true;
        camera2.enabled = false;
    }


    // Update is called once per frame

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            transform.position += -transform.forward * fasterSpeed * Time.deltaTime;
        }
        else{
            transform.position += -transform.forward * moveForwardSpeed * Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt) || Input.GetKeyDown(KeyCode.RightAlt))
        {
            camera1.enabled = !camera1.enabled;
            camera2.enabled = !camera2.enabled;
        }
        
        if (Input.GetKeyDown("1"))
        {
            animator.SetTrigger("1");
            time1Pressed = Time.time;
            animator.ResetTrigger("3");
            animator.ResetTrigger("fist");
        }
        else if (Input.GetKeyDown("3") && Time.time - time1Pressed <= timeWindow)
        {
            animator.SetTrigger("3");
        }
    }
}
