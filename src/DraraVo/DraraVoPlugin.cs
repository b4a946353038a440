/*
 * Bridges static C# calls to static methods of one Java class, and turns string messages arriving
 * on a single persistent GameObject into calls on three static delegates. init creates that
 * GameObject and the AndroidJavaClass handle, then tells the Java side to initialise. Every other
 * static method forwards its arguments to the Java static method of the same name.
 */
using UnityEngine;

namespace DraraVo
{
	public class DraraVoPlugin : MonoBehaviour
	{	
	
		/// <summary>
		/// Handlers get a flag parsed from the string in OnBtnClickListenerForUnity. The fields are
		/// public and static, so a plain assignment replaces any handler already set, while += adds
		/// to it.
		/// </summary>
		public delegate void onBtnClickListener(bool finish);
		public static onBtnClickListener OnBtnClickListener;
	
		public delegate void onEndingAdShowed();
		public static onEndingAdShowed OnEndingAdShowed;
	
		public delegate void onEndingAdFailedToShow();
		public static onEndingAdFailedToShow OnEndingAdFailedToShow;
	
		/// <summary>
		/// Set once by init and then kept, so repeated init calls add no second GameObject.
		/// </summary>
		private static DraraVoPlugin draraVoPluginInstance;
		private static AndroidJavaClass draraVoPluginClass;
		/// <summary>
		/// Counts Awake calls across all instances and is never decremented, so it also counts
		/// instances that were destroyed.
		/// </summary>
		private static int numOfObject;
		private int currentObjectIndex;

		void Awake()
		{
			// Example: the first instance reads 0, so it is kept and survives scene loads; a
			// second instance reads 1 and is destroyed. Because the count never falls, any later
			// instance is destroyed even after the first one is gone.
			currentObjectIndex = numOfObject;
			numOfObject++;
		
			if (currentObjectIndex == 0){
				DontDestroyOnLoad(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	
		/// <summary>
		/// Must run before any other static call here, since those use draraVoPluginClass without
		/// a null check.
		/// </summary>
		public static void init(){

			// The GameObject is named "DraraVoPlugin", and the ForUnity methods below are
			// instance methods on it, so the name matters to any message sent to it by name.
			if(draraVoPluginInstance == null){
				GameObject pluginGameObject = new GameObject("DraraVoPlugin");
				draraVoPluginInstance = pluginGameObject.AddComponent<DraraVoPlugin>();
			}
			if (draraVoPluginClass == null) {
				Debug.Log("draraVoPluginClass Create!!!");
				draraVoPluginClass = new AndroidJavaClass("com.prirelin.displayad.common.unity.DraraVoUnity");
			} else {
				Debug.Log("draraVoPluginClass Already Created!!!");
			}
			// Runs on every init call, so a second call sends init to the Java side again even
			// though the handle is reused.
			Debug.Log ("draraVoPluginClass Call init()!!!");
			draraVoPluginClass.CallStatic("init");
		}
	
		/// <summary>
		/// Calling this before init leaves draraVoPluginClass null and throws.
		/// </summary>
		public static void destroy(){
			Debug.Log ("draraVoPluginClass Call destroy!!!");
			draraVoPluginClass.CallStatic ("destroy");
		}
	
		public static void showEndingAd(string spotKey){
			Debug.Log ("draraVoPluginClass Call showEndingAd!!!");
			draraVoPluginClass.CallStatic ("showEndingAd", spotKey);
		}

		/// <summary>
		/// Calls the same Java method as the one-argument overload, passing the extra flag through
		/// unchanged.
		/// </summary>
		public static void showEndingAd(string spotKey, bool hideEndingAdNormalPopup){
			Debug.Log ("draraVoPluginClass Call showEndingAd!!!");
			draraVoPluginClass.CallStatic ("showEndingAd", spotKey, hideEndingAdNormalPopup);
		}
	
		public static void setRefreshTime(int seconds){
			Debug.Log ("draraVoPluginClass Call setRefreshTime!!!");
			draraVoPluginClass.CallStatic ("setRefreshTime", seconds);
		}
	
		public static void setLocation(double latitude, double longitude){
			Debug.Log ("draraVoPluginClass Call setLocation!!!");
			draraVoPluginClass.CallStatic ("setLocation", latitude, longitude);
		}

		public static void setSensorLandscapeEnable(bool isSensorLandscapeEnable){
			Debug.Log ("draraVoPluginClass Call setSensorLandscapeEnable!!!");
			draraVoPluginClass.CallStatic ("setSensorLandscapeEnable", isSensorLandscapeEnable);
		}
		public static void setEndingAdEventCallbackListener(string spotKey){
			Debug.Log ("draraVoPluginClass Call setEndingAdEventCallbackListener !!!");
			draraVoPluginClass.CallStatic ("setEndingAdEventCallbackListener", spotKey);
		}
	
		public static void setEndingAdResultCallbackListener(string spotKey){
			Debug.Log ("draraVoPluginClass Call setEndingAdResultCallbackListener !!!");
			draraVoPluginClass.CallStatic ("setEndingAdResultCallbackListener", spotKey);
		}
	
		/// <summary>
		/// Only the exact string "true" gives true; "True", "1" or any other text gives false. With
		/// a handler set, a null argument throws, because Equals is called on it.
		/// </summary>
		public void OnBtnClickListenerForUnity(string finish){
			Debug.Log ("draraVoPluginClass Call OnBtnClickListenerForUnity !!!");
			if (OnBtnClickListener != null) {
				if(finish.Equals("true")){
					OnBtnClickListener(true);
				} else {
					OnBtnClickListener(false);
				}
			}
		}
	
		/// <summary>
		/// The result string is ignored, so the handler only learns that the event happened.
		/// </summary>
		public void OnEndingAdShowedForUnity(string result){
			Debug.Log ("draraVoPluginClass Call OnEndingAdShowedForUnity !!!");
			if (OnEndingAdShowed != null){
				OnEndingAdShowed();
			}

		}
	
		public void OnEndingAdFailedToShowForUnity(string result){
			Debug.Log ("draraVoPluginClass Call OnEndingAdFailedToShowForUnity !!!");
			if (OnEndingAdFailedToShow != null){
				OnEndingAdFailedToShow();
			}
		}
	}
}
