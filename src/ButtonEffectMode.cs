/// <summary>
/// How ButtonBase scales a button under the pointer.
/// </summary>
public enum ButtonEffectMode
{
    ZoomIn, ZoomOut
}
