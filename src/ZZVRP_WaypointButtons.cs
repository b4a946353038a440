/*
 * Builds and manages the column layout of waypoint buttons. Normal and hard modes set the arrow
 * buttons and call CreateWaypointButtons. That method destroys earlier buttons, instantiates one
 * "Button - Waypoint" per dungeon table, and sends each its parameters plus one display message
 * chosen by position, mode, lock state and meter. Extra mode creates a single "Button -
 * WaypointExtra" instead. Selection messages are forwarded to the tracked buttons by list index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Define;
using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Manager;
using Holoville.HOTween;


// 웨이포인트 버튼
public class ZZVRP_WaypointButtons : ZZViewReceiverPanel {
	private List<GameObject> createdWaypointButtons = new List<GameObject>();


	// 웨이포인트 일반 버튼들 보이기
	public void ShowWaypointNormal( Hashtable _parameter ) {
		var waypoint = (int)_parameter["waypoint"];
		// Below 5000 both arrows are hidden; at 5000 or above only the right arrow shows.
		if(waypoint < 5000) {
			guiObjects["Button - LeftArrow"].SetActive(false);
			guiObjects["Button - RightArrow"].SetActive(false);
		}
		else {
			guiObjects["Button - LeftArrow"].SetActive(false);
			guiObjects["Button - RightArrow"].SetActive(true);
		}

		CreateWaypointButtons(_parameter, false);
	}

	// 웨이포인트 하드 버튼들 보이기
	public void ShowWaypointHard( Hashtable _parameter ) {
		guiObjects["Button - LeftArrow"].SetActive(true);
		guiObjects["Button - RightArrow"].SetActive(false);

		CreateWaypointButtons(_parameter, true);
	}

	// 웨이포인트 엑스트라 버튼들 보이기
	public void ShowWaypointExtra( Hashtable _parameter ) {
		createdWaypointButtons.ForEach(item => {
			Destroy(item);
		});
		createdWaypointButtons.Clear();

		guiObjects["Button - LeftArrow"].SetActive(true);
		guiObjects["Button - RightArrow"].SetActive(false);

		// 버튼 생성
		var buttonWaypointPrefab = Resources.Load<GameObject>("Button - WaypointExtra");
		var buttonWaypoint = (GameObject)Instantiate(buttonWaypointPrefab);

		buttonWaypoint.transform.parent = this.transform;
		buttonWaypoint.transform.localPosition = new Vector3( 40.0f, 365.0f, 0.0f);

		createdWaypointButtons.Add(buttonWaypoint);


		// 제목 설정
		labels["Label - DungeonPhase"].Text = _parameter["waypointTitle"] as string;
	}


	// 웨이포인트 버튼들 생성
	private void CreateWaypointButtons( Hashtable _parameter, bool isHardMode ) {
		createdWaypointButtons.ForEach(item => {
			Destroy(item);
		});
		createdWaypointButtons.Clear();

		// 버튼 생성
		var waypoint = (int)_parameter["waypoint"];
		var dungeons = _parameter["dungeons"] as List<Hashtable>;
		labels["Label - DungeonPhase"].Text = _parameter["waypointTitle"] as string;

		var buttonWaypointPrefab = Resources.Load<GameObject>("Button - Waypoint");
		for(int i = 0; i < dungeons.Count; i++) {
			var dungeon = dungeons[i];
			var buttonWaypoint = (GameObject)Instantiate(buttonWaypointPrefab);

			buttonWaypoint.transform.parent = this.transform;
			// Columns of five: x grows 124 per column and y is 480 - (115 + 45i - 225*(i/5)). For
			// example, i=0 gives (41, 365), i=4 gives (41, 185), and i=5 gives (165, 365), because
			// 45*5 cancels the 225 and returns to the top row.
			buttonWaypoint.transform.localPosition = new Vector3(41.0f + ((i / 5) * 124.0f), 480.0f - (115.0f + (45 * i) - ((i / 5) * 225.0f)));
            
			var sendData = new Hashtable();
			sendData.Add("meter", dungeons[i]["meter"]);
			sendData.Add("index", i);

			// Each button first gets its meter and list index, then one display message. That
			// index equals its position in createdWaypointButtons, which ShowWayPointSelect relies
			// on.
			buttonWaypoint.SendMessage("SetButtonParameter", sendData);

			var isLock = (bool)dungeon["isLock"];
			// In normal mode the first button always gets the entrance look, even when isLock is
			// set. Otherwise a locked dungeon at 6000 meters or more shows coming soon and one
			// below shows empty. Every table still needs a bool isLock, since the cast above runs
			// first.
			if(i == 0 && isHardMode == false) {
				buttonWaypoint.SendMessage("ShowWaypointFirstButton", dungeons[i]);
			}
			else {
				if(isLock) {
					if((int)dungeons[i]["meter"] >= 6000){
						buttonWaypoint.SendMessage("ShowWaypointComingSoonButton", dungeons[i]);
					}
					else{
						buttonWaypoint.SendMessage("ShowWaypointEmptyButton", dungeons[i]);
                    }
				}
				else {
					buttonWaypoint.SendMessage("ShowWaypointButton", dungeons[i]);
				}
			}

			createdWaypointButtons.Add(buttonWaypoint);
		}
	}
	
	
	// 선택된 웨이포인트 버튼 보이기
	public void ShowWayPointSelect( Hashtable _parameter ) {
		var currentSelectIndex = (int)_parameter["index"];
		
		for(int i = 0; i < createdWaypointButtons.Count; i++) {
			if(i == currentSelectIndex) {
				createdWaypointButtons[i].SendMessage("ShowWayPointSelect", _parameter);
			}
			else {
				createdWaypointButtons[i].SendMessage("ShowWayPointDeselect", _parameter);
			}
		}
	}

	// 선택된 웨이포인트 버튼 보이기 ( 엑스트라 )
	public void ShowWaypointSelectExtra( Hashtable _parameter ) {
		createdWaypointButtons[0].SendMessage("ShowWaypointSelectExtra", _parameter);
	}
}
