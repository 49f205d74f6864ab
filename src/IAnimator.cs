/// <summary>
/// Marks a component that animates a sprite.
/// </summary>
public interface IAnimator
{
}
