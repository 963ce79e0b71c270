/*
 * Runs the gold shop popup on Google Play billing. When billing is supported, Open subscribes to
 * the GoogleIABManager inventory and purchase events and queries either the paid or the free SKU
 * list; it then finds the gold buttons by name and shows or hides the restore button.
 * InventorySucceed fills in each button's price from the returned SKU details. Click starts a
 * purchase and blocks further clicks until BuyGold or Failed reports back, and BuyGold consumes
 * the product, credits gold and refreshes the level-select counter. Close removes the event
 * handlers and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowShop : WindowMenu
{
    /// <summary>
    /// Assigned in the constructor, so it refers to the shop window built most recently.
    /// </summary>
    public static WindowShop runtime;
    private GameObject window;
    private TweenScale forward;
    private TweenScale backward;

    private ShopButtonContents g100;
    private ShopButtonContents g220;
    private ShopButtonContents g400;
    private ShopButtonContents g800;
    private ShopButtonContents g1200;
    private ShopButtonContents g2000;
	private Transform restore;

    /// <summary>
    /// While false, Click ignores every button, Back included. It is cleared when a purchase starts
    /// and set again by BuyGold or Failed.
    /// </summary>
    private bool isWindowActive = true;

    public WindowShop()
    {
        runtime = this;
    }

    public override void Open()
    {
		if (GlobalDataKeeper.isBillingSupported)
        {
            GoogleIABManager.queryInventorySucceededEvent += InventorySucceed;
            GoogleIABManager.queryInventoryFailedEvent += InventoryFailed;
            GoogleIABManager.purchaseSucceededEvent += BuyGold;
            GoogleIABManager.purchaseFailedEvent += Failed;
            // Paid builds query paidSKUs and others query freeSKUs. Click picks product ids the
            // same way, adding the _l suffix when the build is not paid.
            if (GlobalDataKeeper.isPaid)
            {
                Debug.Log("Query");
                GoogleIAB.queryInventory(GlobalDataKeeper.paidSKUs);
            }
            else
            {
                GoogleIAB.queryInventory(GlobalDataKeeper.freeSKUs);
            }
        }

        base.Open();
        window = controller.popupObject.gameObject;

		if (ShopCont.runtime.restoreBtn != null)
		{
			if (!GlobalDataKeeper.isFullBought)
				ShopCont.runtime.restoreBtn.SetActive(true);
			else
				ShopCont.runtime.restoreBtn.SetActive(false);
		}

        // Buttons are matched by a number in the object name. A button whose name holds none of
        // the six numbers is skipped, and a number with no button leaves its field unassigned.
        ShopButtonContents[] buttons = window.GetComponentsInChildren<ShopButtonContents>();
        foreach (ShopButtonContents button in buttons)
        {
            if (button.gameObject.name.Contains("100"))
            {
                g100 = button;
            }
            if (button.gameObject.name.Contains("220"))
            {
                g220 = button;
            }
            if (button.gameObject.name.Contains("400"))
            {
                g400 = button;
            }
            if (button.gameObject.name.Contains("800"))
            {
                g800 = button;
            }
            if (button.gameObject.name.Contains("1200"))
            {
                g1200 = button;
            }
            if (button.gameObject.name.Contains("2000"))
            {
                g2000 = button;
            }
        }
    }

    void InventoryFailed(string str)
    {
        Debug.Log("FAILED   " + str);
    }

    void InventorySucceed(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfo)
    {
        // Unsubscribes itself, so later inventory results do not rewrite the prices. Products are
        // matched to buttons by the number in their id; for example, 220g_l fills the 220 button.
        GoogleIABManager.queryInventorySucceededEvent -= InventorySucceed;
        foreach (GoogleSkuInfo info in skuInfo)
        {
            if (info.productId.Contains("100"))
            {
                g100.price.text = info.price;
            }
            if (info.productId.Contains("220"))
            {
                g220.price.text = info.price;
            }
            if (info.productId.Contains("400"))
            {
                g400.price.text = info.price;
            }
            if (info.productId.Contains("800"))
            {
                g800.price.text = info.price;
            }
            if (info.productId.Contains("1200"))
            {
                g1200.price.text = info.price;
            }
            if (info.productId.Contains("2000"))
            {
                g2000.price.text = info.price;
            }
        }
    }



    public void Close()
    {
        GoogleIABManager.purchaseSucceededEvent -= BuyGold;
        GoogleIABManager.purchaseFailedEvent -= Failed;
        GoogleIABManager.queryInventorySucceededEvent -= InventorySucceed;
        GoogleIABManager.queryInventoryFailedEvent -= InventoryFailed;
        controller.ClosePopup(false);
    }

    protected override void Click(string btnName, BaseButton button)
    {
        if (!isWindowActive)
        {
            Debug.Log("!Active");
            return;
        }
        switch (btnName)
        {
            case "Back_btn":
                Close();
                break;
            case "100_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "100g" : "100g_l");
                break;
            case "220_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "220g" : "220g_l");
                break;
            case "400_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "400g" : "400g_l");
                break;
            case "800_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "800g" : "800g_l");
                break;
            case "1200_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "1200g" : "1200g_l");
                break;
            case "2000_btn":
                isWindowActive = false;
                GoogleIAB.purchaseProduct(GlobalDataKeeper.isPaid ? "2000g" : "2000g_l");
                break;
			case "Restore_btn":
				break;
        }
    }


    public void BuyGold(GooglePurchase purch)
    {
        isWindowActive = true;
        Debug.Log("BuyGold  " + purch.productId);
        // The gold credited can exceed the number in the id: 400 gives 580, 800 gives 1000, 1200
        // gives 1350 and 2000 gives 2300, while 100 and 220 give their face value. An id that
        // matches none of these credits 0.
        int goldCount = 0;
        if (purch.productId.Contains("100"))
        {
            goldCount = 100;
        }
        if (purch.productId.Contains("220"))
        {
            goldCount = 220;
        }
        if (purch.productId.Contains("400"))
        {
            goldCount = 580;
        }
        if (purch.productId.Contains("800"))
        {
            goldCount = 1000;
        }
        if (purch.productId.Contains("1200"))
        {
            goldCount = 1350;
        }
        if (purch.productId.Contains("2000"))
        {
            goldCount = 2300;
        }
        // Consuming the product lets the same SKU be bought again. Gold is then added, shown in
        // the level-select star counter and logged.
        GoogleIAB.consumeProduct(purch.productId);
		GlobalDataKeeper.goldAmount += goldCount;
        LevelSelectContains.runtime.starCount.text = GlobalDataKeeper.goldAmount.ToString();
        LogFlurry(goldCount);
    }

	/// <summary>
	/// Sends a Buy gold analytics event with the gold credited and the open level number.
	/// </summary>
	void LogFlurry(int goldCount)
	{
		Dictionary<string, string> gold = new Dictionary<string, string>();
		gold.Add("Gold amount", goldCount.ToString());
		gold.Add("Level", GlobalDataKeeper.openLevel.ToString());
		FlurryAndroid.logEvent("Buy gold", gold);
	}

	/// <summary>
	/// Re-enables the buttons after a failed purchase, so the player can try again.
	/// </summary>
	private void Failed(string str)
    {
        isWindowActive = true;
        Debug.Log(str);
    }
}
