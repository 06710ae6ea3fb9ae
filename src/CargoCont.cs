/*
 * Moves this object back and forth between two points forever, starting after an initial delay.
 * Each cycle starts a move lasting lerpTime seconds, then waits lerpTime plus waitTime. This
 * leaves the object resting at each end for waitTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CargoCont : MonoBehaviour
{
    public float moveAmount, waitTime = 2f, lerpTime = 5f;
    public Vector3 pos1, pos2;
    public float delayForFirstClose;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(InitDoorCoroutine(delayForFirstClose));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator InitDoorCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(DoorCoroutine());

    }

    IEnumerator DoorCoroutine()
    {
        // Starting at 1 makes the first move go from pos2 to pos1. After that, even counts move
        // from pos1 to pos2.
        int side = 1;
        while (true)
        {
            if (side % 2 == 0)
            {
                StartCoroutine(LerpObject(pos1, pos2, lerpTime));

            }
            else
            {
                StartCoroutine(LerpObject(pos2, pos1, lerpTime));
            }
            yield return new WaitForSeconds(waitTime + lerpTime);
            side++;
        }
    }
    IEnumerator LerpObject(Vector3 pointA, Vector3 pointB, float lerpTime)
    {
        float elapsedTime = 0f;

        transform.position = pointA;

        while (elapsedTime < lerpTime)
        {
            elapsedTime += Time.deltaTime;
            // lerpT can pass 1 on the last frame; Vector3.Lerp clamps it, and the line after the
            // loop snaps exactly to pointB.
            float lerpT = elapsedTime / lerpTime;
            transform.position = Vector3.Lerp(pointA, pointB, lerpT);
            yield return null;
        }

        transform.position = pointB;
    }
}
