/*
 * Runs a physics-driven player fish in Unity, with an alternate flying gull mode, plus its
 * cameras, health, energy meter and animation blending. Update reads the mouse and keyboard,
 * toggles the modes (slingshot aiming, time scale, ragdoll, security camera, super mode, flying)
 * and stores mouse deltas, key flags and one-shot forces in fields. FixedUpdate reads those fields
 * to apply force, gravity and yaw to the Rigidbody, then clears them. Collision callbacks set the
 * contact flags that both loops read, play impact sounds, push food objects and release waiter
 * ragdolls. Start caches the Rigidbody, bone components, orbit radii and vignette; Update skips
 * its main work while rb is null.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using TMPro;
using UnityEngine.UI;


public class fishPlayer : MonoBehaviour
{
    /// <summary>
    /// Scales mouse X into yaw degrees (mouse X × rotationSpeed × deltaTime). In the editor, Start
    /// and every Update replace it with editorRotSpeed, so inspector edits to this value only take
    /// effect in a build.
    /// </summary>
    [Space(30f)]
    public float rotationSpeed = 100.0f;
    public float editorRotSpeed = 1.0f;
    public float forwardSpeed = 10.0f;
    /// <summary>
    /// Base speed added to the curve value in LerpCurve; the boost moves the fish
    /// (forwardSpeedFaster + curve) units per second along -forward.
    /// </summary>
    public float forwardSpeedFaster = 10.0f;



    public bool usingLeftHand = true;
    /// <summary>
    /// Boost duration in seconds, passed to LerpCurve by SpeedBoostEvent.
    /// </summary>
    public float t = 2.0f;

    /// <summary>
    /// Once currentAirTime reaches this many seconds, the airborne branch of Update switches
    /// sensitivity to lowSens; before that it uses highSens.
    /// </summary>
    public float airTimeUntilLowSens = 0.1f;

    //floats for collisions
    public float fishImpactForce = 100.0f;
    /// <summary>
    /// Force mode for the push given to a waiter body along the negated contact normal.
    /// </summary>
    public ForceMode fishImpactForceMode = ForceMode.Impulse;

    // Limit the velocity of the fish to a certain amount
    public float limitVelocity = 200.0f;

    /// <summary>
    /// Multiplies mouse X into the swim push force. Update overwrites it every frame from lowSens
    /// or highSens, so values set in the inspector don't persist.
    /// </summary>
    public float sensitivity = 0.1f;
    /// <summary>
    /// Upper bound on the swim push magnitude, applied when the right button isn't held or the tail
    /// pose weight is low.
    /// </summary>
    public float maxForce = 10.0f;

    [Header("Death")]
    public bool toggleDeathEnabled = false;
    
    [Header("Collisions")]
    public float foodForceMultiplier = 1.0f;
    /// <summary>
    /// Food impulses at or below this are scaled by impulse/threshold, so the factor stays at or
    /// below 1; for example, impulse 100 with threshold 200 gives 0.5 × direction × multiplier.
    /// </summary>
    public float foodForceThreshold = 200f;
    /// <summary>
    /// Mid-range food hits use the real impulse only when a random value in [0,1] is at least this;
    /// with 0.9, roughly one hit in ten does, and the rest use foodForceStandard.
    /// </summary>
    public float foodRandom = 0.9f;
    public float foodForceStandard = 1.0f;

    /// <summary>
    /// Food impulses at or above this pass their full magnitude through, skipping the random
    /// choice.
    /// </summary>
    public float foodForceHighThreshold = 600.0f;

    public float moveAutoMultiplier = 5.0f;
    public float rayDistance = 100.0f;
    public float localGravity = 100.0f;
    public float rayDragDistance = 20.0f;

    public float jumpComboMultiplier2 = 6.0f;
    public float jumpComboMultiplier3 = 10.0f;

    public float goingDownDetectionAngleThreshold = 10.0f;

    public float groundDrag = 15.0f;
    public float airDrag  = 4.0f;

    public float maxMouseMagn = 5.0f;

    /// <summary>
    /// Toggled with B. While true, FixedUpdate runs only the flying branch and Update returns after
    /// the flying controls, so the tail, pose and ground logic is skipped.
    /// </summary>
    public bool toggleFlyingMode = false;

    public Material handMat;


    public float flyForwardForce = 10.0f;
    public float gravityDivisor = 2.0f;
    /// <summary>
    /// Constant downward force applied every physics step while flying.
    /// </summary>
    public float flightLocalGravity = 100.0f;

    /// <summary>
    /// Flying speed cap; a faster velocity is rescaled to this length with its direction kept.
    /// </summary>
    public float flyLimitVelocity = 100.0f;

    /// <summary>
    /// Falling below this x position makes FixedUpdate zero the velocity and move the fish back to
    /// startingPos.
    /// </summary>
    public float endX = -30000.0f;

    /// <summary>
    /// Drives the fish's uniform scale through Weight2Scale (weight × 1.5); AddWeight changes it.
    /// </summary>
    public float weight = 1f;

    /// <summary>
    /// Each unit of weight added grows every orbit radius by this much, tweened over
    /// orbitRadIncrementTime seconds.
    /// </summary>
    public float orbitRadIncrement = 30f;
    public float orbitRadIncrementTime = 1f;

    /// <summary>
    /// Toggled with key 1: true tweens the free-look Y axis to 0.5, false tweens it to 1.
    /// </summary>
    public bool toggleCloseUpCamera = true;

    public float closeUpCamTransitionSpeed = 2.0f;
    /// <summary>
    /// Time.timeScale while key-6 slow motion is on; defaultTimeScale applies when it is off.
    /// </summary>
    public float timeScale = 0.5f;
    public float defaultTimeScale = 1f;

    /// <summary>
    /// Sampled with the 0–1 fraction of boost time elapsed; the result adds to forwardSpeedFaster.
    /// </summary>
    public AnimationCurve speedBoostCurve;

    private AudioSource audioSource;

    public bool toggleBigDragMode = false;

    /// <summary>
    /// Shared by every running LerpCurve coroutine; each one resets it when it starts.
    /// </summary>
    private float timeElapsed = 0.0f;

    /// <summary>
    /// Copy of forwardSpeed taken in Start.
    /// </summary>
    public float forwardSpeedOG;


    /// <summary>
    /// Seconds spent off the ground, counted in Update. It resets to 0 on ground contact and is
    /// shown in airTimeText.
    /// </summary>
    public float currentAirTime = 0.0f;

    private Rigidbody rb;

    private Vector3 previousMousePosition;

    public TextMeshProUGUI airTimeText;

    public TextMeshProUGUI turnAngleText;

    public TextMeshProUGUI avgVelocityText;

    public float lineStartWidth = 1f;
    public float lineEndWidth = 1f;

    /// <summary>
    /// Height above the fish where the trajectory preview starts.
    /// </summary>
    public float upFactor = 2.0f;
    /// <summary>
    /// Used both as the preview's initial speed and as the launch force magnitude. Holding the
    /// right button and moving the mouse vertically changes it, clamped to the min and max below.
    /// </summary>
    public float slowMoSlingshotForce = 4500.0f;
    public float slowMoSlingshotForceSliderSensitivity = 100.0f;
    public float slowMoSlingshotMinForce = 100.0f;
    public float slowMoSlingshotMaxForce = 10000.0f;

    /// <summary>
    /// The preview samples times 0, timeStep, …, (numberOfPoints−1)·timeStep; 30 points at 0.1
    /// cover 0 to 2.9 seconds.
    /// </summary>
    public int numberOfPoints = 30;
    public float timeStep = 0.1f;
    /// <summary>
    /// Radius of the overlap test at each predicted point; the first point that touches layerMask
    /// ends the line.
    /// </summary>
    public float sphereRadius = 10f;
    [Header("Waiter")]

    public GameObject waiterGameObj;

    public Animator animator;

    private Rigidbody[] ragdollRigidbodies;
    /// <summary>
    /// Indices 0, 1 and 2 match collision layers 8, 9 and 10. Each entry needs a direct child whose
    /// name starts with "SkelMesh", or the ragdoll lookup gets null.
    /// </summary>
    public GameObject[] waiterObjs;

    public TextMeshProUGUI Text;



    /// <summary>
    /// Both flags reflect only the most recent OnCollisionEnter; a collision with anything else
    /// clears them.
    /// </summary>
    public bool collidingWithBowl;
    public bool collidingWithTray;


    /// <summary>
    /// Shown and hidden with G. While the guide is active, health doesn't drain out of water.
    /// </summary>
    public GameObject guideObj;


    public bool toggleGuideActive = false;

    /// <summary>
    /// Force mode for the mouse-driven swim push in FixedUpdate.
    /// </summary>
    public ForceMode forceMode;

    public bool toggleSuperMode = false;
    public float superModeTransitionTime = 2f;

    /// <summary>
    /// If currentPoseWeight is at or below this, the swim push is capped at maxForce even while the
    /// right button is held.
    /// </summary>
    public float poseWeightThresholdForMove = 0.2f;

    /// <summary>
    /// Downward force applied every swim physics step. The trajectory preview also uses it,
    /// negated, as its gravity.
    /// </summary>
    public float fishLocalGravity = 4000f;

    public float flyLocalGravity;

    public float flyTurnSpeed = 10.0f;


    public ForceMode torqueForceMode;

    public bool onSurface = false;
    public bool nowColliding = false;

    public float timeSinceGroundLanding = -1f;

    /// <summary>
    /// Shown in Text. ResetJumpsInRow sets it to 0 after a landing unless doWeJump is set first;
    /// FixedUpdate resets counts above 2 on a jump step.
    /// </summary>
    public int jumpsInRow = 0;

    public Vector3 leftHandPos = new Vector3(139,-20,-62);
    public Vector3 leftHandRot = new Vector3(0,356.64053F,00f);

    public Vector3 rightHandPos = new Vector3(129.3f,-17.9f,-54.5f);
    public Vector3 rightHandRot = new Vector3(0, 88.564026F, 0);

    public float rayLenPPP = 10f;

    public Transform rootFishTransform;

    public CapsuleCollider bodyCapsuleCollider;

    /// <summary>
    /// Point in the gull's local space that flying turns rotate around; also drawn as a gizmo.
    /// </summary>
    public Vector3 turnRotationPivotPoint;

    /// <summary>
    /// Whether right mouse was held in the latest Update; FixedUpdate reads it to decide whether to
    /// cap the push.
    /// </summary>
    public bool mb1_down = false;


    /// <summary>
    /// Set and cleared by triggers tagged "Water". Only the last enter or exit counts, so leaving
    /// one of two overlapping water volumes clears it.
    /// </summary>
    public bool inWater = false;

    public ForceMode foodForceMode;

    [Header("Health")]
    public float health = 100.0f;
    /// <summary>
    /// Health lost per second out of water; healthRegainRate is the per-second gain, capped at
    /// maxHealth.
    /// </summary>
    public float damageRateWhileNotInWater = 1.0f;
    public float healthRegainRate = 10.0f;
    public float maxHealth = 100.0f; 

    /// <summary>
    /// Shows health truncated to an integer.
    /// </summary>
    public Slider progressBar;


    public ForceMode gravityForceMode;

    public Vector3 flyTurnVector;

    /// <summary>
    /// Switches on when speed reaches magnitudeThresholdForDragStart and off when speed falls below
    /// magnitudeThresholdForDragStop, but only while a contact flag is set.
    /// </summary>
    public bool nowDragging = false;

    public float groundFriction = 20.0f;

    /// <summary>
    /// Raw mouse axes stored by Update and read by FixedUpdate, which may run zero or several times
    /// per frame.
    /// </summary>
    private float mouseXXX;
    private float mouseYYY;
    private bool mouseBtnDown;

    public float magnitudeThresholdForDragStop = 5.0f;

    public float magnitudeThresholdForDragStart = 1.0f;

    /// <summary>
    /// Rigidbody drag set every flying physics step. It replaces the airDrag that the H boost sets
    /// in Update.
    /// </summary>
    public float flyDrag;

    public bool onSurfaceDrag;

    public bool toggleHandVisibility = true;

    public GameObject fishBoardObj;
    public GameObject gullObj;


    public ForceMode flyForwardForceMode;

    /// <summary>
    /// W applies this force downward and S upward, using flyVerticalForceMode.
    /// </summary>
    public float flyVerticalForce;
    public ForceMode flyVerticalForceMode;
    public ForceMode localGravityForceMode;

    public float flyHorizontalForce;
    public ForceMode flyHorizontalForceMode;

    /// <summary>
    /// Key states sampled in Update so FixedUpdate uses the latest frame's input.
    /// </summary>
    public bool aPressed;
    public bool dPressed;
    public bool wPressed;
    public bool sPressed;

    public PhysicMaterial physicMaterial;

    [Header("Spawning")]
    public Vector3 startingPos;
    /// <summary>
    /// Destinations for loadRestaurantLevel and loadTutorialLevel.
    /// </summary>
    public Vector3 restaurantLevelStartingPos;
    public Vector3 tutorialLevelStartingPos;

    public Transform handTransform;
    public Transform gullTransform;

    /// <summary>
    /// When set, the next FixedUpdate zeroes velocity, moves rb to startingPos, clears the flag and
    /// skips the rest of that step.
    /// </summary>
    public bool restarted;

    [Header("Cameras")]
    public Camera camera;

    public Transform cameraTransform;

    /// <summary>
    /// Camera culling mask captured in Start; restored every frame the security camera is off.
    /// </summary>
    private int originalCullingMask;

    public CinemachineFreeLook freeLookCamera;
    /// <summary>
    /// Copies of the free-look orbits taken in Start; only their radii are read, to seed the
    /// tweened values.
    /// </summary>
    public CinemachineFreeLook.Orbit topOrbit;
    public CinemachineFreeLook.Orbit midOrbit;
    public CinemachineFreeLook.Orbit lowOrbit;
    /// <summary>
    /// Tween targets written by AddWeight; Update copies them into the free-look orbits each frame.
    /// </summary>
    public float topRadius;
    public float midRadius;
    public float lowRadius;


    [Header("Security Cameras")]
    public bool toggleSecurityCam;
    public GameObject secCam1;
    public GameObject secCam2;

    /// <summary>
    /// Set to secCam1 in Start; its tag, "cam1" or "cam2", decides which culling change applies.
    /// </summary>
    public GameObject currentSecCam;
    public GameObject prevSecCam;

    public bool toggleAutoMove = false;

    public Volume secCamVolume;

    public TextMeshProUGUI dateText;
    public TextMeshProUGUI camText;

    public ForceMode tailForceMode;

    /// <summary>
    /// F applies tailForceMultiplier × tailForceDir at this transform's position, with
    /// tailForceMode.
    /// </summary>
    public Transform tailForcePos;

    public float tailForceMultiplier = 10.0f;

    /// <summary>
    /// Forward force applied each frame H is held while flying.
    /// </summary>
    public float turnSpeedBoost = 20.0f;

    public Vector3 tailForceDir;

    /// <summary>
    /// Yaw in degrees, set from mouse X while left mouse is held and applied then zeroed by
    /// FixedUpdate. Update overwrites it, so with several frames between physics steps only the
    /// latest value is applied; with several steps per frame only the first one turns.
    /// </summary>
    public float rotationAmount = 0.0f;
    public float rotationAmountY = 0.0f;

    public ForceMode turnSpeedBoostForceMode;

    /// <summary>
    /// Gizmo sphere radius and ray length only.
    /// </summary>
    public float radius = 10.0f;
    public float rayLen = 10.0f;
    [Header("Cameras")]
    public GameObject flyCam;
    public GameObject fishCam;

    [Header("Ragdoll")]
    public bool toggleRagdollMode = false;

    public GameObject tailBone;
    public GameObject headBone;

    /// <summary>
    /// Head and tail components are cached in Start from headBone and tailBone, which need a
    /// CapsuleCollider, HingeJoint and Rigidbody each.
    /// </summary>
    private Rigidbody tailRb;
    private Rigidbody headRb;

    private HingeJoint tailHingeJoint;
    private HingeJoint headHingeJoint;

    private CapsuleCollider tailCapsuleCollider;
    private CapsuleCollider headCapsuleCollider;


    [Header("Slow Mo")]
    public bool toggleActualSlowmoMode;
    /// <summary>
    /// Scaled with the time scale so physics steps stay the same per real second; for example, 0.02
    /// × 0.5 gives 0.01, still 50 steps per unscaled second.
    /// </summary>
    public float defaultFixedDeltaTime;

    [Header("Slingshot")]
    public bool toggleSlowMoMode = false;

    public Vector3 initialVelocityOfFish;

    public GameObject slowMoModeVCam;
    public Transform slingshotAim;
    public ForceMode slowMoSlingshotForceMode;
    /// <summary>
    /// Queued by E in Update, applied once by the next FixedUpdate, then zeroed so it fires only
    /// once.
    /// </summary>
    public Vector3 slowMoSlingshotForceToApply;

    public LineRenderer trajectoryLineRenderer;
    public LayerMask layerMask;

    /// <summary>
    /// True while LeftShift is held; it blocks the jump-combo reset in FixedUpdate.
    /// </summary>
    private bool toggleAbsoluteJumpMode;

    [Space(20f)]
    [Header("Audio")]
    public AudioSource audioSource2;
    public AudioClip ambientAudioClip;
    public AudioSource windowAudioSource;

    [Space(20f)]
    public GameObject handObj;

    [Header("Animation")]
    public Transform tailBone007;
    /// <summary>
    /// Layers checked by the tail sphere cast and overlap that decide whether the tail is near the
    /// ground.
    /// </summary>
    public LayerMask layerMask007;

    /// <summary>
    /// Radius of the tail sphere tests; tailSphereCastDownRay is how far the cast reaches downward.
    /// </summary>
    public float tailBone007SphereRadius = 10.0f;
    public float tailSphereCastDownRay = 10.0f;

    /// <summary>
    /// Lower bound on pose weight while the tail is near the ground, and the level the recovery
    /// step climbs back to.
    /// </summary>
    public float tailPoseMinClamp = 0.7f;
    public float tailBendDownSpeed = 1.0f;
    public float tailBendUpSpeed = 1.0f;
    public float tailClipRecoverSpeed = 10f;
    /// <summary>
    /// Turns upward speed into extra bend-down rate: rate = tailBendDownSpeed × (1 + vy/divisor),
    /// so vy 1000 with divisor 2000 gives 1.5×.
    /// </summary>
    public float divisor = 2000f;
    /// <summary>
    /// Tail pose blend in 0–1, sent to the animator parameter "New Float".
    /// </summary>
    public float currentPoseWeight;
    public float animMouseSens = 4f;
    public float poseWeightPrecision = 0.1f;
    //for fish idle anims
    [Header("Fish Idle Animations")]

    public bool toggleBodyBreathing = false;

    public bool toggleDorsalFinIdle = false;

    public bool toggleAnalFinIdle = false;

    public bool toggleIdleMode = true;
    public bool toggleDorsalFinLayerIndex = false;


    /// <summary>
    /// Animator layer indices whose weights keys 2 and 3 set to 1 or 0 in idle mode.
    /// </summary>
    public int fullBodyBreathingLayerIndex;
    public int dorsalFinLayerIndex;
    /// <summary>
    /// Animator layer used to play PectoralFinFlick.
    /// </summary>
    public int pectoralFinIndex = 5;


    [Header("VFX")]

    public bool alreadySplashed = false;
    public Transform bone008;
    /// <summary>
    /// Forward vector from the previous frame, used for the turn-angle readout.
    /// </summary>
    public Vector3 lastForward;

    /// <summary>
    /// lowSens applies while Y is held or after airTimeUntilLowSens seconds airborne; highSens
    /// applies otherwise.
    /// </summary>
    public float lowSens = 3f;
    public float highSens = 23f;
    [Header("Post Processing")]
    public Volume volume;
    /// <summary>
    /// Fetched from the volume profile in Start. The profile needs a Vignette override for the
    /// low-health pulse to write to.
    /// </summary>
    private Vignette vignette;
    /// <summary>
    /// The pulse swings between these two: amplitude (max−min)/2 around (max+min)/2. For example,
    /// min 0.2 and max 0.6 give 0.4 ± 0.2.
    /// </summary>
    public float minVignetteIntensity;
    public float maxVignetteIntensity;
    public float redVignetteIntensity = 2.0f;
    /// <summary>
    /// Multiplies Time.time inside the sine, so higher values pulse faster.
    /// </summary>
    public float redVignetteSinFrequency = 1.0f;
    public Slider sensSlider;
    public Slider rotSlider;
    public bool toggleEsc = false;
    public GameObject securityCam;

    /// <summary>
    /// The fish counts as idle once this many seconds pass since right mouse was last held
    /// (lastRMBtime).
    /// </summary>
    public float timeUntilIdle = 0.5f;

    public float lastRMBtime = 0;

    /// <summary>
    /// Energy meter: it fills at blueSlideRate per second, drains at blueSlideDecRate while usingE,
    /// and must be full for E to switch super mode.
    /// </summary>
    public Slider blueSlider;

    public GameObject textE;

    public bool usingE = false;
    public float blueSlideDecRate = 2.0f;
    public float blueSlideRate = 2.0f;
    public float blueSliderMax = 30f;


    public Vector3 posLastFrame;
    public float slideDrag;

    /// <summary>
    /// Offset from the fish where the super-mode particle system is placed, both on entry and
    /// during the scale tween.
    /// </summary>
    public Vector3 auraOffset;
    public AudioSource lightsaberAudioSource;
    /// <summary>
    /// Seconds on the audio DSP clock before the super-mode sound starts.
    /// </summary>
    public float lightsaberSoundDelay = 1f;
    /// <summary>
    /// Weight added when super mode starts and removed when it ends.
    /// </summary>
    public float startAdd = 1f;

    /// <summary>
    /// Copied into the static checkpointTransform each frame it is non-null; the static keeps the
    /// value through scene reloads.
    /// </summary>
    public Transform currentCheckpointTransform;
    public static Transform checkpointTransform;

    /// <summary>
    /// Y position from the previous Update. Exactly 0 counts as grounded, which includes the first
    /// frame, since the field starts at 0.
    /// </summary>
    public float prevY;

    public float groundDetectThreshold = 0.2f;
    public float adRotSpeed = 10f;

    /// <summary>
    /// Starts LerpCurve for t seconds; calling again while a boost runs starts a second coroutine
    /// alongside it.
    /// </summary>
    public void SpeedBoostEvent()
    {
        StartCoroutine(LerpCurve(t));
    }

    //Coroutine to perform the animation
    IEnumerator LerpCurve(float duration)
    {
        
        // Resetting the shared timer makes the loop condition start from zero. Time.time follows
        // timeScale, so slow motion stretches the boost.
        timeElapsed = 0f;
        
        float startTime = Time.time;
        // Ends once elapsed time reaches duration; ratio is clamped so the curve is never read
        // past 1. For example, duration 2 after 1 s reads the curve at 0.5.
        while (timeElapsed < duration)
        {
            
            //Increment our timer
            timeElapsed = Time.time - startTime;
            //Use the Mathf.Clamp01 function to set our ration from 0 to 1 and get cleaner values
            float ratio = Mathf.Clamp01(timeElapsed/duration);

            //Retrieve our curve value using our ratio

            float cur = speedBoostCurve.Evaluate(ratio);

            // Moves the transform directly rather than through a force, so this adds on top of the
            // Rigidbody's motion. At 50 fps with speed 10 and curve 2, that is 12 × 0.02 = 0.24
            // units per frame.
            transform.position +=  -transform.forward*(forwardSpeedFaster + cur)*Time.deltaTime;

            yield return null;

        }
    }

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Water")) {
            inWater = true;
        }
    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject.CompareTag("Water")) {
            inWater = false;
        }
    }
    /// <summary>
    /// Sets the flag on every physics step while any contact lasts, which restores it after
    /// OnCollisionEnter clears it for a non-ground hit.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        nowColliding = true;
        
    }

    /// <summary>
    /// Any exit clears nowColliding even if other contacts remain, until the next OnCollisionStay.
    /// A tray becomes kinematic again, so it freezes where the fish left it.
    /// </summary>
    void OnCollisionExit(Collision other)
    {
        nowColliding = false;
        if (other.gameObject.CompareTag("Tray")) {
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

     /// <summary>
     /// Checks the hit object's layer: 13 plays the window sound at the impact point, 16 and 17
     /// play the object's own clip, 15 pushes food and 8–10 release a waiter ragdoll. It then
     /// updates the ground, bowl, tray and death state.
     /// </summary>
     void OnCollisionEnter(Collision other) {
        //if the fish hits a wall in the window audio layer
        if (other.gameObject.layer == 13) {
            // Moves the window sound source to the first contact point so the sound comes from the
            // impact.
            Vector3 touch = other.contacts[0].point;
            windowAudioSource.gameObject.transform.position = touch;
            // The "Vol" preference defaults to 0.5 when it was never saved.
            windowAudioSource.volume = PlayerPrefs.GetFloat("Vol", 0.5f);
            windowAudioSource.Play();
        }
         if (other.gameObject.layer == 17) {
            // An object on this layer without ObjectWithAudio throws inside the try, and the catch
            // discards it, so the hit is silent.
            try {
            other.gameObject.GetComponent<ObjectWithAudio>().PlayAudioClip();
            } catch {
                
            }
        }

         if (other.gameObject.layer == 16) {
             try {
                    other.gameObject.GetComponent<ObjectWithAudio>().PlayAudioClip();
                } catch{

                }
        }

             if (other.gameObject.layer == 15) {
                

                

                Vector3 contactPoint = other.contacts[0].point;

                Vector3 impactDirection;

                // Picks, with even odds, whether food is pushed along the fish's forward or
                // straight up.
                if (UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f) {
                    impactDirection = this.transform.forward;
                }
                else {
                    impactDirection = Vector3.up;
                }

                

                

                float forceMagnitude;

                if (UnityEngine.Random.Range(0.0f, 1.0f) >= foodRandom) {
                    forceMagnitude = other.impulse.magnitude;
                } 
                else {
                    forceMagnitude = foodForceStandard;
                }

                //if the force of the fish impact is less than a threshold then scale it down by that threshold.
                 if (other.impulse.magnitude <= foodForceThreshold)
                {
                   
                    other.rigidbody.AddForceAtPosition(other.impulse.magnitude/foodForceThreshold * impactDirection * foodForceMultiplier, contactPoint, foodForceMode);

                }
                else {
                    if (other.impulse.magnitude >= foodForceHighThreshold) {
                        other.rigidbody.AddForceAtPosition(other.impulse.magnitude * impactDirection * foodForceMultiplier, contactPoint, foodForceMode);
                    }
                    else {
                        other.rigidbody.AddForceAtPosition(forceMagnitude * impactDirection * foodForceMultiplier, contactPoint, foodForceMode);
                    }
                    
                    
                }
            }  
            if (other.gameObject.layer == 8)
            {

                //signify that the waiter has been hit
                GameObject skelMeshObj = null;

                // If several children match, the last one found is used.
                foreach (Transform sktransformm in waiterObjs[0].transform)
                {
                    if (sktransformm.gameObject.name.StartsWith("SkelMesh"))
                    {
                        skelMeshObj = sktransformm.gameObject;
                    }
                }

                // Setting every body under the mesh to non-kinematic hands the waiter over to
                // physics; nothing here makes them kinematic again.
                Rigidbody[] ragdollRigidbodies = skelMeshObj.GetComponentsInChildren<Rigidbody>();

                // Iterate over the ragdoll rigidbodies
                foreach (Rigidbody rb in ragdollRigidbodies)
                {
                    // Set the rigidbody's isKinematic property to false
                    // This will activate the ragdoll physics for that rigidbody
                    rb.isKinematic = false;
                }
                // Pushes the waiter's own Rigidbody by fishImpactForce along the negated first
                // contact normal.
                other.rigidbody.AddForce(-other.contacts[0].normal * fishImpactForce, fishImpactForceMode);


            }
            else if (other.gameObject.layer == 9)
            { 
                            //signify that the waiter has been hit
                GameObject skelMeshObj = null;

                foreach (Transform sktransformm in waiterObjs[1].transform)
                {
                    if (sktransformm.gameObject.name.StartsWith("SkelMesh"))
                    {
                        skelMeshObj = sktransformm.gameObject;
                    }
                }

                Rigidbody[] ragdollRigidbodies = skelMeshObj.GetComponentsInChildren<Rigidbody>();

                // Iterate over the ragdoll rigidbodies
                foreach (Rigidbody rb in ragdollRigidbodies)
                {
                    // Set the rigidbody's isKinematic property to false
                    // This will activate the ragdoll physics for that rigidbody
                    rb.isKinematic = false;
                }
                other.rigidbody.AddForce(-other.contacts[0].normal * fishImpactForce, fishImpactForceMode);


            }
            else if (other.gameObject.layer == 10)
            {
                        //signify that the waiter has been hit
                GameObject skelMeshObj = null;

                foreach (Transform sktransformm in waiterObjs[2].transform)
                {
                    if (sktransformm.gameObject.name.StartsWith("SkelMesh"))
                    {
                        skelMeshObj = sktransformm.gameObject;
                    }
                }

                Rigidbody[] ragdollRigidbodies = skelMeshObj.GetComponentsInChildren<Rigidbody>();

                // Iterate over the ragdoll rigidbodies
                foreach (Rigidbody rb in ragdollRigidbodies)
                {
                    // Set the rigidbody's isKinematic property to false
                    // This will activate the ragdoll physics for that rigidbody
                    rb.isKinematic = false;
                }
                other.rigidbody.AddForce(-other.contacts[0].normal * fishImpactForce, fishImpactForceMode);


            }


            // Layer 7 counts as ground; entering any other collider clears the flag until the next
            // OnCollisionStay.
            if (other.gameObject.layer == 7)
            {
                nowColliding = true;
            }
            else
            {
                nowColliding = false;
            }

                if (other.gameObject.CompareTag("Bowl"))
                {
                    collidingWithBowl = true;
                }

                else
                {
                    collidingWithBowl = false;
                }

                // The tray becomes dynamic on contact and kinematic again in OnCollisionExit, so
                // it only moves while touched; it needs a Rigidbody.
                if (other.gameObject.CompareTag("Tray"))
                {
                  other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    collidingWithTray = true;
                }
                else
                {
                    collidingWithTray = false;
                }

                // Only active after X turns death on; it teleports the transform and stops the
                // fish.
                if (toggleDeathEnabled && other.gameObject.CompareTag("Die"))
                {   
                    rb.velocity *= 0.0f;
                    transform.position = startingPos;
                }

        }

        /// <summary>
        /// Teleports through rb.position with zero velocity, then advances the physics scene one
        /// fixed step right away.
        /// </summary>
        public void loadRestaurantLevel() {
            rb.position = restaurantLevelStartingPos;
            rb.velocity *= 0.0f;

            Physics.Simulate(Time.fixedDeltaTime);
        }
        public void loadTutorialLevel() {
            rb.position = tutorialLevelStartingPos;
            rb.velocity *= 0.0f;

            Physics.Simulate(Time.fixedDeltaTime);
        }


    /// <summary>
    /// Samples the projectile formula p = p0 + v·t + ½·g·t² on the y axis. For example, v =
    /// (0,100,0), g = −4000 and t = 0.1 give a y offset of 10 − 20 = −10.
    /// </summary>
    public List<Vector3> PredictTrajectory(Vector3 initialPosition, Vector3 initialVelocity, float gravity) {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < numberOfPoints; i++) {
            // This local t hides the boost-duration field of the same name.
            float t = i * timeStep;
            Vector3 newPoint = initialPosition + initialVelocity * t + 0.5f * new Vector3(0f, gravity, 0f) * (t * t);
            // Stops before adding a point that overlaps layerMask; if the very first point
            // overlaps, the list is empty and no line is drawn.
            if (Physics.OverlapSphere(newPoint, sphereRadius, layerMask).Length > 0) {
                break; // Stop simulation if a collision is detected
            }
            points.Add(newPoint);
        }
        return points;
    }


    /// <summary>
    /// Enters super mode: places and plays the aura, grows weight by startAdd with a tween,
    /// schedules the sound and tweens the camera Y axis to 1.
    /// </summary>
    public void Normal2Super() {
        particleSystem.gameObject.transform.position = transform.position + auraOffset;

        particleSystem.Play();
        AddWeight(startAdd,true);
        
        // Scheduling on the DSP clock delays the sound by lightsaberSoundDelay seconds from now.
        lightsaberAudioSource.PlayScheduled(AudioSettings.dspTime + lightsaberSoundDelay);

        DOTween.To(()=> freeLookCamera.m_YAxis.Value , x=> freeLookCamera.m_YAxis.Value = x, 1, closeUpCamTransitionSpeed);
        
    }

    /// <summary>
    /// Leaves super mode: Stop followed by Clear removes live particles at once, the sound pauses,
    /// weight snaps back without a tween and the camera returns to Y 0.5.
    /// </summary>
    public void Super2Normal() {
        
        particleSystem.Stop();
        particleSystem.Clear();
        lightsaberAudioSource.Pause();
        AddWeight(-startAdd,false);

        DOTween.To(()=> freeLookCamera.m_YAxis.Value , x=> freeLookCamera.m_YAxis.Value = x, 0.5f, closeUpCamTransitionSpeed);
    }

    /// <summary>
    /// Weight accumulates across calls; scale is weight × 1.5. For example, weight 1 plus 1 gives
    /// 2, so scale 3.
    /// </summary>
    public void AddWeight(float addAmount, bool lerp = false) {
        weight += addAmount;
        Vector3 newVec = transform.localScale;
        Vector3 newScale = Vector3.one*Weight2Scale(weight);

        // Without a tween, the scale jumps straight to the new weight.
        if (!lerp) {transform.localScale = Vector3.one*Weight2Scale(weight);}
        else {
            // Tweens a local copy of the scale toward the target and writes it to the transform on
            // each update, moving the aura along with it.
            DOTween.To(()=> newVec , x=> newVec = x, newScale, superModeTransitionTime).OnUpdate(()=> {
                particleSystem.gameObject.transform.position = transform.position + auraOffset;
                
                transform.localScale = newVec;
            });
        }


        // Plays the component's own AudioSource at the saved volume on every weight change.
        audioSource.volume = PlayerPrefs.GetFloat("Vol", 0.5f);
        audioSource.Play();
        // Each call changes all three orbits by orbitRadIncrement per unit of addAmount, so a
        // negative add when leaving super mode takes back what entering gave.
        DOTween.To(x => topRadius = x, topRadius, topRadius + orbitRadIncrement * addAmount, orbitRadIncrementTime);

        DOTween.To(x => midRadius = x, midRadius, midRadius + orbitRadIncrement * addAmount, orbitRadIncrementTime);

        DOTween.To(x => lowRadius = x, lowRadius, lowRadius + orbitRadIncrement * addAmount, orbitRadIncrementTime);

    }

    /// <summary>
    /// Linear mapping: weight 1 gives scale 1.5, weight 2 gives 3.
    /// </summary>
    public float Weight2Scale(float weight) {
        return weight*1.5f;
    }

    /// <summary>
    /// Cleared at the end of every swim physics step; while it is true, ResetJumpsInRow exits
    /// without resetting the count.
    /// </summary>
    public bool doWeJump;

    /// <summary>
    /// Applies the input stored by Update. Order: pending restart, out-of-bounds reset, slingshot
    /// impulse, then either the flying branch or swim gravity, push force and yaw.
    /// </summary>
    void FixedUpdate() {
        // Uses rb.position so the teleport goes through the physics body, then skips this step.
        if(restarted) {
            rb.velocity *= 0.0f;
            rb.position = startingPos;

            restarted = false;
            return;
        }





        if (transform.position.x < endX) {
            rb.velocity *= 0.0f;
            transform.position = startingPos;
            return;
        }



        if (rb == null) {
            return;
        }
        // Applies the queued launch once and zeroes it so the next step doesn't repeat it.
        if (toggleSlowMoMode) {
            rb.AddForce(slowMoSlingshotForceToApply, slowMoSlingshotForceMode);
            slowMoSlingshotForceToApply = Vector3.zero;
            }

            // Flying returns before the swim code, so rotationAmount and the swim push are neither
            // applied nor cleared here.
            if (toggleFlyingMode) {
                rb.drag = flyDrag;

                //go up and down
                 if(wPressed) {
                // W pushes down and S pushes up.
                rb.AddForce(-flyVerticalForce*Vector3.up, flyVerticalForceMode);
            }

           
            if (sPressed) {
                rb.AddForce(flyVerticalForce*Vector3.up, flyVerticalForceMode);
            }

            //go right and left
             if (aPressed) {
                rb.AddForce(flyHorizontalForce*-transform.right, flyHorizontalForceMode);

            }

            if (dPressed) {
                rb.AddForce(flyHorizontalForce*transform.right, flyHorizontalForceMode);
            }

            rb.AddForce(flightLocalGravity*Vector3.down, localGravityForceMode);
            rb.AddForce(flyForwardForce*transform.forward, flyForwardForceMode);
            // For example, a speed of 150 with a cap of 100 is scaled down to 100, direction
            // unchanged.
            if (rb.velocity.magnitude > flyLimitVelocity) {
                rb.velocity = rb.velocity.normalized*flyLimitVelocity;
            }
            return;
        }


       
        // The mouse-Y term is multiplied by zero, so the push is −forward × mouseX × sensitivity;
        // mouse X 0.5 at sensitivity 23 gives 11.5.
        Vector3 totalForceToAdd = ((usingLeftHand) ? transform.forward : transform.forward)*(0.0f*mouseYYY)*sensitivity + -transform.forward*mouseXXX*sensitivity;

       onSurface = false;
       onSurfaceDrag = false;
     
       // The flying branch has already returned, so fishLocalGravity is the value used here.
       rb.AddForce(((toggleFlyingMode) ? flyLocalGravity : fishLocalGravity)*Vector3.down, gravityForceMode);

       // On a jump step without LeftShift, a count above 2 resets to 0.
       if (doWeJump && !toggleFlyingMode && !toggleAbsoluteJumpMode && jumpsInRow != 2) {
           
        if (jumpsInRow > 2) {
            jumpsInRow = 0;
        }

       }
        
          

            // Either condition caps the push; for example, maxForce 10 cuts 11.5 to 10. It goes
            // uncapped only with right mouse held and pose weight above the threshold.
            if (!mb1_down) {
                totalForceToAdd = Vector3.ClampMagnitude(totalForceToAdd, maxForce);
            }
            if (currentPoseWeight <= poseWeightThresholdForMove) {
                totalForceToAdd = Vector3.ClampMagnitude(totalForceToAdd, maxForce);
            }
            rb.AddForce(totalForceToAdd, forceMode);
            // Clearing these makes each jump request and button press count for one step.
            doWeJump = false;
            mouseBtnDown = false;

                // World-space yaw, then zeroed below so each stored amount turns the fish once.
                transform.Rotate (0, rotationAmount, 0, Space.World);
                if (toggleSlowMoMode) {
                    slingshotAim.Rotate(0, rotationAmount, 0, Space.World);
                    // Converts the aim pitch to signed degrees (350 becomes −10), subtracts the
                    // mouse-Y amount and clamps to ±90, so the aim can't flip over.
                    Vector3 slingshotAimEulerAngles = slingshotAim.localEulerAngles;
                    float slingShotAimXAngle = slingshotAimEulerAngles.x;
                    if (slingShotAimXAngle > 180) {
                        slingShotAimXAngle -= 360;
                    }
                    slingShotAimXAngle = Mathf.Clamp(slingShotAimXAngle - rotationAmountY, -90f, 90f);

                    slingshotAim.localEulerAngles = new Vector3(slingShotAimXAngle,slingshotAimEulerAngles.y, slingshotAimEulerAngles.z);
                }
                rotationAmountY = 0.0f;
                rotationAmount = 0.0f;
    }

    /// <summary>
    /// Linear map of 0.5–1 onto 0–1 with clamping: 0.75 gives 0.5, and anything below 0.5 gives 0.
    /// </summary>
    public float MapValue(float value)
    {
        // Define the minimum and maximum values of the original range
        float minOriginal = 0.5f;
        float maxOriginal = 1f;
        // Define the minimum and maximum values of the desired range
        float minDesired = 0f;
        float maxDesired = 1f;

        // Clamp the input value within the original range
        value = Mathf.Clamp(value, minOriginal, maxOriginal);

        // Calculate the ratio of the value within the original range
        float ratio = (value - minOriginal) / (maxOriginal - minOriginal);

        // Calculate the mapped value within the desired range
        float mappedValue = ratio * (maxDesired - minDesired) + minDesired;

        return mappedValue;
    }
    public void ChangeRotSpeed2(string t) {
    }
    public void ChangeSens() {
    }
    public void ChangeRotSpeed() {
    }

    /// <summary>
    /// Drains per second and returns the new value for the death check; it isn't clamped at 0.
    /// </summary>
    public float LoseHealth() {
        health -= damageRateWhileNotInWater * Time.deltaTime;
        return health;
    }

    public void GainHealth() {
        health = Mathf.Min(health + healthRegainRate * Time.deltaTime, maxHealth);
    }

    /// <summary>
    /// Compares the time since right mouse was last held against timeUntilIdle.
    /// </summary>
    bool isFishIdle() {
        if (Time.time - lastRMBtime >= timeUntilIdle) {
            return true;
        } else {
            return false;
        }
    }

    public float tailNeutralDrag = 15.0f;

    public AudioClip dragClip;
    public GameObject particleSystemObj;
    public ParticleSystem particleSystem;

    public float groundTimeUntilSlowDown = 2.0f;

    public float mouseVelocityThresholdUntilHighFriction = 2.0f;

    public float maxPoseWeightForTailNeutral = 0.2f;

    /// <summary>
    /// Seconds after a landing before ResetJumpsInRow zeroes jumpsInRow.
    /// </summary>
    public float jumpComboTime = 0.2f;

    private Coroutine currentJumpsInRowCoroutine;

    /// <summary>
    /// Ring buffer of smoothed Mouse X samples, one per Update.
    /// </summary>
    public float[] values = new float[8]; // Buffer for x positions

    /// <summary>
    /// Next slot to overwrite, which is also where the oldest sample sits.
    /// </summary>
    private int mouseXSampleIndex = 0;

    /// <summary>
    /// Its color doubles as ground state: red means grounded and blue airborne, and the switch from
    /// blue back to red starts the jump-combo timer.
    /// </summary>
    public Material fishMat;
    /// <summary>
    /// Per-frame input and mode handling. Pause and energy come first, then rb checks, mode keys,
    /// cameras, health and stored input; the swim-only tail, pose and air-time logic comes last.
    /// Several keys (7 off, 1, O, T/R, and flying mode) return early and skip the rest of the
    /// frame.
    /// </summary>
    void Update() {
        // While paused, only the meter UI is hidden, and everything below, including health, is
        // frozen.
        if (PauseMenuManager.isPaused) {
            blueSlider.maxValue = blueSliderMax;
            textE.SetActive(false);
            blueSlider.enabled = false;
            blueSlider.gameObject.SetActive(false);
            return;
        } else {   
            blueSlider.maxValue = blueSliderMax;
            blueSlider.enabled = true;
            blueSlider.gameObject.SetActive(true);

            if (!usingE) {
                blueSlider.value += blueSlideRate*Time.deltaTime;
            }
            else {
                blueSlider.value -= blueSlideDecRate*Time.deltaTime;
            }
            
            // The E prompt shows only while the meter is full.
            if (blueSlider.value >= blueSliderMax) {
                textE.SetActive(true);
            } else {
                textE.SetActive(false);
            }

            // An empty meter ends super mode. Setting the value to 0.1 rather than 0 stops this
            // branch from firing again next frame.
            if (blueSlider.value <= 0f) {
                usingE = false;
                toggleSuperMode = false;
                blueSlider.value = 0.1f;
                Super2Normal();
            }

        }

        if (rb == null)
        {
            return;
        }

        

        //check if we are in editor
        if (Application.isEditor) {
            rotationSpeed = editorRotSpeed;
        }

            
        isFishIdle();


        //reset the last RMB time


        if (Input.GetMouseButton(1)) {
            lastRMBtime = Time.time;
        }

        // With LeftShift held in idle mode, the branch below plays the same clip again this frame
        // from time 0.
        if (Input.GetKeyDown("4")) {
            animator.Play("PectoralFinFlick", pectoralFinIndex, 0);
        }


        // Shift+0 toggles idle mode. In idle mode, Shift+1, 2 and 3 drive clips and layer weights
        // and layer 1 is muted; otherwise layer 1 is at full weight. The unshifted checks for 1
        // and 2 further down still run this frame.
        if (Input.GetKey(KeyCode.LeftShift))
        {

            if(Input.GetKeyDown("0")) {
                toggleIdleMode = !toggleIdleMode;
            }

            if (toggleIdleMode) {
                
                if (Input.GetKeyDown("1"))
                {
                    animator.Play("TailFlick", 0, 0);
                }
                if (Input.GetKeyDown("2"))
                {
                    toggleBodyBreathing = !toggleBodyBreathing;
                    animator.SetLayerWeight(fullBodyBreathingLayerIndex, (toggleBodyBreathing) ? 1f : 0f);
                }

                else if (Input.GetKeyDown("3"))
                {
                    toggleDorsalFinIdle = !toggleDorsalFinIdle;
                    animator.SetLayerWeight(dorsalFinLayerIndex, (toggleDorsalFinIdle) ? 1f : 0f);
                }

                else if (Input.GetKeyDown("4"))
                {
                    animator.Play("PectoralFinFlick", pectoralFinIndex, 0);
                }

                animator.SetLayerWeight(1, 0f);
            } else {
                    animator.SetLayerWeight(1, 1f);
                }
        }

       


        

        //if slow motion button is pressed
        if (Input.GetKeyDown("5"))
        {
            // Entering puts the aim at the fish's pose pitched −25° about its own x axis; the
            // free-look camera stays off while aiming.
            toggleSlowMoMode = !toggleSlowMoMode;

            slowMoModeVCam.SetActive(toggleSlowMoMode);
            freeLookCamera.enabled = !toggleSlowMoMode;

            slingshotAim.position = transform.position;

            slingshotAim.rotation = transform.rotation;

            slingshotAim.Rotate(-25f,0f,0f,Space.Self);

        }

         if (Input.GetKeyDown("6"))
        {
            // The fixed step scales with time scale so physics keeps the same real-time rate.
            toggleActualSlowmoMode = !toggleActualSlowmoMode;
            Time.timeScale = (toggleActualSlowmoMode) ? timeScale : defaultTimeScale;

            Time.fixedDeltaTime = defaultFixedDeltaTime*Time.timeScale;
           

        }

        if (Input.GetKeyDown("7"))
        {
            toggleRagdollMode = !toggleRagdollMode;

            // Ragdoll on: the body collider gives way to dynamic head and tail bodies joined to rb
            // with spring 500, the animator stops and the bones' LocalGravity components switch on
            // (both bones need one).
            if (toggleRagdollMode)
            {
                bodyCapsuleCollider.enabled = false;
                headCapsuleCollider.enabled = true;
                headRb.isKinematic = false;
                tailRb.isKinematic = false;
                tailCapsuleCollider.enabled = true;
                tailHingeJoint.connectedBody = rb;
                headHingeJoint.connectedBody = rb;
                animator.enabled = false;

                JointSpring headSpring = headHingeJoint.spring;
                headSpring.spring = 500.0f;
                headHingeJoint.spring = headSpring;

                JointSpring tailSpring = tailHingeJoint.spring;
                tailSpring.spring = 500.0f;
                tailHingeJoint.spring = tailSpring;


                tailBone.GetComponent<LocalGravity>().enabled = true;
                headBone.GetComponent<LocalGravity>().enabled = true;
            }
            else
            {
                // Ragdoll off reverses every change, detaches the joints and returns, skipping the
                // rest of this frame.
                bodyCapsuleCollider.enabled = true;
                headRb.isKinematic = true;
                headCapsuleCollider.enabled = false;
                animator.enabled = true;
                tailRb.isKinematic = true;
                tailCapsuleCollider.enabled = false;

                JointSpring headSpring = headHingeJoint.spring;
                headSpring.spring = 0.0f;
                headHingeJoint.spring = headSpring;

                JointSpring tailSpring = tailHingeJoint.spring;
                tailSpring.spring = 0.0f;
                tailHingeJoint.spring = tailSpring;


                tailHingeJoint.connectedBody = null;
                headHingeJoint.connectedBody = null;

                tailBone.GetComponent<LocalGravity>().enabled = false;
                headBone.GetComponent<LocalGravity>().enabled = false;
                return;
            }
        }

        // Returns after starting the camera tween, so the rest of this frame is skipped.
        if (Input.GetKeyDown("1"))
        {
            toggleCloseUpCamera = !toggleCloseUpCamera;
            if (toggleCloseUpCamera) {
                DOTween.To(()=> freeLookCamera.m_YAxis.Value , x=> freeLookCamera.m_YAxis.Value = x, 0.5f, closeUpCamTransitionSpeed);
            } else {
                DOTween.To(()=> freeLookCamera.m_YAxis.Value , x=> freeLookCamera.m_YAxis.Value = x, 1, closeUpCamTransitionSpeed);
            }
            return;
        }

        if (Input.GetKeyDown("2"))
        {
            toggleSecurityCam = !toggleSecurityCam;
        }

        // Both tags clear the same "ignoreCam2" bit. The else branch restores the saved mask every
        // frame, which undoes this when the camera turns off.
        if(toggleSecurityCam)
        {
            if (currentSecCam.CompareTag("cam1"))
            {
                camera.cullingMask &= ~(1 << LayerMask.NameToLayer("ignoreCam2"));
            }
            else if (currentSecCam.CompareTag("cam2"))
            {
                camera.cullingMask &= ~(1 << LayerMask.NameToLayer("ignoreCam2"));
            }


            currentSecCam.SetActive(true);
            secCamVolume.enabled = true;
            freeLookCamera.enabled = false;
            dateText.enabled = true;
            camText.enabled = true;

        }
        else
        {
            currentSecCam.SetActive(false);
            secCamVolume.enabled = false;
            freeLookCamera.enabled = !toggleSlowMoMode;
            dateText.enabled = false;
            camText.enabled = false;
            camera.cullingMask = originalCullingMask;
        }

        // Needs a full meter; usingE then starts the drain, which ends super mode when the meter
        // empties.
        if (Input.GetKeyDown(KeyCode.E) && blueSlider.value >= blueSlider.maxValue) {
            usingE = true;
            toggleSuperMode = !toggleSuperMode;
            
            //if super mode is being turned on then fix the position of the particle system, add weight and play, otherwise stop the particle system and reset weight
            if (toggleSuperMode) {
                Normal2Super();
            }
            else {
                Super2Normal();
            }
          
        }


        // The radii are tweened as plain floats by AddWeight and copied onto the free-look
        // camera's orbits here every frame, so a zoom change only shows once this line runs.
        freeLookCamera.m_Orbits[0].m_Radius = topRadius;
        freeLookCamera.m_Orbits[1].m_Radius = midRadius;
        freeLookCamera.m_Orbits[2].m_Radius = lowRadius;

        // Out of water with the guide off, health drains. Reaching 0 reloads the scene; at or
        // below half, the vignette pulses.
        if (!inWater && !toggleGuideActive) {
            if (LoseHealth() <= 0.0f) {
                //you lost!
                int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

                SceneManager.LoadScene(currentSceneIndex);
            }
            else if (health <= maxHealth/2f) {
            float redAmount = (maxVignetteIntensity - minVignetteIntensity)/2;

            float redAmountOffset = (maxVignetteIntensity + minVignetteIntensity)/2;

            float vign1 =  redAmount * Mathf.Sin(Time.time * redVignetteSinFrequency) + redAmountOffset;

            vignette.intensity.value = vign1;
            }
        }
        else {
            GainHealth();
        }

        // The cast truncates, so 49.7 shows as 49.
        progressBar.value = (int) health;

        if (Input.GetKey(KeyCode.LeftShift)) {
            toggleAbsoluteJumpMode = true;
        } else {
            toggleAbsoluteJumpMode= false;
        }

        // Snapshot for FixedUpdate, which can't rely on the GetKeyDown-style checks that are reset
        // between frames.
        mb1_down = Input.GetMouseButton(1);

        aPressed = Input.GetKey(KeyCode.A);
        dPressed = Input.GetKey(KeyCode.D);
        wPressed = Input.GetKey(KeyCode.W);
        sPressed = Input.GetKey(KeyCode.S);

        

        // Moves the transform rather than rb, then returns.
        if (Input.GetKeyDown(KeyCode.O)) {
            rb.velocity *= 0.0f;
            transform.position = startingPos;
            return;
        }


          Text.text = jumpsInRow.ToString();

        //for debug purposes
        turnAngleText.text = Vector3.Angle(lastForward, transform.forward).ToString();
        // Stored after the readout so next frame's angle measures this frame's turn.
        lastForward = transform.forward;
        //


        

        if (Input.GetKey(KeyCode.Y)) {
            // The airborne branch further down overwrites sensitivity, so Y only takes effect
            // while grounded.
            sensitivity = lowSens;
        } else {
            sensitivity = highSens;
        }

        if (Input.GetKeyDown(KeyCode.B)) {
            // Swaps the fish board and camera for the gull and flying camera.
            toggleFlyingMode = !toggleFlyingMode;


            fishBoardObj.SetActive(!toggleFlyingMode);
            gullTransform.gameObject.SetActive(toggleFlyingMode);
            flyCam.SetActive(toggleFlyingMode);
            fishCam.SetActive(!toggleFlyingMode);
        }

       if (currentCheckpointTransform != null) {
            checkpointTransform = currentCheckpointTransform;
        }

        // Reloads the current scene and returns before anything below runs this frame.
        if(Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.R))
        {
            int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;

            SceneManager.LoadScene(currentSceneIndex);
            return;
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            rb.AddForceAtPosition(tailForceMultiplier * tailForceDir, tailForcePos.position, tailForceMode);
        }

            // The dragging flag only changes while touching something.
            if (nowColliding || onSurface || onSurfaceDrag) {
                if (rb.velocity.magnitude >= magnitudeThresholdForDragStart && !nowDragging) {
                    nowDragging = true;
                    
                    
                }
                else if (rb.velocity.magnitude < magnitudeThresholdForDragStop && nowDragging) {
                    nowDragging = false;
                    
                    
                }
                
            }
        
        if (Input.GetKeyDown(KeyCode.G))
        {
            toggleGuideActive = !toggleGuideActive;
            guideObj.SetActive(toggleGuideActive);
        }

        if (Input.GetKeyDown(KeyCode.X)) {
            toggleDeathEnabled = !toggleDeathEnabled;
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            // Detaching the camera while the fish is mirrored and moved, then reattaching through
            // the parent setter, which keeps world position, leaves the camera where it was.
            Transform parentTransform = cameraTransform.parent;
            Transform childTransform = cameraTransform;

            cameraTransform.parent = null; //set cameraTransform's parent null temporarily
            usingLeftHand = !usingLeftHand;

            transform.localScale = new Vector3(-transform.localScale.x, 
          transform.localScale.y, 
          transform.localScale.z);

            if (usingLeftHand) {
                // Shifts the fish sideways by its distance to the hand; for example, a distance of
                // 5 moves it 5 units along ∓right.
                transform.position += -transform.right*(transform.position - handTransform.position).magnitude;
            } else {
                transform.position += transform.right*(transform.position - handTransform.position).magnitude;
            }

            cameraTransform.position = childTransform.position;
            cameraTransform = childTransform;
            cameraTransform.parent = parentTransform;
        }


        previousMousePosition = Input.mousePosition;

        float xMouse = Input.GetAxisRaw("Mouse X");
        float yMouse = Input.GetAxisRaw("Mouse Y");

        mouseXXX = xMouse;
        mouseYYY = yMouse;

        // Slingshot aiming: right mouse plus mouse Y tunes the launch force (100 × 0.02 × 2 = +4
        // per frame), and the preview is rebuilt every frame.
        if (toggleSlowMoMode) {
            trajectoryLineRenderer.startWidth = lineStartWidth;
            trajectoryLineRenderer.endWidth = lineEndWidth;

            if (Input.GetMouseButton(1)) {
                slowMoSlingshotForce += slowMoSlingshotForceSliderSensitivity*Time.deltaTime*yMouse;
                slowMoSlingshotForce = Mathf.Clamp(slowMoSlingshotForce,slowMoSlingshotMinForce,slowMoSlingshotMaxForce);
            }

            // The preview starts upFactor above the fish, with aim direction × force as velocity
            // and downward fishLocalGravity.
            List<Vector3> trajectoryPoints = PredictTrajectory(transform.position + Vector3.up*upFactor, slingshotAim.forward * slowMoSlingshotForce, -fishLocalGravity);

            // Matches the point count so no stale vertices remain from a longer preview.
            trajectoryLineRenderer.positionCount = trajectoryPoints.Count;
            for (int i = 0; i < trajectoryPoints.Count; i++)
            {
                trajectoryLineRenderer.SetPosition(i, trajectoryPoints[i]);
            }

            // The super-mode E check above runs earlier in this frame, so with a full meter one
            // press does both.
            if (Input.GetKeyDown(KeyCode.E)) {
                slowMoSlingshotForceToApply = slingshotAim.forward*slowMoSlingshotForce;
            }

        }

        // Flying controls: H boosts forward, and Shift+A/D yaws around the gull pivot. The return
        // skips the swim-only logic below.
        if (toggleFlyingMode) {
            //air turbo boost for gull



            if (Input.GetKey(KeyCode.H)) {
                rb.AddForce(transform.forward*turnSpeedBoost, turnSpeedBoostForceMode);
                rb.drag = airDrag;
            }

            //turn the gull left and right around its pivot point

            if (Input.GetKey(KeyCode.LeftShift)) {
               // Needs a direct child named "Gull".
               Transform gull = transform.Find("Gull");

                if (aPressed) {
                    transform.RotateAround(
                        gull.TransformPoint(turnRotationPivotPoint), 
                      gull.up, flyTurnSpeed*Time.deltaTime);
                }

                if (dPressed) {
                   
                    transform.RotateAround(gull.TransformPoint(turnRotationPivotPoint), 
                      gull.up, -flyTurnSpeed*Time.deltaTime);
                }
            }

            return;
        }


        bool tailIsOnGround = false;
        bool shouldDoTailClipAnimation = false;

        RaycastHit tailHitInfo;

        // The downward cast finds ground below, and the overlap catches layer-7 colliders already
        // touching the sphere, which a sphere cast doesn't report.
        if (UnityEngine.Physics.SphereCast(tailBone007.position, tailBone007SphereRadius, Vector3.down, out tailHitInfo, tailSphereCastDownRay, layerMask007))
        {
            shouldDoTailClipAnimation = true;
        }

        foreach (Collider collider in Physics.OverlapSphere(tailBone007.position, tailBone007SphereRadius, layerMask007))
        {
            if (collider.gameObject.layer == 7)
            {
                shouldDoTailClipAnimation = true;
                break;
            }
        }


        // Left mouse sets yaw and, in slingshot mode, pitch. Right mouse outside slingshot mode
        // bends the tail instead: for example, 0.8 + (−0.1 × 4) = 0.4, which becomes 0.7 near the
        // ground.
        if (Input.GetMouseButton(0))
        {
            mouseBtnDown = true;
            rotationAmount = mouseXXX*rotationSpeed*Time.deltaTime;

            if (toggleSlowMoMode) {
                rotationAmountY = mouseYYY*rotationSpeed*Time.deltaTime;
            }
            
        }
        else if (Input.GetMouseButton(1) && !toggleSlowMoMode)
        {
            mouseBtnDown = true;
            if (shouldDoTailClipAnimation)
            {
                currentPoseWeight = Mathf.Clamp(currentPoseWeight + mouseXXX*animMouseSens, tailPoseMinClamp, 1f);
            }
            else
            {
                currentPoseWeight = Mathf.Clamp01(currentPoseWeight + mouseXXX*animMouseSens);
            }
            



            animator.SetFloat("New Float", currentPoseWeight);
           

        }
        else {
            mouseBtnDown = false;
        }


        if (shouldDoTailClipAnimation) {
           if (!alreadySplashed) {
            alreadySplashed = true;
           }
        } else {
            alreadySplashed = false;
        }


        // Overwrites the oldest sample, then moves the index on, wrapping at the buffer end.
        values[mouseXSampleIndex] = Input.GetAxis("Mouse X");
        mouseXSampleIndex = (mouseXSampleIndex + 1) % values.Length;

        float averageVelocity = CalculateAverageVelocity();
        avgVelocityText.text = averageVelocity.ToString();

        // Grounded means any current contact, or a previous y of exactly 0.
        if (OnTheGround() || prevY == 0)
        {
            // Blue means the fish was airborne last frame, so this is a landing and starts the
            // combo countdown.
            if (fishMat.color == Color.blue) {
                //if the fish was in the air last frame start the jump combo countdown
                currentJumpsInRowCoroutine = StartCoroutine(ResetJumpsInRow(jumpComboTime));  
            }
            fishMat.color = Color.red;
            
                currentAirTime = 0.0f;
                tailIsOnGround = true;
            
        }
        else {
            
            fishMat.color = Color.blue;
            
            //when the fish is no longer on the ground then flip it when jumping
            if (Input.GetKeyDown(KeyCode.D)) {
                // D while airborne turns the board 180° about x and z.
                fishBoardObj.transform.Rotate(180f , 0f, 180f);
            }

            currentAirTime += Time.deltaTime;

            //if the fish has been in the air long enough, lower the sensitivity
            if (currentAirTime >= airTimeUntilLowSens) {
                sensitivity = lowSens;
            } else {
                sensitivity = highSens;
            }
        }
        prevY = transform.position.y;
        
        

        // While rising with the tail free and right mouse up, the pose relaxes toward 0, faster at
        // higher upward speed.
        if (rb.velocity.y > 0f) {

            if (!Input.GetMouseButton(1) && !tailIsOnGround && !shouldDoTailClipAnimation) //if the fish is not trying to move
            {
                
                currentPoseWeight -= tailBendDownSpeed*Time.deltaTime*(1f + rb.velocity.y/divisor); 
                currentPoseWeight = Mathf.Clamp01(currentPoseWeight);
                
                animator.SetFloat("New Float", currentPoseWeight);
            }
        }

        // Near the ground, the pose climbs back toward tailPoseMinClamp at tailClipRecoverSpeed
        // per second.
        if (currentPoseWeight < tailPoseMinClamp && (shouldDoTailClipAnimation || tailIsOnGround)) {
            currentPoseWeight += tailClipRecoverSpeed * Time.deltaTime;

            animator.SetFloat("New Float", currentPoseWeight);
        }

        posLastFrame = transform.position;

         airTimeText.text = currentAirTime.ToString();

    }

    
  /// <summary>
  /// Waits timeToWait scaled seconds and resets the combo count, unless doWeJump becomes true
  /// first. Several landings can leave several of these running.
  /// </summary>
  private IEnumerator ResetJumpsInRow(float timeToWait)
    {
        for (float elapsedTime = 0.0f; elapsedTime < timeToWait; elapsedTime += Time.deltaTime)
        {
            if (doWeJump)
            {
                yield break;

            }

            yield return null;
        }
        
        if (doWeJump) {
            yield break;
        }
        jumpsInRow = 0;
    }
 

    /// <summary>
    /// The consecutive differences cancel out to newest − oldest, divided by length − 1. For
    /// example, oldest 0.2 and newest 0.9 over 8 samples give 0.7 / 7 = 0.1.
    /// </summary>
    private float CalculateAverageVelocity() {
        
        float totalDifference = 0.0f;

        for (int i = 0; i < values.Length - 1; i++) {

            // Starting at the write index walks the buffer from the oldest sample to the newest.
            int index = (mouseXSampleIndex + i) % values.Length; // Calculate the index of the current value in the buffer

            int nextIndex = (index + 1) % values.Length;

            float difference = values[nextIndex] - values[index];

            totalDifference += difference;
        }

        float averageVelocity = totalDifference / (values.Length - 1);

        return averageVelocity;
    }
    
    /// <summary>
    /// Any collision counts, not just layer 7, because OnCollisionStay sets the flag for every
    /// contact.
    /// </summary>
    public bool OnTheGround() {
        return nowColliding;
    }

    private void OnDrawGizmos()
    {
        
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(tailForcePos.position, radius);
        Gizmos.DrawRay(tailForcePos.position, tailForceDir * rayLen);

        Gizmos.DrawSphere(gullTransform.TransformPoint(turnRotationPivotPoint), radius);
    }


    // Start is called before the first frame update
    void Start()
    {   
        PauseMenuManager.isPaused = false;
        //check if we are in editor
        if (Application.isEditor) {
            rotationSpeed = editorRotSpeed;
        }

        // Captured before any security-camera change so Update can restore it.
        originalCullingMask = camera.cullingMask;


        currentSecCam = secCam1;
        forwardSpeedOG = forwardSpeed;
          // Initialize the trajectory line renderer
     trajectoryLineRenderer.startWidth = 0.1f;
     trajectoryLineRenderer.endWidth = 0.1f;
    trajectoryLineRenderer.positionCount = numberOfPoints;

        headCapsuleCollider = headBone.GetComponent<CapsuleCollider>();

        headHingeJoint = headBone.GetComponent<HingeJoint>();

        headRb = headBone.GetComponent<Rigidbody>();


        tailCapsuleCollider = tailBone.GetComponent<CapsuleCollider>();

        tailHingeJoint = tailBone.GetComponent<HingeJoint>();

        tailRb = tailBone.GetComponent<Rigidbody>();

        // CinemachineFreeLook.Orbit is a struct, so these fields hold copies of the starting
        // orbits; Update writes the radii into freeLookCamera.m_Orbits itself.
        topOrbit = freeLookCamera.m_Orbits[0];
        midOrbit = freeLookCamera.m_Orbits[1];
        lowOrbit = freeLookCamera.m_Orbits[2];

        // Seeds the tweened radii from the scene's starting orbits.
        topRadius = topOrbit.m_Radius;
        midRadius = midOrbit.m_Radius;
        lowRadius = lowOrbit.m_Radius;

        audioSource = GetComponent<AudioSource>();

        // Leaves vignette null if the profile has no Vignette override.
        volume.profile.TryGet(out vignette);

        onSurface = false;

        rb = GetComponent<Rigidbody>();

        previousMousePosition = Input.mousePosition;
    }


}
