using System;
using System.Collections.Generic;

/// <summary>
/// Coin packs, starter packs and instant refills, bought through Purchaser.
/// </summary>
public class ShopPage : BasePage
{
    /// <summary>
    /// One coin pack; Value is the gold it gives.
    /// </summary>
    [Serializable]
    public class CoinInfor
    {
        public int Value;
    }

    /// <summary>
    /// In the order of Purchaser's coin products: coin1 to coin4.
    /// </summary>
    public List<CoinInfor> Coin_Infor;

    /// <summary>
    /// Set when an item store row opened the shop, so that its rows are refreshed once the shop is
    /// left.
    /// </summary>
    public bool UpdateItemBought;

    public override void HidePage()
    {
        if (UpdateItemBought)
        {
            UpdateItemBought = false;
            ItemStorePage.Instance.UpdateItems();
        }
        base.HidePage();
    }
}
