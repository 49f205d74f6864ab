/*
 * Spawns attackers on timed schedules from its list of SpawnEnity entries and counts how many are
 * still to come. Start launches one coroutine per entry and adds that entry's repeatTimes to
 * numberRemainObject. Each coroutine decrements the count per spawn, so IsFinishSpawnObject turns
 * true once every scheduled attacker has appeared. Spawned objects are parented to this object's
 * parent, given a move target near the DefendBaseManager body and registered with the GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackerSpawner : GALSAROSingletonMonoBehaviour<AttackerSpawner>
{
    public bool IsFinishSpawnObject
    {
        get
        {
            return numberRemainObject == 0;
        }
    }
    public bool isUsingDefaultEnRequire = true;
    public int minEnRequire = 10000;

    public List<SpawnEnity> listSpawnEntity;

    float countTime;

    Transform mTransform;
    Transform spawnTransform;
    Transform mainTargetTransform;
    GameManager gameManager;
    

    public int numberRemainObject;

    bool isPauseSpawn;

    protected override void Awake()
    {
        base.Awake();

        mTransform = transform;
        spawnTransform = transform.parent;
    }

    void Start()
    {
        mainTargetTransform = DefendBaseManager.Instance.bodyTransform;
        for (int i=0; i < listSpawnEntity.Count; i++)
        {
            StartCoroutine(DoSpawnObjects(listSpawnEntity[i], i));
            numberRemainObject += listSpawnEntity[i].repeatTimes;
        }

        gameManager = GameManager.Instance;
    }

    IEnumerator DoSpawnObjects(SpawnEnity entity, int index)
    {
        // The first yield comes before any spawn, so Start has already added this entry's count
        // before the coroutine can decrement it.
        yield return new WaitForSeconds(entity.delay);

        int loopTimes = entity.repeatTimes;
        while (loopTimes > 0)
        {
            // While paused, the loop only waits one repeatInterval and tries again, so pausing
            // delays spawns without dropping any.
            if (isPauseSpawn)
            {
                yield return new WaitForSeconds(entity.repeatInterval);
            }
            else
            {
                GameObject spawnGO = entity.spawnObject.Spawn(spawnTransform, entity.positionSpawn);
                IMove imove = spawnGO.GetComponent<IMove>();
                imove.ForceSetMoveTargetPosition(mainTargetTransform.position.RandomPosition(1));
                loopTimes--;
                gameManager.AddAttacker(spawnGO.transform);
                numberRemainObject--;
                yield return new WaitForSeconds(entity.repeatInterval);
            }
        }
    }

    public void SetPauserSpawn(bool isPause)
    {
        this.isPauseSpawn = isPause;
    }

    /// <summary>
    /// Sorting only reorders the list; coroutines that Start has already launched keep their own
    /// delays.
    /// </summary>
    public void SortByDelay()
    {
        this.listSpawnEntity.Sort((SpawnEnity a, SpawnEnity b)=>
                                  {
                                      return a.delay.CompareTo(b.delay);
                                  });
    }
}
