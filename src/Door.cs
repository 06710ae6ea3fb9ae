using UnityEngine;

public class Door : MonoBehaviour
{
    public Rigidbody rb;
    public float doorForceMultiplier;
    public ForceMode doorForceMode;
    public Vector3 doorForce;
    public Vector3 doorTorque;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter(Collision other)
    {
        Debug.Log("PPP");
        if(other.gameObject.CompareTag("Player"))
        {
            Debug.Log("PPPPPP");
            // The same force mode is used for both the push and the twist.
            rb.AddForce(doorForce,doorForceMode);
            rb.AddTorque(doorTorque,doorForceMode);
        }

    }
}
