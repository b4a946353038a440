/*
 * Wraps one Java interstitial ad per spot key and turns its load, failure and close callbacks into
 * C# events. Constructing it builds the Java object at once. showInterstitialAd later passes the
 * stored key, and results arrive through the explicit IEventCallbackListener methods.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.Interstitial
{
	public class Interstitial : IEventCallbackListener
	{
		/// <summary>
		/// Each event starts with an empty delegate, so raising it works even with no subscribers.
		/// </summary>
		public event EventHandler<EventArgs> OnInterstitialReceiveSuccess = delegate { };
		public event EventHandler<ErrorResult> OnInterstitialReceiveFailed = delegate { };
		public event EventHandler<EventArgs> OnInterstitialClosed = delegate { };

		InterstitialPlugin interstitialPlugin;
		string spotKey;
		
		public Interstitial(string spotKey)
		{
			this.spotKey = spotKey;
			this.interstitialPlugin = new InterstitialPlugin (this);
		}
		
		public void showInterstitialAd(){
			this.interstitialPlugin.showInterstitialAd (this.spotKey);
		}
		
		void IEventCallbackListener.AdLoadSuccess(){
			Debug.Log ("Interstitial.AdLoadSuccess()");
			if (OnInterstitialReceiveSuccess != null) {
				OnInterstitialReceiveSuccess(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Copies the code and message from the Java side into an ErrorResult for subscribers.
		/// </summary>
		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("Interstitial.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (OnInterstitialReceiveFailed != null) {
				ErrorResult e = new ErrorResult();
				e.errorCode = errorCode;
				e.errorMessage = errorMessage;
				OnInterstitialReceiveFailed(this, e);
			}
		}
		void IEventCallbackListener.AdClose(){
			Debug.Log ("Interstitial.AdClose()");
			if (OnInterstitialClosed != null) {
				OnInterstitialClosed(this, EventArgs.Empty);
			}
		}
	}
}
