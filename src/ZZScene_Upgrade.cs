/*
 * Drives the card upgrade screen: it reads the player's four card levels and gold, builds view
 * parameters from the upgrade tables and broadcasts them to the view panels. An upgrade runs in
 * two steps. An OnClickUpgrade handler calls CheckUpgradeCard, which shows either a refusal popup
 * or a confirm popup that names an OnClickPopUp callback. That callback raises the level with a
 * prefix increment and calls ProcessUpgradeCard, which charges gold, redraws all four cards and
 * the currency display, updates achievements and saves. The tab and back handlers switch scenes.
 */
using UnityEngine;
using System;
using System.Collections;
using solvoLix.Manager;
using solvoLix.Scene;

public class ZZScene_Upgrade : ZZScene {
	
	void Start() {
 		// The player object is read once and supplies all four card levels and the currency
 		// totals.
 		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;
		
		// This table is used only for the gold and crystal totals that go with UpdateCashGold
		// below.
		Hashtable hash = new Hashtable();
		
		//Attack		
		BroadCastViewMessage(
			"UpdateAttackCard",
		   	GetUpgradeViewParameter(player.LevelAttack, ZZDP_Card.CardBattleType.Attack) );
		//Charge
		BroadCastViewMessage(
			"UpdateChargeCard",
		   	GetUpgradeViewParameter(player.LevelCharge, ZZDP_Card.CardBattleType.Charge) );
		//Counter
		BroadCastViewMessage(
			"UpdateCounterCard",
		   	GetUpgradeViewParameter(player.LevelCounter, ZZDP_Card.CardBattleType.Counter) );
		//Heal
		BroadCastViewMessage(
			"UpdateHealCard",
		   	GetUpgradeViewParameter(player.LevelHeal, ZZDP_Card.CardBattleType.Heal) );


        hash.Add("gold", player.Gold);
        // Crystal is sent under the key "cash"; ProcessUpgradeCard sends the same two keys after a
        // purchase.
        hash.Add("cash", player.Crystal);
        BroadCastViewMessage("UpdateCashGold", hash);
		
		//튜토리얼 굴림
		if(player.CheckForGameFlag("TutorialCardMenu")){
		   
		   // Starts the first card-menu tutorial script when the player's flag is set;
		   // OnClickTutorialOK then broadcasts ProcessNextScript to step through it.
		   Hashtable script_para = new Hashtable();
		   script_para.Add("script", "TutorialCardMenu_1");
		   ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", script_para);
		   
		}
       
    }
    
    /// <summary>
    /// Builds the table for one card panel. Rate and nextCost come from the next level's row and
    /// stay 0 when that row is missing; Value always comes from the current level's row.
    /// </summary>
    Hashtable GetUpgradeViewParameter(int _level, ZZDP_Card.CardBattleType _cardType) {

        int rate = 0;
        int value=0;
        int upgradeExp = 0;
        // A missing row for level + 1 means the card is at its top level, the same test
        // CheckUpgradeCard uses.
        if (ZZDataContainer_DNG.Instance.Upgraderate.ContainsKey("Item "+(_level + 1)))
        {
            rate = int.Parse((string)ZZDataContainer_DNG.Instance.Upgraderate["Item "+(_level + 1)]);
            // The table holds whole-number percent strings, scaled here by ten: "45" gives 45 /
            // 100f = 0.45, times 1000 = 450. int.Parse accepts only whole-number strings.
            rate = (int)(1000f * (rate / 100f));

            // The cost of going from _level to _level + 1 is stored under the current level's key,
            // so a level-3 card reads "Item 3".
            upgradeExp = int.Parse((string)ZZDataContainer_DNG.Instance.Upgradeexp["Item " + (_level)]);
        }

       
        // This read has no ContainsKey check, so a row must exist for the current level itself.
        value = int.Parse((string)ZZDataContainer_DNG.Instance.Upgraderate["Item " + (_level)]);
        value = (int)(1000f * (value / 100f));

       
        

        Hashtable viewParameter = new Hashtable();
        
        viewParameter.Add("rate", rate);
        viewParameter.Add("nextCost", upgradeExp);
        viewParameter.Add("rank", _level);
        viewParameter.Add("Card_Type", _cardType);
        viewParameter.Add("Pack_Type", ZZDP_Card.CardPackType.Normal);
        viewParameter.Add("Distance", 5);
        viewParameter.Add("Value", value);
                
        return viewParameter;
    }

    /// <summary>
    /// Validates an upgrade and shows one of three popups. Only the confirm popup carries
    /// onClickOKEvent, the name of the handler to run on OK. The max-level and gold popups set
    /// isYesNo to false and return early.
    /// </summary>
    void CheckUpgradeCard(int _level, string _popupCallBack) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        Hashtable hash = new Hashtable();

        string title;
        // The max-level test comes before the gold test, so a card at its top level shows the max
        // message even when gold is short.
        if (!ZZDataContainer_DNG.Instance.Upgraderate.ContainsKey("Item " + (_level + 1))) {
            title = string.Format(ZZLocalizationManager.Instance.Get("UpgradeMax_text"));
            hash.Add("msg", title);
            hash.Add("isYesNo", false);
            BroadCastViewMessage("ShowPopUp", hash);
            return;
        }



        // For a card at level 3 the cost is Upgradeexp["Item 3"]. If that is 12500 and the player
        // holds 12000 gold, the gold popup is shown.
        int upgradeExp = int.Parse((string)ZZDataContainer_DNG.Instance.Upgradeexp["Item " + (_level)]);

        if (player.Gold < upgradeExp) {
            title = string.Format(ZZLocalizationManager.Instance.Get("ShopGoldBuy_text"));
            hash.Add("msg", title);
            hash.Add("isYesNo", false);
            BroadCastViewMessage("ShowPopUp", hash);
            return;
        }
        
        // Fills the confirm text with the cost grouped by thousands and the target level: a cost
        // of 12500 at level 3 gives "12,500" and "4".
        title = string.Format(ZZLocalizationManager.Instance.Get("UpgradeConfirm_text"), 
                              (upgradeExp.ToString("#,##0")), 
                              (_level + 1).ToString());
        hash.Add("msg", title);
        hash.Add("onClickOKEvent", _popupCallBack);
        BroadCastViewMessage("ShowPopUp", hash);
    }

    /// <summary>
    /// Receives the level after the handler's increment, so it reads the cost at _level - 1. A card
    /// raised from 3 to 4 is charged Upgradeexp["Item 3"], the amount the confirm popup showed.
    /// </summary>
    void ProcessUpgradeCard(int _level) {
        
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        int upgrademoney = int.Parse((string)ZZDataContainer_DNG.Instance.Upgradeexp["Item " + ( _level-1)]);
        
        // The amount deducted is the same one CheckUpgradeCard compared against the player's gold.
        player.Gold -= upgrademoney;
        
        Hashtable hash = new Hashtable();
        
        
        hash.Add("gold", player.Gold);
        hash.Add("cash", player.Crystal);
        // The same table with the new totals goes with HidePopUp and, after the four card
        // refreshes, with UpdateCashGold.
        BroadCastViewMessage("HidePopUp", hash);

		//Attack
		BroadCastViewMessage(
			"UpdateAttackCard",
		   	GetUpgradeViewParameter(player.LevelAttack, ZZDP_Card.CardBattleType.Attack) );
		//Charge
		BroadCastViewMessage(
			"UpdateChargeCard",
		   	GetUpgradeViewParameter(player.LevelCharge, ZZDP_Card.CardBattleType.Charge) );
		//Counter
		BroadCastViewMessage(
			"UpdateCounterCard",
		   	GetUpgradeViewParameter(player.LevelCounter, ZZDP_Card.CardBattleType.Counter) );
		//Heal
		BroadCastViewMessage(
			"UpdateHealCard",
		   	GetUpgradeViewParameter(player.LevelHeal, ZZDP_Card.CardBattleType.Heal) );
		BroadCastViewMessage("UpdateCashGold", hash);

        // Adds one to the upgrade count for each confirmed upgrade.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("upgradeCount", 1);
        
        // Counts cards at level 50 or higher, giving 0 to 4. The value is set rather than
        // incremented, so it follows the current levels.
        int maxLevelCardCount = 0;
        if (player.LevelAttack >= 50) maxLevelCardCount++;
        if (player.LevelCharge >= 50) maxLevelCardCount++;
        if (player.LevelCounter >= 50) maxLevelCardCount++;
        if (player.LevelHeal >= 50) maxLevelCardCount++;
        
        ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("maxUpgradeCount", maxLevelCardCount);
        
        ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
        // The save runs last, so the deducted gold, the raised level and the achievement values
        // are stored together.
        ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
    }

#region UI_EVENT
    public void OnClickUpgradeAttack(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
        CheckUpgradeCard(player.LevelAttack, "OnClickPopUpAttack");
    }
    
    public void OnClickPopUpAttack(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // The prefix increment stores the new level before ProcessUpgradeCard runs. A postfix
        // increment would pass the old level and charge the row one lower. The other three popup
        // handlers follow the same pattern.
        ProcessUpgradeCard(++player.LevelAttack);
        
        ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
    }
    
    public void OnClickUpgradeHeal(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
        CheckUpgradeCard(player.LevelHeal, "OnClickPopUpHeal");
    }
    
    public void OnClickPopUpHeal(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        ProcessUpgradeCard(++player.LevelHeal);
        
        ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
    }

    public void OnClickUpgradeCharge(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
        CheckUpgradeCard(player.LevelCharge, "OnClickPopUpCharge");
    }
    
    public void OnClickPopUpCharge(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        ProcessUpgradeCard(++player.LevelCharge);
        
        ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
    }

    public void OnClickUpgradeCounter(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
        CheckUpgradeCard(player.LevelCounter, "OnClickPopUpCounter");
    }
    
    public void OnClickPopUpCounter(GameObject _obj) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        ProcessUpgradeCard(++player.LevelCounter);
        
        ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
    }
	
	public void OnClickUpgradeScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		Application.LoadLevel("UpgradeScene");
	}
	
	public void OnClickDeckScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		Application.LoadLevel("DeckScene");
	}
	
	public void OnClickBoostersScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		Application.LoadLevel("BoosterScene");
	}
	
	public void OnClickBack(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		
		string backSceneName = ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName;
		// If the stored previous scene is this one, CampScene is loaded instead, so Back does not
		// reload the current screen.
		if(backSceneName.Equals(Application.loadedLevelName)){
			backSceneName = "CampScene";
		}
		Application.LoadLevel(backSceneName);
	}
    
    public void OnClickPopUpOK(GameObject _obj) {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        
        // Hides any open popup and passes an empty parameter table.
        ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
    }
#endregion UI_EVENT

#region TUTORIAL_EVENTS

#region TUTORIAL 10
	
	/// <summary>
	/// Advances the tutorial script that ProcessNewScript started in Start by one step.
	/// </summary>
	public void OnClickTutorialOK(GameObject _obj){
    	ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}
	
#endregion

#endregion
}
