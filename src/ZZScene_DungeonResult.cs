/*
 * Builds and shows the end-of-dungeon result screen and applies its rewards to the shared
 * ZZDP_Game data. Start counts a boss clear and gathers distance, gold and kill figures into one
 * Hashtable. CalculateAffection and ObtainedBooster add partner and booster entries to that same
 * table, then Start credits the gold and sends everything in a single ShowDungeonResult broadcast.
 * rewardGold is kept as a field so OnAdvertisementSuccess can credit the same amount again later.
 * OnClickOK saves and starts TransitionToCampScene, which broadcasts a black ShowFadeIn and then
 * loads CampScene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Scene;

public class ZZScene_DungeonResult : ZZScene
{
	/// <summary>
	/// Partner stats captured in CalculateAffection before affection is added, so the result view
	/// can show before and after values side by side.
	/// </summary>
	private int prevLevel;
	private int prevHp;
	private int prevAttack;

	/// <summary>
	/// Gold earned this run. It is set once in Start and reused by OnAdvertisementSuccess for the
	/// bonus credit and the doubled display figure.
	/// </summary>
	private int rewardGold;
	private bool isAdvertisementBoostAvailable = true;

	public ZZScene_DungeonResult()
	{
	}

	private void Start()
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Init();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode = GameMode.GM_DungeonResult;

		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;

		// The clear count is incremented before it is read into clearCount below, so a boss clear
		// shows the updated count.
		if (dungeon.IsBossCleared)
		{
			dungeon.IncrementCurrentDungeonClearCount();
		}

		Hashtable _parameter = new Hashtable();
		_parameter.Add("recordDist", player.CurrentRecordDistance);
		// Compares against the stored record before anything here changes it. isNewRecord is true
		// only when this run's CurrentDistance strictly exceeds the record, so an equal distance
		// is not a new record.
		_parameter.Add("isNewRecord", (player.CurrentRecordDistance < dungeon.CurrentDistance));
		_parameter.Add("currentDist", dungeon.CurrentDistance);
		_parameter.Add("traveledDist", dungeon.ProgressDistance);

		// Every key added to _parameter in this class must be distinct, because Hashtable.Add
		// throws on a duplicate key.
		rewardGold = dungeon.CalculateDungeonClearGold();
		_parameter.Add("gold", rewardGold);

		_parameter.Add("clearCount", dungeon.GetCurrentDungeonClearCount());
		_parameter.Add("monDefeated", dungeon.MonsterDefeated);

		// Both helpers write into _parameter, so they must run before the broadcast below for
		// their entries to reach the view.
		CalculateAffection(_parameter);
		ObtainedBooster(_parameter);

		// Change the Player Gold here
		player.Gold += rewardGold;

		// send _parameters
		BroadCastViewMessage("ShowDungeonResult", _parameter);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);

		ZZSoundManager.Instance.PlayBGM("BGM_BossClear", true);

		// Increment goldObtained for achievements
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", rewardGold);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
	}

	/// <summary>
	/// Rolls one random booster per 100 units of ProgressDistance and grants each one as it is
	/// rolled. It tallies the rolls per pack so the view gets one entry per pack kind with its
	/// count.
	/// </summary>
	private void ObtainedBooster(Hashtable _parameter)
	{
		ZZDP_CardPack[] cardPacks = new ZZDP_CardPack[4];
		cardPacks[0] = new ZZDP_CardPack("B_GoldBoosterAttack1");
		cardPacks[1] = new ZZDP_CardPack("B_GoldBoosterHeal1");
		cardPacks[2] = new ZZDP_CardPack("B_GoldBoosterCounter1");
		cardPacks[3] = new ZZDP_CardPack("B_GoldBoosterCharge1");

		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		int totalBoosterCount = 0;

		// With an integer ProgressDistance of 350, 350 / 100 gives 3 rolls; anything below 100
		// gives no rolls.
		for (int i = 0; i < dungeon.ProgressDistance / 100; ++i)
		{
			// Range with int bounds returns 0 to 99, so the branches split 40/20/20/20: 0-39
			// attack, 40-59 heal, 60-79 counter, 80-99 charge.
			int randChance = UnityEngine.Random.Range(0, 100);
			if (randChance < 40)
			{
				player.AddBooster(cardPacks[0].Name);
				cardPacks[0].Count += 1;
				totalBoosterCount++;
			}
			else if (randChance < 60)
			{
				player.AddBooster(cardPacks[1].Name);
				cardPacks[1].Count += 1;
				totalBoosterCount++;
			}
			else if (randChance < 80)
			{
				player.AddBooster(cardPacks[2].Name);
				cardPacks[2].Count += 1;
				totalBoosterCount++;
			}
			else
			{
				player.AddBooster(cardPacks[3].Name);
				cardPacks[3].Count += 1;
				totalBoosterCount++;
			}
		}

		// With no rolls the boosterViewList key is never added, so its absence in the table means
		// no boosters were won.
		if (totalBoosterCount <= 0)
			return;

		List<Hashtable> boosterViewList = new List<Hashtable>();
		_parameter.Add("boosterViewList", boosterViewList);
		for (int i = 0;i < cardPacks.Length; ++i)
		{
			// Packs never rolled are skipped, so the list holds only kinds with a count of at
			// least one.
			if (cardPacks[i].Count <= 0)
				continue;

			Hashtable cardParam = new Hashtable();
			cardParam.Add("count", cardPacks[i].Count );
			cardParam.Add("card", cardPacks[i].CardBooster.GetCardHashtable());
			boosterViewList.Add(cardParam);
		}
	}

	/// <summary>
	/// Adds affection from the kill count to the current partner and compares Level before and
	/// after. On a level change it adds the level-up, tier and skill entries; otherwise only
	/// affectionValue and isPartnerLvUp are added.
	/// </summary>
	private void CalculateAffection(Hashtable _parameter)
	{
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
		ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

		prevHp = partner.HP;
		prevAttack = partner.Attack;
		prevLevel = partner.Level;

		// Grows a little faster than linearly and is truncated: 10 monsters gives 10^1.2 ≈ 15.85,
		// so 15, and 0 monsters gives 0.
		int affectionValue = (int)Mathf.Pow((float)dungeon.MonsterDefeated, 1.2f);
		partner.CurrentAffection += affectionValue;

		// parameters
		_parameter.Add("affectionValue", affectionValue);
		_parameter.Add("isPartnerLvUp", (prevLevel != partner.Level));

		if (prevLevel != partner.Level)
		{
			bool hasLimitBreak = (partner.LimitBreakLevel > 0);
			bool isNewLikeLevel = (partner.Level >= partner.LikeLevel && prevLevel < partner.LikeLevel);
			bool isNewLoveLevel = (partner.Level >= partner.LoveLevel && prevLevel < partner.LoveLevel);
			// A jump that passes both thresholds reports only the Love tier, which also keeps the
			// skill keys below from being added twice.
			isNewLikeLevel = (isNewLoveLevel) ? false : isNewLikeLevel;

			_parameter.Add("isLimitBreak", hasLimitBreak);
			_parameter.Add("isAffectionUpLike", isNewLikeLevel);
			_parameter.Add("isAffectionUpLove", isNewLoveLevel);

			_parameter.Add("level", partner.Level);
			_parameter.Add("attack", partner.Attack);
			_parameter.Add("hp", partner.HP);
			_parameter.Add("prevLevel", prevLevel);
			_parameter.Add("prevAttack", prevAttack);
			_parameter.Add("prevHp", prevHp);
			_parameter.Add("resource", partner.ResourceName);
			_parameter.Add("name", partner.Name);

			// Tier suffix for the current level, checked in rising order so Love overrides Like.
			string affection = "_Normal";
			if (partner.Level >= partner.LikeLevel)
			{
				affection = "_Like";
			}
			if (partner.Level >= partner.LoveLevel)
			{
				affection = "_Love";
			}
			_parameter.Add("affection", affection);

			if (isNewLikeLevel)
			{
				_parameter.Add("skillName", partner.LikeSkill);
				_parameter.Add("skillValue", partner.LikeSkillRate);
				_parameter.Add("hasLikeSkill", true);
				_parameter.Add("hasLoveSkill", false);
			}

			if (isNewLoveLevel)
			{
				// A partner whose LoveSkill is the string None reports its Like skill instead,
				// with LikeSkillRate as the value.
				if (partner.LoveSkill == "None")
				{
					_parameter.Add("skillName", partner.LikeSkill);
					_parameter.Add("skillValue", partner.LikeSkillRate);
					_parameter.Add("hasLoveSkill", false);
					_parameter.Add("hasLikeSkill", true);
				}else
				{
					_parameter.Add("skillName", partner.LoveSkill);
					_parameter.Add("skillValue", partner.LoveSkillCountBase);
					_parameter.Add("hasLikeSkill", false);
					_parameter.Add("hasLoveSkill", true);
				}
			}

			// Achievements Max Affection Count
			ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetMaxAffectionCount();
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
		}
	}

	/// <summary>
	/// Closes the partner level-up popup and, when the TutorialDungeonClear flag check passes,
	/// starts that tutorial script.
	/// </summary>
	public void OnClickPopUpOKLevelUp(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
		BroadCastViewMessage("HidePartnerLevelUp", new Hashtable());

		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		if (player.CheckForGameFlag("TutorialDungeonClear"))
		{
			Hashtable param = new Hashtable();
			param.Add("script", "TutorialDungeonClear_1");
			ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
		}
	}

	public void OnClickOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
		// A coroutine runs up to its first yield immediately, so ProcessDungeonExit has already
		// changed the dungeon data when SaveGameData runs below.
		StartCoroutine(TransitionToCampScene());

		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
	}

	public IEnumerator TransitionToCampScene()
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.ProcessDungeonExit();

		Hashtable _parameter = new Hashtable();
		_parameter.Add("color", Color.black);
		_parameter.Add("duration", 1.0f);
		_parameter.Add("isDeactive", false);

		BroadCastViewMessage("ShowFadeIn", _parameter);

		// Dungeon Result
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("stageClear",ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CurrentDistance.ToString());

		// wait 1.1 seconds, and close
		yield return new WaitForSeconds(1.1f);

		// Loaded only after the 1.1 second wait, so the 1.0 second fade has finished first.
		Application.LoadLevel("CampScene");
	}

	public void OnClickTutorialOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("FirstDungeonClear");
	}



	///
	/// Advertisement Handlers
	/// 
	public void OnAdvertisementSuccess()
	{
		// Credits rewardGold a second time; Start already credited it once, so the run's total is
		// twice rewardGold, the figure sent as gold below.
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		player.Gold += rewardGold;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();

		Hashtable _parameter = new Hashtable();
		_parameter.Add("gold", rewardGold * 2);
		ZZScene.Instance.BroadCastViewMessage("UpdateRewardGold", _parameter);
		ZZScene.Instance.BroadCastViewMessage("HideAdvertisementButton", _parameter);

		_parameter = new Hashtable();
		_parameter.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("Reward_DoubleGold_text")));
		_parameter.Add("isYesNo", false);
		
		BroadCastViewMessage("ShowPopUp", _parameter);

		// Increment goldObtained for achievements
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", rewardGold);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
	}

	public void OnAdvertisementFailure()
	{
	
	}

	public void OnClickPopUpOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
		ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
	}

}
