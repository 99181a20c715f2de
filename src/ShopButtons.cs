/*
 * When pressed, opens a native yes/no dialog for the configured shop item, unless GameManager
 * reports the shop as active. YES buys the item through IAP, as consumable only for unlockLevel,
 * and on success passes it to ShopController.ConsumeProduct. NO sends ContinueCount to the object
 * named "Clock", which must exist for Find to return it.
 */
using UnityEngine;
using Prime31;

public class ShopButtons : MonoBehaviour
{
	public PluginsConfiguration.ShopItems product;
	
	bool bShowDialog = false;
	
	private void OnPress(bool pressed)
	{
		if (SingletonBehaviour<GameManager>.instance.bShopActive)
		{
			return;
		}
		
		if (pressed)
		{
			MobileNativeDialog dialog = new MobileNativeDialog(PluginsConfiguration.shopProductsTitle[product], PluginsConfiguration.shopProductsDescription[product]);
			dialog.OnComplete += OnDialogClose;
		}
	}
	
	void OnDialogClose(MNDialogResult e) {
		switch(e) {
		case MNDialogResult.YES:
			BuyProduct();
			break;
		case MNDialogResult.NO:
			GameObject.Find("Clock").SendMessage("ContinueCount");
			Debug.Log("Nobuttonpressed");
			break;
		}
	}
	
	private void BuyProduct()
	{
		if(product == PluginsConfiguration.ShopItems.unlockLevel)
			IAP.purchaseConsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
		else
			IAP.purchaseNonconsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
	}
	
	private void OnPurchaseCompleted(bool succeded, string sproduct)
	{
		if(succeded)
			SingletonBehaviour<ShopController>.instance.ConsumeProduct(product);
	}
}
