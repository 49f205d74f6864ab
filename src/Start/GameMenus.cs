using UnityEngine;

/// <summary>
/// The battle's menus as resources (pause, abort, result, notifications, conversation, tutorial).
/// </summary>
public static class GameMenus
{
    public static void Register()
    {
    }

    /// <summary>Called by BattleScene.Build with the GamePlayMenuController's object: adds the
    /// battle's TutorialLoader (issue 9).</summary>
    public static void AddTutorialLoader(GameObject menuController)
    {
    }
}
