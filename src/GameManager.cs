/*
 * Tracks a battle's live attackers, totals what their deaths are worth and decides when the battle
 * ends. Attackers join through AddAttacker and leave through RemoveAttacker, which adds their
 * money, HP and achievement event. Once the spawner is done and no attacker is left, the result
 * follows two seconds later. The hasResult guard lets ShowResult build the result menu only once,
 * unless SetShoudShowResult clears it. RequestUpdateAllPath rescans the pathfinding graph, then
 * has every registered mover recompute its path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameManager : GALSAROSingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Movers among the attackers, kept in step with ListTransformAttackers so DoScan can reach
    /// each one.
    /// </summary>
    public List<IMove> ListMovableGO = new List<IMove>();
    public int totalMoneyReward;
    private int count;

    private WaitForSeconds waitForPathScan;

    private AttackerSpawner attackerSpawner;

    public List<Transform> ListTransformAttackers { get; set; }

    public List<Transform> ListTransformObstacles { get; set; }

    public int totalEnemyDown { get; set; }

    public int totalEnemyHP { get; set; }

    private bool hasResult = false;
    private float StartTime;

    protected override void Awake()
    {
        base.Awake();
        // Built in Awake, before any Start runs, so attackers registering from their own Start
        // find the lists ready.
        ListTransformAttackers = new List<Transform>();
        ListTransformObstacles = new List<Transform>();
    }

    private void Start()
    {
        UserData.BreakOutStage = 0;
        // A battle starts with no pop-up open: the level is static, and the last battle's result,
        // abort or tutorial left it raised, which stopped Escape from pausing.
        PopupMenu.topPopupLevel = 0;
        waitForPathScan = new WaitForSeconds(0.1f);
        totalMoneyReward = 0;
        totalEnemyDown = 0;
        StartTime = Time.time;
        achievementManager = new AchievementsManager();
        achievementManager.AchievementUnlocked += OnAchievementUnlocked;
    }

    private void Update()
    {
        // F ends the battle as a win after pausing the spawner; T does the same and also stores 2
        // under FinishTutorial.
        if (Input.GetKeyDown(KeyCode.F))
        {
            AttackerSpawner.Instance.SetPauserSpawn(true);
            ShowResult(true);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            AttackerSpawner.Instance.SetPauserSpawn(true);
            PlayerPrefs.SetInt("FinishTutorial", 2);
            ShowResult(true);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopupMenu.topPopupLevel == 0)
            {
                GamePlayMenuController.Instance.OnPause();
            }
        }
    }

    public void Reload()
    {
        SceneManager.LoadScene((int)Scenes.MENU);
    }

    public void StartGame()
    {
    }

    public void RequestUpdateAllPath()
    {
        StartCoroutine(DoScan());
    }

    public void AddAttacker(Transform tr)
    {
        ListTransformAttackers.Add(tr);
        var cmp = tr.GetComponent<IMove>();
        if (cmp != null)
            ListMovableGO.Add(cmp);
    }

    public AchievementsManager achievementManager;
    private void OnAchievementUnlocked(object sender, EventArgs e)
    {
        NotificationManager.Instance.ShowMessage(((AchievementEventArg)e).Data.Message);
        Debug.Log("count to unlock " + ((AchievementEventArg)e).Data.countToUnlock);
    }

    public void RemoveAttacker(Transform tr)
    {
        if (attackerSpawner == null)
        {
            attackerSpawner = AttackerSpawner.Instance;
        }

        // The kill count rises on every call, but only a transform that was registered is taken
        // out of the lists.
        totalEnemyDown ++;
        
        if (ListTransformAttackers.Remove(tr))
        {
            var cmp = tr.GetComponent<IMove>();
            if (cmp != null)
                ListMovableGO.Remove(cmp);
        }

        var reward = tr.GetComponent<BHReward>();
        if (reward != null)
        {
            totalMoneyReward += reward.money;
        }


        var bloodGameObject = tr.GetComponent<BloodedGameObject>();
        if (bloodGameObject != null)
        {
            totalEnemyHP += bloodGameObject.TotalHP;
            achievementManager.RegisterEvent(bloodGameObject.achievementType);
        }

        // Once spawning is finished and the last attacker is gone, the result comes two seconds
        // later: a win if the defended base's HP is above 0, else a loss.
        if (attackerSpawner.IsFinishSpawnObject)
            if (ListTransformAttackers.Count == 0)
            {
                LeanTween.delayedCall(2, () => ShowResult(DefendBaseManager.Instance.defendBaseLevel.CurrentHP>0 ));
            }
    }

    public void ShowResult(bool result)
    {
        // Once a result is shown, later calls return here, so the delayed call and the F or T keys
        // can't build a second menu.
        if (hasResult) return;
        achievementManager.SaveArchievement();

        var timingInSec = Time.time - StartTime;

        // Play time is sent in milliseconds under a stage.event label: 75.5 s after Start gives
        // 75500, labelled 2.3 for stage 2, event 3.
        GoogleAnalyticsV4.instance.LogTiming("Play", Convert.ToInt64(timingInSec*1000),
            $"{UserData.StageSelect}.{UserData.EventSelect}", string.Empty);
        hasResult = true;

        var go = Instantiate(Resources.Load<GameObject>("Menu/ResultMenu"),
            GamePlayMenuController.Instance.transform.parent, false);

        var rec = go.GetComponent<RectTransform>();
        rec.anchoredPosition = Vector3.zero;
        go.GetComponent<ResultMenu>().SetResult(result);
    }

    public void SetShoudShowResult(bool shoudShow)
    {
        // Passing true clears the guard so the next ShowResult builds a menu; false blocks it.
        hasResult = !shoudShow;
    }

    private IEnumerator DoScan()
    {
        // Waits for any running scan to end before starting its own, and for that scan to finish
        // before movers recompute their paths.
        yield return waitForPathScan;
        while (AstarPath.active.isScanning)
        {
            yield return waitForPathScan;
        }

        AstarPath.active.Scan();
        while (AstarPath.active.isScanning)
        {
            yield return waitForPathScan;
        }

        Debug.Log(ListMovableGO.Count);
        for (int i = 0; i < ListMovableGO.Count; i++)
        {
            ListMovableGO[i].RescanPath();
        }
    }
}
