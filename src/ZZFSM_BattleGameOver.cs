/*
 * Runs the defeat sequence of a battle state machine and handles the player's choices after it. On
 * start, a coroutine plays a "Defeated" title and a gray fade, then either loads the camp scene
 * for challenge dungeons or shows a continue popup. Continuing costs 5 crystals or a successful
 * advertisement; both paths call the dungeon's ProcessContinue and save, then show a heal effect
 * and switch to the player turn state. Declining cleans up the battle and loads the dungeon result
 * scene. Having too few crystals opens a popup that leads to the crystal shop. All game data comes
 * from the shared ZZDP_Game singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix;
using solvoLix.Plugin;
using solvoLix.FSM;
using UnityEngine;
using GoogleMobileAds.Api;
using solvoLix.Util;
using IgaworksUnityAOS;
using solvoLix.Manager;
using solvoLix.Scene;
using UnityEngine.Advertisements;

public class ZZFSM_BattleGameOver : ZZFSMState
{
    public ZZFSM_BattleGameOver()
	{

    }

    //////////////////////////////////////////////////////////////////////////////////////
    // FSM 
    //////////////////////////////////////////////////////////////////////////////////////
    public override void StateStart()
    {
        Debug.Log("game over");
        // The coroutine carries the whole timed sequence, so StateStart returns at once.
        StartCoroutine (ProcessBattleGameOver ());
    }

    public override void StateEnd()
    {

    }

    //////////////////////////////////////////////////////////////////////////////////////
    // Update
    //////////////////////////////////////////////////////////////////////////////////////
    void Update()
    {

    }

    //////////////////////////////////////////////////////////////////////////////////////
    // Function
    //////////////////////////////////////////////////////////////////////////////////////
    public void OnClickPopUpOKGameOver()
	{
		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		// Continuing costs 5 crystals; with fewer, a purchase prompt appears and the game over
		// popup stays open.
		if (player.Crystal < 5)
		{
			ShowRedirectConfirmPanelView ();
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HideGameOverPopUp", new System.Collections.Hashtable ());
		dungeon.ProcessContinue ();
		// Crystals are deducted after ProcessContinue and saved right away; UpdateCash then
		// receives the new balance, e.g. 12 becomes 7.
		player.Crystal -= 5;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData ();

		IgaworksUnityPluginAOS.Adbrix.retention ("continueCrystal");

		System.Collections.Hashtable hashTableCash = new System.Collections.Hashtable ();
		hashTableCash.Add ("cash", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Crystal);
		ZZScene.Instance.BroadCastViewMessage ("UpdateCash", hashTableCash);
		// The 0.6 second delay runs after the popup is told to hide and before the heal effect and
		// turn change; Invoke finds the method by its name string, so renaming it silently breaks
		// this call.
		Invoke ("ProcessButtonGameOverOKSecond", 0.6f);
	}

	/// <summary>
	/// Shared last step of both continue paths; it reads HP after ProcessContinue has run, so the
	/// heal effect gets the values left by the continue before control passes to the player turn
	/// state.
	/// </summary>
	void ProcessButtonGameOverOKSecond()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		System.Collections.Hashtable hashTable = new System.Collections.Hashtable ();
		hashTable.Add ("maxHp", player.MaxHP);
		hashTable.Add ("currentHp", player.CurrentHP);
		ZZScene.Instance.BroadCastViewMessage ("ShowFXNormalPlayerHeal", hashTable);

		ProcessPlayerTurn ();
	}

    public void OnClickPopUpNoGameOver()
    {
		ZZScene.Instance.BroadCastViewMessage ("HideGameOverPopUp", new System.Collections.Hashtable ());
        ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        battle.ProcessBattleCleanup();
        TransitionToDungeonResultScene();
    }

	public void OnClickPopUpCrystalOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect ("SE_UI_Confirm", false, false, 1f);
		// The current scene name is stored before the load, because LoadLevel replaces this scene.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel ("ShopCrystalScene");
	}

	void ShowRedirectConfirmPanelView()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		System.Collections.Hashtable hashTable = new System.Collections.Hashtable ();
		// The message is filled with the shortfall, e.g. holding 2 crystals gives 5 - 2 = 3.
		hashTable.Add ("msg", System.String.Format (ZZLocalizationManager.Instance.Get ("BattleCrystalBuy_text"), 5 - player.Crystal));
		// The OK handler is passed as a method name string and must match OnClickPopUpCrystalOK.
		hashTable.Add ("onClickOKEvent", "OnClickPopUpCrystalOK");
		ZZScene.Instance.BroadCastViewMessage ("ShowPopUp", hashTable);
	}

    void ProcessPlayerTurn()
    {
        // The state change goes by name through SendMessage to the scene's SetState.
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_BattlePlayerTurn");
    }

    void ProcessCheckBattleEndTurn()
    {
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_CheckBattleEndTurn");
    }

    void TransitionToDungeonResultScene()
    {
        Application.LoadLevel("DungeonResultScene");
    }

    void TransitionToDungeonCampScene()
    {
        Application.LoadLevel("CampScene");
    }

    IEnumerator ProcessBattleGameOver()
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("name", "Defeated");
        hashTable.Add("delay", 0.8f);
        hashTable.Add("titleTime", 3.6f);
        hashTable.Add("moveTime", 0.3f);
        ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", hashTable);
        // The gray layer starts 1.5 seconds in, while the title is still showing; the popup comes
        // 2.5 seconds later, about 4 seconds after the start.
        yield return new WaitForSeconds(1.5f);

        hashTable = new Hashtable();
        hashTable.Add("delay", 0.0f);
        hashTable.Add("fadeTime", 2.4f);
        ZZScene.Instance.BroadCastViewMessage("ShowGrayLayer", hashTable);
        ZZSoundManager.Instance.PlayEffect("SE_UI_MessageGameOver", false, false, 1f);
        yield return new WaitForSeconds(2.5f);

        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        // Challenge dungeons offer no continue, so defeat goes straight to camp.
        if (dungeon.Type == DungeonType.DT_Challenge)
        {
            TransitionToDungeonCampScene();
        }
        else
        {
            System.Collections.Hashtable hashTableGameOver = new System.Collections.Hashtable();
            hashTableGameOver.Add("msg", ZZLocalizationManager.Instance.Get("GameOver_PlayerDeath_desc"));
            hashTableGameOver.Add("msg2", ZZLocalizationManager.Instance.Get("Continue_desc"));
            // HideGrayLayer is sent the gray-layer table built above, with delay 0 and fadeTime
            // 2.4.
            ZZScene.Instance.BroadCastViewMessage("HideGrayLayer", hashTable);
            ZZScene.Instance.BroadCastViewMessage("ShowGameOverPopUp", hashTableGameOver);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);

            ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

            // The tutorial script runs only while the player has the TutorialBattleGameOver flag.
            if (player.CheckForGameFlag("TutorialBattleGameOver"))
            {
                hashTable = new Hashtable();
                hashTable.Add("script", "TutorialBattleGameOver_1");
                ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", hashTable);
            }
        }
    }

    public void OnAdvertisementSuccess()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // An ad result that arrives while the player has HP above zero is ignored, so it cannot
        // grant a continue twice.
        if (player.CurrentHP > 0)
            return;

        // The ad flag is cleared as soon as the ad continue is granted.
        player.IsAdvertisementAvailable = false;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.ProcessContinue();

        ZZScene.Instance.BroadCastViewMessage("HideGameOverPopUp", new System.Collections.Hashtable());
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();

        IgaworksUnityPluginAOS.Adbrix.retention("continueAds");

        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        hashTable.Add("msg", System.String.Format(ZZLocalizationManager.Instance.Get("Reward_Continue_text")));
        hashTable.Add("isYesNo", false);
        // OK on this popup calls OnClickPopUpOKAdvertisementContinue, which ends with the same
        // heal and player turn step as the crystal path.
        hashTable.Add("onClickOKEvent", "OnClickPopUpOKAdvertisementContinue");
        ZZScene.Instance.BroadCastViewMessage("ShowPopUp", hashTable);
    }

    public void OnAdvertisementFailure()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        if (player.CurrentHP > 0)
            return;
    }

    public void OnClickPopUpOKAdvertisementContinue(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);

        ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
        ProcessButtonGameOverOKSecond();
    }
}
