// Stand-in for the Chartboost plug-in (ChartboostSDK), an ad service: a cached interstitial is ready,
// and showing it prints a line and uses it up.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
	public class CBLocation {
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost {
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();
		public static void cacheInterstitial(CBLocation location) { cached.Add(location); }
		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }
		public static void showInterstitial(CBLocation location) {
			if (cached.Remove(location)) Console.WriteLine("[ad] Chartboost interstitial " + location);
		}
	}
}
