/*
 * Holds static balance tables of damage, fire rates, hit points, energy, restore times and upgrade
 * costs, plus a saved-date key name. readonly fixes each array reference, but the elements can
 * still be assigned.
 */
using UnityEngine;

public class LVDesign
{
    public const string DataTimeSaved = "DateTimeSaved";
    /// <summary>
    /// Ten stage names. The main bunker, restore-time, base-cost and main-gun-cost tables below
    /// also have ten entries each.
    /// </summary>
    public static readonly string[] StageName = { "Atlantic", "Caesar",  "GHQ","Gothic", "Gustav", "Maginot", "Mannerheim", "Metaxas", "Siegfried", "Taunton Stop" };
    /// <summary>
    /// MainGunDam and MainGunSpeed hold nine values each.
    /// </summary>
    public static readonly int[] MainGunDam = { 50, 60, 40, 50, 60, 50, 40, 45, 50 };
    public static readonly float[] MainGunSpeed ={0.25f, 0.25f, 0.25f, 0.25f, 0.125f, 0.1667f, 0.1667f, 0.1667f, 0.1667f};
    /// <summary>
    /// Three-level tables, read at level - 1, cover levels 1 to 3.
    /// </summary>
    public static readonly int[]  MainCannonDam = {1000, 800, 2000};
	/// <summary>
	/// Each of these tables holds three values, following the layout described above.
	/// </summary>
	public static readonly float[] MainCannonReloadTime = {5f, 6f, 7f};
	public static readonly int[]  MainMissileDam= {1000, 800, 1200};
	public static readonly float[] MainmissileReloadTime ={5, 5, 5};
	public static readonly int[] AutoGunDam = {20, 25, 30};    
	public static readonly float[] AutoGunSpeed = {0.5f, 0.5f, 0.333f};
	public static readonly int[]  AutoMissileDam = {100, 150, 200};
	public static readonly float[]  AutoMissileSpeed = {2f, 2f, 2f};

    /// <summary>
    /// MainBunkerHP rises from 2000 to 4600 across its ten entries.
    /// </summary>
    public static readonly int[] MainBunkerHP = {2000, 2500, 3000, 3200, 3500, 3800, 4000, 4200, 4400, 4600};
	public static readonly int[] ExtraBunkerHP = {1000, 2000, 3000};
	public static readonly int[] MainBunkerEnergy = {10000, 15000, 20000, 30000, 45000, 55000, 70000, 90000, 100000, 120000};
	public static readonly int[] ExtraBunkerEnergy = {10000, 40000, 70000};
	public static readonly int[] TimeRestoreENBase = {50, 55, 60, 65, 70, 75, 80, 85, 90, 95};
	public static readonly int[] TimeRestoreHPBase = {10, 10, 10, 10, 11, 11, 11, 12, 12, 12};
	/// <summary>
	/// BaseUpdateCost and MainGunUpdateCost both start at 0 in their first entry.
	/// </summary>
	public static readonly int[] BaseUpdateCost = {0, 200, 420, 1000, 3200, 10000, 20000, 32000, 48000, 62000};
	public static readonly int[] ENItemUpdateCost = {10000, 15000, 20000};
	public static readonly int[] HPItemUpdateCost = {10000, 15000, 20000};
	public static readonly int[] AutoGunUpdateCost = {1000, 7000, 20000};
	public static readonly int[] MainGunUpdateCost = {0, 400, 1000, 2000, 3200, 5000, 7200, 10800, 14800, 20000};
	public static readonly int[] AutoMissleUpdateCost = {3000, 3000, 12000};
	public static readonly int[] MissleUpdateCost = {500, 6000, 18000};
	public static readonly int[] CannonUpdateCost = {300, 5000, 17000};
}
