/*
 * Moves this object to the camera's position each time the camera has risen 10 units since the
 * last move, so the sand tiles along with the view.
 */
using UnityEngine;

public class TranslateLoopingSand : MonoBehaviour
{
    public float height;

    private Vector3 velocity;

    private Vector3 startPos;
    
    private Transform mTransform;
    private Transform cameraTranform;


    // Use this for initialization
    void Start()
    {
        mTransform = transform;
        cameraTranform = Camera.main.transform;
        startPos = cameraTranform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The reference point is updated on each jump, so the 10-unit check starts again from
        // there.
        if (cameraTranform.position.y - startPos.y >= 10)
        {
            mTransform.position = cameraTranform.position;
            startPos = cameraTranform.position;
        }
    }
}
