using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys the next level of the base, or of the part chosen with an UpgradeItem1, with money.
/// </summary>
public class UpgradePage : BasePage
{
    public static UpgradePage Instance;

    public GameObject ButtonBuy;
    public Text PriceText;
    public Text BasePriceText;

    UpgradeItem1 selectedItem;

    private void Awake()
    {
        Instance = this;
    }

    public override void ShowPage()
    {
        // Nothing is chosen when the page opens, so the buy button waits for an item click.
        selectedItem = null;
        ButtonBuy.SetActive(false);
        ShowBasePrice();
        base.ShowPage();
    }

    public void SelectItem(UpgradeItem1 item)
    {
        selectedItem = item;
        ShowButtonBuy();
    }

    public void ShowButtonBuy()
    {
        if (selectedItem == null)
            return;

        ButtonBuy.SetActive(true);
        int level = selectedItem.GetLevel(AutoIncrease.Instance.data);
        int[] costs = selectedItem.CostTable;
        PriceText.text = level < MaxLevel() ? costs[level].ToString() : "MAX";
    }

    public void ButtonBuyClicked()
    {
        if (selectedItem == null)
            return;

        UserData data = AutoIncrease.Instance.data;
        int level = selectedItem.GetLevel(data);
        int[] costs = selectedItem.CostTable;
        if (level >= MaxLevel())
        {
            NotificationManager.Instance.ShowMessage("Max level");
            return;
        }
        if (data.Money < costs[level])
        {
            NotificationManager.Instance.ShowMessage("Not enough money");
            return;
        }

        data.Money -= costs[level];
        selectedItem.SetLevel(data, level + 1);
        // Extra HP and energy levels raise the totals; the change event recounts them and saves.
        PageManager.Instance.OnTotalChange();
        ShowButtonBuy();
    }

    public void ButtonUpgradeBaseClick()
    {
        UserData data = AutoIncrease.Instance.data;
        // BaseUpdateCost[n] is the price of going from level n to level n + 1.
        if (data.BaseLevel >= LVDesign.BaseUpdateCost.Length)
        {
            NotificationManager.Instance.ShowMessage("Max level");
            return;
        }
        int cost = LVDesign.BaseUpdateCost[data.BaseLevel];
        if (data.Money < cost)
        {
            NotificationManager.Instance.ShowMessage("Not enough money");
            return;
        }

        data.Money -= cost;
        data.BaseLevel++;
        // A new base comes with full HP and energy (StringManager.TIP_UPGRADE_BASE).
        data.CurrentHP = UserData.GetTotalHP();
        data.CurrentEnergy = UserData.GetTotalEnergy();
        PageManager.Instance.OnTotalChange();
        ShowBasePrice();
    }

    /// <summary>
    /// The chosen part's last level: the main gun stops where its damage and speed tables end
    /// (level 9), one short of its cost table.
    /// </summary>
    int MaxLevel()
    {
        return selectedItem.Type == UpgradeItem1.UpgradeType.MainGun ? LVDesign.MainGunDam.Length : selectedItem.CostTable.Length;
    }

    void ShowBasePrice()
    {
        int level = AutoIncrease.Instance.data.BaseLevel;
        BasePriceText.text = level < LVDesign.BaseUpdateCost.Length ? LVDesign.BaseUpdateCost[level].ToString() : "MAX";
    }
}
