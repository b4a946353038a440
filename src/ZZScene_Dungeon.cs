/*
 * Sets up the dungeon scene and handles its buttons, reading and writing all state through the
 * shared game data singleton. Start sets the game mode and, in debug mode, loads debug battle
 * data. It then sends the progress indicator, player and partner status and current hand to the
 * views as broadcast messages, and switches to the player-turn state one frame later. A second
 * after that, it checks tutorial flags and starts at most one tutorial script. The escape button
 * opens a yes/no popup whose answers come back by handler name, while the camp button leaves
 * without asking.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZZScene_Dungeon : solvoLix.Scene.ZZScene
{
	private IEnumerator Start()
	{
		Debug.Log("DungeonScene Start");
		// This must run first, because it sets the game mode and, in debug mode, initialises the
		// game data that every later step reads.
		InitBattleData();
		CreateIndicator();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;
        UpdatePlayerStatus();
		solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ShowCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
		Hashtable param = new Hashtable();
		param.Add("handCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count);
		param.Add("deckCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentDeckSize);
		solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("RefreshHandCountLabels", param);
		// Waiting for the end of the frame puts the state change in a later frame than the setup
		// broadcasts above.
		yield return new WaitForEndOfFrame();
		// SetState is looked up by name on this GameObject's components; by default Unity logs an
		// error if no component receives it.
		SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
		solvoLix.Manager.ZZSoundManager.Instance.PlayBGM("BGM_Dungeon");
		yield return new WaitForSeconds(1.0f);
		
		// Tuturial stuff
		ZZDP_Game globalData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		ZZDP_Player player = globalData.player;
		
		// Only one tutorial can start per entry. The start tutorial wins, and the partner tutorial
		// also needs the FirstBattle flag to be available.
		if (player.CheckForGameFlag("TutorialDungeonStart"))
		{
		    Hashtable uiParam = new Hashtable();
		    uiParam.Add("script", "TutorialDungeonStart_1");
		    solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", uiParam);
		}
		else if (player.IsGameFlagAvailable("FirstBattle") && player.CheckForGameFlag("TutorialDungeonPartner"))
		{
		    Hashtable uiParam = new Hashtable();
		    uiParam.Add("script", "TutorialDungeonPartner_1");
		    solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", uiParam);
		    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("FirstBattleEnd");
		}
	}

	private void InitBattleData()
	{
	    // This needs an object named Debug with a Debug_Battle component in the scene, since
	    // GameObject.Find returns null when no such object exists.
	    GameObject debugObj = GameObject.Find("Debug");
	    Debug_Battle debugBattle = debugObj.GetComponent<Debug_Battle>();
	    
	    ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
	    game.Mode = GameMode.GM_Dungeon;
		// In debug mode the game data is initialised here and battle data is loaded from debug
		// data; otherwise the state prepared before this scene is used as it is.
		if (debugBattle.isDebugModeOn)
		{
		    game.Init();
		    game.battle.LoadDebugData();
		}
	}

	private void CreateIndicator()
	{
		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		Hashtable uiParam = new Hashtable();
		// viewList is put into uiParam before it is filled, and the table holds a reference to it,
		// so the loop's entries still reach the view.
		List<DungeonEventType> viewList = new List<DungeonEventType>();
		uiParam.Add("indicatorViewList", viewList);
		uiParam.Add("dunDist", dungeon.CurrentDistance);
		uiParam.Add("restDist", dungeon.RestDistance);
		// progDist carries the current event index, not a distance.
		uiParam.Add("progDist", dungeon.CurrentEventIndex);
		foreach(DungeonEventType type in dungeon.EventQueue)
		{
		    viewList.Add(type);
		}
		BroadCastViewMessage("CreateDungeonIndicator", uiParam);
	}

	private void UpdatePlayerStatus()
	{
	   ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
	   
	   Hashtable param = new Hashtable();

	   param.Add("jobResourceName", player.CurrentJob.ResourceName);
	   param.Add("playerLevel", player.Level);

	   param.Add("partnerResourceName", player.CurrentPartner.ResourceName);
	   param.Add("partnerLevel", player.CurrentPartner.Level);
	   param.Add("partnerState", player.CurrentPartner.CurrentState);
	   param.Add("partnerAffectionPercent", player.CurrentPartner.AffectionPercent);
	   param.Add("partnerLoveSkillCount", player.CurrentPartner.LoveSkillCount);

	   // isLoveCountersEnabled is added only when the partner's love skill is not "None", so the
	   // view sees the key only in that case.
	   if(!string.Equals(player.CurrentPartner.LoveSkill, "None"))
	   {
	        param.Add("isLoveCountersEnabled", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.IsSkillAvailable(new ZZDP_Skill(player.CurrentPartner.LoveSkill)));
	   }
	   param.Add("partnerLimitBreak", player.CurrentPartner.LimitBreakLevel);

	   param.Add("maxHp", player.MaxHP);
	   param.Add("currentHp", player.CurrentHP);

	   param.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
        param.Add("gold", player.Gold);
        param.Add("cash", player.Crystal);
	   
	   solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("CreatePlayerStatus", param);
	}
	
	/// <summary>
	/// Only asks for confirmation; the popup calls back whichever handler is named in
	/// onClickOKEvent or onClickCancelEvent.
	/// </summary>
	public void OnClickEscape(GameObject _obj)
	{
	    solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");

        Hashtable param = new Hashtable();
        param.Add("isYesNo", true);
        param.Add("msg", solvoLix.Manager.ZZLocalizationManager.Instance.Get("DungeonExit_desc"));
        param.Add("onClickOKEvent", "OnClickDungeonExitOK");
        param.Add("onClickCancelEvent", "OnClickDungeonExitCancel");
        solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ShowPopUp", param);
	}
	
	public void OnClickDungeonExitOK(GameObject _obj)
	{
	    solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");

        solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // Exit processing runs before the save, so the saved data includes its result before the
        // camp scene loads.
        game.dungeon.ProcessDungeonExit();
        game.SaveGameData();

        Application.LoadLevel("CampScene");
	}
	
	public void OnClickDungeonExitCancel(GameObject _obj)
	{
	    solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");

        solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
	}

	public void OnClickCamp(GameObject _obj)
	{
	    solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");

        // Recording the current scene lets the camp scene return here; the confirmed exit does not
        // record it. IsFromCamp makes the player turn on the way back skip its new-turn steps.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsFromCamp = true;
		Application.LoadLevel("CampScene");
	}

	public void OnClickTutorialOK(GameObject _obj)
	{
	    solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
	    
	    // Moves the running tutorial script on to its next step.
	    solvoLix.Scene.ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}

	public void OnClickPlayerPortrait(GameObject _obj)
	{
	}
}
