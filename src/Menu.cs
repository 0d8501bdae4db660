/*
 * Shows the rewarded ad, handing its result to the ShopMenu on this object.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour
{
	public void showRewardAd()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = GetComponent<ShopMenu>().HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}
}
