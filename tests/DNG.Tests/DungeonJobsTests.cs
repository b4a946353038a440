using System.Collections.Generic;
using UnityEngine;
using solvoLix.GUI;
using Xunit;

/// <summary>
/// The dungeon, box and tutorial jobs, played from a new game as the player does: a walk over event
/// slots set through the dungeon's own queue, the level-up, the camp and the exit, the boxes.
/// </summary>
public class DungeonJobsTests : GameTest
{
	/// <summary>
	/// A new game: the first start goes straight into the first dungeon.
	/// </summary>
	void NewDungeon()
	{
		Start("TitleScene");
		Play("click OnClickStart", "wait 3");
	}

	/// <summary>
	/// Puts the event into the slot a 10-distance card reaches and walks there with the first card.
	/// </summary>
	void WalkTo(DungeonEventType _event)
	{
		Game.dungeon.EventQueue[Game.dungeon.CurrentEventIndex + 2] = _event;
		Play("click OnClickCardSelect 0", "click OnClickCardSelect 0", "wait 3.5");
	}

	[Fact]
	public void WalkingMeetsTheDungeonEvents()
	{
		NewDungeon();
		ZZDP_Player player = Game.player;
		ZZDP_Skill heal = Game.skills.ActiveSkills[0];
		player.CurrentHP = 10;

		WalkTo(DungeonEventType.ET_Heal);
		WalkTo(DungeonEventType.ET_HealFull);
		Assert.Equal(player.MaxHP, player.CurrentHP);
		WalkTo(DungeonEventType.ET_Gold);
		Assert.Equal(1000, player.Gold);
		WalkTo(DungeonEventType.ET_Crystal);
		Assert.Equal(1, player.Crystal);
		WalkTo(DungeonEventType.ET_Love);
		Assert.Equal(1, player.CurrentPartner.CurrentAffection);
		heal.CurrentCoolTime = 0;
		WalkTo(DungeonEventType.ET_Charge);
		Assert.Equal(heal.MaxCoolTime, heal.CurrentCoolTime);
		WalkTo(DungeonEventType.ET_Item);
		Assert.Single(player.Inventory);
		WalkTo(DungeonEventType.ET_Booster);
		Assert.Single(player.BoosterInventory);
		WalkTo(DungeonEventType.ET_Gold);
		// At her last level a love event leaves her last band full.
		player.CurrentPartner.CurrentAffection = 499;
		WalkTo(DungeonEventType.ET_Love);
		Assert.Equal(1f, player.CurrentPartner.AffectionPercent);

		// The first band of the first dungeon is walked.
		Assert.Equal(100, Game.dungeon.CurrentDistance);
		Assert.True(ZZSceneState<ZZFSM_DungeonPlayerTurn>().enabled);
		Assert.Empty(Errors);

		// Boxes take empty slots, never a monster's: monsters stay at most six slots apart, and
		// some of them are rare.
		for (int run = 0; run < 20; run++)
		{
			Game.dungeon.ProcessWaypoint();
			Assert.Contains(DungeonEventType.ET_MonsterRare, Game.dungeon.EventQueue);
			int last = 0;
			for (int i = 1; i <= 100; i++)
			{
				DungeonEventType slot = Game.dungeon.EventQueue[i];
				if (slot == DungeonEventType.ET_Monster || slot == DungeonEventType.ET_MonsterRare || slot == DungeonEventType.ET_MonsterBoss)
				{
					Assert.InRange(i - last, 1, 6);
					last = i;
				}
			}
		}
	}

	[Fact]
	public void LevelUpInTheDungeonLearnsTheChosenSkill()
	{
		NewDungeon();

		WalkTo(DungeonEventType.ET_Exp);
		Play("click OnClickSkillPanel 1");
		string chosen = Game.skills.LevelUpSelectPool[1].Name;
		Play("click OnClickPlayerLevelUpOK", "wait 1");

		Assert.Equal(2, Game.player.Level);
		List<ZZDP_Skill> learned = new List<ZZDP_Skill>(Game.skills.ActiveSkills);
		learned.AddRange(Game.skills.PassiveSkills);
		Assert.Contains(learned, item => item != null && item.Name == chosen);
		Assert.True(ZZSceneState<ZZFSM_DungeonPlayerTurn>().enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void CampVisitKeepsTheRunAndExitEndsIt()
	{
		NewDungeon();
		WalkTo(DungeonEventType.ET_Gold);
		ZZDP_Skill heal = Game.skills.ActiveSkills[0];
		int coolTime = heal.CurrentCoolTime;

		Play("click OnClickCamp", "wait 1");
		Assert.Equal("CampScene", Application.loadedLevelName);
		Play("click OnClickEscape", "wait 3");
		Assert.Equal("DungeonScene", Application.loadedLevelName);
		// Coming back is no new turn: the skill charges no further.
		Assert.Equal(coolTime, heal.CurrentCoolTime);
		Assert.Equal(10, Game.dungeon.CurrentDistance);

		Play("click OnClickEscape", "click OnClickDungeonExitOK", "wait 1");
		Assert.Equal("CampScene", Application.loadedLevelName);
		Assert.False(Game.dungeon.IsInDungeon);
		Assert.Equal(0, Game.dungeon.CurrentDistance);
		Assert.Empty(Game.player.Hand);
		Assert.Empty(Errors);
	}

	[Fact]
	public void OpeningBoxesGivesWhatTheCardShows()
	{
		NewDungeon();
		ZZDP_Player player = Game.player;

		OpenBox(DungeonEventType.ET_Box, ZZDP_Card.CardBoxType.Crystal);
		Assert.Equal(1, player.Crystal);
		OpenBox(DungeonEventType.ET_BoxRare, ZZDP_Card.CardBoxType.Crystal);
		Assert.Equal(4, player.Crystal);
		OpenBox(DungeonEventType.ET_Box, ZZDP_Card.CardBoxType.Gold);
		Assert.Equal(1000, player.Gold);
		OpenBox(DungeonEventType.ET_BoxRare, ZZDP_Card.CardBoxType.Item);
		Assert.Equal(1, player.Inventory[0].UpgradeRate);
		OpenBox(DungeonEventType.ET_Box, ZZDP_Card.CardBoxType.Booster);
		Assert.Single(player.BoosterInventory);
		OpenBox(DungeonEventType.ET_Box, ZZDP_Card.CardBoxType.Miss);

		Assert.Equal(new int[] { 4, 1000, 1, 1 }, new int[] { player.Crystal, player.Gold, player.Inventory.Count, player.BoosterInventory.Count });
		Assert.Equal("DungeonScene", Application.loadedLevelName);
		Assert.Empty(Errors);
	}

	/// <summary>
	/// Walks to a box, lets its intro play, makes the first card the given one and picks it.
	/// </summary>
	void OpenBox(DungeonEventType _box, ZZDP_Card.CardBoxType _card)
	{
		WalkTo(_box);
		Assert.Equal("BoxScene", Application.loadedLevelName);
		Game.player.HandBox[0] = _card;
		Play("click OnClickCardSelect 0", "wait 7");
	}

	[Fact]
	public void BoxSkillButtonsReachThePlayerTurnState()
	{
		NewDungeon();
		ZZDP_Skill masterKey = new ZZDP_Skill("AS_MasterKey");
		Game.skills.ActiveSkills[1] = masterKey;
		Game.skills.ActiveSkills[0].CurrentCoolTime = 10;

		WalkTo(DungeonEventType.ET_Box);
		Game.player.HandBox[0] = ZZDP_Card.CardBoxType.Miss;
		// Not charged yet, then a dungeon skill: neither opens the pop-up.
		Play("click OnClickActiveSkill 1", "click OnClickActiveSkill 0");
		Assert.DoesNotContain(Log, line => line.StartsWith("view: ShowSkillUsePopUp"));

		masterKey.CurrentCoolTime = masterKey.MaxCoolTime;
		Play("click OnClickActiveSkill 1", "click OnClickSkillUsePopUpOK", "wait 3");
		Assert.DoesNotContain(ZZDP_Card.CardBoxType.Miss, Game.player.HandBox);
		Assert.Equal(0, masterKey.CurrentCoolTime);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BattleAndBoxEventsSetUpTheirScene()
	{
		NewDungeon();
		ZZDP_Battle battle = Game.battle;

		WalkTo(DungeonEventType.ET_BoxMimic);
		Assert.Equal(new object[] { "BattleScene", GameDefine.MonsterType.MT_Mimic, "E_Mimic", true }, new object[] { Application.loadedLevelName, battle.Type, battle.Enemy.Name, battle.IsAmbush });
		Play("load DungeonScene", "wait 2");
		// A monster after a mimic is no ambush.
		WalkTo(DungeonEventType.ET_Monster);
		Assert.Equal(new object[] { "BattleScene", GameDefine.MonsterType.MT_Normal, false }, new object[] { Application.loadedLevelName, battle.Type, battle.IsAmbush });
		Play("load DungeonScene", "wait 2");
		WalkTo(DungeonEventType.ET_MonsterRare);
		Assert.Equal("E_RareRabbit", battle.Enemy.Name);
		Play("load DungeonScene", "wait 2");
		WalkTo(DungeonEventType.ET_BoxRare);
		Assert.Equal(new object[] { "BoxScene", GameDefine.BoxType.BxT_Rare }, new object[] { Application.loadedLevelName, Game.dungeon.BoxType });
		Play("load DungeonScene", "wait 2");

		// A card that would pass the boss stops on it.
		Game.dungeon.CurrentEventIndex = 99;
		Game.dungeon.CurrentDistance = 495;
		Play("click OnClickCardSelect 0", "click OnClickCardSelect 0", "wait 3");
		Assert.Equal(new object[] { 500, GameDefine.MonsterType.MT_Boss, "E_KingRabbit" }, new object[] { Game.dungeon.CurrentDistance, battle.Type, battle.Enemy.Name });
		Assert.Empty(Errors);
	}

	[Fact]
	public void ExpLevelsUpOnlyOnAFullBarBelowLevelTwenty()
	{
		NewDungeon();
		Game.player.NextExp = 10;
		WalkTo(DungeonEventType.ET_Exp);
		Assert.Equal(new int[] { 1, 5 }, new int[] { Game.player.Level, Game.player.CurrentExp });
		Assert.True(ZZSceneState<ZZFSM_DungeonPlayerTurn>().enabled);

		Game.player.Level = 20;
		WalkTo(DungeonEventType.ET_Exp);
		Assert.Equal(new int[] { 20, 5 }, new int[] { Game.player.Level, Game.player.CurrentExp });
		Assert.DoesNotContain(Log, line => line.StartsWith("view: ShowPlayerLevelUpPanel"));
	}

	[Fact]
	public void LoveSkillIsUsableAgainAfterAWalk()
	{
		NewDungeon();
		ZZDP_Partner partner = Game.player.CurrentPartner;
		partner.CurrentState = AffectionState.AS_Love;
		Game.player.CurrentHP = 10;

		Play("click OnClickPartnerPortrait", "click OnClickSkillUsePopUpOK", "wait 3");
		Assert.True(Game.player.CurrentHP > 10);
		Assert.Equal(1, partner.LoveSkillCount);

		// Before the walk the skill is locked: the portrait opens no pop-up.
		Log.Clear();
		Play("click OnClickPartnerPortrait");
		WalkTo(DungeonEventType.ET_Gold);
		Play("click OnClickPartnerPortrait");
		Assert.Single(Log, line => line.StartsWith("view: ShowSkillUsePopUp"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void TutorialScriptShowsOnceAndOKMovesOn()
	{
		Start("TitleScene");
		Play("click OnClickStart", "wait 1.5");
		// The dialog panel the dungeon scene holds, with the children it fills.
		GameObject panel = new GameObject("Panel - Tutorial");
		foreach (string name in new string[] { "Label - Title", "Label - Text", "Panel - Window", "Sprite - Pointer", "Sprite - Character", "Sprite - BG" })
		{
			GameObject child = new GameObject(name);
			child.transform.parent = panel.transform;
			child.AddComponent<ZZGUIModifierLabel>();
			child.AddComponent<ZZGUIModifierSprite>();
		}
		ZZVRP_TutorialDialog dialog = panel.AddComponent<ZZVRP_TutorialDialog>();
		Play("wait 2");

		Assert.Contains("view: ProcessNewScript {script=TutorialDungeonStart_1}", Log);
		Assert.StartsWith("Each card", dialog.labels["Label - Text"].Text);
		Play("click OnClickTutorialOK");
		Assert.StartsWith("Pick a card", dialog.labels["Label - Text"].Text);
		Assert.True(dialog.guiObjects["Sprite - Pointer"].activeSelf);
		Play("click OnClickTutorialOK");
		Assert.False(Game.IsTutorialOn);

		// The flag is set now: a second entry shows no script.
		Log.Clear();
		Play("load DungeonScene", "wait 2");
		Assert.DoesNotContain(Log, line => line.StartsWith("view: ProcessNewScript"));
		Assert.Empty(Errors);
	}

	/// <summary>
	/// The state component of that class on the running scene's object.
	/// </summary>
	T ZZSceneState<T>() where T : Component
	{
		return solvoLix.Scene.ZZScene.Instance.GetComponent<T>();
	}
}
