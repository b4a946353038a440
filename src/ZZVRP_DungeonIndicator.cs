/*
 * Builds and animates a vertical distance gauge for a dungeon run. CreateDungeonIndicator stacks
 * one 16-unit row per event under "Panel - Indicator". Each row gets a tick, even rows also get a
 * distance label, and monster and box events get an icon; the method then scrolls the panel to the
 * current progress. UpdateWalkDungeon later steps the panel by one row per 5 distance units while
 * tweening the distance label through UpdateDungeonDistValue. UpdateSelectCardIndicator keeps at
 * most one gauge marker, held in indicatorObj, so each row stands for 5 distance units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.View;
using solvoLix.GUI;
using Holoville.HOTween;

public class ZZVRP_DungeonIndicator : ZZViewReceiverPanel {

	private GameObject indicatorObj;
	
	public void CreateDungeonIndicator(Hashtable _parameter) {
		// The list must be stored under this key; a missing or differently typed value leaves
		// dungeonList null, and the Count below then throws.
		List<DungeonEventType> dungeonList = _parameter["indicatorViewList"] as List<DungeonEventType>;
		// Each background covers 20 rows (320 units at 16 per row), plus one extra: 45 events give
		// 45/20 = 2, then 3 backgrounds, and 40 events also give 3.
		int bgCount = dungeonList.Count / 20;
		bgCount++;
		
		// 지역 배경 생성
		GameObject bgObj = Resources.Load<GameObject>("Panel - UnitIndicator");
		for(int i = 0; i < bgCount; i++) {
			GameObject obj = GameObject.Instantiate(bgObj) as GameObject;
			obj.transform.parent = guiObjects["Panel - Indicator"].transform;
			obj.transform.localPosition = new Vector3(0f, 320f * i, 9);
			// Passes true for i = 1, 3, 5…, so every second background shows its "Sprite -
			// BG_100m" sprite through CreateUnitIndicator below.
			obj.SendMessage("CreateUnitIndicator", (i + 1) % 2 == 0);
		}

		GameObject gridObj5 = Resources.Load<GameObject>("Sprite - Grid_5m");
		GameObject gridObj10 = Resources.Load<GameObject>("Sprite - Grid_10m");
		GameObject markObj = Resources.Load<GameObject>("Sprite - IndicatorIcon");
		GameObject labelObj = Resources.Load<GameObject>("Label - Dist");
		
		// 레퍼런스 생성
		for(int i = 0; i < dungeonList.Count; i++) {
			GameObject gridObj = null;
			GameObject labelIndi = null;
			// Even rows get the tall 10m tick and a label, odd rows the short 5m tick, so a label
			// appears every 10 distance units.
			if( i % 2 == 0 ) {
				gridObj = GameObject.Instantiate(gridObj10) as GameObject;
				labelIndi = GameObject.Instantiate(labelObj) as GameObject;
			} else {
				gridObj = GameObject.Instantiate(gridObj5) as GameObject;
			}
			gridObj.transform.parent = guiObjects["Panel - Indicator"].transform;
			// Row i sits at y = -330 + 16i; row 3 is at -282.
			gridObj.transform.localPosition = new Vector3(4f, -330f + 16f * i, -2f);
			if(labelIndi != null) {
				labelIndi.transform.parent = guiObjects["Panel - Indicator"].transform;
				labelIndi.transform.localPosition = new Vector3(20f, -330f + 16f * i, -8f);
				EasyFontTextMesh label = labelIndi.GetComponent<EasyFontTextMesh>();
				// Row index times 5 gives the label, so row 4 reads "20".
				int value = i * 5;
				label.Text = value.ToString();
			}
			GameObject mark = null;
			// Event types not listed here create no icon and are skipped by the continue below.
			switch(dungeonList[i]) {
				case DungeonEventType.ET_Monster:
					mark = GameObject.Instantiate(markObj) as GameObject;
					mark.GetComponent<ZZGUIModifierSprite>().SpriteName = "TopUI_Indicator_Icon_Monster";
					break;
				case DungeonEventType.ET_MonsterRare:
					mark = GameObject.Instantiate(markObj) as GameObject;
					mark.GetComponent<ZZGUIModifierSprite>().SpriteName = "TopUI_Indicator_Icon_RareMonster";
					break;
				case DungeonEventType.ET_MonsterBoss:
					mark = GameObject.Instantiate(markObj) as GameObject;
					mark.GetComponent<ZZGUIModifierSprite>().SpriteName = "TopUI_Indicator_Icon_BossMonster";
					break;
				case DungeonEventType.ET_Box:
				case DungeonEventType.ET_BoxMimic:
					mark = GameObject.Instantiate(markObj) as GameObject;
					mark.GetComponent<ZZGUIModifierSprite>().SpriteName = "TopUI_Indicator_Icon_Box";
					break;
				case DungeonEventType.ET_BoxRare:
				case DungeonEventType.ET_BoxMimicPlus:
					mark = GameObject.Instantiate(markObj) as GameObject;
					mark.GetComponent<ZZGUIModifierSprite>().SpriteName = "TopUI_Indicator_Icon_RareBox";
					break;
			}
			if(mark == null)
				continue;
				
			mark.transform.parent = guiObjects["Panel - Indicator"].transform;
			// The icon sits 6 units above its row's tick.
			mark.transform.localPosition = new Vector3(6f, -330f + (16f * i + 6f), -3f);
		}

		int currentDist = (int)_parameter["dunDist"];
		labels["Label - CurrentDist"].Text = currentDist.ToString() + "m";
		
		int currentIndi = (int)_parameter["progDist"];
		Vector3 orgPos = guiObjects["Panel - Indicator"].transform.localPosition;
		// Scrolls the whole gauge by 16 units per progress row while keeping x and z; progDist 10
		// puts the panel at y = -160.
		guiObjects["Panel - Indicator"].transform.localPosition = new Vector3(orgPos.x, currentIndi * -16, orgPos.z);
	}

	/// <summary>
	/// Receives the SendMessage from CreateDungeonIndicator on each spawned background.
	/// </summary>
	public void CreateUnitIndicator(bool _is100m) {
		guiObjects[ "Sprite - BG_100m" ].SetActive( _is100m );
	}

	public void UpdateWalkDungeon(Hashtable _parameter) {
		int dist = (int)_parameter["dist"];
		int currentDist = (int)_parameter["dunDist"];
		
		// Integer division drops any remainder: dist 12 gives 2 steps, and the last 2 units are
		// never shown.
		int count = dist / 5;
		for(int i = 0; i < count; i++) {
			// Step i is delayed by 0.4*i seconds, so the 16-unit moves run one after another.
			ZZTweener.MoveTo(guiObjects["Panel - Indicator"].transform, 0.3f, new Vector3(0f, -16f, 0), 0.4f * i, true, EaseType.Linear, 0, LoopType.Yoyo);
			// With dunDist 100 and dist 10, the label counts 100→105 over 0.2s, then 105→110
			// starting at 0.4s.
			ZZTweener.ValueTo(this.gameObject, currentDist + (5 * i), currentDist + (5 * (i + 1)), 0.2f, "UpdateDungeonDistValue", 0.4f * i);
		}
	}
	
	public void UpdateDungeonDistValue(float _value) {
		// The tweened float is truncated, so the label only shows whole numbers.
		labels["Label - CurrentDist"].Text = ((int)_value).ToString() + "m";
	}
	
	public void SetDungeonIndicator(Hashtable _parameter) {
	}

	public void UpdateSelectCardIndicator(Hashtable _parameter) {
		int dist = (int)_parameter["dist"];
		
		// Destroying the previous marker keeps only one gauge marker alive across repeated calls.
		if(indicatorObj != null)
			Destroy(indicatorObj);

		GameObject indicatorGage = Resources.Load<GameObject>("Sprite - IndicatorGage");
		indicatorObj = GameObject.Instantiate(indicatorGage) as GameObject;
		indicatorObj.transform.parent = this.transform;
		// Float division places the marker between rows: dist 12 gives 2.4 rows, so y = -330 +
		// 38.4 = -291.6.
		indicatorObj.transform.localPosition = new Vector3(3.5f, -330f + ((float)dist / 5f) * 16f, 7f);
		// The position above was set relative to this panel. Unity's parent setter keeps the world
		// position, so the marker stays in place and from then on scrolls with the indicator
		// panel.
		indicatorObj.transform.parent = guiObjects["Panel - Indicator"].transform;
	}
}
