using System;
using System.Reflection;
using DraraVo.Common;
using DraraVo.Interstitial;
using solvoLix.Manager;
using UnityEngine;
using Xunit;

/// <summary>
/// The camp's screens as a player reaches them from the camp menu: summoning, partners, inventory,
/// cards, shops; the achievements they feed, and the ad plug-in's bridge calls.
/// </summary>
public class CampScreensTests : GameTest
{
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
		get { return (ZZDP_Game)ZZGlobalSingletonData<ZZGameManager>.Instance.LoadGameData(null); }
	}

	// ---- jobs

	[Fact]
	public void SummonFromTheCampAddsThePartnerAndShowsIt()
	{
		Player.Crystal = 40;
		Start("CampScene");

		Play("click OnClickSummon", "wait 1", "click OnClickGacha", "click OnClickPopUpOK", "wait 4");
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
		Assert.Null(Game.camp.SummonedPartner);
		Assert.Empty(Errors);
	}

	[Fact]
	public void PartnerChosenFromTheListJoinsAndOpensThePresentMode()
	{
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
		ZZDP_Item flower = Player.Inventory[0];
		ZZDP_Item food = Player.Inventory[1];
		Start("CampScene");

		// Sorted by ID, the flower (30) comes before the food (41).
		Play("click OnClickItems", "wait 1", "click OnClickItem 0", "click OnClickSell", "click OnClickBack", "wait 1");
		Assert.Equal(1, flower.Count);
		Assert.Equal(flower.Price, Player.Gold);

		Play("click OnClickPartners", "wait 1", "click OnClickPartnerPortrait 0", "wait 1", "click OnClickPresent", "wait 1",
			"click OnClickItem 1", "click OnClickPresent", "click OnClickPopUpOK", "click OnClickBack", "wait 1");
		Assert.Equal(0, food.Count);
		Assert.True(Player.CurrentPartner.CurrentAffection > 0);
		Assert.Equal(1, Game.achievements.CustomValues["partnerPresentCount"]);
		Assert.Equal(0, Saved.player.Inventory[1].Count);

		// Back from the present mode leaves it: the camp's inventory sells again.
		Assert.Equal("PartnerStatusScene", Application.loadedLevelName);
		Assert.False(Game.IsPresentMode);
		Assert.Empty(Errors);
	}

	[Fact]
	public void EveryCardTypeIsUpgradedFromTheDeckScreens()
	{
		Player.Gold = 5000;
		Start("CampScene");

		Play("click OnClickCards", "wait 1", "click OnClickDeckScene", "wait 1");
		Assert.Contains(Log, line => line.StartsWith("view: ShowDeckInfo {jobCard=DeckCount_text, jobCardCount=15,"));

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
	public void BossClearRaisesTheDistanceCounterAndItsAchievement()
	{
		Game.dungeon.CurrentDistance = 500;
		Game.dungeon.IsInDungeon = true;
		Game.battle.Type = GameDefine.MonsterType.MT_Boss;
		Game.battle.PrepareBattle();
		Game.battle.Enemy.CurrentHP = 1;
		Start("BattleScene");
		Play("wait 2");
		int attack = Player.Hand.FindIndex(card => card.BattleCardType == ZZDP_Card.CardBattleType.Attack);

		Play("click OnClickCardSelect " + attack, "click OnClickCardSelect " + attack, "wait 10",
			"click OnClickPopUpOKLevelUp", "wait 5", "click OnClickPopUpWaypoint", "wait 5", "click OnClickPopUpCrystal", "wait 5");

		Assert.Equal(500, Game.achievements.CustomValues["distance"]);
		Assert.True(Game.achievements.AchievementList.Find(item => item.Name == "Distance500").IsAchieved);
		Assert.False(Game.achievements.AchievementList.Find(item => item.Name == "Distance1000").IsAchieved);
		Assert.Equal("DungeonResultScene", Application.loadedLevelName);
		Assert.Empty(Errors);
	}

	[Fact]
	public void AdPlugInCallsReachTheBridgeAndItsCallbackRaisesTheEvent()
	{
		DraraVo.DraraVoPlugin.init();
		DraraVo.DraraVoPlugin.showEndingAd("spot");
		Interstitial ad = new Interstitial("spot");
		ad.showInterstitialAd();
		GGManager.showAD(1);
		Assert.Contains("Android: com.prirelin.displayad.common.unity.DraraVoUnity.showEndingAd(spot)", Log);
		Assert.Contains("Android: com.prirelin.displayad.common.unity.DraraVoUnityInterstitial.showInterstitialAd(spot)", Log);
		Assert.Contains("Android: org.roid.sharp.ILBridge.mediaLoadNative()", Log);

		// The Java side calls back on the listener the plug-in handed to the bridge.
		ErrorResult failed = null;
		ad.OnInterstitialReceiveFailed += (sender, e) => failed = e;
		object plugin = typeof(Interstitial).GetField("interstitialPlugin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad);
		AndroidJavaObject bridge = (AndroidJavaObject)plugin.GetType().GetField("interstitialAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
		AndroidJavaProxy listener = (AndroidJavaProxy)bridge.constructorArgs[1];
		listener.Invoke("AdLoadFailed", new object[] { 3, "no fill" });

		Assert.Equal(3, failed.errorCode);
		Assert.Equal("no fill", failed.errorMessage);
		Assert.Empty(Errors);
	}

	// ---- rules

	[Fact]
	public void SummonNeedsCrystalsAndTheLockedStampsAreBoughtOnce()
	{
		Start("GachaScene");

		Play("click OnClickGacha");
		Assert.Contains("view: ShowPopUp {msg=You need 30 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		// Ten stamps: the next one is locked until bought for 50 crystals, with 40000 gold.
		for (int i = 0; i < 10; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
		Player.Crystal = 49;
		Play("click OnClickGacha");
		Assert.Contains("view: ShowPopUp {msg=You need 1 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		Player.Crystal = 100;
		Play("click OnClickGacha", "click OnClickLock1OK", "click OnClickGacha");
		Assert.Contains("view: ShowPopUp {msg=Unlock for 50 crystals and receive 40000 gold?, onClickOKEvent=OnClickLock1OK}", Log);
		Assert.Contains("view: ShowPopUp {msg=Summon a partner for 30 crystals?}", Log);
		Assert.Equal(new[] { 50, 40000 }, new[] { Player.Crystal, Player.Gold });
		Assert.False(Player.GachaLock1);

		for (int i = 0; i < 10; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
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
		for (int i = 0; i < 4; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
		Start("GachaScene");
		Play("click OnClickGacha", "click OnClickPopUpOK", "wait 4");
		Assert.Equal(PartnerRarity.Rare, Player.StampPartnerPool[4].Rarity);
		Assert.Equal(65, Player.Crystal);

		for (int i = 0; i < 4; ++i)
		{
			Player.StampPartnerPool.Add(new ZZDP_Partner("P_Fairy"));
		}
		Start("GachaScene");
		Play("click OnClickGacha", "click OnClickPopUpOK", "wait 4");
		Assert.Equal(PartnerRarity.SuperRare, Player.StampPartnerPool[9].Rarity);
		Assert.Equal(15, Player.Crystal);
		// The partner-get screen counts the super rare partners for their achievements.
		Assert.Equal(1, Game.achievements.CustomValues["obtain" + Player.StampPartnerPool[9].Name.Substring(2)]);
	}

	[Fact]
	public void UpgradeNeedsGoldAndStopsAtTheLastRank()
	{
		Player.Gold = 999;
		Start("UpgradeScene");

		Play("click OnClickUpgradeCharge", "click OnClickPopUpOK");
		Assert.Contains("view: ShowPopUp {isYesNo=False, msg=ShopGoldBuy_text}", Log);
		Assert.Equal(new[] { 0, 999 }, new[] { Player.LevelCharge, Player.Gold });

		// The rate table ends at rank 2.
		Player.LevelCharge = 2;
		Play("click OnClickUpgradeCharge");
		Assert.Contains("view: ShowPopUp {isYesNo=False, msg=UpgradeMax_text}", Log);
		Assert.Equal(new[] { 2, 999 }, new[] { Player.LevelCharge, Player.Gold });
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
		Assert.Contains("view: ShowPopUp {msg=You need 1 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);

		Start("ShopItemScene");
		Play("click OnClickBuy 0", "click OnClickBuy 1");
		Assert.Contains("view: ShowPopUp {msg=You need 6 more crystals. Buy crystals?, onClickOKEvent=OnClickPopUpCrystalOK}", Log);
		Assert.Empty(Player.BoosterInventory);
		Assert.Empty(Player.Inventory);
		Assert.Equal(new[] { 499, 4 }, new[] { Player.Gold, Player.Crystal });
		Assert.Empty(Errors);
	}
}
