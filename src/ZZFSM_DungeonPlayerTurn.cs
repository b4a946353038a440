/*
 * Dungeon form of the player turn, where a card is chosen by tapping it twice. The first tap on an
 * index stores it in lastSelectedIndex, highlights it and shows the distance it would move. A
 * second tap on the same index disables touch and runs ProcessCardAtIndex. That coroutine plays
 * the card, stores it and its distance on the shared dungeon record, tells the view to walk and
 * switches to the ZZFSM_DungeonWalk state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.Scene;
using solvoLix.FSM;
using solvoLix.Manager;


// This just extends functionality for dungeons.
public class ZZFSM_DungeonPlayerTurn : ZZFSM_BattlePlayerTurn
{
    
    public override void OnClickCardSelect (int _index)
    {
        // Clicks are ignored while this component is disabled.
        if (!enabled)
        {
            return;
        }
        
        Hashtable args;
        
        args = new Hashtable();
        args.Add("Index", _index);
        
        Debug.Log("OnClickCardSelect");
        
        // Second tap on the selected card: resetting to -1 means the next tap on any card selects
        // it again instead of using it.
        if (lastSelectedIndex == _index)
        {
            lastSelectedIndex = -1;
            // stop touches from accepting input so indicators don't flash for a second
            ZZGlobalSingletonData< ZZDP_Game >.Instance.SetTouchEnable(false);
            ZZSoundManager.Instance.PlayEffect ("SE_CD_CardUse");
            StartCoroutine(ProcessCardAtIndex(_index));
        }
        else
        {
            lastSelectedIndex = _index;
            
            // send message out to cards to select the current index so that the FSM stays clutter free
            ZZScene.Instance.BroadCastViewMessage ("ProcessCardSelected", args);

            // update line object direction
            ZZDP_Card card = ZZGlobalSingletonData< ZZDP_Game >.Instance.player.Hand[_index];
            Hashtable lineArgs = new Hashtable();
            ZZDP_Dungeon dungeon = ZZGlobalSingletonData< ZZDP_Game >.Instance.dungeon;
            
            // The indicator distance is the card's base distance passed through the dungeon's
            // CalculateDistance modifier.
            lineArgs.Add("dist", dungeon.CalculateDistance(card.CardDistance));
            ZZScene.Instance.BroadCastViewMessage ("UpdateSelectCardIndicator", lineArgs);     
 
            ZZSoundManager.Instance.PlayEffect ("SE_CD_CardSelect");
            
            ZZDP_Player player = ZZGlobalSingletonData< ZZDP_Game >.Instance.player;
            // During the dungeon-move tutorial, selecting a card also starts its first tutorial
            // script.
            if (player.CheckForGameFlag("TutorialDungeonMove"))
            {
                args = new Hashtable();
                args.Add("script", "TutorialDungeonMove_1");
                ZZScene.Instance.BroadCastViewMessage ("ProcessNewScript", args);       
            }
        }
    }

    // PROTECTED =============================================================================================
    // KITCHEN SINK =======================================================================================
    
    protected override IEnumerator ProcessCardAtIndex (int _index)
    {
        Hashtable args = new Hashtable();
        args.Add("Index", _index);
        
        ZZDP_Player player = ZZGlobalSingletonData< ZZDP_Game >.Instance.player;
        ZZDP_Card card = player.Hand[_index];
        
        float delay = 0.0f;
        
        // tell the array of cards to activate this card
        ZZScene.Instance.BroadCastViewMessage ("ProcessCardUse", args);     
        
        
        // update delay
        delay += 0.3f;
        
        // The same args table, still holding Index, carries the new hand and deck counts to the
        // label refresh.
        args.Add("handCount", player.Hand.Count);
        args.Add("deckCount", player.CurrentDeckSize);
        ZZScene.Instance.BroadCastViewMessage ("RefreshHandCountLabels", args);     

        yield return new WaitForSeconds(delay);
        
        
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData< ZZDP_Game >.Instance.dungeon;
        
        dungeon.LastSelectedCard = card;
        // DistanceMoved keeps the card's raw distance; the modified value is computed only for the
        // view below.
        dungeon.DistanceMoved = dungeon.LastSelectedCard.CardDistance;
        
        // update to dist modifier
        args = new Hashtable();
        args.Add("dist", dungeon.CalculateDistance(dungeon.DistanceMoved));
        args.Add("dunDist", dungeon.CurrentDistance);
        args.Add("restDist", dungeon.RestDistance);
        // The walk view gets the modified step plus the dungeon's current and rest distances
        // before the FSM moves on.
        ZZScene.Instance.BroadCastViewMessage ("UpdateWalkDungeon", args);
         
        
        // change to walk state
        ZZScene.Instance.SendMessage("SetState", "ZZFSM_DungeonWalk");
    }

}
