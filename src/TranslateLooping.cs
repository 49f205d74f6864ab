/*
 * Scrolls a strip of sprite children downward at speed, and snaps it back to its start when it has
 * moved one child's height, so the strip appears to move without end.
 */
using UnityEngine;

public class TranslateLooping : MonoBehaviour
{
    public float speed;

    private Transform[] arChildrent;
    private float singleChildentHeight;
    private Transform mTransform;
    private float checkHeight;
    private Vector3 startPosition;
    private Vector3 velocity;

    private void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren includes this transform at index 0, so index 1 is the first
        // child, and at least one child with a sprite is required.
        arChildrent = mTransform.GetComponentsInChildren<Transform>();
        var childSprite = arChildrent[1].GetComponent<SpriteRenderer>().sprite;
        singleChildentHeight = childSprite.bounds.size.y;
        startPosition = mTransform.localPosition;
        checkHeight = startPosition.y - singleChildentHeight;
        velocity = speed * Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {
        mTransform.position -= Time.deltaTime * velocity;
        // The check compares localPosition with a limit one child height below the start position.
        if (mTransform.localPosition.y < checkHeight)
        {
            mTransform.localPosition = startPosition;
        }
    }
}
