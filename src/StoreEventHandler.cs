/*
 * Subscribes its instance methods to the static Soomla StoreEvents in its constructor, so each
 * constructed instance adds a full set of subscriptions of its own. A market refresh stores the
 * full and discounted price strings. A completed purchase or a successful restore sets the
 * purchase flag, closes the purchase screen and returns control to the player in scenes 2 and 3. A
 * failed restore clears the flag and shows the purchase screen again. Most other callbacks only
 * log.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Soomla;
using Soomla.Store;

public class StoreEventHandler
{
    /// <summary>
    /// Static, so the price is shared across every handler instance; it is set when the market
    /// refresh finishes.
    /// </summary>
    public static string discounted_item_price;
	private List<MarketItem> Market_Item_List;

    /// <summary>
    /// The static events hold references to this instance through these delegates, which keeps it
    /// alive and firing.
    /// </summary>
    public StoreEventHandler()
    {
		UnityEngine.Debug.Log("StoreEventHandler...constructor called ");

		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
		
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketItemsRefreshStarted += OnMarketItemsRefreshStarted;
		StoreEvents.OnMarketItemsRefreshFailed += OnMarketItemsRefreshFailed;
		
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
    }

    void OnMarketItemsRefreshFailed (string obj)
    {
    }

    void OnMarketItemsRefreshStarted ()
    {

    }

    /// <summary>
    /// Each refreshed item is checked against both product ids, and items with any other id are
    /// ignored. If neither id appears in the list, the previously stored prices stay unchanged.
    /// </summary>
    void OnMarketItemsRefreshFinished (List<MarketItem> obj)
    {
		for (int i = 0; i < obj.Count; i++)
		{
				
				if (obj[i].ProductId == "full_version_product_id")
				{
					GameMain.player_data.PriceText = obj[i].MarketPriceAndCurrency;
					UnityEngine.Debug.Log("Market Refresh Full item price: " + GameMain.player_data.PriceText);
				}
				
				if (obj[i].ProductId == "full_version_50_product_id")
				{
					discounted_item_price = obj[i].MarketPriceAndCurrency;
					UnityEngine.Debug.Log("Market Refresh Discounted item price: " + discounted_item_price);
				}			
		}

    }

    /// <summary>
    /// Only the error code is logged, under a fixed tag.
    /// </summary>
    public void onUnexpectedStoreError(int errorCode)
    {
		SoomlaUtils.LogError("ExampleEventHandler", "error with code: "+errorCode);
    }


	/// <summary>
	/// The flag is set for any item id. The screen is hidden through the GUI manager, and player
	/// control comes back only in scenes 2 and 3.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, 
	                             Dictionary<string, string> extra)
	{
		UnityEngine.Debug.Log("onMarketPurchase..." + pvi.ItemId);

		GameMain.player_data.isPurchased = "1";
		
		UnityEngine.Debug.Log("Player has purchased the game");
		Main.gui_manager.hideUIScreen(Screens.PurchaseScreen,string.Empty);
		
		if (Main.scene_manager.current_scene != null)
		{
			if (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3)
			{
				Main.main_canvas.enablePlayerController(true, true, true, true);
				Main.game_data.is_cut_scene_on = false;
			}
		}	
	}


	public void onMarketRefund(PurchasableVirtualItem pvi) {
		UnityEngine.Debug.Log("onMarketRefund..." + pvi.ItemId);
	}

	/// <summary>
	/// A coupongame purchase first asks the purchase screen's PurchaseManager to report the use to
	/// the server, then unlocks like fullgame. Any other item id is only logged.
	/// </summary>
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		UnityEngine.Debug.Log("onItemPurchased..." + pvi.ItemId);

		if (pvi.ItemId == "coupongame")
		{
			CaseFilesGUI.instance.purchase_screen.GetComponent<PurchaseManager>().IncrementCouponCounter();
		}
	    if (pvi.ItemId  == "fullgame" ||  pvi.ItemId == "coupongame")
		{
				GameMain.player_data.isPurchased = "1";
				UnityEngine.Debug.Log("Player has Onitem purchased the game");
				
				CaseFilesGUI.instance.purchase_screen.SetActive(false);
				if (Main.scene_manager.current_scene != null)
				{
					if (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3)
					{
						Main.main_canvas.enablePlayerController(true, true, true, true);
						Main.game_data.is_cut_scene_on = false;
					}
				}	
			
		}
	}


	public void onGoodEquipped(EquippableVG good) {}
	public void onGoodUnequipped(EquippableVG good) {}

	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
		UnityEngine.Debug.Log("onGoodUpgrade...");
	}

	public void onBillingSupported() {
		UnityEngine.Debug.Log("onBillingSupported...");
	}

	public void onBillingNotSupported() {
		UnityEngine.Debug.Log("onBillingNotSupported...");
	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
		UnityEngine.Debug.Log("onMarketPurchaseStarted..." + pvi.ItemId);
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
		UnityEngine.Debug.Log("onItemPurchaseStarted..." + pvi.ItemId);
	}


	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
		UnityEngine.Debug.Log("onMarketPurchaseCancelled..." + pvi.ItemId);
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {
		UnityEngine.Debug.Log("onCurrencyBalanceChanged...");
	}
	
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {}
	
	public void onRestoreTransactionsStarted() {
		UnityEngine.Debug.Log("onRestoreTransactionsStarted...");
	}

	/// <summary>
	/// A failed restore, or a successful one with no balance of either item, clears the flag and
	/// reopens the purchase screen. For example, a fullgame balance of 0 with a coupongame balance
	/// of 1 still unlocks.
	/// </summary>
	public void onRestoreTransactionsFinished(bool success)
	{

		UnityEngine.Debug.Log("onRestoreTransactionsFinished ---- > ");
		
		if(!success)
		{
			GameMain.player_data.isPurchased = "0";
			Main.gui_manager.showUIScreen(Screens.PurchaseScreen, true, false);
			UnityEngine.Debug.Log("Restoring Failed ---- > ");
		}
		else if(StoreInventory.GetItemBalance("fullgame") > 0 || StoreInventory.GetItemBalance("coupongame") > 0) 
		{
			GameMain.player_data.isPurchased = "1";
			UnityEngine.Debug.Log(" GameMain.player_data.isPurchased = " + GameMain.player_data.isPurchased);
			CaseFilesGUI.instance.purchase_screen.SetActive(false);
			
			if (Main.scene_manager.current_scene != null)
			{
				if (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3)
				{
					Main.main_canvas.enablePlayerController(true, true, true, true);
					Main.game_data.is_cut_scene_on = false;
				}
			}	
			UnityEngine.Debug.Log("Restoring Successful ---- > ");
		}
		else
		{
			GameMain.player_data.isPurchased = "0";
			Main.gui_manager.showUIScreen(Screens.PurchaseScreen, true, false);
			UnityEngine.Debug.Log("Restoring Failed ---- > ");
		}


	}
	
	public void onSoomlaStoreInitialized() {
		UnityEngine.Debug.Log("onSoomlaStoreInitialized...");
	}

	public void onIabServiceStarted() {}
	public void onIabServiceStopped() {}
}
