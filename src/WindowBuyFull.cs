/*
 * Shows the window for buying the full game. When billing is supported, opening it subscribes to
 * the billing plugin's inventory, purchase-success and purchase-failure events, and queries
 * inventory with the paid or the free SKU list. Buy starts a purchase of "unlock" and blocks all
 * clicks until a success or failure callback re-enables them. A successful "unlock" purchase sets
 * isFullBought and reuses the Back path, which drops the subscriptions and returns to level
 * select.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowBuyFull : WindowMenu
{
    /// <summary>
    /// Cleared while a purchase is pending, so Click ignores every button, Back included, until
    /// BuyFull or Failed sets it again.
    /// </summary>
    private bool isWindowActive = true;

    public override void Open()
    {
        // Without billing support no handlers are attached and no inventory is queried, but the
        // window still opens.
        if (GlobalDataKeeper.isBillingSupported)
        {
            GoogleIABManager.queryInventorySucceededEvent += InventorySucceed;
            GoogleIABManager.purchaseSucceededEvent += BuyFull;
            GoogleIABManager.purchaseFailedEvent += Failed;
            if (GlobalDataKeeper.isPaid)
            {
                GoogleIAB.queryInventory(GlobalDataKeeper.paidSKUs);
            }
            else
            {
                GoogleIAB.queryInventory(GlobalDataKeeper.freeSKUs);
            }
        }
        base.Open();
    }

    private void InventorySucceed(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfo)
    {
        Debug.Log("Purchase Assigned");
    }
    protected override void Click(string btnName, BaseButton button)
    {
        if (!isWindowActive)
        {
            return;
        }
        switch (btnName)
        {
            case "Back_btn":
                GoogleIABManager.queryInventorySucceededEvent -= InventorySucceed;
                GoogleIABManager.purchaseSucceededEvent -= BuyFull;
                GoogleIABManager.purchaseFailedEvent -= Failed;
                WindowLevelSelect.isNeedScrollToLast = true;
                controller.currentObject.gameObject.SetActive(false);
                controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.LevelSelect, true);
                break;
            case "Buy_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct("unlock");
                break;
        }
    }

    private void BuyFull(GooglePurchase purch)
    {
        isWindowActive = true;
        // Only the success handler is removed here; Click("Back_btn") below removes all three, and
        // removing a handler that is no longer attached to a C# event does nothing.
        GoogleIABManager.purchaseSucceededEvent -= BuyFull;
        if (purch.productId == "unlock")
        {
            GlobalDataKeeper.isFullBought = true;
            // Passing null for the button works because the Back_btn branch never reads it.
            Click("Back_btn",null);
        }
    }
    private void Failed(string str)
    {
        isWindowActive = true;
        Debug.Log(str);
    }
}
