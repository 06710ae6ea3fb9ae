/*
 * Turns horizontal mouse drags, made while the right button is held, into jumps of a separate fish
 * rigidbody. Update moves this object along x with the raw mouse axis and smooths the per-second
 * mouse rate. A small state machine on areWeFlicking records start and end positions, and the x
 * distance between them becomes dist. FixedUpdate turns dist into an upward push, plus a forward
 * push when the flick ended by releasing the button, and draws it with the LineRenderer. It then
 * clears dist and alsoMove. Longer flicks also play a sound and a delayed fin animation.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class MouseFlickCube : MonoBehaviour
{
    public Rigidbody rb;
    public ForceMode jumpForceMode;
    public float jumpForce = 10f;




    [Space(20)]
    
    [Header("Flicks")]
    public float flick1_min = 0.5f;
    public float flick1_max = 4.5f;
    public float flick2_max = 10;
    public float flick3_max = 20;
    
    [Space(20)]

    public float flick1JumpForce = 2f;
    public float flick2JumpForce = 8f;
    public float flick3JumpForce = 15f;

    [Tooltip("Are we flicking?")]
    [Space(20)]
    public bool areWeFlicking;


    public float thresForFlickStart = 1f;
    public float velocityThresForFlickEnd = 40f;
    public float flickMaxTime = 1f;

    public float mouseX;
    public float prevMouseX;
    public float speed = 1f;
    public float editorSpeed = 1f;
    public float currentVelocity, filteredVelocity;
    public float alpha = 0.1f;

    public Transform fishTransform;

    public float flick1_x = 10;
    public float flick2_x = 20;
    public float flick3_x = 30;


    public float dist;

    public float flickStartTime;
    public Vector3 flickStartPos;
    public Vector3 flickEndPos;
    public float flickEndTime;

    public float lowDistFlickFilter = 0.5f;
    public Material mat;

    public fishPlayer fishPlayer_m;

    public Rigidbody fishRb;
    private LineRenderer lineRenderer;

    public int pectoralFinIndex = 5;
    public float pectoralFinDelay = 0.1f;
    [Header("Animation")]
    public Animator animator;
    public TextMeshProUGUI text1;
    public TextMeshProUGUI text2;

    [Space(20)]
    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip audioClip;
    public AudioClip audioClip2;
    public AudioClip audioClip3;
    public int clipCount;
    public float backAndForthMovingSpeed = 1f;

    public Slider speedSlider;
    public float fishSpeed = 100f;

    public bool alsoMove;
    public float z05 = 0.5f;
    public float r = 10;
    public float maxDist = 8f;
    // Start is called before the first frame update
    void Start()
    {
        filteredVelocity = 0;
        // With vSync off the frame rate is not tied to the display, so Time.deltaTime varies, and
        // it feeds directly into currentVelocity.
        QualitySettings.vSyncCount = 0;

        if (Application.isEditor)
        {
            speed = editorSpeed;
        }
        speed = 3;

        // fishRb must be assigned and its object must carry a fishPlayer, since Update reads
        // fishPlayer_m every frame.
        fishTransform = fishRb.transform;
        fishPlayer_m = fishTransform.gameObject.GetComponent<fishPlayer>();

        text1.text = "AxisRaw: ";

        // Access the LineRenderer component on the "Force line" object
        lineRenderer = GetComponent<LineRenderer>();

        // Set the number of points (vertices) in the line
        lineRenderer.positionCount = 2;

        // Set the width and color of the line
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        // Start expects a LineRenderer on this same object; its two points let RenderForceLine
        // draw one segment.
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startColor = Color.red;
        lineRenderer.endColor = Color.yellow;
    }

    void PlayFlickSound()
    {
        audioSource.volume = PlayerPrefs.GetFloat("Vol", 0.5f);
        // The post-increment tests the old count, so calls 1, 5, 9 and so on play audioClip and
        // the rest play audioClip2. Volume comes from the "Vol" preference that
        // MenuManager.SetMasterVolume writes, with 0.5 as the default.
        if (clipCount++ % 4 == 0)
        {
            audioSource.clip = audioClip;
            audioSource.Play();
        }
        else
        {
            audioSource.clip = audioClip2;
            audioSource.Play();


        }

    }
    public void ChangeSpeed()
    {
    }

    public void ChangeSpeed2(string t)
    {
    }


    // Update is called once per frame
    void Update()
    {
        // While PauseMenuManager.isPaused is set, Update returns before reading any input, so the
        // flick state stays as it was.
        if (PauseMenuManager.isPaused)
        {
            return;
        }
        if (Application.isEditor)
        {
            speed = editorSpeed;
        }

        if (Input.GetKeyDown("1"))
        {
            audioSource.clip = audioClip;
        }
        else if (Input.GetKeyDown("2"))
        {
            audioSource.clip = audioClip2;
        }
        else if (Input.GetKeyDown("3"))
        {
            audioSource.clip = audioClip3;
        }

        // Slow-motion mode on the fish skips all flick handling, including the release branch
        // below.
        if (fishPlayer_m.toggleSlowMoMode) return; 

        if (Input.GetMouseButton(1))
        {

            // Leaving the ground mid-drag drops the flick without setting dist, so no jump is
            // queued.
            if (!fishPlayer_m.OnTheGround())
            {
                areWeFlicking = false;
                return;
            }

            mouseX = Input.GetAxisRaw("Mouse X");

            GraphDbg.Log(mouseX);



            // The cube follows the mouse along world x; this travel is what later becomes dist.
            transform.position += new Vector3(mouseX * speed * Time.deltaTime, 0f, 0f);

            if (Input.GetKey(KeyCode.Z))
            {

                // Z clears the on-screen readout and X appends each frame's raw axis value.
                text1.text = "AxisRaw: ";
            }
            else if (Input.GetKey(KeyCode.X))
            {
                text1.text += mouseX.ToString() + " ";

            }


            // Negated so leftward motion gives a positive rate; dividing by frame time gives per
            // second, e.g. -0.5 over 0.01 s gives 50.
            currentVelocity = (-mouseX) / Time.deltaTime;


            // Exponential smoothing: with alpha 0.1, filtered 0 and current 50 the result is 5, so
            // each frame moves a tenth of the way toward the newest reading.
            filteredVelocity = alpha * currentVelocity + (1 - alpha) * filteredVelocity;

            if (!areWeFlicking)
            {
                mat.color = Color.red;

                // The start time and position come from the first frame on which the smoothed rate
                // reaches thresForFlickStart.
                if (filteredVelocity >= thresForFlickStart)
                {
                    areWeFlicking = true;
                    mat.color = Color.blue;
                    flickStartPos = transform.position;
                    flickStartTime = Time.time;
                }
            }
            else if (areWeFlicking)
            {
                mat.color = Color.blue;

                // The timeout only clears the flag; the end test below still runs this frame and
                // can still record a flick.
                if (Time.time - flickStartTime > flickMaxTime)
                {
                    areWeFlicking = false;
                }

                // The flick ends when the smoothed rate drops below velocityThresForFlickEnd; dist
                // is the cube's x travel, left for the next FixedUpdate.
                if (filteredVelocity < velocityThresForFlickEnd)
                {
                    areWeFlicking = false;
                    flickEndPos = transform.position;
                    flickEndTime = Time.time;

                    dist = Mathf.Abs(flickEndPos.x - flickStartPos.x);

                    // lowDistFlickFilter gates only sound and animation; dist is already set, so
                    // FixedUpdate still applies a jump for a shorter flick.
                    if (dist > lowDistFlickFilter)
                    {
                        PlayFlickSound();

                        // The true argument makes the delay ignore Time.timeScale; the clip
                        // restarts from its beginning on layer pectoralFinIndex.
                        DOVirtual.DelayedCall(pectoralFinDelay, () => animator.Play("PectoralFinFlick", pectoralFinIndex, 0f), true);
                    }

                }
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                // C cancels an active flick without recording a distance.
                areWeFlicking = false;
                mat.color = Color.red;
            }

            prevMouseX = mouseX;
        }
        else
        {
            if (areWeFlicking)
            {
                // Releasing the button mid-flick ends it at once and sets alsoMove, so this jump
                // also pushes the fish forward.
                flickEndPos = transform.position;
                flickEndTime = Time.time;
                dist = Mathf.Abs(flickEndPos.x - flickStartPos.x);

                alsoMove = true;


                if (dist > lowDistFlickFilter)
                {

                    PlayFlickSound();
                    DOVirtual.DelayedCall(pectoralFinDelay, () => animator.Play("PectoralFinFlick", pectoralFinIndex, 0f), true);
                }


            }
            areWeFlicking = false;
            return;


        }

    }

    void FixedUpdate()
    {
        // dist is nonzero only for a flick finished since the last step and is cleared below, so
        // each flick pushes once; if several finish between steps only the last counts.
        if (dist != 0)
        {
            // The scale is dist below 2 and otherwise min(maxDist, dist)/2, so dist 1.5 gives 1.5,
            // dist 6 gives 3 and dist 20 gives 4. With flick1JumpForce 2, dist 6 pushes up by 6.
            Vector3 forceToApply = Vector3.up * flick1JumpForce * (dist < 2f ? dist : (Mathf.Min(maxDist, dist) / 2));

            if (alsoMove)
            {
                // The forward push uses the same scale with flick2JumpForce, e.g. 8 × 3 = 24 along
                // the fish's facing for dist 6.
                forceToApply += fishRb.transform.forward * flick2JumpForce * (dist < 2f ? dist : (Mathf.Min(maxDist, dist) / 2));
            }
            fishRb.AddForce(forceToApply, jumpForceMode);
            // The line is redrawn only when a force is applied, so it keeps showing the last jump.
            RenderForceLine(forceToApply);
        }

        alsoMove = false;

        dist = 0f;

    }

    void RenderForceLine(Vector3 forceDirection)
    {
        // Calculate the starting and ending positions of the line
        Vector3 startPosition = fishRb.position;
        // The end is the raw force vector added to the fish position, so the line's length equals
        // the force magnitude in world units.
        Vector3 endPosition = startPosition + forceDirection;

        // Set the positions of the line
        lineRenderer.SetPosition(0, startPosition);
        lineRenderer.SetPosition(1, endPosition);
    }
}
