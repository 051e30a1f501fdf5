// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in: banner views that show and hide (the state is
// kept, and printed), ad requests, sizes and positions.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		/// <summary>How many banners are on screen now.</summary>
		public static int Showing { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			AdUnitId = adUnitId;
			Position = position;
		}

		public string AdUnitId { get; private set; }
		public AdPosition Position { get; private set; }
		public bool IsLoaded { get; private set; }
		public bool IsShowing { get; private set; }

		public void LoadAd(AdRequest request) { IsLoaded = true; }

		public void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			Showing++;
			Console.WriteLine("[banner] shown");
		}

		public void Hide()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Showing--;
			Console.WriteLine("[banner] hidden");
		}

		public void Destroy() { Hide(); }
	}
}
