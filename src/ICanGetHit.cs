/// <summary>
/// Anything that projectiles, explosions and missiles can damage.
/// </summary>
public interface ICanGetHit
{
    void ApplyDamage(int dam);
}
