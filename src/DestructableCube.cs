/*
 * Damageable block. Each hit from a Player-tagged object subtracts damage scaled by the impact and
 * the player's weight, and pushes the player forward. At zero health the block hides itself, plays
 * the shared burger sound and is destroyed one second later.
 */
using UnityEngine;
using DG.Tweening;

public class DestructableCube : MonoBehaviour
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

    private void OnCollisionEnter(Collision other)
    {
        
        if(other.gameObject.CompareTag("Player"))
        {
            Debug.Log("IMPULSE MAG: " + other.impulse.magnitude);
            // For example, an impulse of 100 with weight 5 and multiplier 2 removes 1000 of the
            // default 4000 health.
            health -= other.impulse.magnitude * m_fishPlayer.weight * weightDamageMultiplier;
            other.rigidbody.AddForce(other.transform.forward*fishSpeedBoost , fishSpeedBoostForceMode);
            if(health <= 0)
            {
                boxCollider.enabled = false;
                GetComponent<MeshRenderer>().enabled= false;
                BurgerSoundManager.Instance.PlayBurgerSound();
                Destroy(gameObject, 1f);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        health = maxHealth;
        // Replaces any collider assigned in the inspector with the one on this object.
        boxCollider = GetComponent<BoxCollider>(); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
