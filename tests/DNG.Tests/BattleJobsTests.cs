/*
 * Drives the game through whole scenes and checks the battle flow end to end. Each test boots a
 * scene with Start and then feeds Play steps such as "click <handler> <args>", "wait <seconds>",
 * "load <scene>" and "quit". Between steps it writes game state straight into Game (HP, hand,
 * event queue, stun counters) to force a case. Results are read back from Game and
 * Application.loadedLevelName. They also come from the text Log, where view calls appear as "view:
 * Name {args}" and turns as lines ending in " turn". Every test also requires Errors to be empty.
 */
using UnityEngine;
using solvoLix.Scene;
using Xunit;

/// <summary>
/// The battle, result, dungeon-result and ad jobs, played from a new game as the player does: the
/// dungeon's walk meets the monster and loads BattleScene, the hand card played is set first.
/// </summary>
public class BattleJobsTests : GameTest
{
	/// <summary>
	/// A new game walked from the distance given into the event 10 further on, up to the first
	/// player turn of the battle it starts.
	/// </summary>
	void NewBattle(DungeonEventType _event, int _distance = 0)
	{
		Start("TitleScene");
		Play("click OnClickStart", "wait 3");
		// Set before the walk. The boss test passes 490 and later expects waypoint 500.
		Game.dungeon.CurrentDistance = _distance;
		// Only the entry two past CurrentEventIndex is replaced; the entries before it keep what
		// the new game generated.
		Game.dungeon.EventQueue[Game.dungeon.CurrentEventIndex + 2] = _event;
		// Every card play clicks the same hand slot twice. The tests check
		// State<ZZFSM_BattlePlayerTurn>().enabled straight after NewBattle, so these waits must
		// reach the player's turn.
		Play("click OnClickCardSelect 0", "click OnClickCardSelect 0", "wait 3.5", "wait 4");
	}

	/// <summary>
	/// Plays a card of the type from the first hand slot and lets the round go on.
	/// </summary>
	void PlayCard(ZZDP_Card.CardBattleType _type, int _value, float _wait = 15f)
	{
		// A new card replaces whatever slot 0 held. _value is the amount the card applies: Heal 20
		// takes HP from 50 to 70, and Charge 50 sets ChargeValue to 50 in the tests below.
		Game.player.Hand[0] = new ZZDP_Card(_type, ZZDP_Card.CardPackType.Normal, 10, _value);
		// The default 15-second wait lets a whole round run back to the player's turn. Tests pass
		// a shorter wait to stop mid-round (1 after a Heal). They pass a longer one where more
		// happens (25 with two stuns).
		Play("click OnClickCardSelect 0", "click OnClickCardSelect 0", "wait " + _wait);
	}

	/// <summary>
	/// The player is down when the turn is checked: the game-over popup is up.
	/// </summary>
	void Lose()
	{
		// HP is zeroed before the card, so the turn check after the 6-second wait finds the player
		// down. The tests then answer with OnClickPopUpOKGameOver, OnClickPopUpNoGameOver or
		// OnClickAdvertisement.
		Game.player.CurrentHP = 0;
		PlayCard(ZZDP_Card.CardBattleType.Charge, 50, 6f);
	}

	T State<T>() where T : Component
	{
		// The battle states are components on ZZScene.Instance, and the tests take an enabled one
		// as the state the battle is in.
		return ZZScene.Instance.GetComponent<T>();
	}

	int After(string _line)
	{
		// The index of the line's last occurrence, or -1 if it was never logged. Comparing these
		// checks the order of the latest turns.
		return Log.LastIndexOf(_line);
	}

	/// <summary>
	/// The turns logged since the line at _from, in order.
	/// </summary>
	string[] TurnsSince(int _from)
	{
		// Passing a Log.Count taken before an action limits the result to that action's lines. For
		// example, it gives { "partner turn", "player turn" } when the enemy is stunned. A _from
		// of -1 makes GetRange throw ArgumentOutOfRangeException.
		return Log.GetRange(_from, Log.Count - _from).FindAll(line => line.EndsWith(" turn")).ToArray();
	}

	[Fact]
	public void BattleFromTheDungeonGoesRoundTheTurns()
	{
		NewBattle(DungeonEventType.ET_Monster);
		ZZDP_Enemy enemy = Game.battle.Enemy;
		Assert.Equal(GameMode.GM_Battle, Game.Mode);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);

		// Attack 100 with the default wait runs the full round: the enemy is hurt, and the last
		// partner, enemy and player turn lines come in that order.
		PlayCard(ZZDP_Card.CardBattleType.Attack, 100);

		Assert.True(enemy.CurrentHP < enemy.MaxHP);
		Assert.True(After("partner turn") < After("enemy turn") && After("enemy turn") < After("player turn"));
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);
		Assert.Equal(BattleTurn.BT_Player, Game.battle.CurrentTurn);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BattleSceneOnItsOwnBuildsTheTestBattle()
	{
		// No title scene runs here, so the tables come from the data container's first use, and
		// the scene's own setup must supply the rabbit, the fairy and the 10000000 HP checked
		// below.
		Start("BattleScene");
		Play("wait 2");

		Assert.Equal("E_Rabbit", Game.battle.Enemy.Name);
		Assert.Equal(1, Game.battle.Enemy.CurrentLevel);
		Assert.Equal("P_Fairy", Game.player.CurrentPartner.Name);
		Assert.Equal(10000000, Game.player.CurrentHP);
		Assert.True(Game.battle.IsInBattle);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void WinShowsTheResultsAndGoesBackToTheDungeon()
	{
		NewBattle(DungeonEventType.ET_Monster);
		ZZDP_Partner partner = Game.player.CurrentPartner;
		// Each value is one short of the next level and the enemy has 1 HP. The single Attack 100
		// therefore ends the battle and brings both player and partner to level 2.
		Game.player.CurrentExp = Game.player.NextExp - 1;
		partner.CurrentAffection = partner.NextAffection - 1;
		Game.battle.Enemy.CurrentHP = 1;

		PlayCard(ZZDP_Card.CardBattleType.Attack, 100, 4f);
		Play("click OnClickSkillPanel 1");
		// Read after the panel click and before OK, so the assertion below checks that entry 1 of
		// LevelUpSelectPool, the one clicked, is the skill learned.
		string chosen = Game.skills.LevelUpSelectPool[1].Name;
		Play("click OnClickPlayerLevelUpOK", "wait 1");
		Assert.Contains(Log, line => line.StartsWith("view: ShowPartnerLevelUp {"));
		Play("click OnClickPopUpOKLevelUp", "wait 2");

		Assert.Equal(2, Game.player.Level);
		Assert.Contains(Game.skills.PassiveSkills, item => item.Name == chosen);
		Assert.Equal(2, partner.Level);
		Assert.Equal(1, Game.dungeon.MonsterDefeated);
		Assert.False(Game.battle.IsInBattle);
		Assert.Equal("DungeonScene", Application.loadedLevelName);
		Assert.Equal(GameMode.GM_Dungeon, Game.Mode);
		Assert.Empty(Errors);
	}

	[Fact]
	public void LossContinuesForFiveCrystalsOnly()
	{
		NewBattle(DungeonEventType.ET_Monster);
		Game.player.Crystal = 4;
		Lose();

		Play("click OnClickPopUpOKGameOver");
		// Continuing costs 5 crystals: with 4 the popup asks for the 1 missing, and nothing is
		// spent or healed.
		Assert.Contains("view: ShowPopUp {msg=You need 1 more crystals to continue. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);
		Assert.Equal(0, Game.player.CurrentHP);
		Assert.Equal(4, Game.player.Crystal);

		// With exactly 5 the continue goes through and spends them all: 5 - 5 = 0, HP is back to
		// MaxHP and ContinueCount is 1.
		Game.player.Crystal = 5;
		Play("click OnClickPopUpOKGameOver", "wait 1");
		Assert.Equal(Game.player.MaxHP, Game.player.CurrentHP);
		Assert.Equal(0, Game.player.Crystal);
		Assert.Equal(1, Game.dungeon.ContinueCount);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void GivingUpShowsTheDungeonResultThenTheCamp()
	{
		NewBattle(DungeonEventType.ET_Monster);
		Lose();
		Play("click OnClickPopUpNoGameOver", "wait 2");

		Assert.Equal("DungeonResultScene", Application.loadedLevelName);
		Assert.Equal(GameMode.GM_DungeonResult, Game.Mode);
		Assert.Equal(90, Game.player.Gold);

		Play("click OnClickOK", "wait 2");
		Assert.Equal("CampScene", Application.loadedLevelName);
		// Reads the saved game back, so the camp mode, the finished dungeon and the 90 gold are
		// checked as stored, not only in memory.
		ZZDP_Game saved = ZZGlobalSingletonData<solvoLix.Manager.ZZGameManager>.Instance.LoadGameData(null) as ZZDP_Game;
		Assert.Equal(GameMode.GM_Camp, saved.Mode);
		Assert.False(saved.dungeon.IsInDungeon);
		Assert.Equal(90, saved.player.Gold);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AdsPayTheirRewards()
	{
		NewBattle(DungeonEventType.ET_Monster);
		Lose();
		// The first loss is continued by an ad instead of crystals, which restores full HP.
		Play("click OnClickAdvertisement", "wait 1", "click OnClickPopUpOKAdvertisementContinue", "wait 1");
		Assert.Equal(Game.player.MaxHP, Game.player.CurrentHP);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);

		Lose();
		Play("click OnClickPopUpNoGameOver", "wait 2", "click OnClickAdvertisement", "wait 1");
		// The second loss is given up, and the result's ad brings gold to 180, twice the 90 that
		// GivingUpShowsTheDungeonResultThenTheCamp gets without it.
		Assert.Equal(180, Game.player.Gold);

		Play("click OnClickOK", "wait 2", "load WaypointScene", "wait 1", "click OnClickWaypoint meter=0", "click OnClickGo", "wait 1");
		// Set one below the 5 asserted after the stamina ad.
		Game.player.CurrentStamina = 4;
		int from = Log.Count;
		Play("click OnClickAdvertisement", "wait 1");
		Assert.Equal(5, Game.player.CurrentStamina);
		// Only this scene's handlers answer the video, however many scenes came before.
		Assert.Single(Log.GetRange(from, Log.Count - from), line => line == "HandleRewardBasedVideoClosed event received");
		Assert.Empty(Errors);
	}

	[Fact]
	public void BossWinPaysTheWaypointAndCrystalsThenShowsTheResult()
	{
		// Starting at 490, the boss lies 10 further on at 500. The waypoint, the distance value
		// and the Distance500 achievement confirm this below, with Distance1000 still open.
		NewBattle(DungeonEventType.ET_MonsterBoss, 490);
		Assert.Equal("E_KingRabbit", Game.battle.Enemy.Name);
		Game.battle.Enemy.CurrentHP = 1;
		PlayCard(ZZDP_Card.CardBattleType.Attack, 100, 12f);
		Play("click OnClickPopUpOKLevelUp", "wait 1", "click OnClickPopUpWaypoint", "wait 1");
		Assert.Contains("view: ShowCrystalPopUp {crystals=10, msg=CrystalConfirm_desc}", Log);
		// The boss pays 10 crystals, and the ad bonus below adds another 10 for the asserted 20.
		Assert.Equal(10, Game.player.Crystal);

		Play("click OnClickAdvertisement", "wait 1", "click OnClickPopUpOKAdvertisementBonus", "click OnClickPopUpCrystal", "wait 3");
		Assert.Equal(20, Game.player.Crystal);
		Assert.Equal(500, Game.player.CurrentWaypoint);
		Assert.Equal(500, Game.achievements.CustomValues["distance"]);
		Assert.True(Game.achievements.AchievementList.Find(item => item.Name == "Distance500").IsAchieved);
		Assert.False(Game.achievements.AchievementList.Find(item => item.Name == "Distance1000").IsAchieved);
		Assert.Single(Game.player.Inventory);
		Assert.Equal("DungeonResultScene", Application.loadedLevelName);
		Assert.Equal(1, Game.dungeon.GetCurrentDungeonClearCount());
		Assert.Empty(Errors);
	}

	[Fact]
	public void HealChargeAndCounterCardsTakeEffect()
	{
		NewBattle(DungeonEventType.ET_Monster);
		Game.player.CurrentHP = 50;
		// The 1-second wait checks the heal before the round goes on; the wait 15 that follows
		// lets that round finish.
		PlayCard(ZZDP_Card.CardBattleType.Heal, 20, 1f);
		Assert.Equal(70, Game.player.CurrentHP);
		Play("wait 15");

		PlayCard(ZZDP_Card.CardBattleType.Charge, 50);
		Assert.Equal(50, Game.battle.ChargeValue);

		// The enemy's next action is its first, an attack, which the counter strikes back.
		Game.battle.Enemy.AttackCount = 0;
		// Counting from here, IndexOf finds this round's enemy turn; the counter spends the stored
		// charge of 50, leaving 0.
		int from = Log.Count;
		PlayCard(ZZDP_Card.CardBattleType.Counter, 80);
		Assert.Equal(0, Game.battle.ChargeValue);
		int enemyTurn = Log.IndexOf("enemy turn", from);
		Assert.Contains(Log.GetRange(enemyTurn, Log.Count - enemyTurn), line => line.StartsWith("view: ShowFXEnemyHit {Damage="));
		// From the enemy's turn on, the battle end is checked exactly once even though the counter
		// strikes back.
		Assert.Single(Log.GetRange(enemyTurn, Log.Count - enemyTurn), line => line == "check battle end");
		Assert.Equal(0, Game.battle.GuardValue);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ActiveAndLoveSkillsAreUsedFromThePopUp()
	{
		NewBattle(DungeonEventType.ET_Monster);
		ZZDP_Player player = Game.player;
		ZZDP_Skill heal = Game.skills.ActiveSkills[0];
		// The cool time starts full and must read 0 after the skill is used.
		heal.CurrentCoolTime = heal.MaxCoolTime;
		player.CurrentHP = 10;
		Play("click OnClickActiveSkill 0", "click OnClickSkillUsePopUpOK", "wait 3");
		// Integer arithmetic: with MaxHP 150 the heal gives 10 + 150 * 30 / 100 = 55.
		Assert.Equal(10 + player.MaxHP * 30 / 100, player.CurrentHP);
		Assert.Equal(0, heal.CurrentCoolTime);

		ZZDP_Partner partner = player.CurrentPartner;
		// Raising Level to LoveLevel and calling ProcessCurrentLevel gives the partner the love
		// skill that the portrait click then uses.
		partner.Level = partner.LoveLevel;
		partner.ProcessCurrentLevel();
		player.CurrentHP = 10;
		Play("click OnClickPartnerPortrait", "click OnClickSkillUsePopUpOK", "wait 3");
		// The love skill heals half: with MaxHP 150, 10 + 75 = 85, and LoveSkillCount becomes 1.
		Assert.Equal(10 + player.MaxHP * 50 / 100, player.CurrentHP);
		Assert.Equal(1, partner.LoveSkillCount);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AmbushGivesTheEnemyTheFirstTurn()
	{
		NewBattle(DungeonEventType.ET_BoxMimic);

		Assert.Equal("E_Mimic", Game.battle.Enemy.Name);
		Assert.Contains("view: ShowFXSurpriseEncount_Enemy {ResourceName=Mimic}", Log);
		// The first two turn lines after "start state" must be the enemy's, then the player's. If
		// "start state" was never logged, IndexOf gives -1 and TurnsSince throws.
		Assert.Equal(new[] { "enemy turn", "player turn" }, TurnsSince(Log.IndexOf("start state"))[0..2]);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BattleResumesAfterAReload()
	{
		NewBattle(DungeonEventType.ET_Monster);
		PlayCard(ZZDP_Card.CardBattleType.Attack, 100);
		// Enemy HP after one full round, compared with the HP read back after the reload.
		int enemyHP = Game.battle.Enemy.CurrentHP;

		Play("quit");
		// The engine and the game singleton are reset, so the second Start sees only what the quit
		// saved.
		EngineLoop.Reset();
		ZZGlobalSingletonData<ZZDP_Game>.Instance = new ZZDP_Game();
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Start("TitleScene");
		Play("click OnClickStart", "wait 4");

		Assert.Equal("BattleScene", Application.loadedLevelName);
		Assert.Contains(Log, line => line.StartsWith("view: ShowFXRestoreBattle {"));
		Assert.Equal(enemyHP, Game.battle.Enemy.CurrentHP);
		Assert.True(State<ZZFSM_BattlePlayerTurn>().enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void StunnedSidesSkipTheirTurns()
	{
		NewBattle(DungeonEventType.ET_Monster);
		// One stun removes the enemy's turn from the next round, leaving only partner and player
		// turns.
		Game.skills.EnemyStunCounter = 1;
		int from = Log.Count;
		PlayCard(ZZDP_Card.CardBattleType.Charge, 50);
		Assert.Equal(new string[] { "partner turn", "player turn" }, TurnsSince(from));

		Game.skills.PlayerStunCounter = 1;
		Game.skills.PartnerStunCounter = 1;
		from = Log.Count;
		// The longer 25-second wait covers the extra enemy turn asserted below.
		PlayCard(ZZDP_Card.CardBattleType.Charge, 50, 25f);
		Assert.Equal(new string[] { "enemy turn", "partner turn", "enemy turn", "player turn" }, TurnsSince(from));
		Assert.Empty(Errors);
	}

	[Fact]
	public void AngryEnemyShowsItsRageAndTakesItsBuff()
	{
		NewBattle(DungeonEventType.ET_Monster);
		Game.battle.Enemy = new ZZDP_Enemy("E_Bat");
		// A fresh E_Bat brought down to 10 HP; its anger, the begin effect and its ES_Heal skill
		// must all show within the one round.
		Game.battle.Enemy.CurrentHP = 10;
		Game.skills.PartnerStunCounter = 1;
		PlayCard(ZZDP_Card.CardBattleType.Charge, 50);

		Assert.True(Game.battle.Enemy.IsAngry);
		Assert.Contains("view: ShowFXEnemyAngryBegin", Log);
		Assert.Contains("view: ShowFXEnemySkillUse {skillName=ES_Heal}", Log);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PartnerLikeDrainTakesItsDamageOnce()
	{
		NewBattle(DungeonEventType.ET_Monster);
		ZZDP_Partner puppy = new ZZDP_Partner("P_Puppy");
		puppy.Level = puppy.LikeLevel;
		puppy.ProcessCurrentLevel();
		Game.player.PartnerPool.Add(puppy);
		Game.player.CurrentPartner = puppy;
		Game.skills.PartnerSkillRateBonus = 10f;
		Game.skills.EnemyStunCounter = 1;
		ZZDP_Enemy enemy = Game.battle.Enemy;
		enemy.MaxHP = 1000;
		// A known total of 1000 lets the summed partner hits be checked against the HP left.
		enemy.CurrentHP = 1000;
		int from = Log.Count;
		PlayCard(ZZDP_Card.CardBattleType.Charge, 50);

		int dealt = 0;
		foreach (string line in Log.GetRange(from, Log.Count - from).FindAll(item => item.StartsWith("view: ShowFXEnemyHitPartner {Damage=")))
		{
			// Sums every partner hit of this round. For example, Damage=30 and Damage=12 give 42,
			// so HP must then be 958; the drain's damage taken twice would fail this.
			dealt += int.Parse(line.Substring("view: ShowFXEnemyHitPartner {Damage=".Length).TrimEnd('}'));
		}
		Assert.Contains("view: ShowFXSkillActivate {facePosition=(0.0, 0.0, 0.0), resourceName=Puppy, state=Like, text=PA_LikeDrain, type=Partner}", Log);
		Assert.Equal(1000 - dealt, enemy.CurrentHP);
		Assert.Empty(Errors);
	}
}
