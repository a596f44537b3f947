// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api). There is no ad service here: ads are
// requested, but none is ever loaded, so nothing is shown.
using System;

#pragma warning disable 67

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	public class Ad
	{
		public bool requested, shown, destroyed;

		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public void LoadAd (AdRequest request)
		{
			requested = true;
			if (AdFailedToLoad != null)
				AdFailedToLoad(this, new AdFailedToLoadEventArgs());
		}

		public bool IsLoaded ()
		{
			return false;
		}

		public void Show ()
		{
			shown = true;
		}

		public void Destroy ()
		{
			destroyed = true;
		}
	}

	public class BannerView : Ad
	{
		public static BannerView last;

		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
			last = this;
		}

		public void Hide ()
		{
			shown = false;
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId)
		{
		}
	}
}
