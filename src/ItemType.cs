/// <summary>
/// What a store refill restores: energy or HP.
/// </summary>
public enum ItemType
{
    EN, HP
}
