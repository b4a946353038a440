/*
 * Decides, after each battle action, which battle state the scene moves to next. StateStart
 * launches one coroutine that reads the player, battle and skills records from the shared game
 * data and tests a fixed order of outcomes. It then runs the matching cleanup and view broadcasts
 * with short waits, and calls one of the Process methods, which ask ZZScene to switch state by
 * name. When a stun counter is above zero, the coroutine lowers it and starts itself again instead
 * of handing off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Scene;
using solvoLix.FSM;
using solvoLix.Manager;

public class ZZFSM_CheckBattleEndTurn :  ZZFSMState
{


    public ZZFSM_CheckBattleEndTurn()
    {

    }

    public override void StateStart()
    {
        Debug.Log("check battle end");
        // The check runs as a coroutine so its waits let view effects play before the state
        // changes.
        StartCoroutine(ProcessCheckBattleEndTurn());
    }

    public override void StateEnd()
    {

    }


    void Update()
    {

    }

    public void ProcessPlayerTurn ()
    {
        // RequireReceiver makes Unity log an error if nothing on ZZScene handles SetState; the
        // other Process methods work the same way with a different state name.
        ZZScene.Instance.SendMessage("SetState" ,"ZZFSM_BattlePlayerTurn", SendMessageOptions.RequireReceiver);
    }

    public void ProcessPartnerTurn ()
    {
        ZZScene.Instance.SendMessage("SetState" ,"ZZFSM_BattlePartnerTurn", SendMessageOptions.RequireReceiver);
    }

    public void ProcessEnemyTurn ()
    {
        ZZScene.Instance.SendMessage("SetState" ,"ZZFSM_BattleEnemyTurn", SendMessageOptions.RequireReceiver);
    }

    public void ProcessBattleEnd ()
    {
        ZZScene.Instance.SendMessage("SetState" ,"ZZFSM_BattleEnd", SendMessageOptions.RequireReceiver);
    }

    public void ProcessGameOver ()
    {
        ZZScene.Instance.SendMessage("SetState","ZZFSM_BattleGameOver", SendMessageOptions.RequireReceiver);
    }

    // KITCHEN SINK ======================================================================================

    IEnumerator ProcessCheckBattleEndTurn ()
    {
        Debug.Log("ProcessCheckBattleEndTurn");

        float delay = 0.0f;
        ZZDP_Player player = ZZGlobalSingletonData< ZZDP_Game >.Instance.player;
        ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        ZZDP_Skills skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;



        //check for player dead
        if (player.CurrentHP <= 0)
        {
            // Player death is tested first, so if both sides reach zero HP in the same action the
            // result is game over rather than battle end.
            yield return new WaitForSeconds(0.3f);

            // update hand tallies (for deck discard cards made)
            ZZScene.Instance.BroadCastViewMessage ("RefreshCurrentHand", player.GetHandCardsHashtables ());

            yield return new WaitForSeconds (0.18f);
            
            ProcessGameOver();
        }
        //check to see if enemy's dead
        else if (battle.Enemy.CurrentHP <= 0)
        {
            ZZScene.Instance.BroadCastViewMessage ("ShowStatusMessage","BattleOver");

            yield return new WaitForSeconds(0.3f);


            // update hand tallies (for deck discard cards made)
            ZZScene.Instance.BroadCastViewMessage ("RefreshCurrentHand", player.GetHandCardsHashtables ());

            // some timing to end
            delay += 0.3f;
            // With delay at 0.3 this waits 0.54 s after the hand refresh before ending the battle.
            yield return new WaitForSeconds(delay + 0.24f);
            ProcessBattleEnd();
        }
        else if (battle.CurrentTurn == BattleTurn.BT_Enemy && 
            skills.EnemySkill == EnemySkillType.kEnemySkillType_DoubleAttack)
        {            
            // Double attack: after cleanup the enemy acts again instead of passing control on.
            yield return new WaitForSeconds(delay);
            battle.DoubleAttackCleanup();

            yield return new WaitForSeconds(0.2f);
            ProcessEnemyTurn ();
        }
        else if (battle.CurrentTurn == BattleTurn.BT_Skill && 
            skills.PlayerSkill == PlayerSkillType.kPlayerSkillType_DualCard)
        {
            // delay is zero here, so this waits 0.5 s, cleans up, waits 0.2 s more and returns
            // control to the player.
            yield return new WaitForSeconds(delay + 0.5f);
            battle.DualCardCleanup();

            yield return new WaitForSeconds(delay + 0.2f);
            ProcessPlayerTurn ();
        }
        else if (battle.CurrentTurn == BattleTurn.BT_Enemy && 
            skills.EnemySkill == EnemySkillType.kEnemySkillType_Flee)
        {
            // A fleeing enemy ends the battle with no cleanup call.
            yield return new WaitForSeconds(delay);
            ProcessBattleEnd();
        }
        else if (battle.CurrentTurn == BattleTurn.BT_Player)
        {
            yield return new WaitForSeconds(delay);
            battle.PlayerTurnCleanup();

            // update hand tallies (for deck discard cards made)
            yield return new WaitForSeconds(0.3f);
            ZZScene.Instance.BroadCastViewMessage ("RefreshCurrentHand", player.GetHandCardsHashtables ());

            // While the partner is stunned, the partner state is not entered; the counter drops by
            // one and the whole check runs again after 1 s, starting from the death tests.
            if ( skills.PartnerStunCounter > 0 )
            {
                skills.PartnerStunCounter -= 1;

                yield return new WaitForSeconds(1.0f);
                StartCoroutine(ProcessCheckBattleEndTurn());
            }
            else
            {
                ProcessPartnerTurn();
            }
        }
        else if (battle.CurrentTurn == BattleTurn.BT_Partner)
        {
            yield return new WaitForSeconds(delay);
            battle.PartnerTurnCleanup();
            
            Hashtable args = new Hashtable();
            args.Add("stunCount", ZZGlobalSingletonData< ZZDP_Game >.Instance.skills.PartnerStunCounter);
            ZZScene.Instance.BroadCastViewMessage ("ShowFXEnemyDisablePartner", args);

            if ( skills.EnemyStunCounter > 0 )
            {
                skills.EnemyStunCounter -= 1;

                // delay is still zero here, so this waits a full second before rerunning the
                // check.
                yield return new WaitForSeconds(1.0f - delay);
                StartCoroutine(ProcessCheckBattleEndTurn());
            }
            else
            {
                yield return new WaitForSeconds(0.4f);
               
                ProcessEnemyTurn();
            }
        }
        else
        {


            // Reached by every turn not matched above. An active guard is dropped only outside
            // skill turns; ProcessGuardOff runs alongside, and the added 1.5 s holds
            // EnemyTurnCleanup back while its effect shows.
            if ( battle.GuardValue > 0 && battle.CurrentTurn != BattleTurn.BT_Skill )
            {
				StartCoroutine( ProcessGuardOff() );

                delay += 1.5f;
            }

            if ( battle.CurrentTurn != BattleTurn.BT_Skill )
            {
                yield return new WaitForSeconds(delay);

                battle.EnemyTurnCleanup();
                // Reset so the wait below is 0.3 s whether or not the guard was dropped; on skill
                // turns delay was never raised, so that wait is also 0.3 s.
                delay = 0.0f;
            }

            yield return new WaitForSeconds(delay + 0.3f);


            // show all Stun messages simultaneously
            Hashtable args = new Hashtable();
            args.Add("stunCount", ZZGlobalSingletonData< ZZDP_Game >.Instance.skills.PlayerStunCounter);
            // Player and enemy stun effects are broadcast back to back so they appear together,
            // each carrying its own counter under stunCount.
            ZZScene.Instance.BroadCastViewMessage ("ShowFXStunPlayer", args);

            args = new Hashtable();
            args.Add("stunCount", ZZGlobalSingletonData< ZZDP_Game >.Instance.skills.EnemyStunCounter);
            ZZScene.Instance.BroadCastViewMessage ("ShowFXStunEnemy", args);


            // While the player is stunned, the player state is not entered; the counter drops by
            // one and the check restarts after 0.7 s.
            if ( skills.PlayerStunCounter > 0 )
            {
                skills.PlayerStunCounter -= 1;

                yield return new WaitForSeconds(0.7f);
                StartCoroutine(ProcessCheckBattleEndTurn());
            }
            else
            {
                ProcessPlayerTurn();
            }
        }
    }
    
    
    /// <summary>
    /// Plays the guard-off sound and effect, then yields one frame; the caller's 1.5 s wait, not
    /// this coroutine, paces what follows.
    /// </summary>
    IEnumerator ProcessGuardOff ()
    {
        ZZSoundManager.Instance.PlayEffect ("SE_BT_CounterOff");
        ZZScene.Instance.BroadCastViewMessage ("ShowFXGuardOff", null);

        // delay
        yield return null;
    }

}
