/*
 * Switches the camera between riding along with a parent transform and staying detached. The V key
 * toggles this, and a landing attaches it for a set time. While attached, the camera's height is
 * forced back to its starting Y every frame, so it follows the parent only horizontally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamScript : MonoBehaviour
{
    // Start is called before the first frame update
    public Transform keepThisTransform;
    public Transform parent;
    public bool toggleV=true;
    public float ogY,t=2f;
    void Start()
    {
        toggleV = true;
        ogY = transform.position.y;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            toggleV = !toggleV;
            if (toggleV)
            {
                transform.parent = null;
            }
            else
            {
                transform.parent = parent;
            }
        }

        if (!toggleV)
        {
            transform.position = new Vector3(transform.position.x, ogY, transform.position.z);

        }
    }
    public void OllieLanded()
    {
        StartCoroutine(toggleVCoroutine());
    }

    IEnumerator toggleVCoroutine()
    {
        toggleV = false;
        this.transform.parent = parent;
        // After t seconds (2 by default), the camera detaches again, overriding any V presses made
        // during the wait.
        yield return  new WaitForSeconds(t);
        toggleV = true;
        this.transform.parent = null;
    }
}
