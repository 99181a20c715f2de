/*
 * Three lookup tables keyed by ShopItems give each product its store id, title and description.
 * ShopController matches restored ids against the Android table only.
 */
using System.Collections.Generic;

/// <summary>
/// The store's products: their ids on each store (the same on both), titles and descriptions.
/// </summary>
public static class PluginsConfiguration
{
	/// <summary>
	/// Both unlock items fall into the same branch of ShopController.ConsumeProduct, which opens
	/// the first locked level.
	/// </summary>
	public enum ShopItems { unlockLevel, unlockLevelLongText, protection }

	public static Dictionary<ShopItems, string> shopProductsAndroid = new Dictionary<ShopItems, string> {
		{ ShopItems.unlockLevel, "unlock_level" },
		{ ShopItems.unlockLevelLongText, "unlock_level_long" },
		{ ShopItems.protection, "crash_protection" }
	};

	/// <summary>
	/// Static initializers run in textual order, so the Android table is already filled when this
	/// copy is made. Later edits to either table don't reach the other.
	/// </summary>
	public static Dictionary<ShopItems, string> shopProductsIOS = new Dictionary<ShopItems, string>(shopProductsAndroid);

	public static Dictionary<ShopItems, string> shopProductsTitle = new Dictionary<ShopItems, string> {
		{ ShopItems.unlockLevel, "Unlock level" },
		{ ShopItems.unlockLevelLongText, "Unlock next level" },
		{ ShopItems.protection, "Crash protection" }
	};

	public static Dictionary<ShopItems, string> shopProductsDescription = new Dictionary<ShopItems, string> {
		{ ShopItems.unlockLevel, "Unlock the next locked mission?" },
		{ ShopItems.unlockLevelLongText, "The next mission is still locked. Unlock it now and play on?" },
		{ ShopItems.protection, "Go on after every crash, without limit?" }
	};
}
