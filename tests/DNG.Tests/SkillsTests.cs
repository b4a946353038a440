/*
 * Tests the skill engine and the achievements on a freshly initialised game with the real tables.
 * The constructor calls Game.Init, so every test starts with AS_Heal in active slot 0 and two
 * empty slots. Fight puts the game in battle mode, clears and reloads the battle info, and places
 * the named enemy. Tests then call skill, battle and dungeon methods directly and read back
 * cooldowns, slots, level-up pools, damage, stun counters and enemy patterns.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The rules of the skill engine (ZZDP_Skills) and of the achievements, through the game's own
/// calls on a fresh game with the real tables.
/// </summary>
public class SkillsTests : GameTest
{
	public SkillsTests()
	{
		Game.Init();
	}

	ZZDP_Skills Skills
	{
		get { return Game.skills; }
	}

	/// <summary>
	/// A battle against the named enemy, as PrepareBattle leaves it.
	/// </summary>
	ZZDP_Enemy Fight(string _enemy)
	{
		// The mode is set first because skill availability depends on it. Cleanup runs before
		// loading so counters from an earlier battle, such as stun, start at zero.
		Game.Mode = GameMode.GM_Battle;
		Game.battle.ProcessBattleCleanup();
		Game.battle.LoadBattleInfo();
		Game.battle.Enemy = new ZZDP_Enemy(_enemy);
		return Game.battle.Enemy;
	}

	// ---- cooldown

	[Fact]
	public void CoolTimeFillsOneTurnAtATimeUpToItsMaximum()
	{
		ZZDP_Skill heal = Skills.ActiveSkills[0];

		// One turn adds 1. Ten turns stop at MaxCoolTime rather than going above it.
		Skills.AdjustCoolTime(1);
		Assert.Equal(1, heal.CurrentCoolTime);

		Skills.AdjustCoolTime(10);
		Assert.Equal(heal.MaxCoolTime, heal.CurrentCoolTime);
	}

	[Fact]
	public void NewRunResetsSkillsToTheChargingBaseSkill()
	{
		Skills.AdjustCoolTime(10);
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_Stun");
		Skills.PassiveSkills.Add(new ZZDP_Skill("PS_MaxHP"));

		// Starting a new run puts back AS_Heal with zero cooldown, empties slots 1 and 2, and
		// drops every passive.
		Game.dungeon.PlayerDataCleanup();

		Assert.Equal(new string[] { "AS_Heal", null, null }, Skills.ActiveSkills.ConvertAll(item => item == null ? null : item.Name));
		Assert.Equal(0, Skills.ActiveSkills[0].CurrentCoolTime);
		Assert.Empty(Skills.PassiveSkills);
	}

	[Fact]
	public void ArcaneLoreChargesTheActiveSkills()
	{
		Fight("E_Rabbit");
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_ArcaneLore");

		Skills.ExecuteActiveSkillAtIndex(1);

		// ArcaneLore raises slot 0's cooldown from 0 to 2.
		Assert.Equal(2, Skills.ActiveSkills[0].CurrentCoolTime);
	}

	// ---- availability

	[Fact]
	public void SkillIsAvailableOnlyInTheModesOfItsPhase()
	{
		ZZDP_Skill findTreasure = new ZZDP_Skill("AS_FindTreasure");

		Game.Mode = GameMode.GM_Battle;
		// FindTreasure belongs to the dungeon phase, so it is unavailable in battle mode.
		Assert.False(Skills.IsSkillAvailable(findTreasure));

		Game.Mode = GameMode.GM_Dungeon;
		Assert.True(Skills.IsSkillAvailable(findTreasure));
	}

	[Fact]
	public void LoveSkillIsAvailableOncePerPlayerTurn()
	{
		Fight("E_Rabbit");
		ZZDP_Skill love = new ZZDP_Skill("PA_LoveHeal");

		// After one use the love skill stays unavailable until PlayerTurnCleanup ends the player's
		// turn.
		Skills.ExecutePartnerActiveSkillWithName("PA_LoveHeal");
		Assert.False(Skills.IsSkillAvailable(love));

		Game.battle.PlayerTurnCleanup();
		Assert.True(Skills.IsSkillAvailable(love));
	}

	[Fact]
	public void FleeDoesNotWorkOnABoss()
	{
		Fight("E_KingRabbit");
		// With the battle type set to boss, flee is refused.
		Game.battle.Type = GameDefine.MonsterType.MT_Boss;

		Assert.False(Skills.IsSkillAvailable(new ZZDP_Skill("AS_Flee")));
	}

	// ---- level-up

	[Fact]
	public void LevelUpOffersThreeDifferentSkillsOpenAtTheLevel()
	{
		Game.dungeon.ProcessPlayerLevelUp();
		Skills.ProcessLevelUpSelectPool();

		// A set of three names proves the three offers are all different.
		List<string> names = Skills.LevelUpSelectPool.ConvertAll(item => item.Name);
		Assert.Equal(ZZDP_Player.LevelUpSlotNumber, names.Count);
		Assert.Equal(3, new HashSet<string>(names).Count);
		// DungeonExplorer at level 2: AS_SummonHeal and the three additive passives.
		Assert.Subset(new HashSet<string> { "AS_SummonHeal", "PS_MaxHP", "PS_Attack", "PS_ExpBonus" }, new HashSet<string>(names));
	}

	[Fact]
	public void EveryJobHasThreeChoicesAtEveryLevel()
	{
		foreach(ZZDP_Job job in Game.player.JobPool)
		{
			Skills.SetBaseSkill(job.BaseSkill);
			Skills.SetLevelUpSkillPoolWithJob(job);
			// Each level draws a pool and learns the first offer, so learned skills and filled
			// slots keep shrinking the pool. A null entry would mean the pool ran short of three
			// choices.
			for(int level = 2; level <= 20; level++)
			{
				Skills.AdjustLevelUpSkillPoolWithLevel(level);
				Skills.ProcessLevelUpSelectPool();
				Assert.DoesNotContain(null, Skills.LevelUpSelectPool);
				Skills.AddLevelUpSkillWithIndex(0);
			}
		}
	}

	[Fact]
	public void LearningAnActiveSkillFillsTheFirstEmptySlot()
	{
		Skills.LevelUpSelectPool = new List<ZZDP_Skill> { new ZZDP_Skill("AS_SummonHeal", "DungeonExplorer") };

		ZZDP_Skill chosen = Skills.GetLevelUpSkillAtIndex(0);
		Skills.AddLevelUpSkillWithIndex(0);

		// Slot 0 holds AS_Heal, so the first empty slot is 1. Slot 2 stays empty, and the pool is
		// cleared once a choice is made.
		Assert.Equal(chosen.Name, Skills.ActiveSkills[1].Name);
		Assert.Null(Skills.ActiveSkills[2]);
		Assert.Empty(Skills.LevelUpSelectPool);
	}

	[Fact]
	public void LearningMaxHPRaisesMaxHP()
	{
		// HP is calculated first so the baseline includes everything already learned. PS_MaxHP
		// then adds exactly 20.
		Skills.CalculateHP();
		int maxHP = Game.player.MaxHP;
		Skills.LevelUpSelectPool = new List<ZZDP_Skill> { new ZZDP_Skill("PS_MaxHP", "DungeonExplorer") };

		Skills.AddLevelUpSkillWithIndex(0);

		Assert.Equal(maxHP + 20, Game.player.MaxHP);
	}

	[Fact]
	public void LearnedSkillsAndFullActiveSlotsLeaveThePool()
	{
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_SummonHeal");
		Skills.ActiveSkills[2] = new ZZDP_Skill("AS_Redraw");
		Skills.PassiveSkills.Add(new ZZDP_Skill("PS_Heal"));
		// Both active slots are full and PS_Heal is already learned. Each of twenty draws must
		// therefore offer only other passives, and repeating the draw keeps one lucky draw from
		// passing the test.
		Skills.AdjustLevelUpSkillPoolWithLevel(20);

		for(int i = 0; i < 20; i++)
		{
			Skills.ProcessLevelUpSelectPool();
			Assert.All(Skills.LevelUpSelectPool, item => Assert.StartsWith("PS_", item.Name));
			Assert.DoesNotContain(Skills.LevelUpSelectPool, item => item.Name == "PS_Heal");
		}
	}

	// ---- damage paths

	[Fact]
	public void InflictDamageSkillDealsItsDamage()
	{
		ZZDP_Enemy enemy = Fight("E_KingRabbit");
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_InflictDamage");

		Skills.ExecuteActiveSkillAtIndex(1);

		Assert.True(Skills.CurrentDamage > 0);
		// The damage dealt is exactly MaxHP − CurrentHP.
		Assert.Equal(enemy.MaxHP - Skills.CurrentDamage, enemy.CurrentHP);
	}

	[Fact]
	public void DrainSkillDealsDamageAndHealsThePlayer()
	{
		ZZDP_Enemy enemy = Fight("E_KingRabbit");
		Game.player.CurrentHP = 10;
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_Drain");

		Skills.ExecuteActiveSkillAtIndex(1);

		Assert.Equal(enemy.MaxHP - Skills.CurrentDamage, enemy.CurrentHP);
		// Drain heals the player by the same amount it deals: from 10 up to 10 + damage.
		Assert.Equal(10 + Skills.CurrentDamage, Game.player.CurrentHP);
	}

	[Fact]
	public void LoveDamageSkillOnlySetsCurrentDamage()
	{
		ZZDP_Enemy enemy = Fight("E_KingRabbit");

		Skills.ExecutePartnerActiveSkillWithName("PA_LoveInflictDamage");

		Assert.True(Skills.CurrentDamage > 0);
		// The love damage skill sets CurrentDamage but leaves the enemy's HP untouched.
		Assert.Equal(enemy.MaxHP, enemy.CurrentHP);
	}

	[Fact]
	public void LikeDamageSkillSetsTheTypeAndOnlyCurrentDamage()
	{
		ZZDP_Enemy enemy = Fight("E_KingRabbit");

		Skills.ExecutePartnerSkillWithName("PA_LikeInflictDamage");

		Assert.Equal(PartnerSkillType.kPartnerSkillType_InflictDamage, Skills.PartnerSkill);
		Assert.True(Skills.CurrentDamage > 0);
		Assert.Equal(enemy.MaxHP, enemy.CurrentHP);
	}

	[Fact]
	public void EnemyAttackTakesPlayerHP()
	{
		ZZDP_Enemy enemy = Fight("E_Rabbit");
		enemy.Actions = "ES_Attack";
		int hp = Game.player.CurrentHP;

		Game.battle.ProcessEnemyAction();

		// ES_Attack is read as a normal attack, and the player's HP drops by CurrentDamage.
		Assert.Equal(EnemySkillType.kEnemySkillType_NormalAttack, Skills.EnemySkill);
		Assert.True(Skills.CurrentDamage > 0);
		Assert.Equal(hp - Skills.CurrentDamage, Game.player.CurrentHP);
	}

	[Fact]
	public void ReduceDamageLastsItsTurnsOnTheBattleStack()
	{
		Fight("E_Rabbit");
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_ReduceDamage");

		Skills.ExecuteActiveSkillAtIndex(1);
		// ReduceDamage pushes one entry onto the battle stack, and EnemyTurnCleanup removes it.
		Assert.Single(Skills.BattleSkillStack);

		Game.battle.EnemyTurnCleanup();
		Assert.Empty(Skills.BattleSkillStack);
	}

	// ---- stun counters

	[Fact]
	public void StunSkillsSetTheCounters()
	{
		ZZDP_Enemy enemy = Fight("E_KingRabbit");
		Skills.ActiveSkills[1] = new ZZDP_Skill("AS_Stun");
		Skills.ExecuteActiveSkillAtIndex(1);
		enemy.Actions = "ES_StunAll";
		// The player's stun and the enemy's StunAll each leave their counters at 1.
		Game.battle.ProcessEnemyAction();

		Assert.Equal(1, Skills.EnemyStunCounter);
		Assert.Equal(1, Skills.PlayerStunCounter);
		Assert.Equal(1, Skills.PartnerStunCounter);
	}

	[Fact]
	public void BattleCleanupClearsTheStunCounters()
	{
		Fight("E_Rabbit");
		Skills.ExecutePartnerActiveSkillWithName("PA_LoveStun");

		// Battle cleanup returns the enemy stun counter to 0.
		Game.battle.ProcessBattleCleanup();

		Assert.Equal(0, Skills.EnemyStunCounter);
	}

	// ---- enemy patterns

	[Fact]
	public void EnemyPlaysItsPatternInTurnAndWraps()
	{
		ZZDP_Enemy enemy = Fight("E_Rabbit");
		// AttackCount 0 starts the pattern at its first action. The sixth action repeats the
		// first, and ES_Dialog1 sets CurrentDialog to "1".
		enemy.AttackCount = 0;
		List<string> played = new List<string>();

		for(int i = 0; i < 6; i++)
		{
			Game.battle.ProcessEnemyAction();
			played.Add(Skills.EnemySkillName);
		}

		Assert.Equal(new string[] { "ES_Attack", "ES_Attack", "ES_Miss", "ES_Attack", "ES_Dialog1", "ES_Attack" }, played);
		Assert.Equal("1", enemy.CurrentDialog);
	}

	[Fact]
	public void AngryEnemyBuffsItselfAndPlaysTheAngryPattern()
	{
		ZZDP_Enemy enemy = Fight("E_MimicPlus");
		enemy.AttackCount = 3;
		int attack = enemy.Attack;
		// HP 1 triggers angry mode. The buff adds half the attack with integer division, so 10
		// becomes 15 and 11 becomes 16.
		enemy.CurrentHP = 1;

		Assert.True(Game.battle.ProcessEnemyAngryMode());
		Assert.True(Game.battle.ProcessEnemyAngryBuff());
		Assert.Equal(EnemySkillType.kEnemySkillType_AttackUp, Skills.EnemySkill);
		Assert.Equal(attack + attack / 2, enemy.Attack);

		// After the buff, AttackCount 3 in the angry pattern plays ES_DoubleAttack.
		Game.battle.ProcessEnemyAction();
		Assert.Equal("ES_DoubleAttack", Skills.EnemySkillName);
	}

	// ---- achievements

	[Fact]
	public void AchievementConditionsCompareTheirCounter()
	{
		ZZDP_Achievements achievements = Game.achievements;
		ZZDP_Achievement gold = achievements.AchievementList.Find(item => item.Name == "ObtainGold100000");
		ZZDP_Achievement favorite = achievements.AchievementList.Find(item => item.Name == "FavoriteItem");
		// A counter that was never created (as in a save from before it existed) is not met.
		achievements.CustomValues.Remove("distance");

		// 99999 is one short of the 100000 threshold. favoriteItem 2 does not meet its condition
		// while 1 does, so that condition is not an "at least" comparison.
		achievements.UpdateCustomValue("goldObtained", 99999);
		achievements.UpdateCustomValue("favoriteItem", 2);
		achievements.CheckAchievements();
		Assert.False(gold.IsAchieved);
		Assert.False(favorite.IsAchieved);
		Assert.False(achievements.AchievementList.Find(item => item.Name == "Distance500").IsAchieved);

		achievements.UpdateCustomValue("goldObtained", 100000);
		achievements.UpdateCustomValue("favoriteItem", 1);
		achievements.CheckAchievements();
		Assert.True(gold.IsAchieved);
		Assert.True(favorite.IsAchieved);
		// Each achievement reached is logged with its ID.
		Assert.Contains(Log, line => line.Contains(gold.ID));
	}
}
