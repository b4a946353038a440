/*
 * Relays the Android ad SDK's one-spot events (load success, load failure with a code and message,
 * close, video complete) to a C# IOneSpotEventCallbackListener. As an AndroidJavaProxy it stands
 * in for the Java interface whose class name the constant gives. Each method logs the event
 * through Debug.Log and then forwards it unchanged. Renaming a method or changing its parameter
 * types stops that event from arriving.
 */
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.OneSpot
{
	/// <summary>
	/// Proxy for the native one-spot callback interface; the Java side calls these methods by name.
	/// </summary>
	internal class OneSpotEventCallbackListener : AndroidJavaProxy
	{
		public const string ANDROID_ONESPOT_CALLBACK_CLASS_NAME = "com.prirelin.displayad.common.unity.DraraVoUnityOneSpotCallbackListener";
		/// <summary>
		/// May be null; every callback then only logs.
		/// </summary>
		IOneSpotEventCallbackListener listener;

		internal OneSpotEventCallbackListener(IOneSpotEventCallbackListener listener) : base(ANDROID_ONESPOT_CALLBACK_CLASS_NAME){
			this.listener = listener;
		}
		void AdLoadSuccess(){
			Debug.Log ("OneSpotEventCallbackListener : AdLoadSuccess");
			if (this.listener != null) {
				this.listener.AdLoadSuccess ();
			}
		}

		void AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("OneSpotEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (this.listener != null) {
				this.listener.AdLoadFailed (errorCode, errorMessage);
			}
		}

		void AdClose(){
			Debug.Log ("OneSpotEventCallbackListener : AdClose");
			if (this.listener != null) {
				this.listener.AdClose ();
			}
		}

		void VideoComplete(){
			Debug.Log ("OneSpotEventCallbackListener : VideoComplete");
			if (this.listener != null) {
				this.listener.VideoComplete ();
			}
		}
	}
}
