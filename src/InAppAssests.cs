using System;
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// Class that defines the game's economy which includes virtual currencies, goods,
/// and categories.
/// </summary>
public class InAppAssests : IStoreAssets {
	
	/** Static Final Members **/
	
	
	public const String COIN_CURRENCY_ITEM_ID = "currency_coin";
	/// <summary>
	/// These ids must equal the literal ids given to the currencies below, because the packs credit
	/// currencies through these constants.
	/// </summary>
	public const String GOLD_CURRENCY_ITEM_ID = "currency_gold";
	
	
	/// <summary>
	/// Constant names give the coin amount, while the product ids are numbered 1 to 4. Each id is
	/// also the market product id in its PurchaseWithMarket.
	/// </summary>
	public const string PACK_50_ID = "coins_pack_1";
	public const string PACK_200_ID = "coins_pack_2";
	public const string PACK_500_ID = "coins_pack_3";
	public const string PACK_2000_ID = "coins_pack_4";
	
	public const string GOLD_PACK_10_ID = "gold_pack_1";
	public const string GOLD_PACK_40_ID = "gold_pack_2";
	public const string GOLD_PACK_100_ID = "gold_pack_3";
	public const string GOLD_PACK_400_ID = "gold_pack_4";
	
	
	public const string PRO_VERSION_ID = "pro";
	
	/// <summary>
	/// The third argument repeats COIN_CURRENCY_ITEM_ID as a literal. Keep both equal, or packs
	/// will credit an id that no currency has.
	/// </summary>
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coin currency",						// name
		"Collect coins to buy items",					// description
		"currency_coin"			
		);
	
	public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency(
		"Gold currency",						// name
		"Collect gold to buy items",					// description
		"currency_gold"			
		);
	
	/// <summary>
	/// The last argument is the market price. Larger packs are cheaper per coin, e.g. 2000 for 10
	/// is 200 coins per unit against about 83 for the 50-pack.
	/// </summary>
	public static VirtualCurrencyPack PACK_50 = new VirtualCurrencyPack(
		"50 Coins",						// name
		"This is a 50-coin pack",					// description
		PACK_50_ID,					// product id
		50,							// currency amount
		COIN_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(PACK_50_ID, 0.6)					// price
		);
	
	public static VirtualCurrencyPack PACK_200 = new VirtualCurrencyPack(
		"200 Coins",						// name
		"This is a 200-coin pack",					// description
		PACK_200_ID,					// product id
		200,							// currency amount
		COIN_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(PACK_200_ID, 2)					// price
		);
	
	public static VirtualCurrencyPack PACK_500 = new VirtualCurrencyPack(
		"500 Coins",						// name
		"This is a 500-coin pack",					// description
		PACK_500_ID,					// product id
		500,							// currency amount
		COIN_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(PACK_500_ID, 5)					// price
		);
	
	public static VirtualCurrencyPack PACK_2000 = new VirtualCurrencyPack(
		"2000 Coins",						// name
		"This is a 2000-coin pack",					// description
		PACK_2000_ID,					// product id
		2000,							// currency amount
		COIN_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(PACK_2000_ID, 10)					// price
		);
	
	
	public static VirtualCurrencyPack GOLD_PACK_10 = new VirtualCurrencyPack(
		"10 Gold Coins",						// name
		"This is a 10-gold-coin pack",					// description
		GOLD_PACK_10_ID,					// product id
		10,							// currency amount
		GOLD_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(GOLD_PACK_10_ID, 0.6)					// price
		);
	
	public static VirtualCurrencyPack GOLD_PACK_40 = new VirtualCurrencyPack(
		"40 Gold Coins",						// name
		"This is a 40-gold-coin pack",					// description
		GOLD_PACK_40_ID,					// product id
		40,							// currency amount
		GOLD_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(GOLD_PACK_40_ID, 2)					// price
		);
	
	public static VirtualCurrencyPack GOLD_PACK_100 = new VirtualCurrencyPack(
		"100 Gold Coins",						// name
		"This is a 100-gold-coin pack",					// description
		GOLD_PACK_100_ID,					// product id
		100,							// currency amount
		GOLD_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(GOLD_PACK_100_ID, 5)					// price
		);
	
	public static VirtualCurrencyPack GOLD_PACK_400 = new VirtualCurrencyPack(
		"400 Gold Coins",						// name
		"This is a 400-gold-coin pack",					// description
		GOLD_PACK_400_ID,					// product id
		400,							// currency amount
		GOLD_CURRENCY_ITEM_ID,						// currency id
		new PurchaseWithMarket(GOLD_PACK_400_ID, 10)					// price
		);
	
	/// <summary>
	/// A lifetime good is bought once and then kept.
	/// </summary>
	public static VirtualGood PRO_VERSION = new LifetimeVG(
		"Pro Version",						// name
		"Unlimited online matches",					// description
		PRO_VERSION_ID,					// product id
		new PurchaseWithMarket(PRO_VERSION_ID, 2.49)					// price
		);
	
	/// <summary>
	/// The category lists no good ids.
	/// </summary>
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[] {})
		);
	
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{COIN_CURRENCY, GOLD_CURRENCY};
	}
	
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{PRO_VERSION};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{GOLD_PACK_10, GOLD_PACK_40, GOLD_PACK_100, GOLD_PACK_400};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
