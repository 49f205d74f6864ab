using UnityEngine;

/// <summary>
/// The scene "TrainScene" builds, as Unity's editor saved it.
/// </summary>
public static class TrainScene
{
    public static void Build()
    {
        global::Build.MainCamera(Vector3.zero);
    }
}
