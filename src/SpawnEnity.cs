using UnityEngine;

/// <summary>
/// One AttackerSpawner entry: after delay seconds, spawnObject is spawned at positionSpawn
/// repeatTimes times, repeatInterval seconds apart.
/// </summary>
[System.Serializable]
public class SpawnEnity
{
    public float delay;
    public int repeatTimes;
    public float repeatInterval;
    public GameObject spawnObject;
    public Vector3 positionSpawn;
}
