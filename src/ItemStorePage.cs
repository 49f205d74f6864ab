/*
 * Store page that refreshes each ItemBought row in Items before the base page shows, and exposes
 * the latest awakened instance as Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemStorePage : BasePage
{
    public List<ItemBought> Items;
    public static ItemStorePage Instance;

    private void Awake()
    {
        Instance = this;
    }

    public override void ShowPage()
    {
        UpdateItems();
        base.ShowPage();
    }

    public void UpdateItems()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].UpdateData();
        }
    }
}
