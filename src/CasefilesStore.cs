/*
 * Declares the store catalog for the Soomla store: two lifetime goods, the full game and a
 * lower-priced coupon version, each bought through the platform market under its own product id.
 * No currencies, currency packs or categories are offered, so those getters return empty arrays
 * rather than null.
 */
using Soomla.Store;

public class CasefilesStore : IStoreAssets {


	public static VirtualGood FULL_GAME = new LifetimeVG (
		"Full Game",                                                 // name
		"Buy Full version of the game",                              // description
		"fullgame",                                                  // item id
		new PurchaseWithMarket("full_version_product_id", 1.99));
			
	/// <summary>
	/// A second lifetime good that grants the same full version at the lower market price, under a
	/// separate item id and product id.
	/// </summary>
	public static VirtualGood FULL_GAME_COUPON = new LifetimeVG (
		"Full Game with Coupon",                                   // name
		"Get Full version of the game with the coupon",            // description
		"coupongame",                                              // item id
		new PurchaseWithMarket("full_version_50_product_id", 0.99));
	
	public int GetVersion(){
		return 1;
	}

	//無しですよ
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] {FULL_GAME, FULL_GAME_COUPON};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
