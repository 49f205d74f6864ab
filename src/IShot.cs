/// <summary>
/// Marks an attacker that shoots on its own.
/// </summary>
public interface IShot
{
}
