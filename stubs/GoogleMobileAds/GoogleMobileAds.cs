// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), an ad service: a requested ad is ready at
// once, showing it prints a line and uses it up; the banner prints when shown or hidden.
using System;

namespace GoogleMobileAds.Api {
	public enum AdPosition { Top }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd {
		readonly string unitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { unitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() {
			if (loaded) Console.WriteLine("[ad] AdMob interstitial " + unitId);
			loaded = false;
		}
	}

	public class BannerView {
		public BannerView(string adUnitId, AdSize size, AdPosition position) {}
		public void LoadAd(AdRequest request) {}
		public void Show() { Console.WriteLine("[ad] banner shown"); }
		public void Hide() { Console.WriteLine("[ad] banner hidden"); }
	}
}
