/*
 * Keeps a spot key and a OneSpotAdPlugin built around this object. It raises four C# events for
 * load success, load failure, close and video completion. showOneSpotAd forwards the stored key,
 * and the events are raised only by the explicit IOneSpotEventCallbackListener methods.
 */
using UnityEngine;
using System;
using DraraVo.Common;

namespace DraraVo.OneSpot
{
	public class OneSpotAd : IOneSpotEventCallbackListener
	{
		OneSpotAdPlugin oneSpotPlugin;
		string spotKey;
	
		/// <summary>
		/// Each event starts with an empty delegate, so the null checks below pass even with no
		/// subscribers.
		/// </summary>
		public event EventHandler<EventArgs> OnOneSpotAdReceiveSuccess = delegate { };
		public event EventHandler<ErrorResult> OnOneSpotAdReceiveFailed = delegate { };
		public event EventHandler<EventArgs> OnOneSpotAdClosed = delegate { };
		public event EventHandler<EventArgs> OnVideoComplete = delegate { };

		public OneSpotAd(string spotKey)
		{
			this.spotKey = spotKey;
			this.oneSpotPlugin = new OneSpotAdPlugin (this);

		}
		
		public void showOneSpotAd(){
			this.oneSpotPlugin.showOneSpotAd(spotKey);
		}
	
		void IOneSpotEventCallbackListener.AdLoadSuccess(){
			Debug.Log ("OnespotAd.AdLoadSuccess()");
			if (OnOneSpotAdReceiveSuccess != null) {
				OnOneSpotAdReceiveSuccess(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Builds an ErrorResult that holds the code and message for subscribers.
		/// </summary>
		void IOneSpotEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage){
			Debug.Log ("OnespotAd.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if (OnOneSpotAdReceiveFailed != null) {
				ErrorResult e = new ErrorResult();
				e.errorCode = errorCode;
				e.errorMessage = errorMessage;
				OnOneSpotAdReceiveFailed(this, e);
			}
		}
		void IOneSpotEventCallbackListener.AdClose(){
			Debug.Log ("OnespotAd.AdClose()");
			if (OnOneSpotAdClosed != null) {
				OnOneSpotAdClosed(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// A separate callback from AdClose, with its own event; nothing here links the two.
		/// </summary>
		void IOneSpotEventCallbackListener.VideoComplete(){
			Debug.Log ("OnespotAd.VideoComplete()");
			if (OnVideoComplete != null) {
				OnVideoComplete(this, EventArgs.Empty);
			}
		}
	}
}
