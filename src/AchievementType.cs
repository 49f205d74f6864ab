/// <summary>
/// Attacker kinds counted for achievements, in AchievementsManager's order.
/// </summary>
public enum AchievementType
{
    Soldier, Truck, Tank, Ship, Air
}
