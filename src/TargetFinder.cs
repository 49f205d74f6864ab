/*
 * Every timeToScanObject seconds, while shouldShowIndicator is set, marks one attacker from
 * GameManager's list with a spinning, shrinking indicator, which is handed back with Recycle after
 * its animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetFinder : MonoBehaviour
{
    public float timeToScanObject;
    public GameObject targetIndicatorPrefabs;
    public bool shouldShowIndicator;
    private GameManager gameManager;

    void Start () {
        gameManager = GameManager.Instance;
        StartCoroutine("ScanTarget");
    }

    IEnumerator ScanTarget()
    {
        // The wait is built once, so changing timeToScanObject later has no effect on the running
        // loop.
        var waitForScan = new WaitForSeconds(timeToScanObject);
        while (true)
        {
            
            yield return waitForScan;
            if (shouldShowIndicator)
            {
                float minDistance = float.MaxValue;
                int minIndex = -1;

                for (int i = 0; i < gameManager.ListTransformAttackers.Count; i++)
                {
                    // Distance is measured from the world origin, not from this object: the
                    // attacker whose position has the smallest magnitude wins, and ties keep the
                    // earlier index.
                    var tempDistance = Vector3.Magnitude(gameManager.ListTransformAttackers[i].transform.position);
                    if (minDistance > tempDistance)
                    {
                        minDistance = tempDistance;
                        minIndex = i;
                    }
                }

                if (minIndex >= 0)
                {
                    var target = gameManager.ListTransformAttackers[minIndex].transform;
                    var go = targetIndicatorPrefabs.Spawn(target,Vector3.zero);
                    // Starts at 5×5 and shrinks to 1 over 1 s while turning 200° about
                    // Vector3.back, three times, then is recycled.
                    go.transform.localScale = new Vector3(5, 5, 1);
                    LeanTween.rotateAround(go, Vector3.back, 200, 1f).setLoopCount(3);
                    LeanTween.scale(go, Vector3.one, 1f).setLoopCount(3).setOnComplete(() => go.Recycle());
                }
            }
        }

    }

}
