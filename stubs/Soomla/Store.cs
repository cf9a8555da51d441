// Stand-in for the Soomla store (billing): lists the store assets' products, answers unpaid (balance 0) and cancels every purchase.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogError(string tag, string message) { Debug.LogError(tag + " " + message); }
	}
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public class MarketItem
	{
		public string ProductId;
		public string MarketPriceAndCurrency;
		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			// The text here is always "$" plus two decimals, whereas Soomla takes
			// MarketPriceAndCurrency from the billing service's localized price.
			MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	public abstract class PurchasableVirtualItem
	{
		public string ItemId;
		public PurchaseType PurchaseType;
	}

	public abstract class VirtualGood : PurchasableVirtualItem { }

	public class LifetimeVG : VirtualGood
	{
		/// <summary>
		/// The name and description are dropped here, whereas Soomla keeps them on the item.
		/// </summary>
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) { ItemId = itemId; PurchaseType = purchaseType; }
	}

	public abstract class EquippableVG : LifetimeVG { protected EquippableVG() : base(null, null, null, null) { } }
	public abstract class UpgradeVG : LifetimeVG { protected UpgradeVG() : base(null, null, null, null) { } }
	public abstract class VirtualCurrency { }
	public abstract class VirtualCurrencyPack : PurchasableVirtualItem { }
	public abstract class VirtualCategory { }

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished = delegate { };
		public static Action OnMarketItemsRefreshStarted = delegate { };
		public static Action<string> OnMarketItemsRefreshFailed = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			StoreEvents.OnSoomlaStoreInitialized();
			StoreEvents.OnMarketItemsRefreshStarted();
			List<MarketItem> items = new List<MarketItem>();
			foreach (VirtualGood g in assets.GetGoods())
				if (g.PurchaseType is PurchaseWithMarket) items.Add(((PurchaseWithMarket)g.PurchaseType).MarketItem);
			StoreEvents.OnMarketItemsRefreshFinished(items);
		}

		public static void StartIabServiceInBg() { StoreEvents.OnIabServiceStarted(); }

		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			// Success is reported at once, and nothing is restored from any store.
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory
	{
		static Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId) { int b; return balances.TryGetValue(itemId, out b) ? b : 0; }

		public static void SetItemBalance(string itemId, int balance) { balances[itemId] = balance; }

		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = null;
			if (SoomlaStore.assets != null)
				foreach (VirtualGood g in SoomlaStore.assets.GetGoods()) if (g.ItemId == itemId) item = g;
			// This stub only logs an unknown id and returns, whereas Soomla's BuyItem throws
			// VirtualItemNotFoundException.
			if (item == null) { SoomlaUtils.LogError("SOOMLA StoreInventory", "Couldn't find item with itemId: " + itemId); return; }
			StoreEvents.OnMarketPurchaseStarted(item);
			// Every purchase is cancelled straight after it starts, so OnMarketPurchase and
			// OnItemPurchased are never raised here.
			StoreEvents.OnMarketPurchaseCancelled(item);
		}
	}
}
