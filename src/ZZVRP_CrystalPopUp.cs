/*
 * Drives the crystal reward pop-up: it fills the message and crystal count from a Hashtable, moves
 * the panel into place and offers an advertisement button when an ad source is ready. It also
 * registers the OK button's function as the game's pop-up cancel handler. Hiding slides the inner
 * window down, then resets it and parks the whole panel at y 700.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.GUI;
using solvoLix.Animation;
using solvoLix.Manager;
using solvoLix.Scene;
using Holoville.HOTween;

public class ZZVRP_CrystalPopUp : solvoLix.View.ZZViewReceiverPanel {
	
	void Start () {
		sprites["Sprite - Title"].SpriteName 
			= ZZLocalizationManager.Instance.Get("UI_Window_Title_GemGet");
	}
	
	public void ShowCrystalPopUp(Hashtable _parameter){
		string msg = _parameter["msg"] as string;
		// The "crystals" entry must be a boxed int; UpdateRewardCrystals reads the same key.
		int crystals = (int)_parameter["crystals"];
		
		labels["Label - Text"].Text = msg;
		labels["TextMesh - CrystalCount"].Text = crystals.ToString();
		
		// adjust position
		float delay = 0.12f;
		ZZTweener.MoveTo(transform, delay, new Vector3(0,0,-100), 0);
		
		// The ad button is requested only when AdColony, AdMob or Unity Ads reports availability;
		// with none, the empty branch does nothing.
		if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable &&
		   !ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable &&
		   !UnityEngine.Advertisements.Advertisement.IsReady()) {
			
		}else{
			// The same 0.12-second delay as the move tween, so the button message is broadcast
			// once the panel has reached its position.
			StartCoroutine(ShowAdvertisementButtonWithDelay(delay));
		}
		
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		// The previous handler is kept only when one exists, so a null current value never
		// overwrites PrevPopUpCancelFunc.
		if(game.PopUpCancelFunc != null){
			game.PrevPopUpCancelFunc = game.PopUpCancelFunc;
		}
			
		game.PopUpCancelFunc = guiObjects["Button - OK"].GetComponent<solvoLix.View.ZZViewSender>().functionName;
	}
	
	IEnumerator ShowAdvertisementButtonWithDelay(float _delay){
		yield return new WaitForSeconds(_delay);
		
		Hashtable param = new Hashtable();
		string str = ZZLocalizationManager.Instance.Get("Advertisement_FirstClear_text");
		// The localized text gets 10 substituted for its first format placeholder.
		param.Add("advertisementText", string.Format(str, 10));
		ZZScene.Instance.BroadCastViewMessage("ShowAdvertisementButton",param);
		
		sprites["Sprite - AdvertisementButton"].SpriteName 
			= ZZLocalizationManager.Instance.Get("DnG_icon_10crystal_JP");
		
	}
	
	public void HideCrystalPopUp(Hashtable _parameter){
		Holoville.HOTween.HOTween.To(
			guiObjects["Panel - Window"].transform,
			0.45f,
			new TweenParms()
				.Prop("localPosition", new Vector3(0,-700,-2))
				.Ease(EaseType.EaseInBack)
				.OnComplete(CompleteHidePopUp)
				
			);
	}
	
	public void UpdateRewardCrystals(Hashtable _parameter){
		int crystals = (int)_parameter["crystals"];
		labels["TextMesh - CrystalCount"].Text = crystals.ToString();
	}
	
	public void CompleteHidePopUp(){
		guiObjects["Panel - Window"].transform.localPosition = new Vector3(0,0,-2);
		transform.localPosition = new Vector3(0,700,-100);
	}
}
