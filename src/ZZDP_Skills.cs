using UnityEngine;
using System;
using System.Collections.Generic;
using GameDefine;

/// <summary>
/// The skill engine of a dungeon run: the player's active and passive skills, the level-up choices,
/// the partner's like and love skills, the enemy's actions and the stun counters. It is part of the
/// saved game, so it holds only plain fields.
/// Table formats it reads (every cell a string):
/// - Active (AS_) and passive (PS_) skills: Prerequisites lists who may learn the skill on level-up
///   and from which level, "Job=Level,Job=Level"; the job "All" means every job, a blank cell none.
///   A learned skill is not offered again, except the additive passives psMaxHP:, psAttack: and
///   psExpBonus:, and an active skill is offered only while an active slot is free.
/// - Arg1 of a heal or an enemy's gain: a negative value is a percentage of the base (-30 heals 30%
///   of max HP), a positive one a flat amount; psMaxHP:, psAttack: and psExpBonus: add Arg1 as it
///   is. Arg1 of a player damage skill is a card value (damage =
///   Attack × Arg1 / 1000, as a card); of a partner damage skill a rate on the partner's attack
///   (-150 is 150%, 20 is attack + 20). Stuns give the turns in Arg1, enhancements the card type
///   ("All" or a CardBattleType name) in Arg1 and the percentage in Arg2.
/// - Partner like skills use the selectors pls* (plsInflictDamage:, plsHeal:, plsEnhanceCard:,
///   plsStun:, plsAdjustPartnerAttack:, plsSkillRateUp:, plsDrain:), love skills pps*.
/// - Enemy actions: an enemy's AttackPattern and AngryPattern are comma-separated Enemyskills names
///   played in turn, Enemy.AttackCount being the position (AttackStart picks a random start, rage
///   starts the angry pattern from its first entry); AngryBuff is one Enemyskills name or "None".
///   An enemy skill's selector is "es" plus an EnemySkillType name without its prefix plus ":"
///   (esNormalAttack:, esDrain:, ...). Arg1 is the attack rate for the attacks (-100 is 100% of the
///   enemy's attack), the percentage of current HP taken for esDeath:, the turns for the stuns, the
///   dialog number for esDialog: (text key Enemy_dialog_n), the card type ("All" or a type) for
///   esDiscard:, and the amount for esHeal:, esAttackUp:, esDefenceUp: and esBuff: (Arg2: defence).
/// </summary>
public class ZZDP_Skills
{
	/// <summary>
	/// Active skill slots; the battle views show exactly three, null being an empty slot.
	/// </summary>
	public const int ActiveSkillSlotNumber = 3;

	private List<ZZDP_Skill> activeSkills = new List<ZZDP_Skill>();
	private List<ZZDP_Skill> passiveSkills = new List<ZZDP_Skill>();
	private List<ZZDP_Skill> battleSkillStack = new List<ZZDP_Skill>();

	// Every level-up skill of the job / those open at the player's level / the choices shown.
	private List<ZZDP_Skill> jobLevelUpSkills = new List<ZZDP_Skill>();
	private List<ZZDP_Skill> levelUpSkillPool = new List<ZZDP_Skill>();
	private List<ZZDP_Skill> levelUpSelectPool = new List<ZZDP_Skill>();

	private int currentDamage;

	private EnemySkillType enemySkill = EnemySkillType.kEnemySkillType_NormalAttack;
	private string enemySkillName;

	private int enemyStunCounter;
	private int partnerStunCounter;
	private int playerStunCounter;

	private int partnerAttackBonus = 1;
	private int partnerAttackRateBonus;
	private float partnerSkillRateBonus = 1.0f;

	private PartnerSkillType partnerSkill = PartnerSkillType.kPartnerSkillType_NoAction;
	private PlayerSkillType playerSkill = PlayerSkillType.kPlayerSkillType_NormalAttack;

	private bool isLoveSkillAvailable = true;

	public ZZDP_Skills()
	{
	}

	//--------
	// Properties

	/// <summary>
	/// ActiveSkillSlotNumber slots; the job's base skill is slot 0, null is an empty slot.
	/// </summary>
	public List<ZZDP_Skill> ActiveSkills
	{
		get { return activeSkills; }
		set { activeSkills = value; }
	}

	public List<ZZDP_Skill> PassiveSkills
	{
		get { return passiveSkills; }
		set { passiveSkills = value; }
	}

	/// <summary>
	/// Skills in effect for the current battle; Count holds the enemy turns each has left.
	/// </summary>
	public List<ZZDP_Skill> BattleSkillStack
	{
		get { return battleSkillStack; }
		set { battleSkillStack = value; }
	}

	/// <summary>
	/// The ZZDP_Player.LevelUpSlotNumber choices shown on level-up; null when fewer are left.
	/// </summary>
	public List<ZZDP_Skill> LevelUpSelectPool
	{
		get { return levelUpSelectPool; }
		set { levelUpSelectPool = value; }
	}

	/// <summary>
	/// The last damage a skill, a partner or the enemy dealt, for the states to show.
	/// </summary>
	public int CurrentDamage
	{
		get { return currentDamage; }
		set { currentDamage = value; }
	}

	public EnemySkillType EnemySkill
	{
		get { return enemySkill; }
		set { enemySkill = value; }
	}

	public string EnemySkillName
	{
		get { return enemySkillName; }
		set { enemySkillName = value; }
	}

	/// <summary>
	/// Enemy turns still to be skipped.
	/// </summary>
	public int EnemyStunCounter
	{
		get { return enemyStunCounter; }
		set { enemyStunCounter = value; }
	}

	/// <summary>
	/// Partner turns still to be skipped.
	/// </summary>
	public int PartnerStunCounter
	{
		get { return partnerStunCounter; }
		set { partnerStunCounter = value; }
	}

	/// <summary>
	/// Player turns still to be skipped.
	/// </summary>
	public int PlayerStunCounter
	{
		get { return playerStunCounter; }
		set { playerStunCounter = value; }
	}

	/// <summary>
	/// Extra experience per won battle: the sum of the learned psExpBonus: skills.
	/// </summary>
	public int ExpBonus
	{
		get { return SumPassiveArg1("psExpBonus:"); }
	}

	public int PartnerAttackBonus
	{
		get { return partnerAttackBonus; }
		set { partnerAttackBonus = value; }
	}

	/// <summary>
	/// A positive value multiplies the partner's hit chance for one partner turn; 0 is no bonus.
	/// </summary>
	public int PartnerAttackRateBonus
	{
		get { return partnerAttackRateBonus; }
		set { partnerAttackRateBonus = value; }
	}

	/// <summary>
	/// Multiplies the chance of the partner's like skill for one partner turn.
	/// </summary>
	public float PartnerSkillRateBonus
	{
		get { return partnerSkillRateBonus; }
		set { partnerSkillRateBonus = value; }
	}

	public PartnerSkillType PartnerSkill
	{
		get { return partnerSkill; }
		set { partnerSkill = value; }
	}

	public PlayerSkillType PlayerSkill
	{
		get { return playerSkill; }
		set { playerSkill = value; }
	}

	/// <summary>
	/// One love skill per player turn: using one closes it, the end of the player turn opens it.
	/// </summary>
	public bool IsLoveSkillAvailable
	{
		get { return isLoveSkillAvailable; }
		set { isLoveSkillAvailable = value; }
	}
	// Properties End
	//--------

	/// <summary>
	/// Starts a run of the job: its base skill in slot 0, the other active slots empty and no
	/// passive skills. It does not touch the player, which may still be under construction.
	/// </summary>
	public void SetBaseSkill(ZZDP_Skill _skill)
	{
		ActiveSkills = new List<ZZDP_Skill>();
		ActiveSkills.Add(_skill);
		for(int i = 1; i < ActiveSkillSlotNumber; i++)
		{
			ActiveSkills.Add(null);
		}

		PassiveSkills = new List<ZZDP_Skill>();
	}

	/// <summary>
	/// Collects the active and passive skills whose Prerequisites name the job (or "All") and opens
	/// those of level 1.
	/// </summary>
	public void SetLevelUpSkillPoolWithJob(ZZDP_Job _job)
	{
		jobLevelUpSkills = new List<ZZDP_Skill>();

		AddJobLevelUpSkills(ZZDataContainer_DNG.Instance.Activeskills, _job.Name);
		AddJobLevelUpSkills(ZZDataContainer_DNG.Instance.Passiveskills, _job.Name);

		AdjustLevelUpSkillPoolWithLevel(1);
	}

	private void AddJobLevelUpSkills(Dictionary<string, object> _table, string _jobName)
	{
		foreach(string skillName in _table.Keys)
		{
			ZZDP_Skill skill = new ZZDP_Skill(skillName, _jobName);
			if(skill.IsEnabled && GetRequiredLevel(skill) != int.MaxValue)
			{
				jobLevelUpSkills.Add(skill);
			}
		}
	}

	/// <summary>
	/// The level from which the skill's job may learn it, read from Prerequisites
	/// ("Job=Level,..."); int.MaxValue when the job is not listed.
	/// </summary>
	private int GetRequiredLevel(ZZDP_Skill _skill)
	{
		if(string.IsNullOrEmpty(_skill.Prereq)) return int.MaxValue;

		foreach(string entry in _skill.Prereq.Split(','))
		{
			string[] tokens = entry.Split('=');
			if(tokens[0] == _skill.JobName || tokens[0] == "All")
			{
				return int.Parse(tokens[1]);
			}
		}

		return int.MaxValue;
	}

	/// <summary>
	/// Opens the job's level-up skills up to the given level.
	/// </summary>
	public void AdjustLevelUpSkillPoolWithLevel(int _level)
	{
		levelUpSkillPool = jobLevelUpSkills.FindAll(item => GetRequiredLevel(item) <= _level);
	}

	/// <summary>
	/// Draws ZZDP_Player.LevelUpSlotNumber different choices at random from the open skills the
	/// player can still learn; slots left over stay null.
	/// </summary>
	public void ProcessLevelUpSelectPool()
	{
		List<ZZDP_Skill> candidates = levelUpSkillPool.FindAll(IsLearnable);

		LevelUpSelectPool = new List<ZZDP_Skill>();
		for(int i = 0; i < ZZDP_Player.LevelUpSlotNumber; i++)
		{
			if(candidates.Count == 0)
			{
				LevelUpSelectPool.Add(null);
				continue;
			}

			int index = UnityEngine.Random.Range(0, candidates.Count);
			LevelUpSelectPool.Add(candidates[index]);
			candidates.RemoveAt(index);
		}
	}

	private bool IsLearnable(ZZDP_Skill _skill)
	{
		if(_skill.Name.StartsWith("AS_"))
		{
			return ActiveSkills.Contains(null) && ActiveSkills.Find(item => item != null && item.Name == _skill.Name) == null;
		}

		if(IsAdditivePassive(_skill)) return true;

		return PassiveSkills.Find(item => item.Name == _skill.Name) == null;
	}

	private bool IsAdditivePassive(ZZDP_Skill _skill)
	{
		return _skill.SelectorSkill == "psMaxHP:" || _skill.SelectorSkill == "psAttack:" || _skill.SelectorSkill == "psExpBonus:";
	}

	public ZZDP_Skill GetLevelUpSkillAtIndex(int _index)
	{
		return LevelUpSelectPool[_index];
	}

	/// <summary>
	/// Learns the choice at _index: an active skill goes to the first empty slot, a passive one to
	/// the passive list. The choices are used up, and max HP and attack are recalculated.
	/// </summary>
	public void AddLevelUpSkillWithIndex(int _index)
	{
		ZZDP_Skill chosen = LevelUpSelectPool[_index];
		ZZDP_Skill skill = new ZZDP_Skill(chosen.Name, chosen.JobName);

		if(skill.Name.StartsWith("AS_"))
		{
			ActiveSkills[ActiveSkills.IndexOf(null)] = skill;
		}
		else
		{
			PassiveSkills.Add(skill);
		}

		LevelUpSelectPool = new List<ZZDP_Skill>();

		CalculateHP();
		CalculateAttack();
	}

	/// <summary>
	/// Max HP = the job's base HP + the partner's HP + the learned psMaxHP: skills. Current HP is
	/// kept, but not above the new maximum.
	/// </summary>
	public void CalculateHP()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		player.MaxHP = player.BaseHP + GetPartnerHPBonus() + SumPassiveArg1("psMaxHP:");
		player.CurrentHP = player.CurrentHP;
	}

	/// <summary>
	/// Attack = the job's base attack + the partner's attack + the learned psAttack: skills.
	/// </summary>
	public void CalculateAttack()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		player.Attack = player.BaseAttack + GetPartnerAttackBonus() + SumPassiveArg1("psAttack:");
	}

	public int GetPartnerHPBonus()
	{
		return ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.HP;
	}

	public int GetPartnerAttackBonus()
	{
		return ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.Attack;
	}

	private int SumPassiveArg1(string _selector)
	{
		int sum = 0;
		foreach(ZZDP_Skill skill in PassiveSkills)
		{
			if(skill.SelectorSkill == _selector) sum += int.Parse(skill.Arg1);
		}
		return sum;
	}

	/// <summary>
	/// The first learned passive skill with the selector, or null.
	/// </summary>
	public ZZDP_Skill SearchPassiveSkill(string _selector)
	{
		return PassiveSkills.Find(item => item.SelectorSkill == _selector);
	}

	/// <summary>
	/// Whether the skill can be used now, its cooldown aside: its Phase must include the current
	/// game mode (battle, dungeon or box), a love skill needs IsLoveSkillAvailable, and asFlee: does
	/// not work on a boss.
	/// </summary>
	public bool IsSkillAvailable(ZZDP_Skill _skill)
	{
		if(_skill == null || _skill.IsEnabled == false) return false;

		if((_skill.Phase & GetCurrentPhase()) == SkillPhase.None) return false;

		if(_skill.SelectorSkill.StartsWith("pps")) return IsLoveSkillAvailable;

		if(_skill.SelectorSkill == "asFlee:")
		{
			return ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Type != MonsterType.MT_Boss;
		}

		return true;
	}

	private SkillPhase GetCurrentPhase()
	{
		switch(ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode)
		{
			case GameMode.GM_Battle:
				return SkillPhase.Battle;
			case GameMode.GM_Dungeon:
				return SkillPhase.Dungeon;
			case GameMode.GM_Box:
				return SkillPhase.Box;
		}
		return SkillPhase.None;
	}

	/// <summary>
	/// Fills the cooldown of every active skill by _count turns (clamped by ZZDP_Skill).
	/// </summary>
	public void AdjustCoolTime(int _count)
	{
		foreach(ZZDP_Skill skill in ActiveSkills)
		{
			if(skill != null) skill.CurrentCoolTime += _count;
		}
	}

	/// <summary>
	/// Applies the active skill in slot _index to the data; the player-turn state then shows it.
	/// asInflictDamage: and asDrain: deal their damage here and leave it in CurrentDamage.
	/// asRedraw:, asReplenish:, asChainAttack:, asFlee: and asFindTreasure: change nothing here;
	/// the state does all of their work. The caller resets the cooldown.
	/// </summary>
	public void ExecuteActiveSkillAtIndex(int _index)
	{
		ZZDP_Skill skill = ActiveSkills[_index];
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		switch(skill.SelectorSkill)
		{
			case "asHeal:":
				game.dungeon.ProcessPlayerHealWithAmount(int.Parse(skill.Arg1));
				break;
			case "asSummonGuard:":
			case "asSummonCounter:":
				SummonCard(ZZDP_Card.CardBattleType.Counter, skill);
				break;
			case "asSummonCharge:":
				SummonCard(ZZDP_Card.CardBattleType.Charge, skill);
				break;
			case "asSummonHeal:":
				SummonCard(ZZDP_Card.CardBattleType.Heal, skill);
				break;
			case "asSummonAttack:":
				SummonCard(ZZDP_Card.CardBattleType.Attack, skill);
				break;
			case "asDualCard:":
				PlayerSkill = PlayerSkillType.kPlayerSkillType_DualCard;
				break;
			case "asDoubleCard:":
				game.battle.SkillRate = int.Parse(skill.Arg1) / 100.0f;
				break;
			case "asReduceDamage:":
				ZZDP_Skill stacked = new ZZDP_Skill(skill.Name, skill.JobName);
				stacked.Count = int.Parse(skill.Arg2);
				BattleSkillStack.Add(stacked);
				break;
			case "asInflictDamage:":
				CurrentDamage = GetPlayerSkillDamage(skill);
				game.battle.Enemy.CurrentHP -= CurrentDamage;
				break;
			case "asDrain:":
				CurrentDamage = GetPlayerSkillDamage(skill);
				game.battle.Enemy.CurrentHP -= CurrentDamage;
				game.player.CurrentHP += CurrentDamage;
				break;
			case "asArcaneLore:":
				AdjustCoolTime(int.Parse(skill.Arg1));
				break;
			case "asAdjustPartnerAttack:":
				AdjustPartnerAttack(skill);
				break;
			case "asAdjustPartnerSkillRate:":
				PartnerSkillRateBonus = int.Parse(skill.Arg1) / 100.0f;
				break;
			case "asStun:":
				EnemyStunCounter = int.Parse(skill.Arg1);
				break;
			case "asMasterKey:":
				// Every miss card of the box becomes the card type named in Arg1.
				ZZDP_Card.CardBoxType boxType = (ZZDP_Card.CardBoxType)Enum.Parse(typeof(ZZDP_Card.CardBoxType), skill.Arg1);
				List<ZZDP_Card.CardBoxType> handBox = game.player.HandBox;
				for(int i = 0; i < handBox.Count; i++)
				{
					if(handBox[i] == ZZDP_Card.CardBoxType.Miss) handBox[i] = boxType;
				}
				break;
		}
	}

	/// <summary>
	/// Turns a random hand card into a card of the type, worth Arg1, keeping its distance, and
	/// records its position in ActiveSkillChangeCardIndex for the state to flash.
	/// </summary>
	private void SummonCard(ZZDP_Card.CardBattleType _type, ZZDP_Skill _skill)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		int index = UnityEngine.Random.Range(0, player.Hand.Count);
		ZZDP_Card card = player.Hand[index];
		player.Hand[index] = new ZZDP_Card(_type, card.PackType, card.CardDistance, int.Parse(_skill.Arg1));
		player.ActiveSkillChangeCardIndex = index;
	}

	/// <summary>
	/// Damage of a player skill: a card of value Arg1 (Attack × Arg1 / 1000), as the enemy takes it.
	/// </summary>
	private int GetPlayerSkillDamage(ZZDP_Skill _skill)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		return GetDamageToEnemy((int)(player.Attack * int.Parse(_skill.Arg1) / 1000.0f));
	}

	/// <summary>
	/// Damage of a partner skill: Arg1 as a rate on the partner's attack (-150 is 150%, 20 is
	/// attack + 20), as the enemy takes it.
	/// </summary>
	private int GetPartnerSkillDamage(ZZDP_Skill _skill)
	{
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;

		int rate = int.Parse(_skill.Arg1);
		return GetDamageToEnemy((rate < 0) ? GetAmount(rate, partner.Attack) : partner.Attack + rate);
	}

	/// <summary>
	/// A hit less the enemy's defence, spread ±10%, at least 1.
	/// </summary>
	private int GetDamageToEnemy(int _damage)
	{
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;

		int damage = _damage - battle.GetEnemyDefence(_damage);
		damage = battle.AdjustDamage(damage);
		if(damage <= 0) damage = 1;

		return damage;
	}

	/// <summary>
	/// A negative value is that percentage of the base (-30 of 200 is 60), a positive one itself.
	/// </summary>
	private int GetAmount(int _value, int _base)
	{
		if(_value < 0)
		{
			return (int)(_base * (Mathf.Abs(_value) / 100.0f));
		}
		return _value;
	}

	/// <summary>
	/// Sets the enhancement (Arg2 percent) of the card type in Arg1, or of all four for "All".
	/// It lasts until the end of the next player turn.
	/// </summary>
	private void EnhanceCard(ZZDP_Skill _skill)
	{
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		float enhance = int.Parse(_skill.Arg2) / 100.0f;
		bool all = _skill.Arg1 == "All";

		if(all || _skill.Arg1 == "Attack") battle.AttackEnhance = enhance;
		if(all || _skill.Arg1 == "Counter") battle.CounterEnhance = enhance;
		if(all || _skill.Arg1 == "Heal") battle.HealEnhance = enhance;
		if(all || _skill.Arg1 == "Charge") battle.ChargeEnhance = enhance;
	}

	/// <summary>
	/// Arg1 becomes the partner's attack bonus (-200 is 200%, 20 is attack + 20) and a non-blank
	/// Arg2 multiplies its hit chance, both until the end of the next partner turn.
	/// </summary>
	private void AdjustPartnerAttack(ZZDP_Skill _skill)
	{
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;

		partner.AttackBonus = int.Parse(_skill.Arg1);
		if(string.IsNullOrEmpty(_skill.Arg2) == false)
		{
			PartnerAttackRateBonus = int.Parse(_skill.Arg2);
		}
	}

	/// <summary>
	/// The partner's love skill, used by the player. ppsInflictDamage: and ppsDrain: only set
	/// CurrentDamage, which the player-turn state takes off the enemy; ppsDrain: heals the player
	/// by it here. ppsRedraw:, ppsReplenish: and ppsFindMonster: are the state's work.
	/// </summary>
	public void ExecutePartnerActiveSkillWithName(string _name)
	{
		ZZDP_Skill skill = new ZZDP_Skill(_name);
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		IsLoveSkillAvailable = false;

		switch(skill.SelectorSkill)
		{
			case "ppsHeal:":
				game.dungeon.ProcessPlayerHealWithAmount(int.Parse(skill.Arg1));
				break;
			case "ppsEnhanceCard:":
				EnhanceCard(skill);
				break;
			case "ppsInflictDamage:":
				CurrentDamage = GetPartnerSkillDamage(skill);
				break;
			case "ppsDrain:":
				CurrentDamage = GetPartnerSkillDamage(skill);
				game.player.CurrentHP += CurrentDamage;
				break;
			case "ppsStun:":
				EnemyStunCounter = int.Parse(skill.Arg1);
				break;
			case "ppsSkillRateUp:":
				PartnerSkillRateBonus = int.Parse(skill.Arg1) / 100.0f;
				break;
			case "ppsAdjustPartnerAttack:":
				AdjustPartnerAttack(skill);
				break;
		}
	}

	/// <summary>
	/// The partner's like skill, rolled in the partner turn. Sets PartnerSkill for the state;
	/// InflictDamage and Drain only set CurrentDamage, which the state takes off the enemy, and
	/// Drain heals the player by it here.
	/// </summary>
	public void ExecutePartnerSkillWithName(string _name)
	{
		ZZDP_Skill skill = new ZZDP_Skill(_name);
		ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		switch(skill.SelectorSkill)
		{
			case "plsInflictDamage:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_InflictDamage;
				CurrentDamage = GetPartnerSkillDamage(skill);
				break;
			case "plsHeal:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_Heal;
				game.dungeon.ProcessPlayerHealWithAmount(int.Parse(skill.Arg1));
				break;
			case "plsEnhanceCard:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_EnhanceCard;
				EnhanceCard(skill);
				break;
			case "plsStun:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_Stun;
				EnemyStunCounter = int.Parse(skill.Arg1);
				break;
			case "plsAdjustPartnerAttack:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_AdjustPartnerAttack;
				AdjustPartnerAttack(skill);
				break;
			case "plsSkillRateUp:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_SkillRateUp;
				PartnerSkillRateBonus = int.Parse(skill.Arg1) / 100.0f;
				break;
			case "plsDrain:":
				PartnerSkill = PartnerSkillType.kPartnerSkillType_Drain;
				CurrentDamage = GetPartnerSkillDamage(skill);
				game.player.CurrentHP += CurrentDamage;
				break;
		}
	}

	/// <summary>
	/// Plays the enemy's next action: the entry at AttackCount of its pattern (the angry one once
	/// it is angry), then moves AttackCount on.
	/// </summary>
	public void ExecuteEnemySkill()
	{
		ZZDP_Enemy enemy = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy;

		string[] actions = (enemy.IsAngry ? enemy.ActionsAngry : enemy.Actions).Split(',');
		string skillName = actions[enemy.AttackCount % actions.Length];
		enemy.AttackCount += 1;

		ExecuteEnemySkillWithName(skillName);
	}

	/// <summary>
	/// Plays the enemy's AngryBuff skill when it turns angry.
	/// </summary>
	public void ExecuteEnemyAngryBuff()
	{
		ExecuteEnemySkillWithName(ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.AngryBuff);
	}

	/// <summary>
	/// Sets EnemySkill and EnemySkillName and applies the skill; the enemy-turn state shows it
	/// afterwards. Attacks go through ZZDP_Battle.ProcessEnemyAttackWithRate, which takes the HP
	/// and sets CurrentDamage.
	/// </summary>
	private void ExecuteEnemySkillWithName(string _name)
	{
		ZZDP_Skill skill = new ZZDP_Skill(_name);
		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Enemy enemy = battle.Enemy;

		string selector = skill.SelectorSkill;
		EnemySkill = (EnemySkillType)Enum.Parse(typeof(EnemySkillType), "kEnemySkillType_" + selector.Substring(2, selector.Length - 3));
		EnemySkillName = skill.Name;

		switch(EnemySkill)
		{
			case EnemySkillType.kEnemySkillType_NormalAttack:
			case EnemySkillType.kEnemySkillType_CriticalAttack:
			case EnemySkillType.kEnemySkillType_DoubleAttack:
			case EnemySkillType.kEnemySkillType_Damage:
				battle.ProcessEnemyAttackWithRate(int.Parse(skill.Arg1));
				break;
			case EnemySkillType.kEnemySkillType_Drain:
				enemy.CurrentHP += battle.ProcessEnemyAttackWithRate(int.Parse(skill.Arg1));
				break;
			case EnemySkillType.kEnemySkillType_Death:
				CurrentDamage = (int)(player.CurrentHP * (int.Parse(skill.Arg1) / 100.0f));
				player.CurrentHP -= CurrentDamage;
				break;
			case EnemySkillType.kEnemySkillType_Stun:
				PlayerStunCounter = int.Parse(skill.Arg1);
				break;
			case EnemySkillType.kEnemySkillType_StunAll:
				PlayerStunCounter = int.Parse(skill.Arg1);
				PartnerStunCounter = int.Parse(skill.Arg1);
				break;
			case EnemySkillType.kEnemySkillType_PartnerDisable:
				PartnerStunCounter = int.Parse(skill.Arg1);
				break;
			case EnemySkillType.kEnemySkillType_Dialog:
				enemy.CurrentDialog = skill.Arg1;
				break;
			case EnemySkillType.kEnemySkillType_Discard:
				player.DiscardIndex.Clear();
				player.DiscardCardWithType(skill.Arg1);
				break;
			case EnemySkillType.kEnemySkillType_Heal:
				enemy.CurrentHP += GetAmount(int.Parse(skill.Arg1), enemy.MaxHP);
				break;
			case EnemySkillType.kEnemySkillType_AttackUp:
				enemy.Attack += GetAmount(int.Parse(skill.Arg1), enemy.Attack);
				break;
			case EnemySkillType.kEnemySkillType_DefenceUp:
				enemy.Defence += GetAmount(int.Parse(skill.Arg1), enemy.Defence);
				break;
			case EnemySkillType.kEnemySkillType_Buff:
				enemy.Attack += GetAmount(int.Parse(skill.Arg1), enemy.Attack);
				enemy.Defence += GetAmount(int.Parse(skill.Arg2), enemy.Defence);
				break;
		}
	}

	/// <summary>
	/// After each enemy turn: every skill on the battle stack loses a turn, and those at 0 go.
	/// </summary>
	public void DecrementBattleSkillCount()
	{
		foreach(ZZDP_Skill skill in BattleSkillStack)
		{
			skill.Count -= 1;
		}
		BattleSkillStack.RemoveAll(item => item.Count <= 0);
	}
}
