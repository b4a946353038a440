/*
 * Builds the Java interstitial object from the current Unity activity and a callback proxy, then
 * forwards show requests to it by spot key.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	internal class InterstitialPlugin{

		AndroidJavaObject interstitialAd;
		
		public InterstitialPlugin(IEventCallbackListener listener)
		{
			//  unity activity 객체 취득 
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The activity is read at construction, so an instance must be created while a Unity
			// activity exists.
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			interstitialAd = new AndroidJavaObject("com.prirelin.displayad.common.unity.DraraVoUnityInterstitial", currentActivity,  new InterstitialEventCallbackListener(listener));

		}
		// 광고 호출
		public void showInterstitialAd(string spotkey)
		{
			interstitialAd.Call("showInterstitialAd", spotkey);
		}

		
	}
}
