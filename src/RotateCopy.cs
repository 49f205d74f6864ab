using UnityEngine;

public class RotateCopy : MonoBehaviour
{
    private Transform mTransform;
    public Transform target;
    private void Awake()
    {
        mTransform= transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the target's world rotation every frame; the target has to be assigned.
        mTransform.rotation = target.rotation;
    }
}
