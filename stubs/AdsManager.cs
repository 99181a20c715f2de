// Stand-in for the ad network's manager: no ads are shown; each request is logged and the banner
// is only marked as shown.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public enum AdPlacement { MainMenu, GamePass, GameOver, Banner }

	public bool bannerShown;

	public void ShowAd(AdPlacement placement)
	{
		Debug.Log("Ad: " + placement);
		if(placement == AdPlacement.Banner)
			bannerShown = true;
	}

	public void HideBannerAd()
	{
		bannerShown = false;
	}
}
