/*
 * Proxy for the native ad's Java callback interface, which differs from the one used for
 * interstitial ads. It forwards each call to an INativeAdEventCallbackListener.
 */
using UnityEngine;

namespace DraraVo.NativeAd
{
	internal class NativeAdEventCallbackListener : AndroidJavaProxy
	{
		public const string ANDROID_NATIVEAD_CALLBACK_CLASS_NAME = "com.prirelin.displayad.nativead.unity.SolmemexNativeAdUnityCallbackListener";
		INativeAdEventCallbackListener listener;

		internal NativeAdEventCallbackListener(INativeAdEventCallbackListener listener) : base(ANDROID_NATIVEAD_CALLBACK_CLASS_NAME){
			this.listener = listener;
		}
		/// <summary>
		/// Java looks this method up by name and argument types, so the eleven parameters must keep
		/// this order and these types. The values are passed on unchanged and in the same order.
		/// </summary>
		void AdLoadSuccess(string title
		                   , string iconImgURL
		                   ,  int iconHeight
		                   ,  int iconWidth
		                   , string summary_description
		                   , string detail_description
		                   , string screenshotsImgURL
		                   ,  int screenShotsHeight
		                   ,  int screenShotsWidth          
		                   ,  string rating
		                   ,  string action){
			Debug.Log ("NativeAdEventCallbackListener : AdLoadSuccess");
			if (this.listener != null) {
				this.listener.AdLoadSuccess (title, iconImgURL, iconHeight, iconWidth, summary_description, detail_description, screenshotsImgURL, screenShotsHeight, screenShotsWidth, rating, action);
			}
		}
	
		/// <summary>
		/// With a null listener, both callbacks are only logged.
		/// </summary>
		void AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("NativeAdEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (this.listener != null) {
				this.listener.AdLoadFailed (errorCode, errorMessage);
			}
		}

	}
}
