// Stand-in for the Google Mobile Ads service (GoogleMobileAds.Api): ads load at once, show nothing,
// and keep whether they are shown, loaded or destroyed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public enum AdPosition { Top, Bottom }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class BannerView {
		public static List<BannerView> made = new List<BannerView>();
		public string adUnitId;
		public AdSize size;
		public AdPosition position;
		public bool shown, destroyed;
		public event EventHandler<EventArgs> OnAdLoaded;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
			made.Add(this);
		}

		public void LoadAd(AdRequest request) { OnAdLoaded?.Invoke(this, EventArgs.Empty); }
		public void Show() { shown = true; }
		public void Hide() { shown = false; }
		public void Destroy() { shown = false; destroyed = true; }
	}

	public class InterstitialAd {
		public string adUnitId;
		public bool loaded, destroyed;
		public int shownCount;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) {
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		// Shown and closed at once, as a user closing it would.
		public void Show() {
			if (!loaded) {
				return;
			}
			shownCount++;
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; destroyed = true; }

		// For a test: the load fails with this message.
		public void FailToLoad(string message) {
			loaded = false;
			OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
		}
	}
}
