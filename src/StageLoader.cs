/*
 * Builds a battle stage from Resources. It settles which stage and event to play, then loads the
 * tile map, decoration, road and spawners for them. It also scans the pathfinding graph and starts
 * a random battle track.
 */
using UnityEngine;
using X_UniTMX;

public class StageLoader : MonoBehaviour
{
    public int currentStage;
    public int currentEvent;
    public bool isRunFormHere;

    private TiledMapComponent tiledMap;
    private Transform mTransform;

    private void Awake()
    {
        tiledMap = GetComponentInChildren<TiledMapComponent>();
        mTransform = transform;
    }

    private void Start()
    {
        var userData = UserData.ReadData();
        // With isRunFormHere set, the Inspector's stage and event become the global selection;
        // otherwise the selection made elsewhere is used.
        if (isRunFormHere)
        {
            UserData.StageSelect = currentStage;
            UserData.EventSelect = currentEvent;
        }
        else
        {
            currentStage = UserData.StageSelect;
            currentEvent = UserData.EventSelect;
        }
        GoogleAnalyticsV4.instance.LogEvent(string.Format("{0},{1}", currentStage, currentEvent), "StartPlay", string.Empty, 0);

        LoadMapObject();

        // Random.Range with int bounds excludes 6, so this picks one of Battle1 through Battle6.
        SoundController.Instance.PlayBGM(SoundController.BGMTrack.Battle1 + Random.Range(0, 6));

        if (currentStage == 0)
        {
            gameObject.AddComponent<FirstPlay>();
        }
    }

    private void LoadMapObject()
    {
        tiledMap.MapTMX = Instantiate(
                Resources.Load(tiledMap.MapTMXPath + "fmap" + currentStage) as TextAsset);

        tiledMap.LoadMap();

        // Decoration and spawners are chosen by stage and event, e.g. stage 2, event 3 loads
        // Deco2-3 and ASLV2-3, while map and road depend on the stage only.
        var deco = Instantiate(
                Resources.Load("GameMaps/Dynamic/Deco" + currentStage + "-" + currentEvent) as GameObject);
        deco.transform.parent = mTransform;
        var decoRandomers = deco.GetComponentsInChildren<DecoRandomer>();
        for (var i = 0; i < decoRandomers.Length; i++)
        {
            decoRandomers[i].CreateDeco();
        }

        var road = Instantiate(Resources.Load("GameMaps/Static/road" + currentStage) as GameObject);
        road.transform.parent = mTransform;


        // Scans once deco and road are in place, so the graph includes them, and before the
        // spawners are created.
        AstarPath.active.Scan();

        var spawners = Instantiate(
            Resources.Load("GameMaps/Dynamic/ASLV" + currentStage + "-" + currentEvent) as GameObject);
        spawners.transform.parent = mTransform;
    }
}
