/*
 * Proxy that implements a Java callback interface and forwards each call to an
 * IEventCallbackListener. If that listener is null, calls are only logged.
 */
using UnityEngine;
using System;
using Object = System.Object;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	internal class InterstitialEventCallbackListener : AndroidJavaProxy
	{
		public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.prirelin.displayad.common.unity.DraraVoUnityCallbackListener";
		IEventCallbackListener listener;

		/// <summary>
		/// AndroidJavaProxy dispatches Java calls by method name and argument types. These private
		/// methods must therefore keep the names and signatures of the Java interface named here,
		/// and renaming one silently stops its callback.
		/// </summary>
		internal InterstitialEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME){
			this.listener = listener;
		}
		void AdLoadSuccess(){
			Debug.Log ("InterstitialEventCallbackListener : AdLoadSuccess");
			if (this.listener != null) {
				this.listener.AdLoadSuccess ();
			}
		}
		
		void AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("InterstitialEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (this.listener != null) {
				this.listener.AdLoadFailed (errorCode, errorMessage);
			}
		}
		
		void AdClose(){
			Debug.Log ("InterstitialEventCallbackListener : AdClose");
			if (this.listener != null) {
				this.listener.AdClose ();
			}
		}
	}
}
