/*
 * Lets the free-look camera orbit horizontally only while the middle mouse button is held,
 * restoring the X-axis max speed read at start and zeroing it otherwise.
 */
using UnityEngine;
using Cinemachine;
public class FreeCamEnabler : MonoBehaviour
{
    public CinemachineFreeLook cinemachineFreeLook;
    public float defaultXAxisSpeed;

    void Start()
    {
        if (cinemachineFreeLook != null)
            defaultXAxisSpeed = cinemachineFreeLook.m_XAxis.m_MaxSpeed;
    }

    void Update()
    {
        if (Input.GetMouseButton(2))
        {
            cinemachineFreeLook.m_XAxis.m_MaxSpeed = defaultXAxisSpeed;
        }
        else
        {
            cinemachineFreeLook.m_XAxis.m_MaxSpeed = 0;
        }
    }
}
