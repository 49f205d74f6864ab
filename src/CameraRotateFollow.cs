/*
 * Each frame, moves this transform's rotation 5% of the way from its current rotation toward the
 * target's rotation.
 */
using UnityEngine;

public class CameraRotateFollow : MonoBehaviour
{
    public Transform targetTransform;
    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    private void Update()
    {
        mTransform.rotation = Quaternion.Lerp(targetTransform.rotation, mTransform.rotation, .95f);
    }
}
