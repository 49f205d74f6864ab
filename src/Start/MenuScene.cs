using UnityEngine;

/// <summary>
/// The scene "MenuScene" builds, as Unity's editor saved it.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        global::Build.MainCamera(Vector3.zero);
    }
}
