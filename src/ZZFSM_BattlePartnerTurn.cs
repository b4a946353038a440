/*
 * Runs the partner's half of a battle round as one state of the scene's state machine. Entering
 * the state starts a coroutine that marks the turn as the partner's and has the battle data
 * resolve the partner's attack and liked skill. It then broadcasts view messages for the hit or
 * miss and, if the enemy survives, for the skill matching the skills data's PartnerSkill. Effects
 * are scheduled against a running totalDelay in seconds, so Invoke and the helper coroutines fire
 * in sequence, and the turn waits out that sum before asking the scene to switch to
 * ZZFSM_CheckBattleEndTurn. The selectedSkill field carries the skill from the coroutine to the
 * invoked effect method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.FSM;
using solvoLix.Scene;

public class ZZFSM_BattlePartnerTurn : ZZFSMState {
	/// <summary>
	/// Set in each skill branch before ShowFXPartnerSkillEffect is invoked, which reads its Name;
	/// it stays null when no branch runs.
	/// </summary>
	ZZDP_Skill selectedSkill = null;

	public ZZFSM_BattlePartnerTurn() : base() {
	}

	/// <summary>
	/// The turn runs as a coroutine on this component, so it spans several frames instead of
	/// finishing inside StateStart.
	/// </summary>
	public override void StateStart() {
		Debug.Log("partner turn");
		StartCoroutine(ProcessBattlePartnerTurn());
	}

	public override void StateEnd() {
	}

	void Update () {

	}

	/// <summary>
	/// RequireReceiver makes Unity log an error if nothing on the scene object handles SetState.
	/// </summary>
	void ProcessCheckBattleEndTurn() {
		ZZScene.Instance.SendMessage("SetState", "ZZFSM_CheckBattleEndTurn", SendMessageOptions.RequireReceiver);
	}

	IEnumerator ProcessBattlePartnerTurn() {
		float totalDelay = 0f;

		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Skills skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		battle.CurrentTurn = BattleTurn.BT_Partner;

		// Both calls change battle data before any effect is shown; the views only read the
		// results afterwards. A damage of zero or less is shown as a miss.
		int damage = battle.ProcessPartnerAttack();
		battle.ProcessPartnerLikeSkill();

		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSupport");
		if (damage>0) {
			Hashtable hashtable = new Hashtable();
			hashtable.Add("Damage", damage);
			ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyHitPartner", hashtable);
			yield return new WaitForSeconds(0.2f);

			// The same table is reused after the 0.2 second wait, so the HP message also carries
			// the Damage entry.
			hashtable.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
			hashtable.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
			ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEnemyDamage", hashtable);
			totalDelay += 0.6f;
		} else {
			ZZScene.Instance.BroadCastViewMessage("ShowFXPartnerMiss", null);
			totalDelay += 0.6f;
		}

		// A defeated enemy skips the skill entirely, so the turn ends after only the 0.6 second
		// attack delay.
		if (battle.Enemy.CurrentHP <= 0) {
			// NOP
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_InflictDamage) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			// Invoke and StartCoroutine count from this moment, which comes after the 0.2 second
			// hit wait when the attack landed. For example, the skill banner shows at 0.6 s, the
			// skill damage at 2.2 s, and the turn waits 3.7 s before the end check.
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPartnerSkillInflictDamageWithDelay(totalDelay));
			totalDelay += 1.5f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_Heal) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPlayerHealWithDelay(totalDelay));
			totalDelay += 1.0f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_EnhanceCard) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPartnerEnhanceCardWithDelay(totalDelay));
			totalDelay += 0.3f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_Stun) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPartnerStunWithDelay(totalDelay));
			totalDelay += 0.5f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_AdjustPartnerAttack) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXAdjustPartnerAttackWithDelay(totalDelay));
			totalDelay += 0.5f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_SkillRateUp) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPartnerSkillRateUpWithDelay(totalDelay));
			totalDelay += 0.5f;
		} else if (skills.PartnerSkill == PartnerSkillType.kPartnerSkillType_Drain) {
			ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "PartnersSkill");
			selectedSkill = new ZZDP_Skill(partner.LikeSkill);
			Invoke("ShowFXPartnerSkillEffect", totalDelay);
			totalDelay += 1.6f;
			StartCoroutine(ShowFXPartnerSkillDrainWithDelay(totalDelay));
			totalDelay += 1.5f;
		}

		// Waits for the sum of all scheduled effects, so the next state starts only after they
		// have had time to play.
		yield return new WaitForSeconds(totalDelay);
		ProcessCheckBattleEndTurn();
	}

	public void ShowFXPartnerSkillEffect() {
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;

		Hashtable ht = new Hashtable();
		ht.Add("resourceName", partner.ResourceName);
		ht.Add("type", "Partner");
		ht.Add("text", selectedSkill.Name);
		// Love and Like are sent by name; every other affection state is sent as None.
		if (partner.CurrentState == AffectionState.AS_Love)
			ht.Add("state", "Love");
		else if (partner.CurrentState == AffectionState.AS_Like)
			ht.Add("state", "Like");
		else
			ht.Add("state", "None");
		ht.Add("facePosition", partner.FacePosition);

		ZZScene.Instance.BroadCastViewMessage("ShowFXSkillActivate", ht);
	}

	public IEnumerator ShowFXPartnerSkillInflictDamageWithDelay(float _delay) {
		// Enemy HP drops as soon as the coroutine starts, before the delay. The HP values shown
		// later are read after the wait and already include this change.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP -= ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage;
		yield return new WaitForSeconds(_delay);

		Hashtable hashtable = new Hashtable();
		hashtable.Add("Damage", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CurrentDamage);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyHitPartner", hashtable);
		yield return new WaitForSeconds(0.2f);

		hashtable.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
		hashtable.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEnemyDamage", hashtable);
	}

	public IEnumerator ShowFXPlayerHealWithDelay(float _delay) {
		yield return new WaitForSeconds(_delay);
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("maxHp", player.MaxHP);
		hashtable.Add("currentHp", player.CurrentHP);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalPlayerHeal", hashtable);
	}

	public IEnumerator ShowFXPartnerEnhanceCardWithDelay(float _delay) {
		yield return new WaitForSeconds(_delay);
		// Sends the player's whole current hand so the view can redraw it before flashing it.
		ZZScene.Instance.BroadCastViewMessage("RefreshCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());
		ZZScene.Instance.BroadCastViewMessage("FlashCurrentHand", new Hashtable());
	}

	public IEnumerator ShowFXPartnerStunWithDelay(float _delay) {
		yield return new WaitForSeconds(_delay);

		Hashtable hashtable = new Hashtable();
		// Passes the stun counter from the skills data for the view to display.
		hashtable.Add("stunCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemyStunCounter);
		ZZScene.Instance.BroadCastViewMessage("ShowFXStunEnemy", hashtable);
	}

	public IEnumerator ShowFXAdjustPartnerAttackWithDelay(float _delay) {
		yield return null;
	}

	public IEnumerator ShowFXPartnerSkillRateUpWithDelay(float _delay) {
		yield return null;
	}

	public IEnumerator ShowFXPartnerSkillDrainWithDelay(float _delay) {
		// Starts the damage and heal displays side by side, with the heal 0.3 s after the damage.
		// This coroutine ends on the next frame without waiting for them.
		StartCoroutine(ShowFXPartnerSkillInflictDamageWithDelay(_delay));
		StartCoroutine(ShowFXPlayerHealWithDelay(_delay + 0.3f));
		yield return null;
	}
}
