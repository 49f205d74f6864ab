using UnityEngine;

/// <summary>
/// The scene "BattleScene" builds, as Unity's editor saved it.
/// </summary>
public static class BattleScene
{
    public static void Build()
    {
        global::Build.MainCamera(Vector3.zero);
    }
}
