using System.Reflection;
using DraraVo;
using DraraVo.Common;
using DraraVo.Interstitial;
using DraraVo.NativeAd;
using DraraVo.OneSpot;
using UnityEngine;

namespace AdPlugin
{
	/// <summary>
	/// The ad plug-in (DraraVo) and GGManager as a game calls them, then what the Android SDK would
	/// answer. The bridge stand-in prints each call; the handlers print each event with its data.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			DraraVoPlugin.OnEndingAdShowed += () => Debug.Log("event: OnEndingAdShowed");
			DraraVoPlugin.OnEndingAdFailedToShow += () => Debug.Log("event: OnEndingAdFailedToShow");
			DraraVoPlugin.OnBtnClickListener += finish => Debug.Log("event: OnBtnClickListener finish=" + finish);
			DraraVoPlugin.init();
			DraraVoPlugin.showEndingAd("ending-spot");

			Interstitial interstitial = new Interstitial("interstitial-spot");
			interstitial.OnInterstitialReceiveSuccess += (sender, e) => Debug.Log("event: OnInterstitialReceiveSuccess");
			interstitial.OnInterstitialReceiveFailed += (sender, e) => Debug.Log("event: OnInterstitialReceiveFailed " + Text(e));
			interstitial.OnInterstitialClosed += (sender, e) => Debug.Log("event: OnInterstitialClosed");
			interstitial.showInterstitialAd();

			NativeAd nativeAd = new NativeAd("native-spot");
			nativeAd.OnNativeAdRequestSucceeded += (sender, ad) => Debug.Log("event: OnNativeAdRequestSucceeded title=" + ad.title
				+ ", icon=" + ad.iconImgURL + " " + ad.iconWidth + "x" + ad.iconHeight + ", summary=" + ad.summary_description + ", detail=" + ad.detail_description
				+ ", screenshot=" + ad.screenshotsImgURL + " " + ad.screenShotsWidth + "x" + ad.screenShotsHeight + ", rating=" + ad.rating + ", action=" + ad.action);
			nativeAd.OnNativeAdRequestFailed += (sender, e) => Debug.Log("event: OnNativeAdRequestFailed " + Text(e));
			nativeAd.loadAd();

			OneSpotAd oneSpot = new OneSpotAd("onespot-spot");
			oneSpot.OnOneSpotAdReceiveSuccess += (sender, e) => Debug.Log("event: OnOneSpotAdReceiveSuccess");
			oneSpot.OnOneSpotAdReceiveFailed += (sender, e) => Debug.Log("event: OnOneSpotAdReceiveFailed " + Text(e));
			oneSpot.OnVideoComplete += (sender, e) => Debug.Log("event: OnVideoComplete");
			oneSpot.OnOneSpotAdClosed += (sender, e) => Debug.Log("event: OnOneSpotAdClosed");
			oneSpot.showOneSpotAd();

			GGManager.showAD(1);
			GGManager.getwudian();

			JavaSide(interstitial, nativeAd, oneSpot);
		}

		static string Text(ErrorResult e)
		{
			return "errorCode=" + e.errorCode + ", errorMessage=" + e.errorMessage;
		}

		/// <summary>
		/// The Android SDK's part: callbacks on the listeners the plug-in handed to the bridge, and
		/// UnitySendMessage to the plug-in's object.
		/// </summary>
		static void JavaSide(Interstitial interstitial, NativeAd nativeAd, OneSpotAd oneSpot)
		{
			AndroidJavaProxy listener = Listener(interstitial, "interstitialPlugin", "interstitialAd");
			listener.Invoke("AdLoadSuccess", new object[0]);
			listener.Invoke("AdLoadFailed", new object[] { 3, "no fill" });
			listener.Invoke("AdClose", new object[0]);

			listener = Listener(nativeAd, "nativeAdPlugin", "nativeAd");
			listener.Invoke("AdLoadSuccess", new object[] { "Dungeon Cards", "http://ad/icon.png", 64, 64, "A card game", "Walk and fight",
				"http://ad/shot.png", 480, 320, "4.5", "Install" });
			listener.Invoke("AdLoadFailed", new object[] { 2, "network error" });

			listener = Listener(oneSpot, "oneSpotPlugin", "oneSpotAd");
			listener.Invoke("AdLoadSuccess", new object[0]);
			listener.Invoke("AdLoadFailed", new object[] { 3, "no fill" });
			listener.Invoke("VideoComplete", new object[0]);
			listener.Invoke("AdClose", new object[0]);

			GameObject plugin = GameObject.Find("DraraVoPlugin");
			plugin.SendMessage("OnEndingAdShowedForUnity", "showed");
			plugin.SendMessage("OnEndingAdFailedToShowForUnity", "no fill");
			plugin.SendMessage("OnBtnClickListenerForUnity", "true");
		}

		/// <summary>
		/// The Java side keeps the listener as the native object's second constructor argument, after
		/// the activity; the ad and its plug-in hold that object in private fields.
		/// </summary>
		static AndroidJavaProxy Listener(object ad, string pluginField, string bridgeField)
		{
			object plugin = Field(ad, pluginField);
			return (AndroidJavaProxy)((AndroidJavaObject)Field(plugin, bridgeField)).constructorArgs[1];
		}

		static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}
	}
}
