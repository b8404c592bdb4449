// Stand-ins for the ad networks that AdsTest and the menus call: Unity Ads
// (UnityEngine.Advertisements), Chartboost (ChartboostSDK), Leadbolt (AppTrackerUnitySDK), AdMob
// (AdmobAd) and Etcetera (EtceteraAndroid). Each call prints one line naming the network, the call
// and its arguments, and does nothing else; Unity Ads always has an ad ready.
using System;
using System.Runtime.CompilerServices;

static class AdNetwork {
	public static void Say(string network, string args = "", [CallerMemberName] string call = "") {
		Console.WriteLine(network + " " + call + "(" + args + ")");
	}
}

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool IsReady() {
			AdNetwork.Say("UnityAds");
			return true;
		}

		public static void Show() => AdNetwork.Say("UnityAds");
	}
}

namespace ChartboostSDK {

	public enum CBLocation { Default }

	public static class CBExternal {
		public static void init() => AdNetwork.Say("Chartboost");

		public static void cacheInterstitial(CBLocation location) => AdNetwork.Say("Chartboost", location.ToString());

		public static void showInterstitial(CBLocation location) => AdNetwork.Say("Chartboost", location.ToString());
	}
}

namespace AppTrackerUnitySDK {

	public static class AppTrackerAndroid {
		public static void startSession(string appId) => AdNetwork.Say("Leadbolt", appId);

		public static void loadModuleToCache(string placement) => AdNetwork.Say("Leadbolt", placement);

		public static void loadModule(string placement) => AdNetwork.Say("Leadbolt", placement);
	}
}

public class AdmobAd {
	public enum BannerAdType { Universal_SmartBanner }
	public enum AdLayout { Bottom_Centered }

	public static AdmobAd Instance() => new AdmobAd();

	public void LoadBannerAd(BannerAdType type, AdLayout layout) => AdNetwork.Say("AdMob", type + ", " + layout);

	public void ShowBannerAd() => AdNetwork.Say("AdMob");

	public void HideBannerAd() => AdNetwork.Say("AdMob");

	public void LoadInterstitialAd(bool show) => AdNetwork.Say("AdMob", show.ToString());
}

public static class EtceteraAndroid {
	public static void showAlert(string title, string message, string positive, string negative) {
		AdNetwork.Say("Etcetera", string.Join(", ", title, message, positive, negative));
	}
}
