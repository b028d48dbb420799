// Stand-in for the ad service (not rebuilt): prints the ads it shows; a rewarded video is
// reported watched on the next frame.
using System;
using UnityEngine;

namespace Ads
{
	public static class AdService
	{
		/// <summary>"top" or "bottom" while a banner shows, else null.</summary>
		public static string Banner { get; private set; }

		public static void ShowBanner(bool top)
		{
			Banner = top ? "top" : "bottom";
			Console.WriteLine("[ad] banner " + Banner + " shown");
		}

		public static void HideBanner()
		{
			Banner = null;
			Console.WriteLine("[ad] banner hidden");
		}

		public static void ShowInterstitial()
		{
			Console.WriteLine("[ad] interstitial shown");
		}

		public static void ShowRewardedVideo(Action<bool> onFinished)
		{
			Console.WriteLine("[ad] rewarded video shown");
			StubHost.Post(() => {
				Console.WriteLine("[ad] rewarded video watched");
				onFinished(true);
			});
		}
	}
}
