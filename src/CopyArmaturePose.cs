/*
 * Drives a fish ragdoll and a reference armature from debug keys. K shifts the parent so this
 * object moves onto the source armature's position, and L copies this object's rotation onto the
 * source. M destroys the child joints and rigidbodies and tweens this object onto its side. N
 * tweens each bone of the target hierarchy toward the rotation of the same-named bone in the
 * source. Because M destroys components, none of these methods can undo it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CopyArmaturePose : MonoBehaviour
{
    public GameObject sourceArmature;
    public Transform targetArmatureRoot;
    public float transitionDuration = 2f;
    public float mRotDuration = 2f;
    public Rigidbody rb;
    public Transform parent;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            Quaternion rotationDiff = Quaternion.FromToRotation(sourceArmature.transform.right, transform.right);
            Vector3 diff = sourceArmature.transform.position - transform.position;
            // Moves the parent by the offset from this object to the source armature, so that
            // this object lands on the source position if it moves with the parent.
            parent.transform.position += diff;
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            sourceArmature.transform.rotation = transform.rotation;
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            // This rotation carries this object's local right axis onto world down, so applying it
            // on top of the current rotation lays the body on its side.
            Quaternion amount = Quaternion.FromToRotation(transform.right, Vector3.down);

            foreach(CharacterJoint joint in GetComponentsInChildren<CharacterJoint>())
            {
                joint.enableCollision= false;
                joint.connectedBody = null;
                // Destroy takes effect at the end of the frame, so the rigidbodies below are made
                // kinematic first to stop simulating immediately.
                Destroy(joint);
            }
            foreach(Rigidbody _rb in GetComponentsInChildren<Rigidbody>())
            {
                _rb.isKinematic = true;
                _rb.useGravity = false;
                Destroy(_rb);
            }
            rb.isKinematic = true;
            rb.useGravity = false;
            
            Quaternion finalRot = amount * transform.rotation;

            transform.DORotateQuaternion(finalRot, mRotDuration);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            CopyPose();
        }
    }


    /// <summary>
    /// Repeats the M key's steps and returns the rotation the tween is heading for.
    /// </summary>
    Quaternion TurnFishOnSide()
    {
        Quaternion amount = Quaternion.FromToRotation(transform.right, Vector3.down);
        foreach (CharacterJoint joint in GetComponentsInChildren<CharacterJoint>())
        {
            joint.enableCollision = false;
            joint.connectedBody = null;
            Destroy(joint);
        }
        foreach (Rigidbody _rb in GetComponentsInChildren<Rigidbody>())
        {
            _rb.isKinematic = true;
            _rb.useGravity = false;
            Destroy(_rb);
        }
        rb.isKinematic = true;
        rb.useGravity = false;

        Quaternion finalRot = amount * transform.rotation;
        transform.DORotateQuaternion(finalRot, mRotDuration);
        return finalRot;
    }
    void Ragdoll2Animator()
    {
        Quaternion rot = TurnFishOnSide();
        transform.DORotateQuaternion(rot, mRotDuration);
    }
    void CopyPose()
    {
        if (sourceArmature == null || targetArmatureRoot == null)
        {
            Debug.LogError("Source or target armature not assigned.");
            return;
        }

        // Disable physics simulation temporarily
        foreach (var joint in GetComponentsInChildren<Rigidbody>())
        {
            // Unlike M, the bodies and joints are kept here; only their simulation and joint
            // collision are switched off.
            joint.isKinematic = true;
            joint.useGravity = false;
        }
        foreach (var joint in GetComponentsInChildren<CharacterJoint>())
        {
            joint.enableCollision = false;
        }

        // Store references to all transforms in both hierarchies
        Dictionary<string, Transform> sourceBones = new Dictionary<string, Transform>();
        Dictionary<string, Transform> targetBones = new Dictionary<string, Transform>();

        // Populate dictionaries
        foreach (var sourceBone in sourceArmature.GetComponentsInChildren<Transform>())
        {
            // Keyed by GameObject name, so with duplicate names the last transform found wins, and
            // bones with no match on the other side are skipped below.
            sourceBones[sourceBone.name] = sourceBone;
        }

        foreach (var targetBone in targetArmatureRoot.GetComponentsInChildren<Transform>())
        {
            targetBones[targetBone.name] = targetBone;
        }

        // Smoothly transition from current pose to the new pose
        foreach (var bonePair in sourceBones)
        {
            string bonePath = bonePair.Key;
            if (targetBones.ContainsKey(bonePath))
            {
                Transform sourceBone = bonePair.Value;
                Transform targetBone = targetBones[bonePath];

                // Smoothly transition rotation
                targetBone.DORotateQuaternion(sourceBone.rotation, transitionDuration);
            }
        }

        Debug.Log("Pose copied from source armature to target armature.");
    }
}
