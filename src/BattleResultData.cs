/*
 * Stores battle progress per stage and per event, persisted as JSON under the "battle_data"
 * PlayerPrefs key. ReadData caches one static instance and parses again whenever SaveData has
 * marked it dirty. InitEmptyResult builds a grid of 18 stages by 6 events with only the first
 * event unlocked. WriteBattleResult replaces one event and saves; it indexes the cached instance
 * directly, so ReadData or InitEmptyResult must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BattleResultData  {
    [Serializable]
    public struct EventResult
    {
        public bool isLock;
        public bool isFinish;
        public bool isEnStar;
        public bool isHPStar;
        public bool isNotFirstFinish;
    }
    [Serializable]
    public struct StageResult
    {
        public List<EventResult> listEventResults;
    }
    public List<StageResult> battleStageResult;
    static bool isDirty;

    static BattleResultData battleResultData = null;

    public static BattleResultData ReadData()
    {
        // Parses on first use and again after every save, so each save costs one reparse on the
        // next read.
        if (battleResultData == null || isDirty )
        {
            battleResultData = JsonUtility.FromJson<BattleResultData>(PlayerPrefs.GetString("battle_data", string.Empty));
            isDirty = false;
        }
        return battleResultData;
    }

    public static void InitEmptyResult()
    {
        battleResultData = new BattleResultData();
        battleResultData.battleStageResult = new List<StageResult>();
        for (int i = 0; i < 18; i++)
        {
            StageResult stageResult = new StageResult();
            stageResult.listEventResults = new List<EventResult>();
            for (int j = 0; j < 6; j++)
            {
                EventResult eventResult = new EventResult();
                eventResult.isLock = true;
                stageResult.listEventResults.Add(eventResult);
            }
            battleResultData.battleStageResult.Add(stageResult);
        }

        EventResult eFirst = new EventResult();
        eFirst.isLock = false;
        // EventResult is a struct, so the list slot is replaced whole rather than edited in place.
        // This leaves stage 0, event 0 as the only unlocked entry.
        battleResultData.battleStageResult[0].listEventResults[0] = eFirst;

        SaveData();
    }

    public static void SaveData()
    {
        isDirty = true;
        if (battleResultData != null)
        {
            PlayerPrefs.SetString("battle_data", JsonUtility.ToJson(battleResultData));
        }
    }

    public static void WriteBattleResult(int stage , int eventStage , EventResult element)
    {
        // Both indexes must fall inside the stored lists, which are 0 to 17 and 0 to 5 for a grid
        // from InitEmptyResult; values outside throw.
        battleResultData.battleStageResult[stage].listEventResults[eventStage] = element;
        SaveData();
    }
}
