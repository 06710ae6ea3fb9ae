/*
 * Handles a hovering burger pickup. When a Player-tagged object touches it, it adds to Race's
 * shared burger count, hides itself, plays the shared burger sound and is destroyed one second
 * later. When the count reaches Race.totalBurgerCount, an alert is shown and then faded out.
 * Update bobs the burger up and down around the Y it had at Start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class CollectableBurger : MonoBehaviour
{
    public float health;
    public float maxHealth = 4000f;
    public float weightGain = 0.2f;
    public float weightDamageMultiplier = 2;
    public float fishSpeedBoost = 100;
    public UnityEngine.UI.Slider healthSlider;
    public AudioSource audioSource;
    public AudioClip hitSound;
    public AudioClip destroyedSound;
    public BoxCollider boxCollider;
    public fishPlayer m_fishPlayer;
    public ForceMode fishSpeedBoostForceMode;
    public TextMeshProUGUI alertText;
    public float fadeOutDuration = 1f; // Duration of the fade out animation
    public float displayDuration = 3f; // Duration to display the alert
    private Vector3 startPosition;
    public float hoverHeight = 0.5f;     // Height of the hover
    public float hoverDuration = 2f;     // Duration of the hover animation
    public float rotationSpeed = 45f; 
    public AnimationCurve animationCurve;

    public float animDuration = 5;
    public float tMul = 0.5f;
    public float sinMul = 0.5f;
    private void OnCollisionEnter(Collision other)
    {
        
        // Disabling the collider below keeps further contacts from counting this burger again
        // during the second before Destroy runs.
        if(other.gameObject.CompareTag("Player"))
        {
            Debug.Log("IMPULSE MAG: " + other.impulse.magnitude);
            Race.burgersFound++;
            if(Race.burgersFound == Race.totalBurgerCount)
            {
                alertText.text = "Now get back to the scale and jump on it!";
                // Waits displayDuration seconds, fades the alpha to zero over fadeOutDuration,
                // then clears the text; the alpha is not restored here.
                alertText.DOFade(0, fadeOutDuration).SetDelay(displayDuration).OnComplete(() =>
                {
                    alertText.text = "";
                });
            }
            boxCollider.enabled = false;
            GetComponent<MeshRenderer>().enabled= false;
            BurgerSoundManager.Instance.PlayBurgerSound();
            Destroy(gameObject, 1f);
        }
    }
    void StartHovering()
    {
        transform.DOMoveY(startPosition.y + hoverHeight, hoverDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    void StartRotating()
    {
        // One full turn takes 360 divided by rotationSpeed seconds, for example 8 seconds at 45
        // degrees per second, and restarts endlessly.
        transform.DORotate(new Vector3(0, 360, 0), 360f / rotationSpeed, RotateMode.FastBeyond360)
            .SetLoops(-1, LoopType.Restart)
            .SetEase(Ease.Linear);
    }
    // Start is called before the first frame update
    void Start()
    {
        health = maxHealth;
        boxCollider = GetComponent<BoxCollider>(); 
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Y swings sinMul above and below startPosition.y; with tMul 0.5, one full bob lasts
        // 2π/0.5, about 12.6 seconds.
        transform.position = new Vector3(
            transform.position.x,
            startPosition.y + Mathf.Sin(Time.time * tMul) * sinMul,
            transform.position.z
        );
    }
}
