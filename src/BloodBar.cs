/*
 * Runs a world-space health bar that follows a target implementing ICanGetHit and shows how much
 * health is left. Init must be called before the bar is used: it binds the target, sets the bar
 * width and places the bar, then SetProgress from CommonBar scales the fill. Update only runs
 * while the bar is shown, and it moves the bar on every second frame to sit above the target and
 * face the camera rig. The bar recycles itself when progress reaches zero or the target transform
 * is gone.
 */
using System;
using UnityEngine;

public class BloodBar : CommonBar
{
    public Transform target;
    public float offsetHeight;
    
    private Transform cameraTransform;
    private Camera mCamera;
    private ICanGetHit bloodedTarget;
    private const int SkipUpdateRate = 2;
    private int skipUpdateCount;
    

    protected override void Awake()
    {
        base.Awake();
        mCamera = Camera.main;
        // The camera's parent is used, not the camera itself, so the bar takes its position offset
        // and rotation from that rig.
        cameraTransform = mCamera.transform.parent;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Init(Transform tg, float _offsetHeight,float width)
    {
        target = tg;
        offsetHeight = _offsetHeight;
        bloodedTarget = target.GetComponent<ICanGetHit>();
        if (bloodedTarget == null)
        {
            throw new Exception("target not type of blooded game object");
        }

        // This scales the bar to the requested world width. For example, with a 2-unit sprite and
        // a width of 1, startScale.x becomes 0.5.
        startScale.x = width / barWidthSizeInScene;
        // A progress of 1 hides the bar, so a new bar stays hidden until the target's health first
        // drops.
        SetProgress(1);
        // The height offset is rotated by the rig's angles, so the bar sits above the target as
        // the camera sees it.
        mTransform.position = target.position + VectorUltility.RotatePointAroundPivot(new Vector3(0,offsetHeight), Vector3.zero, cameraTransform.eulerAngles);
    }

    public override void SetProgress(float progress)
    {
        base.SetProgress(progress);

        // A progress of zero or less recycles the bar, exactly 1 hides it, and any other value
        // shows it.
        if (progress <= 0)
        {
            gameObject.Recycle();
        }else if (progress == 1)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!isShow) return;
        if (target == null)
        {
            // target died
            gameObject.Recycle();
            return;
        }

        // The counter starts at 0 and goes up by one each frame, so the first move happens on the
        // third shown frame and then on every second frame.
        if (skipUpdateCount == SkipUpdateRate)
        {
            

            mTransform.position = target.position + VectorUltility.RotatePointAroundPivot(new Vector3(0,offsetHeight), Vector3.zero, cameraTransform.eulerAngles);
            // default cam anggle always zero so ... cam euler angle equal cam trans angle
            mTransform.rotation = cameraTransform.rotation;
            skipUpdateCount = 0;
        }

        skipUpdateCount++;

    }
}
