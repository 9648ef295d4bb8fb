// Stand-in for the Soomla store (namespaces Soomla and Soomla.Store), written from the game's calls.
// A billing service: the catalogue is read from the game's IStoreAssets, and BuyItem answers unpaid,
// so no purchase event comes from here. Only a test's own call of StoreEvents.OnMarketPurchase
// reports a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
    public class Reward { }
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

    public abstract class VirtualItem
    {
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchaseType { }

    public class MarketItem
    {
        public double Price;
        /// <summary>The market's own price text; empty until the market has sent its details.</summary>
        public string MarketPriceAndCurrency = string.Empty;
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem { Price = price };
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
        }
    }

    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds) { }
    }

    public static class StoreInfo
    {
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
        public static List<VirtualGood> Goods = new List<VirtualGood>();
    }

    public static class SoomlaStore
    {
        /// <summary>Fills StoreInfo from the game's assets.</summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.CurrencyPacks = storeAssets.GetCurrencyPacks().ToList();
            StoreInfo.Goods = storeAssets.GetGoods().ToList();
            return true;
        }
    }

    public static class StoreInventory
    {
        /// <summary>Asks the market; it answers unpaid, so nothing is bought.</summary>
        public static void BuyItem(string itemId)
        {
            Engine.Notice("purchase asked: " + itemId + " (unpaid)");
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
    }
}
