using UnityEngine;

/// <summary>
/// Debug aid that draws the impulse direction when the player hits this object.
/// </summary>
public class WineBottle : MonoBehaviour
{


    public float rayLen = 100f;
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("IMPULSE: " + other.impulse);
            // The ray lasts 100 seconds, so hits stay visible long after the collision.
            Debug.DrawRay(other.GetContact(0).point, other.impulse.normalized * rayLen, Color.red, 100f);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
