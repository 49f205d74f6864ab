using UnityEngine;

/// <summary>
/// Resources for MenuPrefabs.
/// </summary>
public static class MenuPrefabs
{
    public static void Register()
    {
    }
}
