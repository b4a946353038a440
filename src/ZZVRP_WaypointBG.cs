/*
 * Localizes the back, title and go-button sprites only when the active scene is WaypointScene, and
 * on request slides the header and bottom decorations into place over 0.4 seconds.
 */
using System.Collections;
using UnityEngine;
using solvoLix.View;
using solvoLix.Manager;
using Holoville.HOTween;


// 웨이포인트 배경
public class ZZVRP_WaypointBG : ZZViewReceiverPanel {
	void Start () {
		if(Application.loadedLevelName == "WaypointScene"){
			sprites["Sprite - BackButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");
			sprites["Sprite - PortalTitle"].SpriteName = ZZLocalizationManager.Instance.Get("UI_WindowTitle_Portal");
			sprites["Sprite - GoButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_CampMenu_Dungeon");
		}
	}


	// 웨이포인트 배경 보이기
	public void ShowWaypointBG( Hashtable _parameter ) {
		// Both tweens use zero delay and linear easing, so the header (to y -50) and the bottom
		// (to y 50) arrive together.
		ZZTweener.MoveTo(guiObjects["Sprite - Deco_Header"].transform, 0.4f, new Vector3( 0.0f, -50.0f, 0.0f), 0.0f, true, EaseType.Linear);
		ZZTweener.MoveTo(guiObjects["Sprite - Deco_Bottom"].transform, 0.4f, new Vector3( 0.0f, 50.0f, 0.0f), 0.0f, true, EaseType.Linear);
	}
}
