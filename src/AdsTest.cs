/*
 * Static helpers that start, cache and show ads from several ad SDKs, and also show an exit alert
 * and open store pages. Most calls run only on Android. LoadAdnetwork alternates between two
 * interstitial sources using a flag saved in PlayerPrefs, so the alternation carries over between
 * app runs.
 */
using UnityEngine;
using ChartboostSDK;
using AppTrackerUnitySDK;
public class AdsTest
{
	public static string UnityAdsId=string.Empty;
	/// <summary>
	/// Read by every Leadbolt session call below, but nothing in this class assigns it.
	/// </summary>
	public static string LeadboltAppID=string.Empty;
	public static string FlurryAnalyticsID=string.Empty;
	public static string AdColonyAppID=string.Empty;
	public static string AdColonyAppVersion="version:1.0,store:google";
	public static string AdColonyZoneID=string.Empty;
	public static string AdTapsyID=string.Empty;
	public static string _AppName = "Monster Truck Legend";
	public static string _AppPackage = "com.dorvadex.monster.truck.legend";
    public static string _Email = string.Empty;
	public static string _Build_Version="1,1.0";
	
	public static void InitializAds()
	{
        if (Application.platform==RuntimePlatform.Android) 
		{
			CBExternal.init();
		}
	}

   /// <summary>
   /// Unlike LoadLeadBolt, this has no Android check, and it also initialises Chartboost.
   /// </summary>
   public static void StartSessionLeadbolt()
   {
		AppTrackerAndroid.startSession(LeadboltAppID);
		AppTrackerAndroid.loadModuleToCache("inapp");
	   CBExternal.init();

   }
		
	
	public static void _ShowAdMobBanner() 
	{
     if (Application.platform==RuntimePlatform.Android) 
		{
	   AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Bottom_Centered);
		AdmobAd.Instance().ShowBannerAd();
        }
	}
	
	public static void _HideAdMobBanner(bool isHidden ) 
	{
         if (Application.platform==RuntimePlatform.Android) 
		{
		if (isHidden == true) 
			AdmobAd.Instance().HideBannerAd();
		else 
			AdmobAd.Instance().ShowBannerAd();
        }
	}

	/// <summary>
	/// This only requests an AdMob interstitial; it does not display one.
	/// </summary>
	public static void _ShowAdmobIntertitial()
	{
		AdmobAd.Instance().LoadInterstitialAd(false);
	}
	
	public static void _ShowChartboostIntertitial()
	{
		CBExternal.showInterstitial(CBLocation.Default);
	}

	public static void _ShowLeadboltIntertestial()
    {
	    AppTrackerAndroid.loadModule("inapp");
    }

	/// <summary>
	/// Caches the default-location Chartboost interstitial so a later _ShowChartboostIntertitial
	/// call can show it.
	/// </summary>
	public static void _LoadChartboostGameOver()
	{
		CBExternal.cacheInterstitial(CBLocation.Default);
	}
	public static void LoadLeadbolt() 
	{
        AppTrackerAndroid.startSession(LeadboltAppID);
        AppTrackerAndroid.loadModuleToCache("inapp");
	}

	public static void LoadAdnetwork()
    {
	    if (Application.platform==RuntimePlatform.Android) 
		    {
	           // A missing key reads as 0. The first call shows Leadbolt and stores 1, the next
	           // loads AdMob and stores 0, and so on. Any other stored value does nothing.
	           if (PlayerPrefs.GetInt("Adflag")==0)
	            {
	            	PlayerPrefs.SetInt("Adflag",1); 
	            	_ShowLeadboltIntertestial();	
	            }
	            	  else if(PlayerPrefs.GetInt("Adflag")==1)
	             {
	             AdmobAd.Instance().LoadInterstitialAd(false);
			     PlayerPrefs.SetInt("Adflag",0);  
		        }
			}
    }
	
	public static void ExitDialog()
	{
		EtceteraAndroid.showAlert("Alert", "Are You Sure You Want to Exit?", "Yes", "Not Now");
	}
	
	public static void MoreApps()
	{
		Application.OpenURL("market://search?q=pub:Dorvadex");
	}
	
	public static void RateUs()
	{
		if (Application.platform==RuntimePlatform.Android) 
		{
			// Appends _AppPackage to build this app's store page address.
			Application.OpenURL ("market://details?id=" + _AppPackage);
		}
	}
	
	/// <summary>
	/// Same calls as LoadLeadbolt, but only on Android.
	/// </summary>
	public static void LoadLeadBolt()
 	{
 		   if (Application.platform==RuntimePlatform.Android) 
		   {
              AppTrackerAndroid.startSession(LeadboltAppID);
              AppTrackerAndroid.loadModuleToCache("inapp");
		   }

 	}
}
