/*
 * Plays listSprite as a frame animation on the SpriteRenderer, one frame per 1/fps seconds, either
 * wrapping to the start or ping-ponging back from the end. Each time the end of the list is
 * reached, onLoop gets the loop count, and when loopTimes is positive and that many loops have
 * passed, the renderer turns transparent, onComplete runs and the object may be recycled. OnEnable
 * restarts from frame 0, so a reused object plays again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimator : MonoBehaviour , IAnimator {
    public Action onComplete;

    public List<Sprite> listSprite;

    public float fps;

    public bool autoRecycle;

    private float currentTime;
    private float timeToNextFrame;
    private int currentFrame;
    private SpriteRenderer spriteRender;
    public int loopTimes;
    private int currentLoopTimes;
    public bool loopingpong;

    public OnLoop onLoop;
    private bool isInvert;
    public bool canRun = true;

    public delegate void OnLoop(int count);
	// Use this for initialization
	void Awake ()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        // fps is read only here, so 12 gives about 0.083 s per frame, and changing fps later has
        // no effect.
        timeToNextFrame = 1f/fps;
    }

    void Start()
    {
	}

    /// <summary>
    /// hàm Sort list sprite
    /// </summary>
    /// <param name="isRevert"> Đảo ulgnh lại nếu sai</param>
    public void Sort(bool isRevert)
    {
        // Orders sprites by name with string.CompareTo, descending when isRevert is true, so
        // "frame10" sorts before "frame2".
        listSprite.Sort(delegate (Sprite x, Sprite y)
        {
            if (!isRevert)
            {
                return x.name.CompareTo(y.name);
            }
            return y.name.CompareTo(x.name);
        });
    }

	// Update is called once per frame
	void Update () {
        
        if (!canRun)
        {
            return;
        }
        currentTime += Time.deltaTime;
        // currentTime is reset to 0 rather than reduced, so leftover time is dropped and at most
        // one frame advances per Update.
        if (currentTime > timeToNextFrame)
        {
            if (currentFrame >= listSprite.Count)
            {
                if (!loopingpong)
                {
                    currentFrame = 0;
                    isInvert = false;
                }
                else
                {
                    // With three sprites the ping-pong order is 0,1,2, then 2,1, the flag flips at
                    // 0, then 0,1,2 again; a loop is counted only at the top end.
                    isInvert = true;
                    currentFrame = listSprite.Count - 1;
                }
            
                currentLoopTimes++;
                if (onLoop != null)
                {
                    onLoop(currentLoopTimes);
                }
                // A loopTimes of 0 or less makes the animation loop forever.
                if (loopTimes > 0 && currentLoopTimes >= loopTimes)
                {
                    canRun = false;
                    // The sprite assigned below is still set this frame, but the zero-alpha colour
                    // hides it.
                    spriteRender.color = new Color(0, 0, 0, 0);
                    OnAnimationComplete();
                }
            }


            spriteRender.sprite = listSprite[currentFrame];
            if (isInvert)
            {
                currentFrame--;
            }
            else
            {
                currentFrame++;
            }
            if (currentFrame == 0 && isInvert)
            {
                isInvert = false;
            }
            
            currentTime = 0;
        }

	}

    void OnEnable()
    {
        spriteRender.color = new Color(1, 1, 1, 1);
        canRun = true;
        currentFrame = 0;
        currentLoopTimes = 0;
    }

    /// <summary>
    /// hàm Invoke sự kiện onComplete nếu có và recycle gameobject
    /// </summary>
    public void OnAnimationComplete()
    {
        if (onComplete != null)
        {
            onComplete();
        }

        if (autoRecycle)
        {
            gameObject.Recycle();
        }
    }
}
