/*
 * Maps the item's Type onto one LVDesign cost table and one UserData level field. UpgradePage
 * reads GetLevel and CostTable to price and check the next level, and it calls SetLevel with that
 * level plus one after taking the money. AutoGun1 and AutoGun2 share a cost table but keep
 * separate levels, and so do AutoMissile1 and AutoMissile2.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One upgradable part on the upgrade page; a click makes it the part that the page's buy button
/// buys.
/// </summary>
public class UpgradeItem1 : MonoBehaviour, IPointerClickHandler
{
    public enum UpgradeType
    {
        MainGun, Cannon, Missile, AutoGun1, AutoGun2, AutoMissile1, AutoMissile2, ExtraHP, ExtraEnergy
    }

    /// <summary>
    /// The UserData level this item raises.
    /// </summary>
    public UpgradeType Type;

    /// <summary>
    /// Entry n is the price of going from level n to level n + 1, so a level equal to the table's
    /// length is the last.
    /// </summary>
    public int[] CostTable
    {
        get
        {
            switch (Type)
            {
                case UpgradeType.MainGun:
                    return LVDesign.MainGunUpdateCost;
                case UpgradeType.Cannon:
                    return LVDesign.CannonUpdateCost;
                case UpgradeType.Missile:
                    return LVDesign.MissleUpdateCost;
                case UpgradeType.AutoGun1:
                case UpgradeType.AutoGun2:
                    return LVDesign.AutoGunUpdateCost;
                case UpgradeType.AutoMissile1:
                case UpgradeType.AutoMissile2:
                    return LVDesign.AutoMissleUpdateCost;
                case UpgradeType.ExtraHP:
                    return LVDesign.HPItemUpdateCost;
                default:
                    // ExtraEnergy reaches this branch, and so does any value cast to UpgradeType
                    // that has no case.
                    return LVDesign.ENItemUpdateCost;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Instance is set in UpgradePage.Awake, so the page must have awakened before an item is
        // clicked; the page then shows its buy button with the next price.
        UpgradePage.Instance.SelectItem(this);
    }

    /// <summary>
    /// UpgradePage uses the result as an index into CostTable, so it must stay below that table's
    /// length for a level to be bought; for example, level 2 costs CostTable[2].
    /// </summary>
    public int GetLevel(UserData data)
    {
        switch (Type)
        {
            case UpgradeType.MainGun:
                return data.MainGunLevel;
            case UpgradeType.Cannon:
                return data.CanonLevel;
            case UpgradeType.Missile:
                return data.MissileLevel;
            case UpgradeType.AutoGun1:
                return data.AutoGun1Level;
            case UpgradeType.AutoGun2:
                return data.AutoGun2Level;
            case UpgradeType.AutoMissile1:
                return data.AutoMissile1Level;
            case UpgradeType.AutoMissile2:
                return data.AutoMissile2Level;
            case UpgradeType.ExtraHP:
                return data.ExtraHPLevel;
            default:
                return data.ExtraEnergyLevel;
        }
    }

    /// <summary>
    /// There is no range check here; UpgradePage calls this only after checking the maximum level
    /// and the money, and then calls PageManager.OnTotalChange.
    /// </summary>
    public void SetLevel(UserData data, int level)
    {
        switch (Type)
        {
            case UpgradeType.MainGun:
                data.MainGunLevel = level;
                break;
            case UpgradeType.Cannon:
                data.CanonLevel = level;
                break;
            case UpgradeType.Missile:
                data.MissileLevel = level;
                break;
            case UpgradeType.AutoGun1:
                data.AutoGun1Level = level;
                break;
            case UpgradeType.AutoGun2:
                data.AutoGun2Level = level;
                break;
            case UpgradeType.AutoMissile1:
                data.AutoMissile1Level = level;
                break;
            case UpgradeType.AutoMissile2:
                data.AutoMissile2Level = level;
                break;
            case UpgradeType.ExtraHP:
                data.ExtraHPLevel = level;
                break;
            // ExtraEnergy and any unlisted value land here, just as in GetLevel and CostTable.
            default:
                data.ExtraEnergyLevel = level;
                break;
        }
    }
}
