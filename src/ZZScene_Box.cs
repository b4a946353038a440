/*
 * Runs the box event scene. On start it marks the game as in box mode, saves, and in debug mode
 * loads test data. It then sends player status, the dungeon progress indicator and the hand to the
 * views, disables touch, and chains ProcessStartSequence, ProcessDraw and ProcessShuffle to show
 * the box appearing and the box cards being drawn and shuffled. When a card is clicked,
 * ProcessResults grants the reward matching that card's type while ProcessOpen plays the opening,
 * then loads DungeonScene. All view changes go out as named broadcast messages carrying Hashtable
 * payloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using solvoLix.Scene;
using solvoLix.Manager;
using System.Collections;

/// <summary>
/// Box Scene class
/// </summary>
public class ZZScene_Box : ZZScene
{
	///////////////////////////////////////////////
	// constructor
	///////////////////////////////////////////////
	#region constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="ZZScene_Box"/> class.
	/// </summary>
	public ZZScene_Box()
	{

	}
    #endregion
    ///////////////////////////////////////////////
    // initiate
    ///////////////////////////////////////////////
    #region Initiate
    /// <summary>
    /// Start this instance.
    /// </summary>
    private IEnumerator Start()
	{
        // InitBattleData must run first so that Mode is set and, in debug mode, game data is
        // initialized before the status, indicator and hand messages read from it.
        InitBattleData();
        UpdatePlayerStatus();
        CreateIndicator();
        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;
        
        // The hand messages below are sent only after this first frame ends, later than the status
        // and indicator messages above.
        yield return new WaitForEndOfFrame();

        BroadCastViewMessage("ShowCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
        BroadCastViewMessage("ShowCardHandMasks", new Hashtable());
        BroadCastViewMessage("HideCampButtons",new Hashtable());
        
        Hashtable newData = new Hashtable();
        newData.Add("handCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count);
        newData.Add("deckCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentDeckSize);

        BroadCastViewMessage("RefreshHandCountLabels", newData);


        ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(false);
        // Each step of the ProcessStartSequence, ProcessDraw, ProcessShuffle chain starts the next
        // one after its own waits. That puts about 0.09 + 0.6 + 0.06 + 1.2 = 1.95 s before the
        // shuffle begins.
        StartCoroutine(ProcessStartSequence());
        ZZSoundManager.Instance.PlayBGM("BGM_Box", true);
    }

    
    /// <summary>
    /// Inits the battle data.
    /// </summary>
    private void InitBattleData()
    {
        // A scene object named Debug carrying a Debug_Battle component must exist, or the next
        // line throws.
        GameObject go = GameObject.Find("Debug");
        Debug_Battle dbg = go.GetComponent<Debug_Battle>();
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        game.Mode = GameMode.GM_Box;
        
        // The save happens with Mode already set to GM_Box and before any debug reinitialization
        // below.
        game.SaveGameData();

        // Only in debug mode is the game reset, battle debug data loaded and the box forced to the
        // normal type.
        if (dbg.isDebugModeOn == true)
        {
            game.Init();
            game.battle.LoadDebugData();

            game.dungeon.prepareBoxWithType(GameDefine.BoxType.BxT_Normal);
        }
    }
    // create indicator
    private void CreateIndicator()
    {
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        Hashtable newData = new Hashtable();

        // The list goes into the table before it is filled. The table holds a reference to the
        // same list, so entries added by the loop still reach the receiver.
        List<DungeonEventType> indicatorViewList = new List<DungeonEventType>();
        newData.Add("indicatorViewList", indicatorViewList);
        newData.Add("dunDist", dungeon.CurrentDistance);
        newData.Add("restDist", dungeon.RestDistance);
        newData.Add("progDist", dungeon.CurrentEventIndex);
        
        // Copies the queued dungeon event types in queue order for the indicator.
        foreach (DungeonEventType e in dungeon.EventQueue)
        {
            indicatorViewList.Add(e);
            
        }

        BroadCastViewMessage("CreateDungeonIndicator", newData);
    }
    
    private void UpdatePlayerStatus()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        Hashtable newData = new Hashtable();
        newData.Add("jobResourceName", player.CurrentJob.ResourceName);
        newData.Add("playerLevel", player.Level);
        newData.Add("partnerResourceName", player.CurrentPartner.ResourceName);
        newData.Add("partnerLevel", player.CurrentPartner.Level);
        newData.Add("partnerState", player.CurrentPartner.CurrentState);
        newData.Add("partnerAffectionPercent", player.CurrentPartner.AffectionPercent);
        newData.Add("partnerLoveSkillCount", player.CurrentPartner.LoveSkillCount);
        // The love-counter flag is added only when the partner's love skill is not "None", so
        // receivers must handle the key being absent.
        if (!string.Equals(player.CurrentPartner.LoveSkill, "None"))
        {
            // Availability is checked with a new ZZDP_Skill built from the skill name.
            newData.Add("isLoveCountersEnabled", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.IsSkillAvailable(new ZZDP_Skill(player.CurrentPartner.LoveSkill)));
        }

        newData.Add("partnerLimitBreak", player.CurrentPartner.LimitBreakLevel);
        newData.Add("maxHp", player.MaxHP);
        newData.Add("currentHp", player.CurrentHP);
        newData.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
        newData.Add("gold",player.Gold);
        newData.Add("cash",player.Crystal);

        ZZScene.Instance.BroadCastViewMessage("CreatePlayerStatus", newData);
    }
    
    private void TransitionToDungeonScene()
    {
        // Loading a level non-additively destroys this scene's objects, which also ends any
        // coroutine still running on them.
        Application.LoadLevel("DungeonScene");
    }
    #endregion
	#region TouchBlock
	/// <summary>
	/// Raises the click card select event.
	/// </summary>
	public void OnClickCardSelect(int _index)
	{
		// Touch is disabled at once so a second card can't be chosen while the result plays.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(false);

		Hashtable newData = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("HideFXMessage", newData);

		newData = new Hashtable();
		newData.Add("index", _index);
        // _index must be a valid HandBox position. The same entry decides the branch taken in
        // ProcessResults below.
        newData.Add("Card_Type", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.HandBox[_index]);
        ZZScene.Instance.BroadCastViewMessage("ShowFXCardBoxUse", newData);

        ZZSoundManager.Instance.PlayEffect("SE_BX_CardSelect", false);
        // The 1.35 s delay lets the card use effect play before the result branch starts.
        StartCoroutine(ProcessResults(ZZGlobalSingletonData<ZZDP_Game>.Instance.player.HandBox[_index],1.35f)); 
	}
	#endregion
	///////////////////////////////////////////////
	// process
	///////////////////////////////////////////////
	#region process

	public IEnumerator ProcessStartSequence()
	{
		Hashtable newData = new Hashtable();
        newData.Add("type", ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.BoxType);
        BroadCastViewMessage("ShowFXBoxAppear", newData);
		// The flash's 0.09 s duration matches this wait.
		yield return new WaitForSeconds(0.09f);

		ShowFlash();

		newData = new Hashtable();
		newData.Add("name", "BoxFound");
		newData.Add("delay", 0.0f);
		newData.Add("titleTime", 0.6f);
		newData.Add("moveTime", 0.09f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", newData);
		
		newData = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("ShowFXGlitter", newData);
		
		// Waiting 0.6 s matches the title's titleTime before the draw begins.
		yield return new WaitForSeconds(0.6f);
		
		StartCoroutine(ProcessDraw());
	}
	public IEnumerator ProcessDraw()
	{
		yield return new WaitForSeconds(0.06f);
		
		Hashtable newData = new Hashtable();
		// The hand is sent in its unshuffled order here, then sent again by ProcessShuffle after
		// ShuffleBoxHand.
		newData.Add("cardHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.HandBox);
		ZZScene.Instance.BroadCastViewMessage("ShowFXBoxCardHandDraw", newData);

		yield return new WaitForSeconds(1.2f);
		
		StartCoroutine(ProcessShuffle());
	}
	
	public IEnumerator ProcessShuffle()
	{
		// Both this broadcast and OnClickCardSelect read player.HandBox, so a clicked index picks
		// from the order sent after this call.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.ShuffleBoxHand();
		
		Hashtable newData = new Hashtable();
		newData.Add("cardHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.HandBox);
		ZZScene.Instance.BroadCastViewMessage("ShowFXBoxCardHandShuffle", newData);
		
		yield return new WaitForSeconds(1.4f);

        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // The tutorial script runs only when the TutorialBox flag is set, and each of its steps is
        // advanced by OnClickTutorialOK.
        if (player.CheckForGameFlag("TutorialBox") == true)
        {
            newData = new Hashtable();
            newData.Add("script", "TutorialBox_1");
            ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", newData);
        }
    }
	
	private void ShowFlash()
	{
		Hashtable newData = new Hashtable();
		newData.Add("color", Color.white);
		newData.Add("duration", 0.09f);
		newData.Add("isDeactive", true);
		BroadCastViewMessage("ShowFadeOut", newData);
	}
	
	/// <summary>
	/// Every reward branch starts ProcessOpen, waits 1.8 s, shows a popup, waits 1.62 s, plays the
	/// disappear effect, waits 1.68 s and loads DungeonScene. With the 1.35 s click delay that is
	/// 6.45 s in all. Miss skips the opening and the popup and takes 1.35 + 0.21 + 0.6 + 1.68 =
	/// 3.84 s.
	/// </summary>
	private IEnumerator ProcessResults(ZZDP_Card.CardBoxType _type,float _delay)
	{
		Hashtable newData = new Hashtable();
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        
        yield return new WaitForSeconds(_delay);
		
		switch(_type)
		{
		case ZZDP_Card.CardBoxType.Crystal:
            // The returned amount is used here only for display.
            int cash = dungeon.ProcessEventCrystal();
            
            StartCoroutine(ProcessOpen());
            // ProcessOpen runs its own 0.21 s title and open steps alongside this 1.8 s wait, so
            // the popup appears after the box has opened.
            yield return new WaitForSeconds(1.8f);
            
			newData = new Hashtable();
			newData.Add("titleName", "Cashtem_Event");
			newData.Add("type", "Lucky");
			newData.Add("amount", cash);
			ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", newData);
			
			ZZSoundManager.Instance.PlayEffect("SE_UI_PopUpLoot", false);
			
			yield return new WaitForSeconds(1.62f);
			
			newData = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowFXBoxDisappear", newData);
			
			yield return new WaitForSeconds(1.68f);
			
			TransitionToDungeonScene();
			break;
		case ZZDP_Card.CardBoxType.Booster:
			string droptableString;
			// Every box type other than BxT_Normal uses the rare droptable.
			if(dungeon.BoxType == GameDefine.BoxType.BxT_Normal)
			{
				droptableString = "NormalBoxBooster";
			}else{
				droptableString = "RareBoxBooster";
			}
			// The `as string` cast yields null when the entry is not a string.
			string boosterData = ZZDataContainer_DNG.Instance.Boxdroptable[droptableString] as string;
            // The booster result is fixed before the opening animation starts and is shown only
            // after it.
            ZZDP_CardPack boostResults = new ZZDP_CardPacks().ProcessBoosterDropWithString(boosterData);

            StartCoroutine(ProcessOpen());
            yield return new WaitForSeconds(1.8f);
            
			newData = new Hashtable();
			newData.Add("booster", boostResults);
			newData.Add("titleName", "Lucky");
			ZZScene.Instance.BroadCastViewMessage("ShowFXDropBooster", newData);
			
			ZZSoundManager.Instance.PlayEffect("SE_UI_PopUpLoot", false);
			
			yield return new WaitForSeconds(1.62f);
			
			newData = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowFXBoxDisappear", newData);
			
			yield return new WaitForSeconds(1.68f);
			
			TransitionToDungeonScene();
			break;
		case ZZDP_Card.CardBoxType.Gold:
			int goldValue = dungeon.CalculateCurrentGold();
			// Gold is credited before the popup, and the same value feeds the goldObtained
			// achievement counter below.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Gold += goldValue;
            StartCoroutine(ProcessOpen());
            yield return new WaitForSeconds(1.8f);
            
			newData = new Hashtable();
			newData.Add("titleName", "Gold_Event");
			newData.Add("type", "Lucky");
			newData.Add("amount", goldValue);
			ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", newData);
			
			ZZSoundManager.Instance.PlayEffect("SE_UI_PopUpLoot", false);
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", goldValue);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
			
			yield return new WaitForSeconds(1.62f);
			
			newData = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowFXBoxDisappear", newData);
			
			yield return new WaitForSeconds(1.68f);
			
			TransitionToDungeonScene();
			break;
		case ZZDP_Card.CardBoxType.Item:
			ZZDP_Item itemData;
			// Uses the same normal/rare split as the booster branch.
			if(dungeon.BoxType == GameDefine.BoxType.BxT_Normal)
			{
				itemData = dungeon.ProcessItemDropNormal();
			}else{
				itemData = dungeon.ProcessItemDropRare();
			}

            StartCoroutine(ProcessOpen());
            yield return new WaitForSeconds(1.8f);
            
			newData = new Hashtable();
			newData.Add("category", itemData.Category);
			newData.Add("resource", itemData.ResourceName);
			newData.Add("grade", itemData.Grade);
			newData.Add("count", itemData.Count);
			newData.Add("titleName", "Get");
			ZZScene.Instance.BroadCastViewMessage("ShowFXDropItem", newData);
			
			ZZSoundManager.Instance.PlayEffect("SE_UI_PopUpLoot", false);

			yield return new WaitForSeconds(1.62f);
			
			newData = new Hashtable();
			ZZScene.Instance.BroadCastViewMessage("ShowFXBoxDisappear", newData);
			
			yield return new WaitForSeconds(1.68f);
			
			TransitionToDungeonScene();
			
			break;
		// A miss grants nothing and never starts ProcessOpen. It shows a Failed title instead of
		// Success.
		case ZZDP_Card.CardBoxType.Miss:
			newData = new Hashtable();
			newData.Add("name", "Failed");
			newData.Add("delay", 0.0f);
			newData.Add("titleTime", 0.69f);
			newData.Add("moveTime", 0.15f);
			ZZScene.Instance.BroadCastViewMessage("ShowFXBoxTitle", newData);
			
			ZZSoundManager.Instance.PlayEffect("SE_BX_BoxMiss", false);
			
			yield return new WaitForSeconds(0.21f);

            ZZScene.Instance.BroadCastViewMessage("ShowFXBoxMiss", new Hashtable());

            yield return new WaitForSeconds(0.6f);
            
            newData = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("ShowFXBoxDisappear", newData);
            
            yield return new WaitForSeconds(1.68f);
			
			TransitionToDungeonScene();
			break;
		}
	}
	
	/// <summary>
	/// Shared by every reward branch: it shows the Success title and plays the open sound, then
	/// sends the open effect 0.21 s later.
	/// </summary>
	private IEnumerator ProcessOpen()
	{
		Hashtable newData = new Hashtable();
		newData.Add("name", "Success");
		newData.Add("delay", 0.0f);
		newData.Add("titleTime", 0.69f);
		newData.Add("moveTime", 0.15f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXBoxTitle", newData);
		
		ZZSoundManager.Instance.PlayEffect("SE_BX_BoxOpen", false);
		
		yield return new WaitForSeconds(0.21f);
		
		newData = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("ShowFXBoxOpen", newData);
	}
    #endregion
    ///////////////////////////////////////////////
    // click methods
    ///////////////////////////////////////////////
    #region Click methods
    public void OnClickEscape(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp", false);
        // Leaves for the camp without any card being resolved.
        Application.LoadLevel("CampScene");
    }
    #endregion


    
    #region TutoProc

    public void OnClickTutorialOK(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp", false);

        Hashtable newData = new Hashtable();
        // Asks the active script view to move on to its next step, the counterpart of the
        // ProcessNewScript message sent in ProcessShuffle.
        ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", newData);

    }
    #endregion
}
