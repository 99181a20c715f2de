using System;
using Prime31;

/// <summary>
/// Hands out what the store sold: a level unlock opens the selected vehicle's first locked level,
/// the protection gives unlimited continues. Progress is saved at once.
/// </summary>
public class ShopController : SingletonBehaviour<ShopController>
{
	public void ConsumeProduct(PluginsConfiguration.ShopItems item)
	{
		GameManager game = GameManager.instance;
		if(item == PluginsConfiguration.ShopItems.protection)
		{
			game.crashProtectionBought = true;
		}
		else
		{
			int[] unlocked = game.levelsUnlocked[game.selectedCar];
			int firstLocked = Array.IndexOf(unlocked, 0);
			if(firstLocked >= 0)
				unlocked[firstLocked] = 1;
		}
		game.Save();
	}

	// The protection is the only product the store gives back.
	public void RestorePurchases()
	{
		IAP.restoreCompletedTransactions(productId => {
			if(productId == PluginsConfiguration.shopProductsAndroid[PluginsConfiguration.ShopItems.protection])
				ConsumeProduct(PluginsConfiguration.ShopItems.protection);
		});
	}
}
