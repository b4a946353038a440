/*
 * Sets up the battle scene: it ensures game data exists, then sends the hand, enemy and player
 * status to the views as hashtables through broadcast messages, all read from the ZZDP_Game
 * singleton. After the views are filled, it picks boss or normal BGM and starts the state machine
 * with SetState. Button handlers play a sound, then either leave for the camp scene or advance the
 * tutorial script.
 */
using UnityEngine;
using System.Collections;
using solvoLix;
using solvoLix.Manager;
using solvoLix.Scene;

/// <summary>
/// 戦闘画面
/// </summary>
public class ZZScene_Battle : ZZScene
{
	void Start()
	{
		// Runs first because the hand broadcast and Refresh both read player and battle data that
		// game.Init may create here.
		InitBattleData();

        ZZScene.Instance.BroadCastViewMessage("ShowCurrentHand", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetHandCardsHashtables());

        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;
        Refresh();

        // BGM 再生
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Type == GameDefine.MonsterType.MT_Boss)
        {
            ZZSoundManager.Instance.PlayBGM("BGM_BossBattle", true);
        }
        else
        {
            ZZSoundManager.Instance.PlayBGM("BGM_Battle", true);
        }
        // Calls SetState on this GameObject's components, and only after the views and music are
        // set up.
        SendMessage("SetState", "ZZFSM_BattleStart");
    }

	void Update()
	{

	}

	private void Refresh()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		// 敵の状態を更新
		Hashtable enemyHash = new Hashtable();
		enemyHash.Add("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
		enemyHash.Add("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.CurrentHP);
		enemyHash.Add("name", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.Name);
		ZZScene.Instance.BroadCastViewMessage("RefreshEnemyHPGauge", enemyHash);

		// プレイヤー情報を更新
		Hashtable playerHash = new Hashtable();
		playerHash.Add("jobResourceName", player.CurrentJob.ResourceName);
		playerHash.Add("playerLevel", player.Level);
		playerHash.Add("partnerResourceName", player.CurrentPartner.ResourceName);
		playerHash.Add("partnerLevel", player.CurrentPartner.Level);
		playerHash.Add("partnerState", player.CurrentPartner.CurrentState);
		playerHash.Add("partnerAffectionPercent", player.CurrentPartner.AffectionPercent);
		playerHash.Add("partnerLoveSkillCount", player.CurrentPartner.LoveSkillCount);
		// isLoveCountersEnabled is added only when the partner's love skill is not "None", so
		// receiving views may not find that key.
		if (!string.Equals(player.CurrentPartner.LoveSkill, "None"))
		{
			playerHash.Add("isLoveCountersEnabled", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.IsSkillAvailable(new ZZDP_Skill(player.CurrentPartner.LoveSkill)));
		}
		playerHash.Add("partnerLimitBreak", player.CurrentPartner.LimitBreakLevel);
		playerHash.Add("maxHp", player.MaxHP);
		playerHash.Add("currentHp", player.CurrentHP);
		playerHash.Add("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
		playerHash.Add("gold", player.Gold);
		playerHash.Add("cash", player.Crystal);

		ZZScene.Instance.BroadCastViewMessage("CreatePlayerStatus", playerHash);
	}

	private void InitBattleData()
	{
		// Needs a scene object named Debug that carries a Debug_Battle component.
		GameObject go = GameObject.Find("Debug");
		Debug_Battle debug = go.GetComponent<Debug_Battle>();

		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		game.Mode = GameMode.GM_Battle;

		// Debug data replaces the game state when the debug flag is on or no player exists yet;
		// otherwise the existing data is kept.
		if(debug.isDebugModeOn != false || game.player == null)
		{
			game.Init();
			game.battle.LoadDebugData();
		}
	}

	public void OnClickEscape(GameObject _obj)
	{
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        // Loading CampScene by name replaces this battle scene.
        Application.LoadLevel("CampScene");
	}

	public void OnClickTutorialOK(GameObject _obj)
	{
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
        // 会話を進める
        ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}

	public void OnClickPlayerPortrait(GameObject _obj)
	{
	}
}
