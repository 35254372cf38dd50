// Stand-in for the Soomla store SDK (Soomla.Store, Soomla.Profile), written for this project's
// build: SoomlaStore.Initialize registers the catalogue; StoreInventory.BuyItem asks the billing
// stand-in, which answers unpaid, so nothing is bought. Only a test's own call (SoomlaStore.paid)
// makes it pay, and then the store raises its purchase event for the item. Only what the project's
// scripts call.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	/// <summary>What a game hands the store: its catalogue.</summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	/// <summary>Paid through the market (the billing service) under a product id.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		internal readonly string ProductId;
		internal readonly double Price;
		public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
	}

	public abstract class VirtualItem
	{
		public readonly string ItemId;
		internal readonly string Name, Description;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		internal readonly PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	/// <summary>A good that is used up: it can be bought again and again.</summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }

	public class VirtualCategory
	{
		internal readonly string Name;
		internal readonly List<string> GoodItemIds;
		public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string itemId) : base("Virtual item was not found: " + itemId) { }
	}

	public static class StoreEvents
	{
		/// <summary>A market purchase went through: the item, the payload and extra data.</summary>
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
	}

	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualGood> goods = new Dictionary<string, VirtualGood>();

		/// <summary>The billing stand-in's answer: false (unpaid) unless a test sets it.</summary>
		public static bool paid;

		/// <summary>Whether the billing service is kept up in the background.</summary>
		internal static bool iabServiceStarted;

		/// <summary>Registers the catalogue's goods by their ids (a later catalogue replaces it).</summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			goods.Clear();
			foreach (VirtualGood good in storeAssets.GetGoods()) goods[good.ItemId] = good;
		}

		public static void StartIabServiceInBg() { iabServiceStarted = true; }
		public static void StopIabServiceInBg() { iabServiceStarted = false; }
	}

	public static class StoreInventory
	{
		/// <summary>Buys a registered item through the billing stand-in: unpaid, nothing happens; paid,
		/// the store raises OnMarketPurchase for it.</summary>
		public static void BuyItem(string itemId)
		{
			VirtualGood good;
			if (!SoomlaStore.goods.TryGetValue(itemId, out good)) throw new VirtualItemNotFoundException(itemId);
			if (!SoomlaStore.paid)
			{
				Console.WriteLine("Store: " + itemId + " not paid");
				return;
			}
			Console.WriteLine("Store: " + itemId + " paid");
			StoreEvents.OnMarketPurchase(good, "", new Dictionary<string, string>());
		}
	}
}

namespace Soomla.Profile
{
	/// <summary>The social profile module; the project imports its namespace and calls nothing.</summary>
	public static class SoomlaProfile { }
}
