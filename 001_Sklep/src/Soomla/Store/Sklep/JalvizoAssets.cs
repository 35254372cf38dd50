/*
 * Defines the store catalogue that Soomla reads through IStoreAssets: six single-use goods, each
 * bought through the platform market at a fixed price. All six sit in one "General" category. No
 * virtual currencies or currency packs are defined, so every good is paid for with real money and
 * none is priced in an in-game currency.
 */
using Soomla.Store;
using System.Collections.Generic;



namespace Soomla.Store.Sklep
{
    public class JalvizoAssets : IStoreAssets
    {
        /// <summary>
        /// Soomla compares this number with the stored one to tell whether the saved catalogue
        /// metadata needs refreshing.
        /// </summary>
        public int GetVersion() {return 9;}     
        
        /** Virtual Goods **/
        
        public const string EGGZ_1000_ID = "eggs_1000";
        /// <summary>
        /// The category refers to goods through these constants while each good repeats its id as a
        /// literal, so both strings must stay identical or the category will name a good that
        /// doesn't exist.
        /// </summary>
        public const string EGGZ_5000_ID = "eggs_5000";
        public const string EGGZ_10000_ID = "eggs_10000";
        public const string ELIXIRS_6_ID = "elix_6";
        public const string SKIP_10_WAVES_ID = "skip_ten_waves";
        public const string UNLOCKING_ONLINE_ID = "unlock_online";
        

        /** Virtual Goods Definitions **/

        public static VirtualGood EGGZ_1000 = new SingleUseVG(
                "1000 EGGZ",                                 						// name
                "Add 1000 eggz.",						                           // description
                "eggs_1000",															//id
                new PurchaseWithMarket ("eggs_1000", 0.99));  
                    
        /// <summary>
        /// A SingleUseVG can be bought many times, and each purchase adds one to its balance. The
        /// second id passed to PurchaseWithMarket is the market product id and must match the
        /// product set up in the store console.
        /// </summary>
        public static VirtualGood EGGZ_5000 = new SingleUseVG(
                "5000 EGGZ",                                 						// name
                "Add 5000 eggz.",						                           // description
                "eggs_5000",															//id
                new PurchaseWithMarket ("eggs_5000", 3.99));  
                
        public static VirtualGood EGGZ_10000 = new SingleUseVG(
                "10000 EGGZ",                                 						// name
                "Add 10000 eggz.",						                           // description
                "eggs_10000",															//id
                new PurchaseWithMarket ("eggs_10000", 6.99));  
        public static VirtualGood ELIXIRS_6 = new SingleUseVG(
                "6 ELIXIRS",                                 						// name
                "Add 6 elixirs.",						                           // description
                "elix_6",															//id
                new PurchaseWithMarket ("elix_6", 0.99));  
        
        public static VirtualGood SKIP_10_WAVES = new SingleUseVG(
                "SKIP 10 WAVES",                                 						// name
                "Skippes 10 waves.",						                           // description
                "skip_ten_waves",															//id
                new PurchaseWithMarket ("skip_ten_waves", 0.99));  
        
        /// <summary>
        /// Also single-use, so unlocking is tracked as a balance above zero, not as a one-time
        /// flag.
        /// </summary>
        public static VirtualGood UNLOCKING_ONLINE = new SingleUseVG(
                "Unlock Online",                                 						// name
                "Play online in the Chicken Arena!",						                           // description
                "unlock_online",															//id
                new PurchaseWithMarket ("unlock_online", 6.99)); 

        /** Virtual Goods Categories **/
        
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
				"General", new List<string>(new string[]{EGGZ_1000_ID,EGGZ_5000_ID,EGGZ_10000_ID,ELIXIRS_6_ID,SKIP_10_WAVES_ID,UNLOCKING_ONLINE_ID})
			);
        
        /** Virtual Goods List **/
        
        public VirtualCurrency[] GetCurrencies() 
		{
			// Empty arrays, not null, tell the store there are no currencies.
			return new VirtualCurrency[]{};
		}

		public VirtualGood[] GetGoods() 
		{
			// Only goods listed here are registered with the store. A good defined above but left
			// out here can't be bought or looked up by id.
			return new VirtualGood[]{EGGZ_1000,EGGZ_5000,EGGZ_10000,ELIXIRS_6,SKIP_10_WAVES,UNLOCKING_ONLINE};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() 
		{
			return new VirtualCurrencyPack[]{};
		}
        
        public VirtualCategory[] GetCategories() 
		{
			// The only category, holding all six goods by id.
			return new VirtualCategory[]{GENERAL_CATEGORY};
            
		}
    }
}
