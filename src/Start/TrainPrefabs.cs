using UnityEngine;

/// <summary>
/// Resources for TrainPrefabs.
/// </summary>
public static class TrainPrefabs
{
    public static void Register()
    {
    }
}
