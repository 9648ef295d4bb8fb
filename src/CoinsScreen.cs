/*
 * Draws the store screen: the left column offers four market-bought currency packs and a one-time
 * Facebook share reward, and the right column shows the player's money and gold plus a PRO
 * upgrade. Buttons only report the click and start a Soomla purchase, login or story post. Money,
 * gold and PRO are credited later in the event handlers, which the constructor attaches and
 * OnScreenLeave detaches. A purchase goes through onMarketPurchase. A share goes from login to
 * story post to onSocialActionFinished, which grants the reward once and saves the player
 * definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla.Profile;

public class CoinsScreen : MenuScreen
{
	/// <summary>
	/// Holds the system language name, such as "English". It is sent as the country argument of
	/// every click and purchase report on this screen.
	/// </summary>
	private string country;
	
	public CoinsScreen()
	{
		this.OnScreenChanged();
		
		// These handlers do all the crediting for this screen and stay attached until
		// OnScreenLeave removes them.
		ProfileEvents.OnSocialActionFinished += onSocialActionFinished;
		ProfileEvents.OnLoginFinished += onLoginFinished;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		
		country = Application.systemLanguage.ToString();
	}
	
	protected override void OnScreenChanged()
	{
		
	}

	protected override void LeftColumn()
	{
		// Indices 0 to 3 are read without a count check, so the store must define at least four
		// currency packs. Each pack must also be sold for market money, because its PurchaseType
		// is cast to PurchaseWithMarket.
		VirtualCurrencyPack vcpack = StoreInfo.CurrencyPacks[0];
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" + " + vcpack.CurrencyAmount, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		string price = ((PurchaseWithMarket)vcpack.PurchaseType).MarketItem.MarketPriceAndCurrency;
		// When the store has no localized price string, the raw price is formatted to two
		// decimals, so 0.99 shows as "0.99" and 2 shows as "2.00".
		if (string.IsNullOrEmpty(price)) price = ((PurchaseWithMarket)vcpack.PurchaseType).MarketItem.Price.ToString("0.00");
		// The click is reported before BuyItem runs. BuyItem only starts the market flow, and the
		// currency is added in onMarketPurchase. Exceptions are logged and swallowed so a failed
		// purchase does not abort drawing the GUI.
		if (GUILayout.Button("BUY (" + price + ")" , GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio))) {
			InfinarioController.Instance.ReportClickedVirtualItem(vcpack.ItemId, "gold_pack", country);
			try {
				StoreInventory.BuyItem(vcpack.ItemId);
            } catch (Exception e) {
                Debug.Log("SOOMLA/UNITY " + e.Message);
            }
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10 * ratio);
		
		// Packs 1, 2 and 3 repeat the same row layout and purchase flow as pack 0.
		VirtualCurrencyPack vcpack2 = StoreInfo.CurrencyPacks[1];
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" +" + vcpack2.CurrencyAmount, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		price = ((PurchaseWithMarket)vcpack2.PurchaseType).MarketItem.MarketPriceAndCurrency;
		if (string.IsNullOrEmpty(price)) price = ((PurchaseWithMarket)vcpack2.PurchaseType).MarketItem.Price.ToString("0.00");
		if (GUILayout.Button("BUY (" + price + ")" , GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio))) {
			InfinarioController.Instance.ReportClickedVirtualItem(vcpack2.ItemId, "gold_pack", country);
			try {
                StoreInventory.BuyItem(vcpack2.ItemId);
            } catch (Exception e) {
                Debug.Log("SOOMLA/UNITY " + e.Message);
            }
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		
		VirtualCurrencyPack vcpack3 = StoreInfo.CurrencyPacks[2];
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" +" + vcpack3.CurrencyAmount, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		price = ((PurchaseWithMarket)vcpack3.PurchaseType).MarketItem.MarketPriceAndCurrency;
		if (string.IsNullOrEmpty(price)) price = ((PurchaseWithMarket)vcpack3.PurchaseType).MarketItem.Price.ToString("0.00");
		if (GUILayout.Button("BUY (" + price + ")" , GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio))) {
			InfinarioController.Instance.ReportClickedVirtualItem(vcpack3.ItemId, "gold_pack", country);
			try {
                StoreInventory.BuyItem(vcpack3.ItemId);
            } catch (Exception e) {
                Debug.Log("SOOMLA/UNITY " + e.Message);
            }
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10 * ratio);
		
		VirtualCurrencyPack vcpack4 = StoreInfo.CurrencyPacks[3];
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" +" + vcpack4.CurrencyAmount, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		price = ((PurchaseWithMarket)vcpack4.PurchaseType).MarketItem.MarketPriceAndCurrency;
		if (string.IsNullOrEmpty(price)) price = ((PurchaseWithMarket)vcpack4.PurchaseType).MarketItem.Price.ToString("0.00");
		if (GUILayout.Button("BUY (" + price + ")" , GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio))) {
			InfinarioController.Instance.ReportClickedVirtualItem(vcpack4.ItemId, "gold_pack", country);
			try {
                StoreInventory.BuyItem(vcpack4.ItemId);
            } catch (Exception e) {
                Debug.Log("SOOMLA/UNITY " + e.Message);
            }
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10 * ratio);
		
		// Facebook gold button
		GUILayout.BeginHorizontal();
		// After the reward has been claimed, GUI.enabled = false greys out and disables the label
		// and the button of this row.
		if(PreferencesManager.PlayerDefinition.sharedFacebook) {
			GUI.enabled = false;
		}
		// The "+4" shown here matches the 4 gold granted in onSocialActionFinished.
		GUILayout.Label(new GUIContent(" +" + 4, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		if (GUILayout.Button("GET (SHARE)" , GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio))) {
			InfinarioController.Instance.ReportClickedVirtualItem("gold_share_fb", "gold_pack", country);
			// Without a Facebook session this starts a login instead, and onLoginFinished then
			// posts the story. One click therefore shares either at once or right after login.
			if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
				shareGameLinkOnFacebook();
			} else {
				SoomlaProfile.Login(Provider.FACEBOOK, string.Empty, null);
			}
		}
		GUILayout.EndHorizontal();
		// Resetting GUI.enabled stops the disabled state from carrying over to controls drawn
		// afterwards.
		GUI.enabled = true;
	}

	protected override void RightColumn()
	{
		GUILayout.BeginHorizontal();
		// Money is shown with i_coins and gold with i_coins_gold, the same icon the currency packs
		// use.
		GUILayout.Label(new GUIContent(" " + playerDef.money, i_coins), Menu.Instance.frameStyle, GUILayout.Width(125 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label(new GUIContent(" " + playerDef.gold, i_coins_gold), Menu.Instance.frameStyle, GUILayout.Width(125 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		// Goods[0] is treated as the PRO upgrade. Its price is read even when PRO is already
		// owned, so it must also be a market purchase.
		VirtualGood upgrade = StoreInfo.Goods[0];
		
		string price = ((PurchaseWithMarket)upgrade.PurchaseType).MarketItem.MarketPriceAndCurrency;
		if (string.IsNullOrEmpty(price)) price = ((PurchaseWithMarket)upgrade.PurchaseType).MarketItem.Price.ToString("0.00");
		if(!playerDef.hasPro) {
			if (GUILayout.Button("Upgrade to PRO (" + price + ")", Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
				InfinarioController.Instance.ReportClickedVirtualItem(upgrade.ItemId, "pro", country);
				try {
	                StoreInventory.BuyItem(upgrade.ItemId);
	            } catch (Exception e) {
	                Debug.Log("SOOMLA/UNITY " + e.Message);
	            }
			}
		} else {
			// Once PRO is owned, empty labels take the place of the button and its description.
			GUILayout.Label(String.Empty);
		}
		
		GUILayout.Space(10 * ratio);
		if(!playerDef.hasPro) {
			GUILayout.Label("unlimited online matches, \nNo ads", Menu.Instance.frameStyle, GUILayout.Height(57 * ratio));
		} else {
			GUILayout.Label(String.Empty);
		}
		GUILayout.Space(10 * ratio);
		
		GUILayout.Label(String.Empty);
		GUILayout.Space(10 * ratio);
		GUILayout.Label(String.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57));
		
		GUILayout.Space(10 * ratio);

		GUILayout.BeginHorizontal();
		GUILayout.Label(String.Empty);
		if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))){
			// The back button leaves through PreviousScreen.
			PreviousScreen();
		}
		GUILayout.EndHorizontal();
	}
	
	// <soomla>
	private void shareGameLinkOnFacebook()
	{
		// Posts a fixed story with the game's name, description, link and image. Its completion
		// arrives in onSocialActionFinished, which grants the reward.
		SoomlaProfile.UpdateStory(Provider.FACEBOOK, "Check this funny mobile game out! One-on-one ragdoll fighting matches online.", "Street Fighting 2: Multiplayer", 
                "Free multiplayer ragdoll fighting game for smartphones.", "Free multiplayer ragdoll fighting game for smartphones.", "http://game.example/", 
                "http://game.example/logo.png", string.Empty, null);
	}
	
	/// <summary>
	/// Runs for any login that finishes while this screen is subscribed, and always follows it with
	/// a Facebook story post.
	/// </summary>
	private void onLoginFinished(UserProfile userProfile, string payload) {
		shareGameLinkOnFacebook();
	}
	
	private void onSocialActionFinished(Provider provider, SocialActionType action, string payload) {
		// The first finished story update grants 4 gold; later ones find sharedFacebook set.
		if(action == SocialActionType.UPDATE_STORY && !PreferencesManager.PlayerDefinition.sharedFacebook) {
			PlayerDefinition pd = PreferencesManager.PlayerDefinition;
			pd.gold += 4f;
			pd.sharedFacebook = true;
			// Saving at once stores the new gold and the sharedFacebook flag together.
			PreferencesManager.SavePlayerDefinition();
		}
	}
	
	/// <summary>
	/// Each matching id adds a fixed amount: coins_pack_1 to coins_pack_4 add 50, 200, 500 and 2000
	/// money, gold_pack_1 to gold_pack_4 add 10, 40, 100 and 400 gold, and "pro" sets hasPro. For
	/// example, gold_pack_2 bought with 5 gold leaves 45. An id that matches none of these changes
	/// nothing, but the definition is still saved.
	/// </summary>
	private void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		PlayerDefinition pd = PreferencesManager.PlayerDefinition;
		if(pvi.ItemId == "coins_pack_1") {
			pd.money += 50f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "money_pack", country);
		}
		if(pvi.ItemId == "coins_pack_2") {
			pd.money += 200f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "money_pack", country);
		}
		if(pvi.ItemId == "coins_pack_3") {
			pd.money += 500f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "money_pack", country);
		}
		if(pvi.ItemId == "coins_pack_4") {
			pd.money += 2000f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "money_pack", country);
		}
		if(pvi.ItemId == "pro") {
			pd.hasPro = true;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "pro", country);
		}
		if(pvi.ItemId == "gold_pack_1") {
			pd.gold += 10f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "gold_pack", country);
		}
		if(pvi.ItemId == "gold_pack_2") {
			pd.gold += 40f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "gold_pack", country);
		}
		if(pvi.ItemId == "gold_pack_3") {
			pd.gold += 100f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "gold_pack", country);
		}
		if(pvi.ItemId == "gold_pack_4") {
			pd.gold += 400f;
			InfinarioController.Instance.ReportBoughtVirtualItem(pvi.ItemId, "gold_pack", country);
		}
		PreferencesManager.SavePlayerDefinition();
	}
	
	protected override void OnScreenLeave()
	{
      	// Removes the three handlers the constructor attached. Without this, the instance would
      	// keep receiving purchase and share events.
      	ProfileEvents.OnSocialActionFinished -= onSocialActionFinished;
		ProfileEvents.OnLoginFinished -= onLoginFinished;
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
	}
	
	// </soomla>
}
