/*
 * Holds one Java native ad object, built from the current Unity activity and a callback proxy.
 * Each method is forwarded to it by name, and the three getters return Java strings.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
	internal class NativeAdPlugin{

		AndroidJavaObject nativeAd;
		
		public NativeAdPlugin(INativeAdEventCallbackListener listener)
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// Every later call in this class uses this object, so the constructor must succeed
			// before create or loadAd can run.
			nativeAd = new AndroidJavaObject("com.prirelin.displayad.nativead.unity.SolmemexNativeAdUnity", currentActivity,  new NativeAdEventCallbackListener(listener));
	
		}
		public void create(string spotkey){
			nativeAd.Call("create", spotkey);
		}
	
		public void loadAd()
		{
			nativeAd.Call("loadAd");
		}
		
		public void destroyAd()
		{
			nativeAd.Call("destroyAd");
		}
		
		public string getNativeAdContents()
		{
			// Call<string> converts the Java return value to a C# string.
			var ret = nativeAd.Call<string>("getNativeAdContents");
			return ret;
		}
		
		public string getNativeAdImpressionURL()
		{
			var ret = nativeAd.Call<string>("getNativeAdImpressionURL");
			return ret;
		}
		
		public string getNativeAdClickURL()
		{
			var ret = nativeAd.Call<string>("getNativeAdClickURL");
			return ret;
		}
		
		public void impressionAction()
		{
			nativeAd.Call("impressionAction");
		}
		
		public void clickAction()
		{
			nativeAd.Call("clickAction");
		}
	}

}
