using UnityEngine;
using Ads;

/// <summary>
/// Ads through the ad service: banners, the interstitial and the rewarded video. The banner calls
/// come every frame, so only a change reaches the service.
/// </summary>
public class ReklamScript : MonoBehaviour
{
	// 0 hidden, 1 top, 2 bottom
	static int _banner = 0;

	public static void BannerGosterTop()
	{
		SetBanner(1);
	}

	public static void BannerGosterBottom()
	{
		SetBanner(2);
	}

	public static void BannerGizle()
	{
		SetBanner(0);
	}

	static void SetBanner(int banner)
	{
		if (banner == _banner)
			return;
		_banner = banner;
		if (banner == 0)
			AdService.HideBanner();
		else
			AdService.ShowBanner(banner == 1);
	}

	public static void InsterstitialGoster()
	{
		AdService.ShowInterstitial();
	}

	/// <summary>
	/// A watched video gives the 4 moves that MovesOverDialogScript.Buy sells and closes that dialog
	/// as Buy does.
	/// </summary>
	public void RewardedShow()
	{
		AdService.ShowRewardedVideo(watched => {
			if (!watched)
				return;
			Player.instance._playingLevel._moves += 4;
			GameObject.FindWithTag("WordManager").GetComponent<WordManagerScript>().GameManager.MovesOverDialog.Close();
		});
	}
}
