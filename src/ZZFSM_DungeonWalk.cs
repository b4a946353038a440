/*
 * After the player walks, this state waits for the walk to finish, then turns the distance moved
 * into progress along the dungeon and runs the event found at the new position. The event comes
 * from the dungeon's event queue, or is rolled at random when that slot holds ET_Invalid. The
 * event type's name selects a ProcessEvent_ coroutine. Battle, mimic and box events prepare shared
 * game data and load another scene. Most other events show a popup, wait 1.6 seconds and return to
 * ZZFSM_DungeonPlayerTurn. An experience event that levels the player up instead opens a panel,
 * and the two click handlers finish that turn through playerSkillIndex.
 */
using UnityEngine;
using System.Collections;
using solvoLix.FSM;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZFSM_DungeonWalk : ZZFSMState {

    /// <summary>
    /// Index of the level-up skill last clicked in the panel, written by OnClickSkillPanel and read
    /// by OnClickPlayerLevelUpOK; -1 until a click arrives.
    /// </summary>
    int playerSkillIndex = -1;
    
    
    public override void StateStart () {
        // A walk ends the dungeon turn, so the partner's love skill can be used again.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.LoveCleanup();
        // The state does not end here; the event coroutine, a scene load or the level-up OK click
        // later sends SetState.
        this.StartCoroutine(WaitForWalkComplete());
    }

    public override void StateEnd() {
        
    }

    public void OnClickSkillPanel(int _index) {
        // Clicks are ignored while this component is disabled, so panel buttons do nothing unless
        // this state is the enabled one.
        if (this.enabled == false) return;
        
        Debug.Log("OnClickSkillPanel: " + _index);
        
        // Clicking only stores the choice and highlights it in the view; the skill is applied when
        // OK is pressed.
        playerSkillIndex = _index;
        Hashtable msg = new Hashtable();
        msg.Add("index", _index);
        ZZScene.Instance.BroadCastViewMessage("SelectPlayerLevelUpPanel", msg);
    }

    public void OnClickPlayerLevelUpOK() {
        if (this.enabled == false) return;
        
        ZZDP_Skill lvlUpSkill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.GetLevelUpSkillAtIndex(playerSkillIndex);
        // The skill is added before UpdatePlayerStatus is sent, so the refreshed status already
        // includes it; the switch to the player turn comes last.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.AddLevelUpSkillWithIndex(playerSkillIndex);

        Hashtable msg = new Hashtable();
        ZZScene.Instance.BroadCastViewMessage("HidePlayerLevelUpPanel", msg);
        
        ZZScene.Instance.SendMessage("UpdatePlayerStatus");
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }



    IEnumerator WaitForWalkComplete() {
        
        // The wait grows with the distance walked: for example, DistanceMoved 10 gives 10 / 5 ×
        // 0.4 = 0.8 s, and the next line adds 0.2 s, so the wait is 1.0 s.
        float waitEventTime = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.DistanceMoved / 5.0f * 0.4f;
        
        yield return new WaitForSeconds(waitEventTime + 0.2f);
        
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        // The walked distance is converted by CalculateDistance before it is added, and
        // CheckDungeonEvent converts the same DistanceMoved again to move the event index.
        dng.CurrentDistance += dng.CalculateDistance(dng.DistanceMoved);
        this.CheckDungeonEvent();
    }

    void CheckDungeonEvent() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        // The event index moves one slot for every 5 units of converted distance; for example, a
        // converted distance of 15 moves it 3 slots.
        dng.CurrentEventIndex = dng.CurrentEventIndex + (dng.CalculateDistance(ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.DistanceMoved) / 5);

        DungeonEventType evntType = dng.EventQueue[dng.CurrentEventIndex];
        
        // An empty queue slot is filled with a random event, so ProcessEvent_ET_Invalid runs only
        // when CreateRandomEvent itself returns ET_Invalid.
        if (evntType == DungeonEventType.ET_Invalid) {
            evntType = dng.CreateRandomEvent();
        }
        Debug.Log(evntType);
        
        // Dispatch is by method name, so every DungeonEventType value needs a ProcessEvent_
        // coroutine on this class with exactly that name, or the event is not handled.
        StartCoroutine("ProcessEvent_" + evntType.ToString());                
    }
    
    /// <summary>
    /// Fallback for an invalid event: no effect, straight back to the player turn.
    /// </summary>
    IEnumerator ProcessEvent_ET_Invalid() {
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
        yield break;
    }
    
    /// <summary>
    /// The battle fields must be set before PrepareBattle reads them; loading BattleScene replaces
    /// the scene, so no SetState is sent.
    /// </summary>
    IEnumerator ProcessEvent_ET_Monster() {
        ZZDP_Battle btl = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
            btl.IsAmbush = false;
            btl.Type = GameDefine.MonsterType.MT_Normal;
        btl.PrepareBattle();
        Application.LoadLevel("BattleScene");
        yield break;
    }
    
    IEnumerator ProcessEvent_ET_MonsterRare() {
        ZZDP_Battle btl = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
            btl.IsAmbush = false;
            btl.Type = GameDefine.MonsterType.MT_Rare;
        btl.PrepareBattle();
        Application.LoadLevel("BattleScene");
        yield break;
    }
    
    IEnumerator ProcessEvent_ET_MonsterBoss() {
        ZZDP_Battle btl = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
            btl.IsAmbush = false;
            btl.Type = GameDefine.MonsterType.MT_Boss;
        btl.PrepareBattle();
        Application.LoadLevel("BattleScene");
        yield break;
    }
    
    /// <summary>
    /// Box events store the box type on the dungeon data and then load BoxScene, which reads it
    /// from there.
    /// </summary>
    IEnumerator ProcessEvent_ET_Box() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        dng.prepareBoxWithType(GameDefine.BoxType.BxT_Normal);
        Application.LoadLevel("BoxScene");
        yield break;
    }

    IEnumerator ProcessEvent_ET_BoxRare() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        dng.prepareBoxWithType(GameDefine.BoxType.BxT_Rare);
        Application.LoadLevel("BoxScene");
        yield break;
    }

    /// <summary>
    /// Mimic boxes reuse the battle path, but IsAmbush is true, unlike ordinary monster encounters.
    /// </summary>
    IEnumerator ProcessEvent_ET_BoxMimic() {
        ZZDP_Battle btl = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
            btl.IsAmbush = true;
            btl.Type = GameDefine.MonsterType.MT_Mimic;
        btl.PrepareBattle();
        Application.LoadLevel("BattleScene");
        yield break;
    }
    
    IEnumerator ProcessEvent_ET_BoxMimicPlus() {
        ZZDP_Battle btl = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
            btl.IsAmbush = true;
            btl.Type = GameDefine.MonsterType.MT_MimicPlus;
        btl.PrepareBattle();
        Application.LoadLevel("BattleScene");
        yield break;
    }

    IEnumerator ProcessEvent_ET_Love() {
        
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        bool canGet = dng.ProcessEventLove();
        
        // The popup always shows 1 candy; the result of ProcessEventLove is not used here.
        Hashtable msg = new Hashtable();
        msg.Add("titleName", "HeartCandy");
        msg.Add("type", "Get");
        msg.Add("amount", 1);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);
        
        yield return new WaitForSeconds(1.6f);
        
        // The player turn follows whether or not the candy levelled the partner up.
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
        
    }
    
    IEnumerator ProcessEvent_ET_Heal() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        // ProcessPlayerHeal applies the heal and returns the amount shown in the popup.
        int amount = dng.ProcessPlayerHeal();

        Hashtable msg = new Hashtable();
        msg.Add("titleName", "Heal");
        msg.Add("type", "Lucky");
        msg.Add("amount", amount);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);
        
        // The 1.6 s wait lets the popup play before the heal sound and HP bar effect.
        yield return new WaitForSeconds(1.6f);
        
        ZZSoundManager.Instance.PlayEffect("SE_BT_Heal", false, false, 1f);

        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        msg = new Hashtable();
        // HP values are read after the heal, so the bar animates to the healed total.
        msg.Add("maxHp", player.MaxHP);
        msg.Add("currentHp", player.CurrentHP);
        ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", msg);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_HealFull() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        // Same flow as a normal heal, but ProcessPlayerHealFull supplies the amount restored.
        int healHp = dng.ProcessPlayerHealFull();
        
        Hashtable msg = new Hashtable();
        msg.Add("titleName", "Heal");
        msg.Add("type", "Lucky");
        msg.Add("amount", healHp);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);
        
        yield return new WaitForSeconds(1.6f);
        
        ZZSoundManager.Instance.PlayEffect("SE_BT_Heal", false, false, 1f);
        
        
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        msg = new Hashtable();
        msg.Add("maxHp", player.MaxHP);
        msg.Add("currentHp", player.CurrentHP);
        ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", msg);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_Gold() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        int adjustAmount = dng.ProcessEventGold();

        Hashtable msg = new Hashtable();
        msg.Add("titleName", "Gold_Event");
        msg.Add("type", "Lucky");
        msg.Add("amount", adjustAmount);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);
        
        yield return new WaitForSeconds(1.6f);

        // The gold display is updated only after the popup, using the total that ProcessEventGold
        // already changed.
        msg = new Hashtable();
        msg.Add("gold", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Gold);
        ZZScene.Instance.BroadCastViewMessage("UpdateGold", msg);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_Exp() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        dng.ProcessEventExp();
        
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        // At level 20 or above no level-up is checked, so experience events just return to the
        // player turn.
        if (player.Level >= 20) {
            ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
        }
        else if (player.CurrentExp == player.NextExp) {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.ProcessPlayerLevelUp();
            ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ProcessLevelUpSelectPool();
            Hashtable msg = new Hashtable();
            msg.Add("skillList", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.LevelUpSelectPool);
        
            // Touch is enabled so the panel can be used; this branch sends no SetState and leaves
            // the state to OnClickPlayerLevelUpOK.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
            ZZScene.Instance.BroadCastViewMessage("ShowPlayerLevelUpPanel", msg);
        
            yield return new WaitForSeconds(0.1f);
            
            player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
            // The tutorial script starts after a short delay, once the panel has been shown, and
            // only while the tutorial flag is set.
            if (player.CheckForGameFlag("TutorialBattleLevelUp") == true) {
                msg = new Hashtable();
                msg.Add("script", "TutorialBattleLevelUp_1");
                ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", msg);
            }
        }
        else {
            ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
        }
    }
    
    IEnumerator ProcessEvent_ET_Crystal() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        int amount = dng.ProcessEventCrystal();

        System.Collections.Hashtable msg = new System.Collections.Hashtable();
        msg.Add("titleName", "Cashtem_Event");
        msg.Add("type", "Lucky");
        msg.Add("amount", amount);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);        
        
        yield return new WaitForSeconds(1.6f);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_Charge() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        dng.ProcessEventCharge();
        
        // The popup amount is fixed at 3 and is not taken from ProcessEventCharge.
        int amount = 3;
        
        System.Collections.Hashtable msg = new System.Collections.Hashtable();
        msg.Add("titleName", "SkillCharge");
        msg.Add("type", "Lucky");
        msg.Add("amount", amount);
        ZZScene.Instance.BroadCastViewMessage("ShowFXEventIconWithName", msg);        
        
        yield return new WaitForSeconds(1.6f);

        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_Booster() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        
        // The drop-table row is keyed by distance band: for example, CurrentDistance 200 gives
        // "Item 3". With no such row, the event gives nothing and the player turn resumes.
        if (!ZZDataContainer_DNG.Instance.Boosterdroptable.ContainsKey("Item " + (dng.CurrentDistance/100 + 1).ToString()))
        {
            ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
            yield break;
        }
        
        string dropTable = ZZDataContainer_DNG.Instance.Boosterdroptable["Item " + (dng.CurrentDistance/100 + 1).ToString()] as string;
        // The row's string is passed to a new ZZDP_CardPacks instance, and the pack it returns is
        // what the drop effect shows.
        ZZDP_CardPack drop = new ZZDP_CardPacks().ProcessBoosterDropWithString(dropTable);
        
        System.Collections.Hashtable msg = new System.Collections.Hashtable();
        msg.Add("booster", drop);
        msg.Add("titleName", "Get");
        ZZScene.Instance.BroadCastViewMessage("ShowFXDropBooster", msg);
        
        yield return new WaitForSeconds(1.6f);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }
    
    IEnumerator ProcessEvent_ET_Item() {
        ZZDP_Dungeon dng = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        // ProcessItemDropNormal picks the dropped item, and its category, resource, grade and
        // count are passed to the view to display.
        ZZDP_Item drop = dng.ProcessItemDropNormal();
        
        System.Collections.Hashtable msg = new System.Collections.Hashtable();
        msg.Add("category", drop.Category);
        msg.Add("resource", drop.ResourceName);
        msg.Add("grade", drop.Grade);
        msg.Add("count", drop.Count);
        msg.Add("titleName", "Get");
        ZZScene.Instance.BroadCastViewMessage("ShowFXDropItem", msg);
        
        yield return new WaitForSeconds(1.6f);
        
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonPlayerTurn");
    }

    
}
