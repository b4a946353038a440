/*
 * Dungeon start state whose start and end hooks do nothing when entered or left.
 */
using UnityEngine;

using solvoLix.Scene;
using solvoLix.FSM;
using solvoLix.Manager;


public class ZZFSM_DungeonStart : ZZFSMState
{
  
    public ZZFSM_DungeonStart()
    {

    }

    public override void StateStart()
    {
    }

    public override void StateEnd()
    {
    }


}
