using UnityEngine;
using DraraVo.Common;

namespace DraraVo.OneSpot
{
	internal class OneSpotAdPlugin{

		AndroidJavaObject oneSpotAd;

		/// <summary>
		/// Like InterstitialPlugin: the native object is tied to the activity that is current at
		/// construction time, with its own callback proxy.
		/// </summary>
		public OneSpotAdPlugin(IOneSpotEventCallbackListener listener)
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			oneSpotAd = new AndroidJavaObject("com.prirelin.displayad.common.unity.DraraVoUnityOneSpot", currentActivity, new OneSpotEventCallbackListener(listener));
		}

		public void showOneSpotAd(string spotkey)
		{
			oneSpotAd.Call("showOneSpotAd", spotkey);
		}
	}
}
