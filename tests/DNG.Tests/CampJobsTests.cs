/*
 * Plays the game from the title through scripted player input and checks the scene, the game state
 * and the log after each job. Each test starts from NewGame or ToCamp. It then hands Play a
 * sequence of commands such as click, wait, load, type, back and quit, and most tests end by
 * asserting that Errors stayed empty. Restart quits and starts again on the same prefs file. Tests
 * of saved state such as language, gold and mode therefore see only what the earlier run wrote.
 */
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Manager;
using Xunit;

/// <summary>
/// The title, camp, waypoint, dungeon entrance, job, option, back-key and save jobs, played as the
/// player plays them from the title.
/// </summary>
public class CampJobsTests : GameTest
{
	/// <summary>
	/// A new game from the title: the first start walks into the first dungeon.
	/// </summary>
	void NewGame()
	{
		Start("TitleScene");
		// The tests expect DungeonScene after this, so a first start goes straight into a dungeon
		// run.
		Play("click OnClickStart", "wait 2");
	}

	/// <summary>
	/// A new game, then the camp while the first dungeon is under way.
	/// </summary>
	void ToCamp()
	{
		NewGame();
		// Clicking camp while the run is under way is what lets the camp's escape lead back to
		// DungeonScene later.
		Play("click OnClickCamp", "wait 1");
	}

	/// <summary>
	/// Quits and starts the player again on the same save file, at the title.
	/// </summary>
	void Restart()
	{
		Play("quit");
		// The prefs path is read before EngineLoop.Reset and set again after it. This makes the
		// restarted player read the same save file the quit left behind.
		string path = PlayerPrefs.FilePath;
		EngineLoop.Reset();
		PlayerPrefs.FilePath = path;
		// A fresh ZZDP_Game replaces the singleton, so nothing held in memory from the first run
		// can satisfy the assertions. State has to come back through the save.
		ZZGlobalSingletonData<ZZDP_Game>.Instance = new ZZDP_Game();
		Start("TitleScene");
	}

	/// <summary>
	/// Every scene assertion reads the loaded level name through this property.
	/// </summary>
	static string Scene
	{
		get { return Application.loadedLevelName; }
	}

	// ---- jobs

	[Fact]
	public void TitleStartsANewGameAndKeepsTheChosenLanguage()
	{
		Start("TitleScene");
		// Before any choice the game is in Simplified Chinese. Korean is picked next and must
		// survive the restart in both Game and the localization manager.
		Assert.Equal(GameDefine.LanguageName.ChineseSimplified, Game.CurrentLanguage);
		Play("click OnClickKorean", "click OnClickLanguageOK", "click OnClickStart", "wait 2");
		Assert.Equal("DungeonScene", Scene);
		Assert.True(Game.dungeon.IsInDungeon);

		Restart();
		Assert.Equal(GameDefine.LanguageName.Korean, Game.CurrentLanguage);
		Assert.Equal("Korean", ZZLocalizationManager.Instance.currentLanguage);
		Play("click OnClickStart", "wait 2");
		Assert.Equal("DungeonScene", Scene);
		Assert.Empty(Errors);
	}

	[Fact]
	public void CampMenuReachesEachScreenAndEscapeReturnsToTheDungeon()
	{
		ToCamp();
		Assert.Equal("CampScene", Scene);
		Assert.Equal(GameMode.GM_Camp, Game.Mode);
		// Each camp button is paired with the scene it must load. The camp is reloaded before
		// every click so each entry starts from the camp.
		var menu = new Dictionary<string, string> {
			{ "OnClickCards", "BoosterScene" }, { "OnClickCharacters", "PlayerStatusScene" },
			{ "OnClickItems", "InventoryScene" }, { "OnClickPartners", "PartnerListScene" },
			{ "OnClickShop", "ShopBoosterScene" }, { "OnClickSummon", "GachaScene" },
			{ "OnClickDungeon", "WaypointScene" } };
		foreach (var item in menu)
		{
			Play("load CampScene", "click " + item.Key, "wait 1");
			Assert.Equal(item.Value, Scene);
		}

		// With the first dungeon still under way, the camp's escape returns to DungeonScene.
		Play("load CampScene", "click OnClickEscape", "wait 1");
		Assert.Equal("DungeonScene", Scene);

		// Once the dungeon is left, the camp's escape has no dungeon to go back to.
		Play("click OnClickEscape", "click OnClickDungeonExitOK", "wait 1", "click OnClickEscape", "wait 1");
		Assert.Equal("CampScene", Scene);
		Assert.Empty(Errors);
	}

	[Fact]
	public void WaypointPicksAWaypointAndGoesToTheEntrance()
	{
		ToCamp();
		Play("click OnClickDungeon", "wait 1", "click OnClickGo", "wait 1");
		Assert.Equal("WaypointScene", Scene);
		// Opening the waypoint screen leaves no waypoint chosen, which reads as -1.
		Assert.Equal(-1, Game.camp.SelectedWayPoint);

		// Two moves right and then the extra waypoint switch the dungeon to the challenge type.
		Play("click OnClickRight", "click OnClickRight", "click OnClickWaypointExtra");
		Assert.Equal(DungeonType.DT_Challenge, Game.dungeon.Type);
		// Moving back and picking meter 0, index 0 selects waypoint 0, logs ShowWaypointHard and
		// sets the type back to normal.
		Play("click OnClickLeft", "click OnClickLeft", "click OnClickWaypoint meter=0,index=0");
		Assert.Contains(Log, line => line.StartsWith("view: ShowWaypointHard"));
		Assert.Equal(0, Game.camp.SelectedWayPoint);
		Assert.Equal(DungeonType.DT_Normal, Game.dungeon.Type);

		Play("click OnClickGo", "wait 1");
		Assert.Equal("DungeonEntranceScene", Scene);
		// Waypoint 0 starts at distance 0, and the entrance has already queued its events.
		Assert.Equal(0, Game.dungeon.WayPointDistance);
		Assert.NotEmpty(Game.dungeon.EventQueue);
		Assert.Empty(Errors);
	}

	[Fact]
	public void EntrancePicksBoostersShowsStatusAndPaysStamina()
	{
		ToCamp();
		// Both packs are given to the player directly, so the entrance has exactly these boosters
		// to pick from.
		ZZDP_CardPack gold = Game.player.AddBooster("B_GoldBoosterAttack1");
		ZZDP_CardPack crystal = Game.player.AddBooster("B_CrystalBoosterAttack1");
		Play("click OnClickDungeon", "wait 1", "click OnClickWaypoint meter=0,index=0", "click OnClickGo", "wait 1");

		Play("click OnClickPlayerPortrait", "wait 1");
		Assert.Equal("PlayerStatusScene", Scene);
		Play("click OnClickBack", "wait 1", "click OnClickPartnerPortrait", "wait 1");
		Assert.Equal("PartnerStatusScene", Scene);
		Assert.Same(Game.player.CurrentPartner, Game.camp.TargetPartner);
		Play("click OnClickBack", "wait 1");
		Assert.Equal("DungeonEntranceScene", Scene);

		// The first pick empties the gold pack, so the crystal pack moves up to index 0.
		Play("click OnClickCardSelect 0", "click OnClickCardSelect 0", "click OnClickCardRemove 0");
		// Selection 0 after both picks is the gold booster. Removing it returns gold to 1, while
		// the crystal pack stays at 0.
		Assert.Equal(1, gold.Count);
		Assert.Equal(0, crystal.Count);

		Play("click OnClickGo", "click OnClickStaminaUseOK", "wait 1");
		Assert.Equal("DungeonScene", Scene);
		// Stamina is 5 before paying (see the back-key test), so one entrance costs one point: 5 −
		// 1 = 4.
		Assert.Equal(4, Game.player.CurrentStamina);
		Assert.Equal(new[] { crystal }, Game.player.BoostersUsed);
		Assert.Empty(Errors);
	}

	[Fact]
	public void JobIsUnlockedForCrystalsAndEquippedAfterTheSkillList()
	{
		ToCamp();
		// 60 crystals before the unlock and 10 after it, so job 1 costs 50.
		Game.player.Crystal = 60;
		Play("click OnClickCharacters", "wait 1", "click OnClickJobSelect 1", "click OnClickJobUnlock", "click OnClickUnlockOK");
		Assert.Equal(10, Game.player.Crystal);
		Assert.True(Game.player.JobPool[1].IsAvailable);

		Play("click OnClickJobSkill", "wait 1");
		Assert.Equal("SkillListScene", Scene);
		Play("click OnClickBack", "wait 1");
		Assert.Equal("PlayerStatusScene", Scene);

		// The deck opened here shows the job on display and goes back here; opened from the cards
		// menu it shows the equipped job.
		Play("click OnClickJobDeck", "wait 1");
		// Opened from the status screen, the deck shows the job on display, HolyGuardian. The
		// cards menu at the next step shows the equipped DungeonExplorer instead.
		Assert.Contains(Log, line => line.StartsWith("view: ShowDeckInfo") && line.EndsWith("resourceName=HolyGuardian}"));
		Play("click OnClickBack", "wait 1");
		Assert.Equal("PlayerStatusScene", Scene);
		Play("click OnClickBack", "wait 1", "click OnClickCards", "wait 1", "click OnClickDeckScene", "wait 1");
		Assert.EndsWith("resourceName=DungeonExplorer}", Log.FindLast(line => line.StartsWith("view: ShowDeckInfo")));
		Play("click OnClickBack", "wait 1", "click OnClickCharacters", "wait 1");

		// The screen shows the job left in TargetJob, and confirm equips that one.
		Play("click OnClickJobConfirm");
		// Only the confirm equips the job. Until this click the equipped job stays
		// DungeonExplorer.
		Assert.Equal("HolyGuardian", Game.player.CurrentJob.Name);
		Assert.Empty(Errors);
	}

	[Fact]
	public void OptionsSetVolumesRedeemACouponChangeLanguageAndResetTheGame()
	{
		ToCamp();
		// The volumes are passed as click arguments. The coupon adds 20 crystals to the camp's
		// starting amount, and the language switch stays on OptionScene.
		Play("load OptionScene", "click OnClickSE 0.5", "click OnClickBGM 0.25",
			"type couponInput thankyouforpatience", "click OnClickCoupon", "click OnClickJapanese", "wait 1");
		Assert.Equal(0.5f, Game.CurrentSE);
		Assert.Equal(0.25f, Game.CurrentBGM);
		Assert.Equal(20, Game.player.Crystal);
		Assert.Equal(GameDefine.LanguageName.Japanese, Game.CurrentLanguage);
		Assert.Equal("OptionScene", Scene);

		// The data reset goes to the title with zero crystals and the default language, and a new
		// game still starts from there.
		Play("click OnClickDataReset", "click OnClickPopUpDataResetOK", "wait 1");
		Assert.Equal("TitleScene", Scene);
		Assert.Equal(0, Game.player.Crystal);
		Assert.Equal(GameDefine.LanguageName.ChineseSimplified, Game.CurrentLanguage);
		Play("click OnClickStart", "wait 2");
		Assert.Equal("DungeonScene", Scene);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BackKeyCancelsThePopUpElseGoesBack()
	{
		ToCamp();
		Play("click OnClickDungeon", "wait 1", "click OnClickWaypoint meter=0,index=0", "click OnClickGo", "wait 1",
			"click OnClickGo");
		// The popup view names its No button's handler as the cancel handler.
		Game.PopUpCancelFunc = "OnClickPopUpNo";
		// Only log lines written after this count are searched, so an earlier HidePopUp cannot
		// satisfy the check.
		int before = Log.Count;
		Play("back", "wait 1");
		Assert.Equal("DungeonEntranceScene", Scene);
		// Stamina is still 5, which shows that the back key cancelled the stamina popup without
		// paying.
		Assert.Equal(5, Game.player.CurrentStamina);
		Assert.Contains("view: HidePopUp {}", Log.GetRange(before, Log.Count - before));

		Game.PopUpCancelFunc = null;
		// With no cancel handler, back moves one screen at a time: entrance to waypoint to camp.
		// At the camp it stays put.
		Play("back", "wait 1");
		Assert.Equal("WaypointScene", Scene);
		Play("back", "wait 1");
		Assert.Equal("CampScene", Scene);
		Play("back", "wait 1");
		Assert.Equal("CampScene", Scene);
		Assert.Empty(Errors);
	}

	[Fact]
	public void QuitAndStartAgainContinuesTheGame()
	{
		ToCamp();
		Game.player.Gold = 123;
		// The option screen is opened and left before the quit. Gold 123 and camp mode must then
		// come back after Restart.
		Play("load OptionScene", "click OnClickBack", "wait 1");

		Restart();
		Assert.Equal(123, Game.player.Gold);
		Assert.Equal(GameMode.GM_Camp, Game.Mode);
		Play("click OnClickStart", "wait 2");
		Assert.Equal("CampScene", Scene);
		Play("click OnClickEscape", "wait 1");
		Assert.Equal("DungeonScene", Scene);
		Assert.Empty(Errors);
	}

	// ---- rules

	[Fact]
	public void ContinueGoesToTheSceneOfTheSavedMode()
	{
		NewGame();
		// Each saved mode is paired with the scene that continuing from the title must open. The
		// mode is saved with SaveGameData, and then the title is reloaded.
		var scenes = new Dictionary<GameMode, string> {
			{ GameMode.GM_Battle, "BattleScene" }, { GameMode.GM_Dungeon, "DungeonScene" },
			{ GameMode.GM_Box, "BoxScene" }, { GameMode.GM_DungeonResult, "DungeonResultScene" },
			{ GameMode.GM_Camp, "CampScene" } };
		foreach (var item in scenes)
		{
			Game.Mode = item.Key;
			Game.SaveGameData();
			Play("load TitleScene", "click OnClickStart", "wait 2");
			Assert.Equal(item.Value, Scene);
		}
	}

	[Fact]
	public void StaminaRefillTakesTenCrystalsOrAsksForMore()
	{
		ToCamp();
		Play("click OnClickDungeon", "wait 1", "click OnClickWaypoint meter=0,index=0", "click OnClickGo", "wait 1");
		Game.player.CurrentStamina = 0;
		Game.player.Crystal = 5;
		// The refill costs 10 crystals. With 5 the player is told to get 5 more, and both stamina
		// and crystals stay unchanged.
		Play("click OnClickGo", "click OnClickStaminaUseOK", "wait 1", "click OnClickStaminaRefillOK", "wait 1");
		Assert.Equal(0, Game.player.CurrentStamina);
		Assert.Equal(5, Game.player.Crystal);
		Assert.Contains(Log, line => line.Contains("You need 5 more crystals"));

		Game.player.Crystal = 15;
		// With 15 crystals the refill takes 10, leaving 5 crystals and full stamina of 5.
		Play("click OnClickStaminaRefillOK");
		Assert.Equal(5, Game.player.CurrentStamina);
		Assert.Equal(5, Game.player.Crystal);

		// A watched ad adds one stamina point.
		Game.player.CurrentStamina = 0;
		Play("click OnClickAdvertisement", "wait 1");
		Assert.Equal(1, Game.player.CurrentStamina);
		Assert.Empty(Errors);
	}

	[Fact]
	public void JobUnlockWithTooFewCrystalsKeepsTheJobLocked()
	{
		ToCamp();
		Game.player.Crystal = 30;
		// With 30 crystals the message asks for 20 more, so job 2 costs 50. Its unlock is refused
		// and nothing is spent.
		Play("click OnClickCharacters", "wait 1", "click OnClickJobSelect 2", "click OnClickUnlockOK", "wait 1");
		Assert.False(Game.player.JobPool[2].IsAvailable);
		Assert.Equal(30, Game.player.Crystal);
		Assert.Contains(Log, line => line.Contains("You need 20 more crystals"));
	}

	[Fact]
	public void CouponsPayOnceAndWrongCodesNothing()
	{
		ToCamp();
		// The first code adds 20 (as in the options test), so the second must add 40 to reach 60,
		// along with one P_Sabori. Each repeated click logs a duplicate, and the wrong code logs
		// invalid.
		Play("load OptionScene",
			"type couponInput thankyouforpatience", "click OnClickCoupon", "click OnClickCoupon",
			"type couponInput DNGRESERVE01", "click OnClickCoupon", "click OnClickCoupon",
			"type couponInput wrongcode", "click OnClickCoupon");
		Assert.Equal(60, Game.player.Crystal);
		Assert.Single(Game.player.PartnerPool, partner => partner.Name == "P_Sabori");
		Assert.Equal(2, Log.FindAll(line => line.Contains("Coupon_DuplicateCode_text")).Count);
		Assert.Contains(Log, line => line.Contains("Coupon_Invalid_text"));
	}
}
