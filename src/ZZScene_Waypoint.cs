/*
 * Runs the waypoint selection screen, which pages between Normal, Hard and Special lists.
 * CreateWaypointViewParameter builds ten entries spaced 500 meters apart from a distance offset,
 * and the page handlers broadcast them to the view. A selection is stored in camp.SelectedWayPoint
 * together with a dungeon type. A value of -1 means nothing is selected, and OnClickGo does
 * nothing until a choice is made. It then copies the distance into the dungeon data and loads the
 * entrance scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.Definition.Type;

public class ZZScene_Waypoint : ZZScene {
    /// <summary>
    /// Current page: 0 is Normal, 1 is Hard and 2 is Special; OnClickLeft and OnClickRight keep it
    /// in that range.
    /// </summary>
    int waypointPage;
    
	void Start() {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;
        
        // Clears any earlier selection, so OnClickGo returns early until a waypoint is clicked.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SelectedWayPoint = -1;
        
        // Players at 5000 meters or more open on the Hard page, whose offset of 10 lists meters
        // 5000 to 9500.
        if(player.CurrentWaypoint >= 5000) {
            Hashtable hash = CreateWaypointViewParameter(10);
            hash.Add("waypointTitle", "Hard");
            BroadCastViewMessage("ShowWaypointHard", hash);
            waypointPage = 1;
        } else {
            Hashtable hash = CreateWaypointViewParameter(0);
            hash.Add("waypointTitle", "Normal");
            BroadCastViewMessage("ShowWaypointNormal", hash);
            waypointPage = 0;
        }
        
        BroadCastViewMessage("ShowWaypoint", new Hashtable());
	    ZZSoundManager.Instance.PlayEffect("SE_UI_WaypointAppear");
        
        //튜토리얼 굴림
		if(player.CheckForGameFlag("TutorialDungeonWaypoint")){

		   Hashtable script_para = new Hashtable();
		   script_para.Add("script", "TutorialDungeonWaypoint_1");
		   ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", script_para);
		   
		}
	}
	
    public void OnClickWaypoint(ButtonClickParameter _parameter) {
        Hashtable hash = _parameter.parameter as Hashtable;

        Debug.Log("select waypoint : " + hash["meter"]);
        
        // The (int) unboxing needs "meter" to hold a boxed int, which is how
        // CreateWaypointViewParameter stores it.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SelectedWayPoint = (int)hash["meter"];
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.Type = DungeonType.DT_Normal;
        BroadCastViewMessage("ShowWayPointSelect", _parameter.parameter);
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
    }

    public void OnClickWaypointExtra(GameObject _obj) {
        Debug.Log("select waypoint : special");
        
        // The special entry stores distance 0 with the Challenge type instead of a meter value.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SelectedWayPoint = 0;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.Type = DungeonType.DT_Challenge;
        BroadCastViewMessage("ShowWaypointSelectExtra", new Hashtable());
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
    }

    public void OnClickLeft(GameObject _obj) {
        waypointPage--;
        // Clamped at 0, so Left on the Normal page only redraws it; from Special (2) it moves to
        // Hard.
        waypointPage = Mathf.Max(0, waypointPage);
        if(waypointPage == 0) {
            Hashtable hash = CreateWaypointViewParameter(0);
            hash.Add("waypointTitle", "Normal");
            BroadCastViewMessage("ShowWaypointNormal", hash);
        } else if(waypointPage == 1) {
            Hashtable hash = CreateWaypointViewParameter(10);
            hash.Add("waypointTitle", "Hard");
            BroadCastViewMessage("ShowWaypointHard", hash);
        }
		
		ZZSoundManager.Instance.PlayEffect("SE_UI_WaypointAppear");
    }

    public void OnClickRight(GameObject _obj) {
        waypointPage++;
        // Clamped at 2. The Special page reuses offset 0, so its entries list the same meters as
        // Normal.
        waypointPage = Mathf.Min(2, waypointPage);
        if(waypointPage == 1) {
            Hashtable hash = CreateWaypointViewParameter(10);
            hash.Add("waypointTitle", "Hard");
            BroadCastViewMessage("ShowWaypointHard", hash);
        } else if(waypointPage == 2) {
            Hashtable hash = CreateWaypointViewParameter(0);
            hash.Add("waypointTitle", "Special");
            BroadCastViewMessage("ShowWaypointExtra", hash);
        }
		ZZSoundManager.Instance.PlayEffect("SE_UI_WaypointAppear");
    }

    public void OnClickBack(GameObject _obj) {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
        
        Application.LoadLevel("CampScene");
	}

    public void OnClickGo(GameObject _obj) {
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // -1 is the no-selection value set in Start.
        if(game.camp.SelectedWayPoint == -1) return;

        ZZSoundManager.Instance.PlayEffect("SE_UI_DungeonEnter");
        
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.WayPointDistance = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SelectedWayPoint;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.ProcessWaypoint();
        // Records this scene as the previous scene before the entrance scene loads.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        Application.LoadLevel("DungeonEntranceScene");
    }
    
    /// <summary>
    /// Entry i gets the meter value (i + _distance) * 500. It is locked when CurrentWaypoint is
    /// below that value or the value is 6000 or more. On the Hard page with CurrentWaypoint 5200,
    /// 5000 is open, 5500 is locked and 6000 to 9500 are always locked.
    /// </summary>
    Hashtable CreateWaypointViewParameter(int _distance) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        
        List<Hashtable> dungeonHashList = new List<Hashtable>();
        
        Hashtable hash = new Hashtable();
        hash.Add("waypoint", player.CurrentWaypoint);
        hash.Add("dungeons", dungeonHashList);
        
        for(int i=0; i<10; i++) {
            Hashtable dungeonHash = new Hashtable();
            // The clear count is looked up one meter past the waypoint, so the 500 entry queries
            // 501.
            dungeonHash.Add("clearCount", dungeon.GetDungeonClearCountWithDistance((i+_distance) * 500 + 1));
            dungeonHash.Add("isLock", player.CurrentWaypoint < (i + _distance) * 500 || (((i + _distance) * 500) >= 6000));
            dungeonHash.Add("meter", (i + _distance) * 500);
            dungeonHashList.Add(dungeonHash);
        }
        
        return hash;
    }
    
#region TUTORIAL_EVENTS

#region TUTORIAL 10
	
	public void OnClickTutorialOK(GameObject _obj){
    	ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}
	
#endregion

#endregion
}
