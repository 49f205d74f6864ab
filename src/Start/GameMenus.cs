using UnityEngine;

/// <summary>
/// Resources for GameMenus.
/// </summary>
public static class GameMenus
{
    public static void Register()
    {
    }
}
