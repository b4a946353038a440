/*
 * Runs the player's turn of a card battle as one state of a finite-state machine. StateStart
 * launches a coroutine that saves the game, advances skill cooldowns, applies passive healing and
 * refills the hand, and then turns touch input on for card selection. UI callbacks handle card
 * clicks, active-skill and partner love-skill use through a yes/no popup, and retiring from the
 * dungeon. Each action updates shared data in the ZZDP_Game singleton, animates through broadcast
 * view messages and timed waits, and then returns to card selection, hands over to the battle-end
 * check state, switches to dungeon walking or leaves the scene. The three fields carry a selection
 * from a click to its confirmation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.FSM;
using solvoLix.Manager;
using solvoLix.Scene;

/// <summary>
/// A ZZFSMState whose coroutines and Invoke calls run on this component, so they depend on the
/// component staying alive while an action plays out.
/// </summary>
public class ZZFSM_BattlePlayerTurn : ZZFSMState
{
    /// <summary>
    /// Skill chosen by OnClickActiveSkill or OnClickPartnerPortrait before the popup opens.
    /// OnClickSkillUsePopUpOK and ProcessPartnerActiveSkillWithDelay read it later, so it must be
    /// set before OK is handled.
    /// </summary>
    protected ZZDP_Skill targetSkill = null;
    /// <summary>
    /// Hand index of the card currently highlighted, or -1 when none is. A second click on the same
    /// index plays that card.
    /// </summary>
    protected int lastSelectedIndex = -1;
    /// <summary>
    /// Index into ActiveSkills of the skill offered in the popup. ProcessPlayerActiveSkillWithDelay
    /// reads ActiveSkills at this index after its delay, so the value must not change in between.
    /// </summary>
    protected int activeSkillIndex = -1;
    
    public ZZFSM_BattlePlayerTurn() : base()
    {
    }
    #region
    /// <summary>
    /// Starts ProcessPlayerTurn as a coroutine, so this method returns at once and the turn setup
    /// runs over later frames.
    /// </summary>
    public override void StateStart()
    {
        Debug.Log("player turn");
        StartCoroutine(ProcessPlayerTurn());
        // sound
        ZZSoundManager.Instance.PlayEffect("SE_BT_PlayerTurn");
    }
    
    public override void StateEnd()
    {
    }
    
    private void Update()
    {
    }
    #endregion
    
    /// <summary>
    /// Hands control to the battle-end check state by name. Every action that ends the player's
    /// turn reaches this method, either directly or through ProcessPlayerTurnCleanup.
    /// </summary>
    private void ProcessCheckBattleEndTurn()
    {
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_CheckBattleEndTurn");
    }
    
    /// <summary>
    /// Ends the battle without going through the battle-end check state. Cleanup and the flag check
    /// run first, because the scene load follows right after them.
    /// </summary>
    private void ProcessBattleEnd()
    {
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        gBattle.ProcessBattleCleanup();
        
        // tutorial - dungeon start
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        // The return value is ignored here.
        gPlayer.CheckForGameFlag("FirstBattle");
        
        Application.LoadLevel("DungeonScene");
    }

    /// <summary>
    /// Uses a two-click scheme. For example, clicking index 2 highlights it and stores 2; clicking
    /// 2 again clears the selection and plays the card. Clicking 3 while 2 is highlighted moves the
    /// highlight to 3.
    /// </summary>
    public virtual void OnClickCardSelect(int _index)
    {
        // Clicks are ignored while this component is disabled.
        if (enabled == false) return;

		Hashtable param = new Hashtable() { { "Index", _index } };
        Debug.Log("OnClickCardSelect");
        
        if (lastSelectedIndex == _index)
        {
            // The selection is cleared before the card is played, so the next turn starts with
            // nothing highlighted. Touch is then disabled, which blocks further clicks until
            // ProcessCardSelectReady turns it back on.
            lastSelectedIndex = -1;
            ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(false);
            ZZSoundManager.Instance.PlayEffect("SE_CD_CardUse");
            
            // Playing the card runs as a coroutine because it waits for the card animation before
            // applying any effect.
            StartCoroutine(ProcessCardAtIndex(_index));
        }
        else
        {
            lastSelectedIndex = _index;
            ZZScene.Instance.BroadCastViewMessage("ProcessCardSelected", param);
            ZZSoundManager.Instance.PlayEffect("SE_CD_CardSelect");
            
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            // Chooses the tutorial script for the selected card's battle type. Each case shows its
            // script only when CheckForGameFlag returns true for that type's flag.
            switch (ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand[lastSelectedIndex].BattleCardType)
            {
                case ZZDP_Card.CardBattleType.Attack:
                    // tutorial - battle attack
                    if (gPlayer.CheckForGameFlag("TutorialBattleAttack") == true)
                    {
                        // The Hashtable is replaced rather than changed, because the selection
                        // message has already been sent with the earlier one.
                        param = new Hashtable() {{ "script", "TutorialBattleAttack_1" }};
                        ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
                    }
                    break;
                case ZZDP_Card.CardBattleType.Counter:
                    // tutorial - battle counter
                    if (gPlayer.CheckForGameFlag("TutorialBattleCounter") == true)
                    {
                        param = new Hashtable() {{ "script", "TutorialBattleCounter_1" }};
                        ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
                    }
                    break;
                case ZZDP_Card.CardBattleType.Heal:
                    // tutorial - battle heal
                    if (gPlayer.CheckForGameFlag("TutorialBattleHeal") == true)
                    {
                        param = new Hashtable() {{ "script", "TutorialBattleHeal_1" }};
                        ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
                    }
                    break;
                case ZZDP_Card.CardBattleType.Charge:
                    // tutorial - battle charge
                    if (gPlayer.CheckForGameFlag("TutorialBattleCharge") == true)
                    {
                        param = new Hashtable() {{ "script", "TutorialBattleCharge_1" }};
                        ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
                    }
                    break;      
            }
        }
    }
    
    /// <summary>
    /// Returns early only when the component is disabled and the mode is not GM_Box, so in GM_Box
    /// mode skills can be opened even while disabled. The index and skill are stored before the
    /// availability checks, so they are overwritten even when no popup appears.
    /// </summary>
    public void OnClickActiveSkill(int _index)
    {
        if (enabled == false && ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode != GameMode.GM_Box) return;
        
        ZZDP_Skills gSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        ZZDP_Skill selectedSkill = gSkills.ActiveSkills[_index];
        activeSkillIndex=_index;
        targetSkill = selectedSkill;
        
        // Cooldown counts up to MaxCoolTime, and the skill is usable only once CurrentCoolTime has
        // reached it. For example, with a maximum of 3 and a current value of 2 the click does
        // nothing. ProcessPlayerTurn adds 1 each normal turn, and use resets the value to 0.
        if (selectedSkill == null || selectedSkill.CurrentCoolTime < selectedSkill.MaxCoolTime)
        {
            // not available skill
            return;
        }
        
        // A second gate: even a fully charged skill is refused when the skills data reports it
        // unavailable.
        if (selectedSkill == null || gSkills.IsSkillAvailable(selectedSkill) == false)
        {
            return;
        }
        
        // isYesNo asks for a confirm popup. Its buttons lead to OnClickSkillUsePopUpOK or
        // OnClickSkillUsePopUpNo.
        Hashtable param = new Hashtable() {{ "skill", selectedSkill }, { "isYesNo", true }};
        ZZScene.Instance.BroadCastViewMessage("ShowSkillUsePopUp", param);
    }

    public void OnClickPartnerPortrait()
    {
        if (enabled == false) return;
        
        // BUG_FIX 2013-12-25 partner none
        ZZDP_Partner gPartner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        // The love skill can be offered only when the partner has one (its name is not "None") and
        // has uses left.
        if (string.Equals(gPartner.LoveSkill, "None") == true || gPartner.LoveSkillCount <= 0) return; 
        
        // The partner must also be in the Love affection state.
        if (gPartner.CurrentState != AffectionState.AS_Love) return;
        
        // check skill availablility
        ZZDP_Skills gSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        // A new skill object is built from the partner's skill name on every click and replaces
        // targetSkill. activeSkillIndex is left as it was.
        ZZDP_Skill loveSkill = new ZZDP_Skill(gPartner.LoveSkill);
        targetSkill = loveSkill;
        
        if (loveSkill == null || gSkills.IsSkillAvailable(loveSkill) == false)
        {
            return;
        }
        
        Hashtable param = new Hashtable() {{ "skill", loveSkill }, { "isYesNo", true }};
        ZZScene.Instance.BroadCastViewMessage("ShowSkillUsePopUp", param);
    }
    
    public void OnClickSkillUsePopUpOK()
    {
        if (enabled == false && ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode != GameMode.GM_Box) return;
        
        ZZDP_Skills gSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        // The part of the name before the first underscore chooses the path. For example, "AS_X"
        // gives "AS" and goes to the active-skill path. A name with no underscore yields the whole
        // name, so it takes the partner path.
        string[] skillNameParts = targetSkill.Name.Split('_');
        if (string.Equals(skillNameParts[0], "AS") == true)
        {
            // The skill is executed first and its cooldown reset to 0 afterwards, so it has to
            // charge again over later turns.
            gSkills.ExecuteActiveSkillAtIndex(activeSkillIndex);
            targetSkill.CurrentCoolTime = 0;
        }
        else
        {
            gSkills.ExecutePartnerActiveSkillWithName(targetSkill.Name);
            // Each partner skill use spends one love-skill charge, and the view is told the new
            // count.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.LoveSkillCount--;
            
            Hashtable param = new Hashtable() {{ "partnerLoveSkillCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.LoveSkillCount }};
            ZZScene.Instance.BroadCastViewMessage("UpdateLoveSkillCount", param);
        }
        
        // refresh player status
        if (string.Equals(targetSkill.SelectorSkill, "asDrain:") == false && 
            string.Equals(targetSkill.SelectorSkill, "ppsDrain:") == false)
        {
            // Status is refreshed here for every selector except the two drain selectors. Their
            // delayed coroutines refresh the status themselves once the heal effect has played.
            Hashtable param2 = new Hashtable();
            param2.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
            param2.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
            param2.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
            
            ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param2);
        }
        
        if (string.Equals(skillNameParts[0], "AS") == true)
        {
            // The 0.55 s wait is the coroutine's first step, so the popup is hidden and touch
            // disabled below before any skill effect is shown.
            StartCoroutine(ProcessPlayerActiveSkillWithDelay(0.55f));
        }
        else 
        {
            StartCoroutine(ProcessPartnerActiveSkillWithDelay(0.55f));
        }
        
        // Touch stays off until the skill coroutine calls ProcessCardSelectReady or the state
        // changes.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(false);
        ZZScene.Instance.BroadCastViewMessage("HideSkillUsePopUp", new Hashtable());
        
        // sound
        ZZSoundManager.Instance.PlayEffect("SE_UI_SkillUse");
    }
    
    /// <summary>
    /// Same guard as the other popup handlers, so in GM_Box mode it still works while the component
    /// is disabled.
    /// </summary>
    public void OnClickSkillUsePopUpNo()
    {
        if (enabled == false && ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode != GameMode.GM_Box) return;
        
        // Only the active-skill index is cleared. targetSkill keeps its last value until the next
        // skill click.
        activeSkillIndex = -1;
        ZZScene.Instance.BroadCastViewMessage("HideSkillUsePopUp", new Hashtable());
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
    }

    // logics
    protected IEnumerator ProcessPlayerTurn()
    {
        // The game is saved at the start of every player turn, before any cooldown, healing or
        // draw changes.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
        
        float totalDelay = 0.0f;
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        // after retry, skip all process and prepare to select card
        if (gBattle.IsInBattle == false && ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsFromCamp == true)
        {
            // After a retry that returns from camp outside a battle, the flag is cleared and
            // cooldowns, healing and drawing are all skipped. The player goes straight to card
            // selection.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsFromCamp = false;
            
            ProcessCardSelectReady();
            yield break;
        }
        
        // BT_Skill marks a turn that follows a skill which ended the turn. In that case the
        // cooldown tick, the status refresh and natural healing are skipped, and only the draw
        // check runs.
        if (gBattle.CurrentTurn != BattleTurn.BT_Skill)
        {
            // fixed 20140212 tutorial auto attack bug
            ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.AdjustCoolTime(1);
            // ---
            
            // refresh player status
            Hashtable param = new Hashtable();
            param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
            param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
            param.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
            
            ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param);
            
            // Each step returns how long its animation needs, and these times are added up so the
            // selection prompt waits for all of them.
            totalDelay += ProcessNaturalHealing();
        }
        
        if (gPlayer.CheckForDraw() == true)
        {
            totalDelay += ProcessDraw();
        }
        
        // The turn is marked as the player's before the wait, so anything that checks CurrentTurn
        // during the animations already sees BT_Player.
        gBattle.CurrentTurn = BattleTurn.BT_Player;
        
        // Waits for the total delay, for example 0.6 s for healing plus the draw time, before
        // touch is turned back on.
        yield return new WaitForSeconds(totalDelay);
        #region CO-3. 20140604 : 멀티치기(예능치기) 불가능하도록
        ProcessCardSelectReady();
        #endregion
    }
    
    /// <summary>
    /// Returns the seconds the heal effect needs: 0.6 when the psHeal passive skill exists,
    /// otherwise 0.
    /// </summary>
    private float ProcessNaturalHealing()
    {
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        
        // Guarded again so the method returns 0 on a skill turn even when it is called from
        // elsewhere.
        if (gBattle.CurrentTurn == BattleTurn.BT_Skill) return 0.0f;
        
        ZZDP_Skills gSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        ZZDP_Skill gHealSkill = gSkills.SearchPassiveSkill("psHeal:");
        if (gHealSkill != null) 
        {
            ZZDP_Dungeon gDungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
            // Arg1 holds the heal amount as text. int.Parse throws if it is not a whole number.
            gDungeon.ProcessPlayerHealWithAmount(int.Parse(gHealSkill.Arg1));
            
            Hashtable param = new Hashtable();
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            
            ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);
            return 0.6f;
        }
        
        return 0.0f;
    }
    
    /// <summary>
    /// Refills the hand, starts the draw effect, and returns the seconds it needs, based on hand
    /// limits and deck size.
    /// </summary>
    private float ProcessDraw()
    {
        float totalDelay = 0.0f;
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        // The hand is refilled before the delay is worked out, so CurrentDeckSize below already
        // reflects the draw.
        List<Hashtable> result = gPlayer.RefillHandCards();
        
        // Adds extra time when the remaining deck is no larger than the refill span. For example,
        // with MaxHandSize 5, MinHandSize 2 and a deck of 2: 3 >= 2, so 5*0.06+0.12 = 0.42 is
        // added, then 3*0.35 = 1.05 and 0.1, giving 1.57 s in total. With a deck of 10 the total
        // is 1.15 s.
        if (gPlayer.MaxHandSize - gPlayer.MinHandSize >= gPlayer.CurrentDeckSize)
        {
            totalDelay += gPlayer.MaxHandSize * 0.06f + 0.12f;
        }
        
        totalDelay += (gPlayer.MaxHandSize - gPlayer.MinHandSize) * (0.35f);
        totalDelay += 0.1f;
        
        // The draw effect runs in parallel; the returned delay is what makes the turn wait for it.
        StartCoroutine(ShowFXDraw(result));

        return totalDelay;
    }

    /// <summary>
    /// Plays the card at a hand index. The card reference is read before the wait and used
    /// afterwards, so the effect applies to that card even if Hand changes during the animation.
    /// </summary>
    protected virtual IEnumerator ProcessCardAtIndex(int _index)
    {
		Hashtable param = new Hashtable() { { "Index", _index } };
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Card gCard = gPlayer.Hand[_index];
        float totalDelay = 0.0f;
        
        // Attack cards wait 0.76 s for their animation, and other cards 0.3 s.
        if (gPlayer.Hand[_index].BattleCardType == ZZDP_Card.CardBattleType.Attack)
        {
            ZZScene.Instance.BroadCastViewMessage("ProcessCardAttack", param);
            totalDelay += 0.76f; // main timeline length
        }
        else
        {
            ZZScene.Instance.BroadCastViewMessage("ProcessCardUse", param);
            totalDelay += 0.3f;
        }

        // The same Hashtable, still holding Index, is extended with the counts for the label
        // refresh.
        param.Add("handCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count);
        param.Add("deckCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentDeckSize);
        ZZScene.Instance.BroadCastViewMessage("RefreshHandCountLabels", param);
        
        yield return new WaitForSeconds(totalDelay);
        
        switch (gCard.BattleCardType)
        {
            case ZZDP_Card.CardBattleType.Attack:
                StartCoroutine(ProcessAttackWithCard(gCard));
                break;
            case ZZDP_Card.CardBattleType.Heal:
                // Heal, Charge and Counter coroutines are started by method name with the card as
                // their only argument, so renaming those methods would break these calls.
                StartCoroutine("ProcessHealWithIndex", gCard);
                break;
            case ZZDP_Card.CardBattleType.Charge:
                StartCoroutine("ProcessChargeWithIndex", gCard);
                break;            
            case ZZDP_Card.CardBattleType.Counter:
                StartCoroutine("ProcessCounterWithIndex", gCard);
                break;
        }
    }
    
    private IEnumerator ProcessAttackWithCard(ZZDP_Card _card)
    {
        // The battle data works out and applies the damage. The value returned is only used for
        // display.
        int damage = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.ProcessPlayerAttackWithCard(_card);
        
        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersAttack");
        
        // The enemy hit effect runs alongside, and cleanup is scheduled 0.42 s later by method
        // name through Invoke.
        StartCoroutine(ProcessEnemyHit(damage));
        
        Invoke("ProcessPlayerTurnCleanup", 0.42f);

        yield break;
    }
    
    /// <summary>
    /// Shows the hit number at once, then after 0.2 s the enemy HP bar. The reused Hashtable means
    /// the second message also carries Damage.
    /// </summary>
    private IEnumerator ProcessEnemyHit(int _damage)
    {
        Hashtable param = new Hashtable() {{ "Damage", _damage }};
        ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyHit", param);
        
        yield return new WaitForSeconds(0.2f);
        
        param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
        param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
        ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEnemyDamage", param);
    }

    /// <summary>
    /// Applies the heal, shows the heal effect and refreshes the hand after 0.09 s. The turn ends
    /// 1.5 s later through ProcessPlayerTurnCleanup.
    /// </summary>
    private IEnumerator ProcessHealWithIndex(ZZDP_Card _card)
    {
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        gBattle.ProcessPlayerHealWithCard(_card);
        
        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersHeal");
        
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        Hashtable param = new Hashtable();
        param.Add("maxHp", gPlayer.MaxHP);
        param.Add("currentHp", gPlayer.CurrentHP);
        ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);
        // sound
        ZZSoundManager.Instance.PlayEffect("SE_BT_HealPopUp");
        
        yield return new WaitForSeconds(0.09f);
        
        ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
        Invoke("ProcessPlayerTurnCleanup", 1.5f);
    }
    
    /// <summary>
    /// Same timing as the heal flow: the effect, a hand refresh after 0.09 s, then cleanup after
    /// 1.5 s, but with no HP effect.
    /// </summary>
    private IEnumerator ProcessChargeWithIndex(ZZDP_Card _card)
    {
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        gBattle.ProcessPlayerChargeWithCard(_card);
        
        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersCharge");
        
        // sound
        ZZSoundManager.Instance.PlayEffect("SE_BT_ChargePopUp");
        
        yield return new WaitForSeconds(0.09f);
        
        ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
        Invoke("ProcessPlayerTurnCleanup", 1.5f);
    }
    
    /// <summary>
    /// Applies the counter through the battle data, then shows the guard effect with the player's
    /// HP values before the usual hand refresh and cleanup.
    /// </summary>
    private IEnumerator ProcessCounterWithIndex(ZZDP_Card _card)
    {
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        gBattle.ProcessPlayerCounterWithCard(_card);

        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersCounter");
        
        // sound
        ZZSoundManager.Instance.PlayEffect("SE_BT_CounterPopUp");
        
        Hashtable param = new Hashtable();
        param.Add("maxHp", gPlayer.MaxHP);
        param.Add("currentHp", gPlayer.CurrentHP);
        ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerGuard", param);
        
        yield return new WaitForSeconds(0.09f);
        
        ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
        Invoke("ProcessPlayerTurnCleanup", 1.5f);
    }
    
    /// <summary>
    /// The main place where touch is turned back on and the player is prompted to pick a card. The
    /// battle-start tutorial appears only while a battle is running and its flag check returns
    /// true.
    /// </summary>
    private void ProcessCardSelectReady()
    {
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
        
        ZZScene.Instance.BroadCastViewMessage("ShowFXEnableHand");
        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessageSelectCard");
        
        // tutorial - battle start
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.IsInBattle == true && gPlayer.CheckForGameFlag("TutorialBattleStart") == true)
        {
            Hashtable param2 = new Hashtable() {{ "script", "TutorialBattleStart_1" }};
            ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param2);
        }
    }
    
    /// <summary>
    /// Sends the hand draw effect after the deck draw time, which is currently zero.
    /// </summary>
    private IEnumerator ShowFXDraw(List<Hashtable> _param)
    {
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        float totalDelay = 0.0f;
        
        totalDelay += ShowFXDeckDraw();
        
        yield return new WaitForSeconds(totalDelay);
        
        ZZScene.Instance.BroadCastViewMessage("ShowFXHandDraw", _param);
    }
    
    /// <summary>
    /// Returns the deck draw effect time, which is always 0.
    /// </summary>
    private float ShowFXDeckDraw()
    {
        return 0.0f;
    }
    // ---
    
    private void ProcessPlayerTurnCleanup()
    {
        // Called only through Invoke by its name string from the card coroutines, so renaming it
        // breaks those calls. It ends the turn through the battle-end check.
        Debug.Log("ProcessPlayerTurnCleanup");
        
        ProcessCheckBattleEndTurn();
    }

    // live skill execution
    private IEnumerator ProcessPlayerChainAttack()
    {
        // First broadcasts the bubble effect at index 0 once per card in hand, 0.42 s apart, then
        // attacks with up to the first three cards.
        int currentHandCount = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count;
        // Counts down with each attack and shortens the next wait. The delay is 0.72*remaining -
        // 0.1, which gives 2.06 s, then 1.34 s, then 0.62 s.
        int remainingTurn = 3;
        foreach (ZZDP_Card card in ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand)
        {
			Hashtable param = new Hashtable() {{ "index", 0 }};
            
            ZZScene.Instance.BroadCastViewMessage("ShowFXTargetedBubbleHand", param);  
            yield return new WaitForSeconds(0.42f);
        }
        
        
        for (int i = 0; i < Mathf.Min(3, currentHandCount); ++i)
        {
            Hashtable param = new Hashtable() {{ "index", 0 }};
                
            ZZScene.Instance.BroadCastViewMessage("ShowFXTargetedBubbleHand", param);
            
            float delay = (0.25f + 0.42f + 0.05f) * remainingTurn - 0.1f;
            yield return new WaitForSeconds(delay);
            // Each attack is staggered by a further i*0.24 s, that is 0, 0.24 and 0.48 s, and runs
            // in its own coroutine.
            StartCoroutine(ProcessSingleChainAttackWithCard(ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand[i], i * 0.24f));
            --remainingTurn;
        }
        
        Hashtable param2 = new Hashtable();
        
        ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersAttack");
        
        // refreshing hand
        param2.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
        param2.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
        param2.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
            
        ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param2);
        
        // Marks the turn as BT_Skill, so the next player turn skips the cooldown tick and natural
        // healing.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
        
        // Leaves 1.3 s for the staggered attacks to finish before the battle-end check.
        yield return new WaitForSeconds(1.3f);
        
        ProcessCheckBattleEndTurn();
    }

    /// <summary>
    /// After the delay, plays the attack animation for a hand index and refreshes the hand and deck
    /// count labels.
    /// </summary>
    private IEnumerator ProcessSingleChainAttackWithIndex(int _index, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        
        Hashtable param = new Hashtable() {{ "Index", _index }};
        
        ZZScene.Instance.BroadCastViewMessage("ProcessCardAttack", param);
        param.Add("deckCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentDeckSize);
        param.Add("handCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count);
        ZZScene.Instance.BroadCastViewMessage("RefreshHandCountLabels", param);
    }
    
    /// <summary>
    /// After the delay, applies damage for the card through the battle data and shows the hit.
    /// </summary>
    private IEnumerator ProcessSingleChainAttackWithCard(ZZDP_Card _card, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        
        int damage = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.ProcessPlayerAttackWithCard(_card);
        StartCoroutine(ProcessEnemyHit(damage));
    }

    /// <summary>
    /// Replaces the whole hand. The view removes the current cards, and after 0.4 s MaxHandSize is
    /// capped while the view draws up to it.
    /// </summary>
    private IEnumerator ProcessCardRedraw()
    {
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        ZZScene.Instance.BroadCastViewMessage("RemoveCurrentHand", new Hashtable());
        
        yield return new WaitForSeconds(0.4f);
        
        int oldMax = gPlayer.MaxHandSize;
        // The cap is taken before Hand.Clear, since the count would be 0 afterwards. For example,
        // a hand of 5 with 3 cards in the deck caps the draw at 3, and the limit is set back to 5
        // after 0.2 s.
        gPlayer.MaxHandSize = Mathf.Min(gPlayer.Hand.Count, gPlayer.Deck.Count);
        
        gPlayer.Hand.Clear();
        Hashtable param2 = new Hashtable();
        ZZScene.Instance.BroadCastViewMessage("ProcessDrawToMax", param2);
        
        yield return new WaitForSeconds(0.2f);
        
        gPlayer.MaxHandSize = oldMax;
    }
    
    /// <summary>
    /// Like ProcessCardRedraw, but with no wait and no cap, so the view draws up to the normal
    /// MaxHandSize.
    /// </summary>
    private void ProcessCardReplenish()
    {
        ZZScene.Instance.BroadCastViewMessage("RemoveCurrentHand", new Hashtable());
        
        ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        gPlayer.Hand.Clear();
        Hashtable param2 = new Hashtable();
        ZZScene.Instance.BroadCastViewMessage("ProcessDrawToMax", param2);
    }
 
    #region [CO-3]. 20140604 소스 개선. 스킬 및 액션 발동시 마다 화면 흔들림 원점 보정.
    /// <summary>
    /// Plays a confirmed active skill after the delay and branches on its SelectorSkill string.
    /// Some branches return to card selection, some end the turn through the battle-end check, one
    /// ends the battle, and one switches to dungeon walking.
    /// </summary>
    public IEnumerator ProcessPlayerActiveSkillWithDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        
        // The skill is read again by index after the delay, so activeSkillIndex must still hold
        // the index that was used.
        ZZDP_Skill gTargetSkill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills[activeSkillIndex];

        Hashtable param = new Hashtable();
        param.Add("resourceName", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentJob.ResourceName);
        param.Add("type", "Player");
        param.Add("text", gTargetSkill.Name);
        param.Add("state", "None");
        param.Add("facePosition", Vector3.zero);
        
        ZZScene.Instance.BroadCastViewMessage("ShowFXSkillActivate", param);
        #region [CO-3] 20140604 소스 개선. 스킬 및 액션 발동시 마다 화면 흔들림 원점 보정. 타이밍 변경(0.9초 -> 1.6초).
        yield return new WaitForSeconds(1.6f);
        #endregion
        
        // The heal branch turns touch on directly, without the select-card prompt that
        // ProcessCardSelectReady sends.
        if (string.Equals(gTargetSkill.SelectorSkill, "asHeal:") == true)
        {
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
            param = new Hashtable();
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
        }
        else if (
            string.Equals(gTargetSkill.SelectorSkill, "asSummonGuard:") == true ||
            string.Equals(gTargetSkill.SelectorSkill, "asSummonCharge:") == true ||
            string.Equals(gTargetSkill.SelectorSkill, "asSummonHeal:") == true ||
            string.Equals(gTargetSkill.SelectorSkill, "asSummonCounter:") == true ||
            string.Equals(gTargetSkill.SelectorSkill, "asSummonAttack:") == true)
        {
            param = new Hashtable();
            // Each summon selector flashes the card at ActiveSkillChangeCardIndex, then refreshes
            // the hand after 0.2 s.
            param.Add("index", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.ActiveSkillChangeCardIndex);
            ZZScene.Instance.BroadCastViewMessage("FlashCardAtIndex", param);
            
            yield return new WaitForSeconds(0.2f);
            
            ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asDualCard:") == true)
        {
            param = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("FlashCurrentHand", param);
            
            // Sets BT_Skill but still returns to card selection, so the turn goes on and the next
            // player turn skips the cooldown tick.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
            
            yield return new WaitForSeconds(0.09f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asDoubleCard:") == true)
        {
            param = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("FlashCurrentHand", param);
                        
            ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
            
            yield return new WaitForSeconds(0.09f);
                        
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asRedraw:") == true)
        {
            // The redraw coroutine needs about 0.6 s; the 1.5 s wait covers it before the prompt.
            StartCoroutine(ProcessCardRedraw());
            
            yield return new WaitForSeconds(1.5f);
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asReplenish:") == true)
        {
            ProcessCardReplenish();
            
            yield return new WaitForSeconds(1.5f);
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asReduceDamage:") == true)
        {
            yield return new WaitForSeconds(0.09f);
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asInflictDamage:") == true)
        {
            // The damage shown is skills.CurrentDamage. The turn then ends after 2.3 s.
            StartCoroutine(ProcessEnemyHit(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage));
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
            
            yield return new WaitForSeconds(2.3f);
            ProcessCheckBattleEndTurn();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asDrain:") == true)
        {
            // Drain shows the enemy hit, a partner-skill hit effect and the player's heal,
            // refreshes the status, marks the turn as BT_Skill and ends it after 1.42 s.
            StartCoroutine(ProcessEnemyHit(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage));
            yield return new WaitForSeconds(0.09f);
            
            ZZScene.Instance.BroadCastViewMessage("ShowFXHitPartnerSkill", param);
            yield return new WaitForSeconds(0.09f);

            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            param = new Hashtable();
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);
            
            param = new Hashtable();
            param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
            param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
            param.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
            ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param);
            
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
            yield return new WaitForSeconds(1.42f);
            
            ProcessCheckBattleEndTurn();
        }
        // 기예
        else if (string.Equals(gTargetSkill.SelectorSkill, "asArcaneLore:") == true)
        {
            // After refreshing status and charging the active panels, this branch ends the turn
            // after 0.21 s.
            param = new Hashtable();
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            ZZDP_Skills gSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            param.Add("activeSkills", gSkills.ActiveSkills);
            
            ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param);
            
            param = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("ShowFXChargeActivePanels", new Hashtable());
            yield return new WaitForSeconds(0.21f);
            
            ProcessCheckBattleEndTurn();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asChainAttack:") == true)
        {
            // The chain attack coroutine marks the turn and runs the battle-end check itself, so
            // this branch only starts it.
            StartCoroutine(ProcessPlayerChainAttack());
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asAdjustPartnerAttack:") == true)
        {
            ZZScene.Instance.BroadCastViewMessage("FlashPartnerPanel", new Hashtable());
                        
            yield return new WaitForSeconds(0.24f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asAdjustPartnerSkillRate:") == true)
        {
            ZZScene.Instance.BroadCastViewMessage("FlashPartnerPanel", new Hashtable());
                        
            yield return new WaitForSeconds(0.24f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asFlee:") == true)
        {
            // Flee plays the enemy death effect and, after 0.9 s, ends the battle and loads the
            // dungeon scene.
            ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyFlee");
            Hashtable param2 = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyDead", param2);
            
            yield return new WaitForSeconds(0.9f);
            ProcessBattleEnd();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asStun:") == true)
        {
            param = new Hashtable();
            param.Add("stunCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemyStunCounter);
            ZZScene.Instance.BroadCastViewMessage("ShowFXStunEnemy", param);
            
            yield return new WaitForSeconds(0.45f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asFindTreasure:") == true)
        {
            ZZDP_Dungeon gDungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
            
            // A value of -1 means there is no box ahead, and play returns to card selection.
            // Otherwise the distance is set to count*5, for example 3 gives 15, the view is
            // updated and the state switches to dungeon walking.
            int countToNextBox = gDungeon.GetCountToNextBox();
                        
            if (countToNextBox == -1)
            {
                ProcessCardSelectReady();
            }
            else
            {
                gDungeon.DistanceMoved = countToNextBox * 5;
                param = new Hashtable();
                
                param.Add("dist", gDungeon.CalculateDistance(gDungeon.DistanceMoved));
                param.Add("dunDist", gDungeon.CurrentDistance);
                param.Add("restDist", gDungeon.RestDistance);
                ZZScene.Instance.BroadCastViewMessage("UpdateWalkDungeon", param);
                
                ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonWalk");
            }
        }
        else if (string.Equals(gTargetSkill.SelectorSkill, "asMasterKey:") == true)
        {
            // This reuses param from the activation step, which still holds its skill info.
            ZZScene.Instance.BroadCastViewMessage("ShowBoxHandFlash", param);
            yield return new WaitForSeconds(0.45f);
            ProcessCardSelectReady();
        }
        else
        {
            // Any other selector simply returns to card selection.
            ProcessCardSelectReady();
        }
    }
    #endregion
    
    /// <summary>
    /// The partner counterpart of ProcessPlayerActiveSkillWithDelay. It reads targetSkill rather
    /// than an index, and always refreshes player status before branching on SelectorSkill.
    /// </summary>
    public IEnumerator ProcessPartnerActiveSkillWithDelay(float _delay)
    {
        ZZDP_Partner gPartner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        
        Hashtable param;
        yield return new WaitForSeconds(_delay);
        
        param = new Hashtable();
        param.Add("resourceName", gPartner.ResourceName);
        param.Add("type", "Partner");
        param.Add("text", targetSkill.Name);
        // Maps the partner's affection state to a label for the activation effect: Love, Like or
        // None.
        if (gPartner.CurrentState == AffectionState.AS_Love)
        {
            param.Add("state", "Love");
        }
        else if (gPartner.CurrentState == AffectionState.AS_Like)
        {
            param.Add("state", "Like");
        }
        else
        {
            param.Add("state", "None");
        }
        param.Add("facePosition", gPartner.FacePosition);
        
        ZZScene.Instance.BroadCastViewMessage("ShowFXSkillActivate", param);
        #region [CO-3] 20140604 소스 개선. 스킬 및 액션 발동시 마다 화면 흔들림 원점 보정. 타이밍 변경(0.9초 -> 1.6초).
        yield return new WaitForSeconds(1.6f);
        #endregion
        
        // Status is refreshed here for every partner selector, ppsDrain included.
        param = new Hashtable();
        param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
        param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
        param.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
        
        ZZScene.Instance.BroadCastViewMessage("RefreshPlayerStatus", param);
        
        // As with the active heal, touch is turned on directly and no select-card prompt is sent.
        if (string.Equals(targetSkill.SelectorSkill, "ppsHeal:") == true)
        {
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            
            param = new Hashtable();
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);

            ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsEnhanceCard:") == true)
        {
            param = new Hashtable();
            ZZScene.Instance.BroadCastViewMessage("FlashCurrentHand", param);
            
            ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
            
            yield return new WaitForSeconds(0.09f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsInflictDamage:") == true)
        {
            // BUG_FIX 2013-12-20 ppsInflictDamage 에서 damage 적용이 안되는 버그 수정
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP -= ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage;
            
            // The hit effect reads Enemy.CurrentHP after 0.2 s, so it shows the value already
            // reduced on the line above.
            StartCoroutine(ProcessEnemyHit(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage));
            
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
            
            yield return new WaitForSeconds(2.3f);
            
            ProcessCheckBattleEndTurn();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsStun:") == true)
        {
            param = new Hashtable();
            param.Add("stunCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemyStunCounter);
            ZZScene.Instance.BroadCastViewMessage("ShowFXStunEnemy", param);
            
            yield return new WaitForSeconds(0.45f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsAdjustPartnerAttack:") == true)
        {
            // The partner-attack and skill-rate selectors only wait 0.6 s before returning to card
            // selection.
            yield return new WaitForSeconds(0.6f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsSkillRateUp:") == true)
        {
            yield return new WaitForSeconds(0.6f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsDrain:") == true)
        {
            // Drain also takes the damage off the enemy's HP here, then plays the same hit, heal
            // and end-turn sequence as the active drain.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP -= ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage;
            StartCoroutine(ProcessEnemyHit(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage));
            
            yield return new WaitForSeconds(0.09f);
            
            ZZScene.Instance.BroadCastViewMessage("ShowFXHitPartnerSkill", param);
            
            yield return new WaitForSeconds(0.09f);
            
            ZZDP_Player gPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
            param = new Hashtable();
            param.Add("maxHp", gPlayer.MaxHP);
            param.Add("currentHp", gPlayer.CurrentHP);
            ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", param);
            
            ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.CurrentTurn = BattleTurn.BT_Skill;
            
            yield return new WaitForSeconds(1.42f);
            
            ProcessCheckBattleEndTurn();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsRedraw:") == true)
        {
            // Shares the redraw and replenish paths with the active skills, with the same 1.5 s
            // wait before the prompt.
            StartCoroutine(ProcessCardRedraw());
            
            yield return new WaitForSeconds(1.5f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsReplenish:") == true)
        {
            ProcessCardReplenish();
            
            yield return new WaitForSeconds(1.5f);
            
            ProcessCardSelectReady();
        }
        else if (string.Equals(targetSkill.SelectorSkill, "ppsFindMonster:") == true)
        {
            ZZDP_Dungeon gDungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
            
            // Works like asFindTreasure but targets the next monster: -1 returns to selection,
            // otherwise the distance becomes count*5 and the state switches to dungeon walking.
            int countToNextMonster = gDungeon.GetCountToNextMonster();
                        
            if (countToNextMonster == -1)
            {
                ProcessCardSelectReady();
            }
            else
            {
                gDungeon.DistanceMoved = countToNextMonster * 5;
                param = new Hashtable();
                
                param.Add("dist", gDungeon.CalculateDistance(gDungeon.DistanceMoved));
                param.Add("dunDist", gDungeon.CurrentDistance);
                param.Add("restDist", gDungeon.RestDistance);
                ZZScene.Instance.BroadCastViewMessage("UpdateWalkDungeon", param);
                
                ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonWalk");
            }
        }
        else 
        {
            // Any other partner selector returns to card selection.
            ProcessCardSelectReady();
        }
    }
    
    // click event
    public void OnClickRetire(GameObject _obj)
    {
        // Opens a yes/no popup whose buttons call OnClickDungeonExitOK or OnClickDungeonExitCancel
        // by name, so those method names must stay in step with these strings.
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        
        Hashtable param = new Hashtable();
        param.Add("isYesNo", true);
        param.Add("msg", ZZLocalizationManager.Instance.Get("DungeonExit_desc"));
        param.Add("onClickOKEvent", "OnClickDungeonExitOK");
        param.Add("onClickCancelEvent", "OnClickDungeonExitCancel");
        ZZScene.Instance.BroadCastViewMessage("ShowPopUp", param);
    }
    
    /// <summary>
    /// Hides the popup, cleans up the battle, exits the dungeon and saves, in that order, so the
    /// save holds the exited state before the camp scene loads.
    /// </summary>
    public void OnClickDungeonExitOK(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        
        ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
        
        ZZDP_Game gGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Battle gBattle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        
        gBattle.ProcessBattleCleanup();
        
        gGame.dungeon.ProcessDungeonExit();
        gGame.SaveGameData();
        Application.LoadLevel("CampScene");
    }
    
    public void OnClickDungeonExitCancel(GameObject _obj)
    {
        // Only closes the popup; the battle goes on unchanged.
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        
        ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
    }
}
