/*
 * Shows a waypoint message popup by setting its text and tweening it to z -100. It then records
 * the OK button's function name as the game's popup cancel function, keeping any earlier one in
 * PrevPopUpCancelFunc. Hiding drops the window to y -700 with ease-in-back over 0.45 seconds, then
 * CompleteHidePopUp resets the window and parks the popup at y 700.
 */
using System.Collections;
using UnityEngine;
using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Manager;
using Holoville.HOTween;


// 웨이포인트 팝업
public class ZZVRP_WaypointPopUp : ZZViewReceiverPanel {
	void Start() {
		sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Window_Title_Portal");
	}

	// 웨이포인트 팝업 보이기
	public void ShowWaypointPopUp( Hashtable _parameter ) {
		var msg = _parameter["msg"] as string;
		labels["Label - Text"].Text = msg;

		ZZTweener.MoveTo(this.transform, 0.12f, new Vector3( 0.0f, 0.0f, -100.0f));

		// 닫기 처리를 위한 준비
		var game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		
		if(game.PopUpCancelFunc != null) {
			game.PrevPopUpCancelFunc = game.PopUpCancelFunc;
		}
		game.PopUpCancelFunc = guiObjects["Button - OK"].GetComponent<ZZViewSender>().functionName;
	}

	// 웨이포인트 팝업 숨기기
	public void HideWaypointPopUp( Hashtable _parameter ) {
		HOTween.To(guiObjects["Panel - Window"].transform, 0.45f, new TweenParms().Prop("localPosition", new Vector3(0.0f, -700.0f, -2.0f)).Ease(EaseType.EaseInBack).OnComplete(CompleteHidePopUp));
	}

	public void CompleteHidePopUp() {
		guiObjects["Panel - Window"].transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
		this.transform.localPosition = new Vector3(0.0f, 700.0f, -100.0f);
	}
}
