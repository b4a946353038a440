/*
 * Sets the localized reward title sprite on Start. ShowWaypointBG tweens the header decoration by
 * -50 and the bottom decoration by +50 on y over 0.4 seconds.
 */
using System.Collections;
using UnityEngine;
using solvoLix.View;
using Holoville.HOTween;
using solvoLix.Manager;

public class ZZVRP_DungeonResultBG : ZZViewReceiverPanel {

	private new void Start() {
		sprites[ "Sprite - Title" ].SpriteName = ZZLocalizationManager.Instance.Get("UI_WindowTitle_Reward");
	}

	public void ShowWaypointBG(Hashtable _parameter) {
		ZZTweener.MoveTo(guiObjects["Sprite - Deco_Header"].transform, 0.4f, new Vector3(0f, -50f, 0f), 0f, true);
		ZZTweener.MoveTo(guiObjects["Sprite - Deco_Bottom"].transform, 0.4f, new Vector3(0f, 50f, 0f), 0f, true);
	}
}
