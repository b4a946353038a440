/*
 * Drives the dungeon top bar. Start applies localized sprite names only to the buttons present in
 * the sprites table. UpdateTopUI shows the remaining distance and tweens the bar.
 * UpdateWalkDungeon counts the remaining distance down with the same 0.2s/0.4s step timing as the
 * indicator's walk.
 */
using System.Collections;
using UnityEngine;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Manager;

public class ZZVRP_DungeonTopUI : ZZViewReceiverPanel {

	private new void Start() {
		if( sprites.ContainsKey( "Sprite - EscapeButton" ) )
			sprites[ "Sprite - EscapeButton" ].SpriteName = ZZLocalizationManager.Instance.Get("UI_Menu_Escape");
		if( sprites.ContainsKey( "Sprite - CampButton" ) )
			sprites[ "Sprite - CampButton" ].SpriteName = ZZLocalizationManager.Instance.Get("TopUI_Camp");
		
		if( sprites.ContainsKey( "Sprite - BG" ) )
			sprites[ "Sprite - BG" ].SpriteName = ZZLocalizationManager.Instance.Get("TopUI_Navigation");
	}

	public void UpdateTopUI(Hashtable _parameter) {
		int restDist = (int)_parameter["restDist"];
		labels["Label - Dist"].Text = restDist.ToString();

		ZZTweener.MoveTo(this.transform, 0.3f, new Vector3(0f, -90 / 2f, 0f), 0f, true);
	}

	public void UpdateWalkDungeon(Hashtable _parameter) {
		int dist = (int)_parameter["dist"];
		int currentDist = (int)_parameter["dunDist"];
		int restDist = (int)_parameter["restDist"];
		
		// Remaining distance 50 with dist 12 counts 50→45→40; the 2-unit remainder from integer
		// division is dropped.
		int count = dist / 5;
		for(int i = 0; i < count; i++) {
			ZZTweener.ValueTo(this.gameObject, restDist - (5 * i), restDist - (5 * (i + 1)), 0.2f, "UpdateRestValue", 0.4f * i);
		}
	}

	private void UpdateRestValue(float _value) {
		// Truncating the tweened float keeps the label whole.
		labels["Label - Dist"].Text = ((int)_value).ToString();
	}

	public void HideCampButtons(Hashtable _param) {
		// Unlike Start, these lookups are not guarded by a ContainsKey check.
		guiObjects[ "Sprite - EscapeButton" ].SetActive( false );
		guiObjects[ "Sprite - CampButton" ].SetActive( false );

	}
}
