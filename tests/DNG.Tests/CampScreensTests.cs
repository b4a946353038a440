/*
 * Each test loads a scene with Start, drives it through GameTest's Play commands, then checks the
 * player's fields, the saved game read back through ZZGameManager, the view lines written to the
 * log, and that no error was logged. The constructor runs Game.Init on the fresh game the base
 * constructor made, so every test starts from the same initial state. Player is read through Game
 * at each use, and Saved loads the save again at each access, so an assertion on Saved shows that
 * the screen actually wrote the value out.
 */
using System;
using solvoLix.Manager;
using UnityEngine;
using Xunit;

/// <summary>
/// The camp's screens as a player reaches them from the camp menu: summoning, partners, inventory,
/// cards, shops; the achievements they feed, and the ad plug-in's example.
/// </summary>
public class CampScreensTests : GameTest
{
	/// <summary>
	/// Runs after GameTest's constructor has reset the engine and put a new ZZDP_Game in place, so
	/// Init works on that fresh instance.
	/// </summary>
	public CampScreensTests()
	{
		Game.Init();
	}

	ZZDP_Player Player
	{
		get { return Game.player; }
	}

	/// <summary>
	/// The game as the last save left it.
	/// </summary>
	ZZDP_Game Saved
	{
		// Not cached: every access calls LoadGameData again, so the result reflects the save at
		// the moment of the assertion.
		get { return (ZZDP_Game)ZZGlobalSingletonData<ZZGameManager>.Instance.LoadGameData(null); }
	}

	// ---- jobs

	[Fact]
	public void SummonFromTheCampAddsThePartnerAndShowsIt()
	{
		// With 40 crystals and a summon costing 30, 10 are left, as asserted below.
		Player.Crystal = 40;
		Start("CampScene");

		Play("click OnClickSummon", "wait 1", "click OnClickGacha", "click OnClickPopUpOK", "wait 4");
		// The stamp pool is empty in a new game, so index 0 is the partner just summoned; it lands
		// second in PartnerPool, after the partner the game starts with.
		ZZDP_Partner summoned = Player.StampPartnerPool[0];
		Assert.Equal("PartnerGetScene", Application.loadedLevelName);
		Assert.Equal(10, Player.Crystal);
		Assert.Same(summoned, Player.PartnerPool[1]);
		Assert.Equal(summoned.Name, Saved.player.StampPartnerPool[0].Name);

		Play("click OnClickOK", "wait 1", "click OnClickPartnerLike");
		Assert.Equal("PartnerStatusScene", Application.loadedLevelName);
		// The preview shows the partner on screen, not the status screen's stored target.
		Assert.Contains(Log, line => line.StartsWith("view: UpdatePartnerAffection") && line.Contains("resource=" + summoned.ResourceName + ","));

		Play("click OnClickBack", "wait 1");
		Assert.Equal("GachaScene", Application.loadedLevelName);
		// Leaving the status screen clears the camp's summoned partner, so none lingers for the
		// next visit.
		Assert.Null(Game.camp.SummonedPartner);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PartnerChosenFromTheListJoinsAndOpensThePresentMode()
	{
		// Slot 9 in the full list stands for ID 10, which the name check below shows is this
		// partner.
		Player.PartnerPool.Add(new ZZDP_Partner("P_Witch"));
		Start("CampScene");

		// In the list of all partners the slot is the ID less one.
		Play("click OnClickPartners", "wait 1", "click OnClickAll", "wait 1", "click OnClickPartnerPortrait 9", "wait 1",
			"click OnClickPartnerJoin", "click OnClickPartnerLove", "click OnClickPresent", "wait 1");

		Assert.Equal("P_Witch", Player.CurrentPartner.Name);
		Assert.Equal("P_Witch", Saved.player.CurrentPartner.Name);
		Assert.Contains("view: UpdatePartnerAffection {facePos=(0.0, 0.0, 0.0), resource=Witch, state=AS_Normal, targetState=AS_Love}", Log);
		Assert.Equal("InventoryScene", Application.loadedLevelName);
		Assert.True(Game.IsPresentMode);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ItemsAreSoldFromTheInventoryAndGivenAsPresents()
	{
		Player.AddItem(new ZZDP_Item("Item_Flower_10"));
		Player.AddItem(new ZZDP_Item("Item_Flower_10"));
		Player.AddItem(new ZZDP_Item("Item_Food_1"));
		// The two flowers stack into one entry with Count 2, so the inventory holds two entries:
		// the flower stack first, the food second.
		ZZDP_Item flower = Player.Inventory[0];
		ZZDP_Item food = Player.Inventory[1];
		Start("CampScene");

		// Sorted by ID, the flower (30) comes before the food (41).
		Play("click OnClickItems", "wait 1", "click OnClickItem 0", "click OnClickSell", "click OnClickBack", "wait 1");
		// Selling one flower takes the stack from 2 to 1; gold starts at 0, so it now equals one
		// flower's price.
		Assert.Equal(1, flower.Count);
		Assert.Equal(flower.Price, Player.Gold);

		// One short of her next level, the food's gift levels her up.
		ZZDP_Partner fairy = Player.CurrentPartner;
		// One affection point below the threshold, so any gift's affection crosses into the next
		// level.
		fairy.CurrentAffection = fairy.NextAffection - 1;
		Play("click OnClickPartners", "wait 1", "click OnClickPartnerPortrait 0", "wait 1", "click OnClickPresent", "wait 1",
			"click OnClickItem 1", "click OnClickPresent", "click OnClickPopUpOK", "wait 1");
		Assert.Equal(0, food.Count);
		Assert.Contains(Log, line => line.StartsWith("view: ShowPartnerLevelUp {"));
		Assert.Equal(1, Game.achievements.CustomValues["partnerPresentCount"]);
		// The emptied food entry stays in the saved inventory with Count 0 rather than being
		// removed.
		Assert.Equal(0, Saved.player.Inventory[1].Count);

		// At her maximum level she refuses the gift, which leaves no level-up to show.
		fairy.Level = fairy.MaxLevel;
		// Marks where the log stands so only the lines written for the refused gift are searched.
		int from = Log.Count;
		Play("click OnClickItem 0", "click OnClickPresent", "click OnClickPopUpOK", "wait 1", "click OnClickBack", "wait 1");
		// The refused gift still spends the item: the flower stack goes from 1 to 0.
		Assert.Equal(0, flower.Count);
		Assert.DoesNotContain(Log.GetRange(from, Log.Count - from), line => line.StartsWith("view: ShowPartnerLevelUp {"));

		// Back from the present mode leaves it: the camp's inventory sells again.
		Assert.Equal("PartnerStatusScene", Application.loadedLevelName);
		Assert.False(Game.IsPresentMode);
		Assert.Empty(Errors);
	}

	[Fact]
	public void EveryCardTypeIsUpgradedFromTheDeckScreens()
	{
		// The four upgrades together spend 4000 of these 5000 gold, leaving the 1000 asserted
		// below.
		Player.Gold = 5000;
		Start("CampScene");

		Play("click OnClickCards", "wait 1", "click OnClickDeckScene", "wait 1");
		Assert.Contains(Log, line => line.StartsWith("view: ShowDeckInfo {jobCard=DeckCount_text, jobCardCount=15,"));

		// Each card type takes a pair of clicks: the upgrade button opens its popup, and that
		// popup's own button confirms it.
		Play("click OnClickUpgradeScene", "wait 1",
			"click OnClickUpgradeAttack", "click OnClickPopUpAttack", "click OnClickUpgradeCharge", "click OnClickPopUpCharge",
			"click OnClickUpgradeCounter", "click OnClickPopUpCounter", "click OnClickUpgradeHeal", "click OnClickPopUpHeal");

		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Player.LevelAttack, Player.LevelCharge, Player.LevelCounter, Player.LevelHeal });
		Assert.Equal(1000, Player.Gold);
		Assert.Equal(1000, Saved.player.Gold);
		Assert.Equal(4, Game.achievements.CustomValues["upgradeCount"]);
		Assert.Empty(Errors);
	}

	[Fact]
	public void BoostersAndItemsAreBoughtWithGoldAndCrystals()
	{
		// The three purchases together take 500 gold (600 to 100) and 15 crystals (20 to 5).
		Player.Gold = 600;
		Player.Crystal = 20;
		Start("CampScene");

		// Rows 0 to 3 are the gold boosters, row 4 the crystal one.
		Play("click OnClickShop", "wait 1", "click OnClickBuy 0", "click OnClickPopUpOK", "click OnClickBuy 4", "click OnClickPopUpOK",
			"click OnClickShopItemScene", "wait 1", "click OnClickBuy 3", "click OnClickPopUpOK");

		Assert.Equal(new[] { "B_GoldBoosterAttack1", "B_CrystalBoosterAttack1" }, Player.BoosterInventory.ConvertAll(item => item.Name));
		Assert.Equal("Item_Flower_10", Player.Inventory[0].Name);
		Assert.Equal(100, Player.Gold);
		Assert.Equal(5, Player.Crystal);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AdPlugInCallsReachTheBridgeAndItsCallbackRaisesTheEvent()
	{
		// The example plays the caller's part and then the Java side's answers.
		AdPlugin.Program.Main();

		Assert.Contains("Android: com.prirelin.displayad.common.unity.DraraVoUnity.showEndingAd(ending-spot)", Log);
		Assert.Contains("Android: com.prirelin.displayad.common.unity.DraraVoUnityInterstitial.showInterstitialAd(interstitial-spot)", Log);
		Assert.Contains("Android: org.roid.sharp.ILBridge.mediaLoadNative()", Log);
		Assert.Contains("event: OnInterstitialReceiveFailed errorCode=3, errorMessage=no fill", Log);
		Assert.Contains("event: OnBtnClickListener finish=True", Log);
		Assert.Empty(Errors);
	}

	// ---- rules

	[Fact]
	public void SummonNeedsCrystalsAndTheLockedStampsAreBoughtOnce()
	{
		Start("GachaScene");

		Play("click OnClickGacha");
		// A new game has no crystals, so the whole 30-crystal summon price is missing.
		Assert.Contains("view: ShowPopUp {msg=You need 30 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		// Ten stamps: the next one is locked until bought for 50 crystals, with 40000 gold.
		for (int i = 0; i < 10; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
		// With ten stamps the next draw asks for the 50-crystal unlock, so 49 falls exactly 1
		// short.
		Player.Crystal = 49;
		Play("click OnClickGacha");
		Assert.Contains("view: ShowPopUp {msg=You need 1 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		Player.Crystal = 100;
		// The first click shows the unlock popup and its OK pays 50 crystals for 40000 gold; the
		// second click only shows the ordinary summon popup, so no summon happens and the stamp
		// count is unchanged.
		Play("click OnClickGacha", "click OnClickLock1OK", "click OnClickGacha");
		Assert.Contains("view: ShowPopUp {msg=Unlock for 50 crystals and receive 40000 gold?, onClickOKEvent=OnClickLock1OK}", Log);
		Assert.Contains("view: ShowPopUp {msg=Summon a partner for 30 crystals?}", Log);
		Assert.Equal(new[] { 50, 40000 }, new[] { Player.Crystal, Player.Gold });
		Assert.False(Player.GachaLock1);

		for (int i = 0; i < 10; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
		// At twenty stamps the second lock takes the remaining 50 crystals to 0 and raises gold
		// from 40000 to 240000, which passes the 100000-gold achievement.
		Play("click OnClickGacha", "click OnClickLock2OK");
		Assert.Equal(new[] { 0, 240000 }, new[] { Player.Crystal, Player.Gold });
		Assert.False(Player.GachaLock2);
		Assert.Equal(20, Player.StampPartnerPool.Count);
		Assert.True(Game.achievements.AchievementList.Find(item => item.Name == "ObtainGold100000").IsAchieved);
	}

	[Fact]
	public void EveryFifthAndTenthStampDrawsFromTheBetterTables()
	{
		Player.Crystal = 100;
		// Four added stamps plus the summon make the fifth stamp rare; four more plus the next
		// summon make the tenth super rare, and crystals fall from 100 to 65 and then to 15.
		foreach (var (rarity, crystal) in new[] { (PartnerRarity.Rare, 65), (PartnerRarity.SuperRare, 15) })
		{
			for (int i = 0; i < 4; ++i)
			{
				Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
			}
			Start("GachaScene");
			Play("click OnClickGacha", "click OnClickPopUpOK", "wait 4");
			Assert.Equal(rarity, Player.StampPartnerPool[Player.StampPartnerPool.Count - 1].Rarity);
			Assert.Equal(crystal, Player.Crystal);
		}
		// The partner-get screen counts the super rare partners for their achievements.
		Assert.Equal(1, Game.achievements.CustomValues["obtain" + Player.StampPartnerPool[9].Name.Substring(2)]);
	}

	[Fact]
	public void UpgradeNeedsGoldAndStopsAtTheLastRank()
	{
		// The last rank costs the full 99000 gold (it drops to 0 below), so 98999 is exactly 1
		// short.
		Player.Gold = 98999;
		Player.LevelCharge = 49;
		Start("UpgradeScene");

		Play("click OnClickUpgradeCharge", "click OnClickPopUpOK");
		Assert.Contains("view: ShowPopUp {isYesNo=False, msg=ShopGoldBuy_text}", Log);
		Assert.Equal(new[] { 49, 98999 }, new[] { Player.LevelCharge, Player.Gold });

		// Rank 50 is the last: it counts for the achievement, and no upgrade goes past it.
		Player.Gold = 99000;
		// The third click comes after rank 50 is reached, so it meets the maximum notice rather
		// than a cost check.
		Play("click OnClickUpgradeCharge", "click OnClickPopUpCharge", "click OnClickUpgradeCharge");
		Assert.Contains("view: ShowPopUp {isYesNo=False, msg=UpgradeMax_text}", Log);
		Assert.Equal(new[] { 50, 0 }, new[] { Player.LevelCharge, Player.Gold });
		Assert.True(Game.achievements.AchievementList.Find(item => item.Name == "MaxUpgrade1").IsAchieved);
	}

	[Fact]
	public void ShopsTurnAwayAPurchaseTheBalanceDoesNotCover()
	{
		Player.Gold = 499;
		Player.Crystal = 4;
		Start("ShopBoosterScene");

		// The gold notice's OK is the framework's default No: it only closes the popup.
		Play("click OnClickBuy 0");
		Assert.Contains("view: ShowPopUp {isYesNo=False, msg=ShopGoldBuy_text, onClickOKEvent=OnClickPopUpNo}", Log);
		Play("click OnClickPopUpNo");
		Assert.Equal("view: HidePopUp {}", Log[Log.Count - 1]);
		Play("click OnClickBuy 4");
		// The crystal booster's notice asks for 1 more than the 4 held, so it costs 5.
		Assert.Contains("view: ShowPopUp {msg=You need 1 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		Start("ShopItemScene");
		// The item at row 1 needs 6 more than the 4 crystals held, so it costs 10; nothing is
		// bought and both balances stay as set.
		Play("click OnClickBuy 0", "click OnClickBuy 1");
		Assert.Contains("view: ShowPopUp {msg=You need 6 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);
		Assert.Empty(Player.BoosterInventory);
		Assert.Empty(Player.Inventory);
		Assert.Equal(new[] { 499, 4 }, new[] { Player.Gold, Player.Crystal });
		Assert.Empty(Errors);
	}
}
