/*
 * Activates a ship's cannons in groups and shows the next group only after every cannon of the
 * current one is gone. groupMembersSplit holds the group sizes in the same order as listCannon,
 * and the sizes must not add up past the list length, or GetRange throws. Start takes the first
 * group; one second later CheckGun hides the rest and then checks once per second.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ShipGunSwitch : MonoBehaviour
{
    public List<GameObject> listCannon;
    public List<int> groupMembersSplit;

    List<GameObject> listActiveCannons = new List<GameObject>();
    int currentIndex, currentGroupIndex;
    void Start()
    {
        currentGroupIndex = 0;
        currentIndex = groupMembersSplit[currentGroupIndex];
        listActiveCannons.AddRange(listCannon.GetRange(0, currentIndex));
        StartCoroutine(CheckGun());
    }

    IEnumerator CheckGun()
    {
        WaitForSeconds waitForCheck = new WaitForSeconds(1f);

        yield return waitForCheck;

        for(int i = 0; i < listCannon.Count; i++)
        {
            if(i >= currentIndex)
                listCannon[i].SetActive(false);
        }

        while(true)
        {
            yield return waitForCheck;
            bool isFinishGroup = true;
            for(int i = 0; i < listActiveCannons.Count; i++)
            {
                // Destroyed Unity objects compare equal to null, so the group counts as finished
                // only when each of its entries has been destroyed.
                if(null != listActiveCannons[i])
                {
                    isFinishGroup = false;
                    break;
                }
            }

            if(isFinishGroup)
            {
                // Removing the finished group keeps the next one at index 0; with sizes [2, 3],
                // the first two cannons are dropped and the next three are taken.
                listCannon.RemoveRange(0, currentIndex);
                currentGroupIndex++;

                if(currentGroupIndex >= groupMembersSplit.Count)
                    break;
                
                currentIndex = groupMembersSplit[currentGroupIndex];

                listActiveCannons.Clear();

                listActiveCannons.AddRange(listCannon.GetRange(0, currentIndex));

                foreach(GameObject go in listActiveCannons)
                {
                    go.SetActive(true);

                    // play intro effect
                    go.transform.localScale = Vector3.forward;
                    LeanTween.scale(go, Vector3.one, 0.8f);
                }
            }
        }
    }
}
