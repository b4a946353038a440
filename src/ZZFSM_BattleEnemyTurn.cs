/*
 * Runs the enemy's turn of a battle as a state machine state. On start, a coroutine shows a status
 * message, may play an angry-mode sequence, and lets the shared battle data process the enemy
 * action. It then plays effects for the current enemy skill and, after waiting for their total
 * duration, switches the scene to the battle-end check state. Battle, skill and player data are
 * read from a global game singleton each time they are needed. Each action method schedules its
 * effects with Invoke and coroutines relative to the moment it is called, and returns how many
 * seconds the turn coroutine must wait so those timers fire before the state changes.
 */
using UnityEngine;
using System.Collections;

using solvoLix;
using solvoLix.Scene;
using solvoLix.FSM;
using solvoLix.Manager;
using Holoville.HOTween;


public class ZZFSM_BattleEnemyTurn: ZZFSMState {
	public ZZFSM_BattleEnemyTurn(){
	}
	
	public override void StateStart(){
		Debug.Log("enemy turn");
		// StateStart returns at once; the turn runs as a coroutine so its waits can span many
		// frames.
		StartCoroutine(ProcessBattleEnemyTurn());
	}
	public override void StateEnd(){
	}
	
	#region Status functions 
	
	void Update(){
	}



	void ProcessCheckBattleEndTurn(){
		// Because of DontRequireReceiver, nothing happens and no error is raised if no component
		// on the scene object handles SetState.
		ZZScene.Instance.SendMessage("SetState", "ZZFSM_CheckBattleEndTurn", SendMessageOptions.DontRequireReceiver);
	}

	// Ends the counter attack. The end check itself comes from ProcessBattleEnemyTurn once its
	// wait, which includes this margin, is over, so nothing is set here.
	void ProcessPlayerTurnCleanup(){
		Debug.Log("ProcessPlayerTurnCleanup");
	}
	
	IEnumerator ProcessBattleEnemyTurn(){
		// Waits one frame, so the turn's work starts only after StateStart has returned.
		yield return null;
		float delay = 0.0f;
		// reset the battle data
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "EnemysAction");
		
		
		// The flag is cleared first so the next enemy turn takes the normal path. This branch sets
		// no turn and does not call the battle data's ProcessEnemyAction, so it replays with
		// whatever skill data is current.
		if(battle.IsDoubleAttack){
			battle.IsDoubleAttack = false;
			yield return new WaitForSeconds(0.4f);
			delay = ProcessEnemyAction();
			yield return new WaitForSeconds(delay);
			ProcessCheckBattleEndTurn();

		}else{
			// When the battle data reports angry mode, the angry sequence is played and waited
			// for, plus 0.4 s, before the regular action runs.
			if(battle.ProcessEnemyAngryMode()){
				
				delay = ProcessEnemyAngryMode();
				yield return new WaitForSeconds(delay + 0.4f);
				battle.CurrentTurn = BattleTurn.BT_Enemy;
				battle.ProcessEnemyAction();
				delay = 0;
				// Waiting zero seconds still yields, so the action's effects start no earlier than
				// the next frame after the battle data update.
				yield return new WaitForSeconds(delay);
				delay = ProcessEnemyAction();
				yield return new WaitForSeconds(delay);
				
			}else{
				battle.CurrentTurn = BattleTurn.BT_Enemy;
				battle.ProcessEnemyAction();
				delay = ProcessEnemyAction();
				yield return new WaitForSeconds(delay);
				
			}
			ProcessCheckBattleEndTurn();
		}
	}
	
	
	#endregion
	


	/// <summary>
	/// Returns 0 when the enemy is not angry. Otherwise it returns 0.99 s for the begin effect,
	/// plus an action's duration when the angry buff applies. The action's timers start now,
	/// together with the begin effect, not after it. Example: buff with a normal attack and no
	/// guard gives 0.99 + 1.26 = 2.25, and the caller then waits 2.65 s.
	/// </summary>
	float ProcessEnemyAngryMode(){
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		float waitTime = 0.0f;
		
		if( !battle.Enemy.IsAngry ){
			return waitTime;
		}
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyAngryBegin", null);
		waitTime += 0.99f;
		
		if (battle.ProcessEnemyAngryBuff())
		{
			waitTime += ProcessEnemyAction();
		}
		
		return waitTime;
	}
	
	/// <summary>
	/// Dispatches on the current enemy skill and returns the seconds the caller must wait. Any
	/// skill value not matched by a branch below ends in the miss case.
	/// </summary>
	float ProcessEnemyAction(){
		ZZDP_Skills skill		= ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		ZZDP_Battle battle	= ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Player	player		= ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		float waitTime = 0;
		
		// normal attack
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_NormalAttack || skill.EnemySkill == EnemySkillType.kEnemySkillType_DoubleAttack){
			ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyAttack", null);
			// Invoke finds its target by name string, so renaming any invoked method silently
			// stops its effect. Damage here shows 0.06 s after the attack effect.
			Invoke("ProcessPlayerDamage", 0.06f);
			
			
			if(battle.GuardValue > 0 && player.CurrentHP > 0){	//if player is guarded and counter attack
				// The counter starts at 1.80 s and its cleanup runs 0.42 s later, at 2.22 s. Both
				// fall inside the 3.00 s returned, so they finish before the end check.
				Invoke("ProcessCounterAttack", 1.80f);
				return 1.71f + 1.29f;
			}
			
			return 1.26f;
		}
		
		// critical attack
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_CriticalAttack){
			// The critical effect plays now, the attack effect at 1.71 s and damage at 1.74 s.
			// With a counter, the counter starts at 3.30 s and 4.50 s is returned; otherwise 2.76
			// s is returned.
			ProcessEnemySkillCritical();
			Invoke("ProcessEnemyAttack", 1.71f);
			Invoke("ProcessPlayerDamage", 1.71f + 0.03f);
			
			if(battle.GuardValue > 0 && player.CurrentHP > 0){	//if player is guarded and counter attack
				Invoke("ProcessCounterAttack", 3.30f);
				return 1.71f + 2.79f;
			}
			
			return 1.71f + 1.05f;
		}
		
		// normal damage skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Damage){
			// For this skill ProcessEnemySkillUse returns 1.56. The counter then starts at 3.11 s
			// and 4.32 s is returned; without a guard, 2.55 s is returned.
			waitTime = ProcessEnemySkillUse();
			
			if(battle.GuardValue > 0 && player.CurrentHP > 0){	//if player is guarded and counter attack
				Invoke("ProcessCounterAttack", waitTime + 1.55f);
				return waitTime + 2.76f;
			}
			
			return waitTime + 0.99f;
		}
		
		// drain skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Drain){
			waitTime = ProcessEnemySkillUse();
			
			if(battle.GuardValue > 0 && player.CurrentHP > 0){	//if player is guarded and counter attack
				Invoke("ProcessCounterAttack", waitTime + 1.55f);
				return waitTime + 2.76f;
			}

			return waitTime + 0.99f;
		}

		// death word skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Death){
			// Unlike the damage and drain branches, this skill and the stun, disable, flee,
			// discard, heal and buff skills never check for a counter attack.
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// stun one player skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Stun){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// disable partner skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_PartnerDisable){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// stun all player skill
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_StunAll){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// enemy dialoge
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Dialog){
			Hashtable param = new Hashtable();
			ZZDP_Enemy enemy = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy;
			// The view receives a key built from the enemy's name and dialog index. For example,
			// name "Boss" and index 2 give "Boss_dialog_2". No skill-use banner or burst is shown
			// for dialog.
			string key = enemy.Name + "_dialog_" + enemy.CurrentDialog;
			param.Add("dialog", key);
			
			ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyDialog", param);
			return 1.98f;
		}
		
		// enemy flee
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Flee){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// enemy discard
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Discard){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}

		// enemy heal
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Heal){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// enemy attackup
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_AttackUp){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// enemy defenceUp
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_DefenceUp){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// enemy buff
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Buff){
			waitTime = ProcessEnemySkillUse();
			return waitTime + 0.99f;
		}
		
		// miss
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyMiss", false, false, 1.0f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyMiss", new Hashtable());
		return 1.20f;
	}
	
	/// <summary>
	/// Reads HP and damage when the timer fires, not when it was scheduled, so the view gets the
	/// battle data as it stands then. A dead player gets the red flash at once.
	/// </summary>
	void ProcessPlayerDamage(){
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Skills skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
	
		Hashtable param = new Hashtable();
		param.Add("maxHp", player.MaxHP);
		param.Add("currentHp", player.CurrentHP);
		param.Add("Damage", skill.CurrentDamage);
		if(player.IsPlayerDead()){
			StartCoroutine(ShowFXRedFlashAfterDelay(0.0f));
		}
		
		if(battle.GuardValue > 0){
			StartCoroutine(ShowFXGuardPlayerDamage(param));
		}else{
			ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerDamage", param);
		}
		
		// Requires an object named "Common UI" in the scene, whose local position is shaken for
		// 0.3 s.
		GameObject go = GameObject.Find("Common UI");
		HOTween.Shake(go.transform, 0.30f, "localPosition", new Vector3(100,100,0), 0.10f, 0.12f);
		
		// The same table is shared with ShowFXGuardPlayerDamage. That coroutine adds "guardValue"
		// before its first wait, so in the non-Damage guard case the label message also carries
		// it.
		StartCoroutine("ProcessPlayerDamageLabel", param);
	}
	
	IEnumerator ShowFXRedFlashAfterDelay(float _delay){
		yield return new WaitForSeconds(_delay);
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("ShowFXRedFlash", param);
	}
	
	/// <summary>
	/// A Damage skill shows a guard break after 0.3 s. Any other skill shows guarded damage with
	/// the current guard value.
	/// </summary>
	IEnumerator ShowFXGuardPlayerDamage(Hashtable _param){
		ZZDP_Skills skillsData = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		if(skillsData.EnemySkill == EnemySkillType.kEnemySkillType_Damage){
				yield return new WaitForSeconds(0.3f);
				ZZScene.Instance.BroadCastViewMessage("ShowFXGuardBreak", _param);
		}else{
			_param.Add("guardValue", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.GuardValue);
			yield return new WaitForSeconds(0.3f);
			ZZScene.Instance.BroadCastViewMessage("ShowFXGuardPlayerDamage", _param);
		}
	}
	
	/// <summary>
	/// Called by Invoke. The battle data computes and returns the counter damage, and this method
	/// only displays it.
	/// </summary>
	public void ProcessCounterAttack(){
		ZZDP_Battle	battle	= ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		int damage = battle.ProcessPlayerCounterAttack();
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PlayersCounter");
		StartCoroutine(ProcessAttackWithDamage(damage));
		
	}
	
	/// <summary>
	/// The hit effect shows now, cleanup runs at 0.42 s, and the enemy HP bar updates at 0.2 s. HP
	/// is read after that wait, so it reflects the damage already applied by the battle data.
	/// </summary>
	IEnumerator ProcessAttackWithDamage(int _damage){
		
		Hashtable param = new Hashtable();
		param.Add("Damage", _damage);
		
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyHit", param);
		
		Invoke("ProcessPlayerTurnCleanup", 0.42f);
		
		yield return new WaitForSeconds(0.2f);
		param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
		param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEnemyDamage", param);
	}
	
	
	IEnumerator ProcessPlayerDamageLabel(Hashtable _param){
		yield return new WaitForSeconds(0.1f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXPlayerDamageLabel", _param);
		
		// enemy sound
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemySkill != EnemySkillType.kEnemySkillType_NormalAttack){
			ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyCriticalAttack", false, false, 1.0f);
		}else{
			ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyAttack", false, false, 1.0f);
		}
	}
	

	void ProcessEnemyAttack(){
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyAttack", null);
	}
	
	void ProcessEnemyHeal(){
		// increase enemy HP
		Hashtable param = new Hashtable();
		param.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
		param.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEnemyHeal", param);
	}
	
	void ProcessEnemyDeath(){
	}
	
	/// <summary>
	/// Shows the heal 0.9 s after the given delay. From a drain skill use that is 1.56 + 0.9 = 2.46
	/// s, inside the 2.55 s the turn waits without a guard.
	/// </summary>
	IEnumerator ProcessEnemyDrainWithDelay(float _delay){
		yield return new WaitForSeconds(_delay);
		
		yield return new WaitForSeconds(0.9f);
		ProcessEnemyHeal();
	}
	
	void ProcessEnemySkillCritical(){
		ZZDP_Battle	battle	= ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		Hashtable param = new Hashtable();
		// The view gets the enemy's resource name to pick the critical effect.
		param.Add("resourceName", battle.Enemy.ResourceName);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemySkillCritical", param);
	}
	
	void ProcessEnemyStun(){
		// show stun prompt
		Hashtable param = new Hashtable();
		param.Add("stunCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.PlayerStunCounter);
		ZZScene.Instance.BroadCastViewMessage("ShowFXStunPlayer", param);
	}
	
	
	void ProcessEnemyDisablePartner(){
		// disable partner
		Hashtable param = new Hashtable();
		param.Add("stunCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.PartnerStunCounter);
		// The partner is disabled in the player data here, before the effect is broadcast, so the
		// data changes even if no view handles the message.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.IsEnabled = false;
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyDisablePartner", param);
	}
	
	
	/// <summary>
	/// Shows the flee effect, then a title with no delay, 0.81 s on screen and a 0.15 s move.
	/// </summary>
	void ProcessEnemyFlee(){
		Hashtable param = new Hashtable();
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyFlee", param);

		param = new Hashtable();
		param.Add("name", ("GotAway"));
		param.Add("delay", 0.0f);
		param.Add("titleTime", 0.81f);
		param.Add("moveTime", 0.15f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", param);
	}
	
	
	void ProcessEnemyDiscard(){
		Hashtable param = new Hashtable();
		// The slot index is taken from the player data, which is expected to have been set by the
		// battle logic before this fires.
		param.Add("discardIndex", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.DiscardIndex);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyDiscard", param);
	}
	
	/// <summary>
	/// Broadcasts the skill banner now, and every later effect is offset from a 1.5 s base. Flee
	/// returns 1.5 with no attack or burst effect. Discard shows its effect at 2.04 s and returns
	/// 2.74. Heal shows at 1.55 s and returns 1.56. Most other skills return 1.56.
	/// </summary>
	float ProcessEnemySkillUse(){
		ZZDP_Skills		skill	= ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		
		float	duration	= 0.0f;
		
		Hashtable param = new Hashtable();
		param.Add("skillName", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemySkillName);
		
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemySkillUse", param);
		
		duration += 1.5f;
		
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Flee){
			Invoke("ProcessEnemyFlee", duration);
			return duration;
		}
		
		// Heal and the three buff skills are the only ones that skip the enemy attack animation.
		if(skill.EnemySkill != EnemySkillType.kEnemySkillType_Heal && skill.EnemySkill != EnemySkillType.kEnemySkillType_Buff && skill.EnemySkill != EnemySkillType.kEnemySkillType_AttackUp && skill.EnemySkill != EnemySkillType.kEnemySkillType_DefenceUp){
			Invoke("ProcessEnemyAttack", duration);
		}
		Invoke("ShowFXEnemySkillUseParticle", duration);
		if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Damage){
			Invoke("ProcessPlayerDamage", duration + 0.06f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Drain){
			Invoke("ProcessPlayerDamage", duration + 0.06f);
			// Drain both damages the player and, through the coroutine, shows the enemy's heal.
			StartCoroutine(ProcessEnemyDrainWithDelay(duration + 0.06f));
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Death){
			ZZDP_Player	player	= ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
			if(player.IsPlayerDead()){
				StartCoroutine(ShowFXRedFlashAfterDelay(duration + 0.06f));
			}
			Invoke("ProcessPlayerDamage", duration + 0.06f);
			Invoke("ProcessEnemyDeath", duration + 0.06f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Stun){
			Invoke("ProcessEnemyStun", duration + 0.06f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_PartnerDisable){
			Invoke("ProcessEnemyDisablePartner", duration + 0.06f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_StunAll){
			Invoke("ProcessEnemyStun", duration + 0.06f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Discard){
			Invoke("ProcessEnemyDiscard", duration + 0.54f);
			duration += 1.24f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Heal){
			Invoke("ProcessEnemyHeal", duration + 0.05f);
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_AttackUp){
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_DefenceUp){
			duration += 0.06f;
		}else if(skill.EnemySkill == EnemySkillType.kEnemySkillType_Buff){
			duration += 0.06f;
		}
		
		return duration;
	}
	
	public void ShowFXEnemySkillReadyParticle(){
		// Plays the skill-in sound and the ready effect, the counterpart of the burst shown at
		// skill use.
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemySkillIn", false, false, 1.0f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXSkillReady", new Hashtable());
	}
	
	public void ShowFXEnemySkillUseParticle(){
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemySkillOut", false, false, 1.0f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXSkillBurst", new Hashtable());
	}

}
