/*
 * Wraps one Java native ad for a spot key. The constructor builds the plugin and registers the
 * key, loadAd requests content, and the Java side answers through the explicit
 * INativeAdEventCallbackListener methods, which raise C# events. The getters and the impression
 * and click actions forward straight to the same Java object, so their results depend on what it
 * has loaded.
 */
using System;
using UnityEngine;
using DraraVo.Common;

namespace DraraVo.NativeAd
{
	public class NativeAd : INativeAdEventCallbackListener{
		
		public event EventHandler<NativeAdModel> OnNativeAdRequestSucceeded = delegate { };
		public event EventHandler<ErrorResult> OnNativeAdRequestFailed = delegate { };

		NativeAdPlugin nativeAdPlugin;
		NativeAdEventCallbackListener listener;
		string spotKey;

		public NativeAd(string spotKey){
			this.spotKey = spotKey;
			// create is sent right after the Java object is built, so the key is set before any
			// loadAd call.
			this.nativeAdPlugin = new NativeAdPlugin (this);
			
			nativeAdPlugin.create(spotKey);
		}
		/// <summary>
		/// Results come back later through AdLoadSuccess or AdLoadFailed, not as a return value.
		/// </summary>
		public void loadAd()
		{
			nativeAdPlugin.loadAd ();
		}

		public void destroyAd()
		{
			nativeAdPlugin.destroyAd ();
		}
		
		/// <summary>
		/// Hands on the string the plugin returns, as do both URL getters below.
		/// </summary>
		public string getNativeAdContents()
		{
			return nativeAdPlugin.getNativeAdContents ();
		}

		public string getNativeAdImpressionURL()
		{
			return nativeAdPlugin.getNativeAdImpressionURL ();
		}


		public string getNativeAdClickURL()
		{
			return nativeAdPlugin.getNativeAdClickURL ();
		}


		
		/// <summary>
		/// Forwards to the Java object; this wrapper keeps no record of whether the action has
		/// already run.
		/// </summary>
		public void impressionAction()
		{
			nativeAdPlugin.impressionAction ();
		}


		
		public void clickAction()
		{
			nativeAdPlugin.clickAction ();
		}
		
		/// <summary>
		/// Reachable only through an INativeAdEventCallbackListener reference. Copies all eleven
		/// values into a NativeAdModel, which subscribers receive as the event argument.
		/// </summary>
		void INativeAdEventCallbackListener.AdLoadSuccess(string title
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
			Debug.Log ("NativeAd.AdLoadSuccess()");
			if (OnNativeAdRequestSucceeded != null) {
				NativeAdModel n = new NativeAdModel();
				n.title = title;
				n.iconImgURL = iconImgURL;
				n.iconHeight = iconHeight;
				n.iconWidth = iconWidth;
				n.summary_description = summary_description;
				n.detail_description = detail_description;
				n.screenshotsImgURL = screenshotsImgURL;
				n.screenShotsHeight = screenShotsHeight;
				n.screenShotsWidth = screenShotsWidth;
				n.rating = rating;
				n.action = action;
				
				OnNativeAdRequestSucceeded(this, n);
			}
		}
		
		void INativeAdEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("NativeAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (OnNativeAdRequestFailed != null) {
				ErrorResult e = new ErrorResult();
				e.errorCode = errorCode;
				e.errorMessage = errorMessage;
				OnNativeAdRequestFailed(this, e);
			}
		}
	}
}
