/*
 * Spawns random explosion effects inside a rectangle or a circle around this object, one every
 * interval seconds, until duration runs out. Start works out how many blasts there will be and
 * starts the coroutine. The coroutine picks a pooled prefab at random, places it, and calls
 * completeAction after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplodeArea : MonoBehaviour
{
    public enum AreaType
    {
        rect,
        cycle
    }

    public AreaType areaType;
    public float width;
    public float height;
    public float radius;
    public List<GameObject> listExplodeObject;
    public float duration;
    public float interval;
    public System.Action completeAction;

    private int countExplode;
    private WaitForSeconds waitInterval;

    void Start()
    {
        waitInterval = new WaitForSeconds(interval);
        // The count is truncated. For example, a duration of 1 with an interval of 0.3 gives 3
        // blasts. If the interval is longer than the duration, the count is 0 and only
        // completeAction runs.
        countExplode = (int) (duration / interval);
        StartCoroutine(DoExplode());
    }

    IEnumerator DoExplode()
    {
        while (countExplode > 0)
        {
            // WAIT
            yield return waitInterval;
            // do anim
            var go = listExplodeObject[Random.Range(0, listExplodeObject.Count)].Spawn(transform);
            var spawnPosition = Vector2.zero;

            if (areaType == AreaType.rect)
            {
                // Each axis is drawn uniformly across the full width or height, centred on this
                // object.
                spawnPosition.x = Random.Range(width * .5f, -width * .5f);
                spawnPosition.y = Random.Range(height * .5f, -height * .5f);
            }
            else
            {
                // Because the length is drawn uniformly, points cluster toward the centre rather
                // than spreading evenly over the disc.
                var lenght = Random.Range(0, radius);
                var angle = Random.Range(0, 2 * Mathf.PI);
                spawnPosition.x = lenght * Mathf.Cos(angle);
                spawnPosition.y = lenght * Mathf.Sin(angle);
            }
            
            // go add pos
            go.transform.localPosition = spawnPosition;
            // The spawned effect returns itself to the pool once its animation ends.
            go.GetComponent<SpriteAnimator>().autoRecycle = true;
            countExplode--;
        }

        // This runs after every blast has been spawned, and it is skipped if no callback is set.
        if (completeAction != null)
        {
            completeAction();
        }
    }
}
