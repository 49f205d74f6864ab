using UnityEngine;

/// <summary>
/// Resources for BattlePrefabs.
/// </summary>
public static class BattlePrefabs
{
    public static void Register()
    {
    }
}
