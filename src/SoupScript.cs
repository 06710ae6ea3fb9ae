using UnityEngine;

/// <summary>
/// Logs when this object enters or leaves colliders tagged "Water".
/// </summary>
public class SoupScript : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("ENTERING ???");
        if (other.gameObject.CompareTag("Water"))
        {
            Debug.Log("ENTERING WATER");
            
        }
    }

    void OnTriggerExit(Collider other)
    {


        Debug.Log("EXITING ???");

        if (other.gameObject.CompareTag("Water"))
        {

            Debug.Log("EXIT WATER");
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
