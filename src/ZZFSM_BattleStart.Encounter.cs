/*
 * Runs the opening of a battle: StateStart starts a coroutine that either sets up a fresh
 * encounter or resumes a battle already in progress, then hands control on by sending "SetState"
 * with the next state's name to ZZScene. A fresh battle marks the battle as in progress,
 * broadcasts hand and deck counts, resolves the partner drop, saves, and plays one of three
 * encounter animations. A resumed battle replays the enemy, stun, boss and anger visuals instead.
 * All methods read and write the shared ZZDP_Game singleton. The turn change waits on fixed
 * delays, not on the animations finishing.
 */
using UnityEngine;
using System.Collections;

using solvoLix.FSM;
using solvoLix.Manager;
using solvoLix.Scene;
using IgaworksUnityAOS;

public partial class ZZFSM_BattleStart : ZZFSMState 
{
	public ZZFSM_BattleStart() : base()
	{
	}
	
	public override void StateStart() 
	{
		Debug.Log("start state");
		StartCoroutine(StartBattle());
	}
	
	public override void StateEnd() 
	{
	}

	public void ProcessPlayerTurn()
	{
		// The state is chosen by its name as a string, so the string must match the target state's
		// name exactly.
		ZZScene.Instance.SendMessage("SetState", "ZZFSM_BattlePlayerTurn");
	}

	public void ProcessEnemyTurn()
	{
		ZZScene.Instance.SendMessage("SetState", "ZZFSM_BattleEnemyTurn");
	}

	private void ProcessCheckBattleEndTurn()
	{
		ZZScene.Instance.SendMessage("SetState", "ZZFSM_CheckBattleEndTurn");
	}
	
	private void Update()
	{
	}
	
	private IEnumerator StartBattle()
	{		
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode = GameMode.GM_Battle;
		float fTotalWaitTime = 0.0f;

		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("FirstBattleStart");

		// For a fresh battle, ProcessPrebattleEvent runs alongside this coroutine, and the turn
		// choice waits a fixed 1.5 s. The longest intro, the ambush one, ends at about 0.03 + 0.03
		// + 0.87 = 0.93 s.
		if (!battle.IsInBattle)
		{
			StartCoroutine(ProcessPrebattleEvent());
			fTotalWaitTime += 1.5f;
		}
		else
		{
			// in middle of battle
			StartCoroutine(ShowFXRestoreBattle());
			// ShowFXRestoreBattle's own delays add up to at most 0.3 + 0.7 = 1.0 s, so this wait
			// matches its longest path.
			yield return new WaitForSeconds(1.0f);
			
			ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
			// A resumed battle where the player is already at zero HP or below goes to the
			// end-of-battle check instead of a player turn.
			if (player.CurrentHP <= 0)
			{
				ProcessCheckBattleEndTurn();
			}
			else
			{
				ProcessPlayerTurn();
			}

			// Leaving here skips the ambush check below, so a resumed battle never starts on the
			// enemy's turn.
			yield break;
		}
		
		yield return new WaitForSeconds(fTotalWaitTime);
		
		// Either the battle's ambush flag or the enemy's own flag gives the enemy the first move.
		if (battle.IsAmbush || battle.Enemy.IsAmbush)
		{
			// ambush
			ProcessEnemyTurn();
		}
		else
		{
			// normal battle
			ProcessPlayerTurn();
		}
	}

	/// <summary>
	/// Rebuilds the view for a resumed battle. Each stun effect is broadcast only when its counter
	/// is above zero. When the enemy is both a boss and angry, the boss background appears at 0.3 s
	/// and the anger effect at 1.0 s.
	/// </summary>
	private IEnumerator ShowFXRestoreBattle()
	{
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		Hashtable param;

		param = new Hashtable();
		param.Add("ResourceName", battle.Enemy.ResourceName);
		ZZScene.Instance.BroadCastViewMessage("ShowFXRestoreBattle", param);

		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyStatus", new Hashtable());

		ZZDP_Skills skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		if (skills.PlayerStunCounter > 0)
		{
			param = new Hashtable();
			param.Add("stunCount", skills.PlayerStunCounter);
			ZZScene.Instance.BroadCastViewMessage("ShowFXStunPlayer", param);
		}
		
		if (skills.PartnerStunCounter > 0)
		{
			param = new Hashtable();
			param.Add("stunCount", skills.PartnerStunCounter);
			ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyDisablePartner", param);
		}
		
		if (skills.EnemyStunCounter > 0)
		{
			param = new Hashtable();
			param.Add("stunCount", skills.EnemyStunCounter);
			ZZScene.Instance.BroadCastViewMessage("ShowFXStunEnemy", param);
		}

		if (battle.Type == GameDefine.MonsterType.MT_Boss)
		{
			yield return new WaitForSeconds(0.3f);
			ZZScene.Instance.BroadCastViewMessage("ShowBGBoss", new Hashtable());
		}

		if (battle.Enemy.IsAngry)
		{
			yield return new WaitForSeconds(0.7f);
			ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyAngryBegin", new Hashtable());
		}

		yield return null;
	}

	/// <summary>
	/// Shows the boss background only when the battle type is a boss.
	/// </summary>
	private void RestoreBattle()
	{
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		if (battle.Type == GameDefine.MonsterType.MT_Boss)
		{			
			ShowFXBossBackground();
		}
	}

	private IEnumerator ProcessPrebattleEvent()
	{
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		// The flag is set before SaveGameData, and before the partner drop is stored, so both are
		// included in the save.
		battle.IsInBattle = true;
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Idle");

		Hashtable param = new Hashtable();
		param.Add("handCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Hand.Count);
		param.Add("deckCount", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentDeckSize);
		ZZScene.Instance.BroadCastViewMessage("RefreshHandCountLabels", param);

		// obtain partner
		battle.DropPartner = battle.ProcessPartnerObtain();

		ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
		
		yield return new WaitForSeconds(0.03f);

		// The boss check comes first, so a boss that is also an ambush plays the boss intro.
		// StartBattle still gives the enemy the first turn in that case.
		if (battle.Type == GameDefine.MonsterType.MT_Boss)
		{
			StartCoroutine(ShowFXBossEncount());
		}
		else if (battle.IsAmbush || battle.Enemy.IsAmbush)
		{
			StartCoroutine(ShowFXSurpriseEncount());
		}
		else
		{
			StartCoroutine(ShowFXNormalEncount());
		}
	}
	
	/// <summary>
	/// Timing: the title and enemy status appear at 0 s, the sound and status message at 0.03 s,
	/// and the enemy fade-in at 0.30 s.
	/// </summary>
	private IEnumerator ShowFXNormalEncount()
	{	
		Hashtable param = new Hashtable();
		param.Add("name", "Encounter");
		param.Add("delay", 0.0f);
		param.Add("titleTime", 1.2f);
		param.Add("moveTime", 0.24f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", param);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyStatus", new Hashtable());

		yield return new WaitForSeconds(0.03f);

		ZZSoundManager.Instance.PlayEffect("SE_BT_MessageEncounter");
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Encounter");
		
		yield return new WaitForSeconds(0.27f);

		param = new Hashtable();
		param.Add("ResourceName", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.ResourceName);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEncount_Enemy", param);
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyFadeIn");
	}

	private void ShowFXBossBackground()
	{
		ZZScene.Instance.BroadCastViewMessage("ShowBGBoss", new Hashtable());
	}
	
	/// <summary>
	/// Timing: the red flash and surprise icon appear at 0 s, the message and ambush sound at 0.03
	/// s, and the shorter "Ambush" title with the enemy at 0.90 s.
	/// </summary>
	private IEnumerator ShowFXSurpriseEncount()
	{
		Hashtable param = new Hashtable();

		ZZScene.Instance.BroadCastViewMessage("ShowFXRedFlash", new Hashtable());
		ZZScene.Instance.BroadCastViewMessage("ShowFXIconSurprise", new Hashtable());

		yield return new WaitForSeconds(0.03f);

		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Encounter");
		ZZSoundManager.Instance.PlayEffect("SE_BT_MessageAmbush");

		yield return new WaitForSeconds(0.87f);
		
		param = new Hashtable();
		param.Add("name", "Ambush");
		param.Add("delay", 0.0f);
		param.Add("titleTime", 0.6f);
		param.Add("moveTime", 0.15f);
		ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", param);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyStatus", new Hashtable());

		param = new Hashtable();
		param.Add("ResourceName", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.ResourceName);
		ZZScene.Instance.BroadCastViewMessage("ShowFXSurpriseEncount_Enemy", param);
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyFadeIn");
	}
	
	/// <summary>
	/// Uses the same timing as the normal intro, with the boss background shown first and a 0.99 s
	/// title. The enemy still uses the normal fade-in message.
	/// </summary>
	private IEnumerator ShowFXBossEncount()
	{	
		Hashtable param;

		param = new Hashtable();
		param.Add("name", "BossEncounter");
		param.Add("delay", 0.0f);
		param.Add("titleTime", 0.99f);
		param.Add("moveTime", 0.24f);
		ShowFXBossBackground();
		ZZScene.Instance.BroadCastViewMessage("ShowFXTitle", param);
		ZZScene.Instance.BroadCastViewMessage("ShowFXEnemyStatus", new Hashtable());

		yield return new WaitForSeconds(0.03f);
		
		ZZSoundManager.Instance.PlayEffect("SE_BT_MessageEncounter");
		ZZScene.Instance.BroadCastViewMessage("ShowStatusMessage", "Encounter");
		
		yield return new WaitForSeconds(0.27f);
		
		param = new Hashtable();
		param.Add("ResourceName", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.ResourceName);
		ZZScene.Instance.BroadCastViewMessage("ShowFXNormalEncount_Enemy", param);
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyFadeIn");
	}
}
