/// <summary>
/// Scenes by build index.
/// </summary>
public enum Scenes
{
    MENU = 0
}
