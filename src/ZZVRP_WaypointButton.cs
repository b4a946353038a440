/*
 * Sets one waypoint button's look from the parameter table its parent sends. It shows either a
 * plain button with a meter label or the first button with an entrance label, each adding the
 * clear flag, time icon and count when clearCount is above zero. It can also show a locked or
 * coming-soon button, both of which turn off the collider. isLockButton marks the two locked
 * states so that deselecting restores their sprite instead of the normal one, while selection only
 * swaps the background sprite.
 */
using System.Collections;
using UnityEngine;
using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Manager;
using Holoville.HOTween;


// 하나의 웨이포인트 버튼
public class ZZVRP_WaypointButton : ZZViewReceiverPanel {
	/// <summary>
	/// Set by the empty and coming-soon variants and never cleared here, so once locked a button
	/// stays locked through every select and deselect.
	/// </summary>
	private bool isLockButton = false;


	// 웨이포인트 버튼 보이기
	public void ShowWaypointButton( Hashtable _parameter ) {
		guiObjects["Label - Meter"].SetActive(true);
		labels["Label - Meter"].Text = string.Format("{0}m", _parameter["meter"]);

		sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Normal";

		// The table must hold an int under "clearCount"; a missing key or a boxed non-int value
		// makes this cast throw.
		var clearCount = (int)_parameter["clearCount"];
		if(clearCount > 0) {
			guiObjects["Label - ClearCount"].SetActive(true);
			guiObjects["Sprite - FlagClear"].SetActive(true);
			guiObjects["Sprite - FlagTime"].SetActive(true);

			sprites["Sprite - FlagTime"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Icon_Time");
			labels["Label - ClearCount"].Text = clearCount.ToString();
		}
	}

	// 웨이포인트 빈 버튼 보이기
	public void ShowWaypointEmptyButton( Hashtable _parameter ) {
		sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Locked";
		GetComponent<Collider>().enabled = false;
		isLockButton = true;
	}

	// 준비 중 버튼 보이기
	public void ShowWaypointComingSoonButton( Hashtable _parameter ) {
		sprites["Sprite - BG"].SpriteName = "button_comingsoon";
		GetComponent<Collider>().enabled = false;
		isLockButton = true;
	}

	// 첫 웨이포인트 버튼 보이기
	public void ShowWaypointFirstButton( Hashtable _parameter ) {
		guiObjects["Label - Entrance"].SetActive(true);
		labels["Label - Entrance"].Text = "入口";

		sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Normal";
		
		var clearCount = (int)_parameter["clearCount"];
		if(clearCount > 0) {
			guiObjects["Label - ClearCount"].SetActive(true);
			guiObjects["Sprite - FlagClear"].SetActive(true);
			guiObjects["Sprite - FlagTime"].SetActive(true);
			
			sprites["Sprite - FlagTime"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Icon_Time");
			labels["Label - ClearCount"].Text = clearCount.ToString();
		}
        // Scans every GameObject in the scene and, among each one's children including inactive
        // ones, rewrites the first ZZGUIModifierLabel whose text is "Normal". The break only
        // leaves the inner loop, so every object is still searched.
        foreach(GameObject gm in GameObject.FindObjectsOfType(typeof(GameObject))){
            Debug.Log("ShowWaypointFirstButton name ------------" + gm.gameObject.name);
            ZZGUIModifierLabel[] arrayLabel = gm.GetComponentsInChildren<ZZGUIModifierLabel>(true);
            for(int i = 0; i < arrayLabel.Length; i++){
                Debug.Log(" ShowWaypointFirstButton text -------------" + arrayLabel[i].Text);
                Debug.Log(" ShowWaypointFirstButton text -------------" + arrayLabel[i]);
                if (arrayLabel[i].Text == "Normal")
                {
                    arrayLabel[i].Text = "普通";
                    break;
                }
            }
        }
	}

	// 선택된 웨이포인트 버튼 보이기
	public void ShowWayPointSelect( Hashtable _parameter ) {
		sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Highlight";
	}

	// 선택 안된 웨이포인트 버튼 보이기
	public void ShowWayPointDeselect( Hashtable _parameter ) {
		if(isLockButton == false) {
			sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Normal";
		}
		else {
			// Coming-soon and plain locked buttons both set isLockButton, so they are told apart
			// by the current sprite name.
			if(sprites["Sprite - BG"].SpriteName == "button_comingsoon") {
				ShowWaypointComingSoonButton(_parameter);
			}
			else {
				sprites["Sprite - BG"].SpriteName = "UI_EmptyButton_Locked";
				GetComponent<Collider>().enabled = false;
				isLockButton = true;
			}
		}
	}

	// 선택된 웨이포인트 버튼 보이기 ( 엑스트라 )
	public void ShowWaypointSelectExtra( Hashtable _parameter ) {
		sprites["Sprite - BG"].SpriteName = "UI_EmptyButtonL_Highlight";
		sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_DGTitle_ChallengeDungeon");
	}
}
