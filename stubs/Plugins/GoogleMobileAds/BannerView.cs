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

		bool m_showing;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) { }

		public void Show()
		{
			if (m_showing) return;
			m_showing = true;
			Showing++;
			Console.WriteLine("[banner] shown");
		}

		public void Destroy()
		{
			if (!m_showing) return;
			m_showing = false;
			Showing--;
			Console.WriteLine("[banner] hidden");
		}
	}
}
