/*
 * Holds one player's saved game state: stats, currencies, jobs, partners, flags, card deck and
 * hand, box-reward hand, and several timers that are measured against DateTime.Now. The
 * constructor's order matters: LoadJobPool picks the first job and calls UpdatePlayerData, which
 * needs the ZZDP_Game singleton's skills; the default deck is then built for that job, and the
 * partner is set up last. Cards leave the shuffled deck at deckIndex through RefillHandCards,
 * which wraps around and reshuffles at the end, and leave the hand through RemoveHandCardAt or
 * DiscardCardWithType. Stamina and the three advertisement bonuses only change when their Refresh
 * methods are called. Item and job data come from ZZDataContainer_DNG.Instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZZDP_Player
{
	private int level = 1;
	
	/// <summary>
	/// Kept between 0 and nextExp by the CurrentExp setter.
	/// </summary>
	private int currentExp;
	private int nextExp;
	
	private int gold;
	private int crystal;
	
	private int currentHP;
	private int maxHP;
	private int baseHP;
	
	private int attack;
	private int baseAttack;
	
	private int heal;
	
	/// <summary>
	/// Its setter marks the assigned job as selected but does not clear the flag on other jobs; use
	/// ClearJobSelection for that.
	/// </summary>
	private ZZDP_Job currentJob;
	
	private List<ZZDP_Job> jobPool = new List<ZZDP_Job>();
	
	public const int LevelUpSlotNumber = 3;
	
	private ZZDP_Partner currentPartner;
	
	private List<string> gameFlag = new List<string>();
	private List<string> eventFlag = new List<string>();
	
	private int currentWaypoint;
	
	private int currentRecordDistance;
	
	private int challengeClearCount;
	
	/// <summary>
	/// The constructor fills this with 50 zero entries, one counter per index.
	/// </summary>
	private List<int> dungeonClearCounts = new List<int>();
	
	private List<ZZDP_Partner> partnerPool = new List<ZZDP_Partner>();
	
	private List<ZZDP_Item> inventory = new List<ZZDP_Item>();
	
	private int levelAttack;
	private int levelCounter;
	private int levelHeal;
	private int levelCharge;
	
	private int expAttack;
	private int expCounter;
	private int expHeal;
	private int expCharge;
	
	/// <summary>
	/// Ranges from 0 to 5 through RefreshStamina and IncrementStamina; staminaTimeStamp marks the
	/// start of the current refill hour.
	/// </summary>
	private int currentStamina;
	private DateTime staminaTimeStamp;
	
	private DateTime advertisementTimeStamp;
	
	private bool isAdvertisementBonusAvailable = true;
	
	private DateTime advertisementCrystalTimeStamp;

	private bool isAdvertisementCrystalBonusAvailable = true;
	
	private DateTime advertisementStaminaTimeStamp;
	
	private bool isAdvertisementStaminaBonusAvailable = true;
	
	private bool isAdvertisementAvailable = true;
	
	private bool autoLogIn = true;
	
	private int friendInviteCount;
	
	private List<bool> inviteRewardClaimed = new List<bool>();
	
	private List<string> invitedFriends = new List<string>();
	
	private int currentLoginDay;
	private DateTime lastLoginBonusTime;
	
	//================================================================================
	//						CARD VALUABLES
	//================================================================================
	
	private List<ZZDP_Card> hand = new List<ZZDP_Card>();
	/// <summary>
	/// Stays null until SetupDefaultDeck runs, which the constructor does.
	/// </summary>
	private List<ZZDP_Card> deck;
	/// <summary>
	/// Holds the job's base cards as a separate list from deck, which is shuffled and drawn from.
	/// </summary>
	private List<ZZDP_Card> mainDeck;
	
	private List<ZZDP_Card.CardBoxType> handBox = new List<ZZDP_Card.CardBoxType>();
	
	private int maxHandBoxSize = 5;
	
	/// <summary>
	/// Position of the next card to draw in deck; cards before it have already been drawn in this
	/// pass.
	/// </summary>
	private int deckIndex;
	
	private int maxHandSize = 5;
	private int maxDeckSize = 20;
	
	private int minHandSize = 1;
	
	private int selectedIndex = -1;
	
	private List<int> discardIndex = new List<int>();
	
	private List<ZZDP_CardPack> boosterInventory = new List<ZZDP_CardPack>();
	
	private List<ZZDP_CardPack> boostersUsed = new List<ZZDP_CardPack>();
	
	private List<ZZDP_CardPack> shopBoosterPool = new List<ZZDP_CardPack>();
	
	private List<ZZDP_Partner> stampPartnerPool = new List<ZZDP_Partner>();
	
	private bool gachaLock1 = true;
	
	private bool gachaLock2 = true;
	
	private int activeSkillChangeCardIndex = -1;
	
	/// <summary>
	/// Loads the jobs before building the deck because SetupDefaultDeck reads CurrentJob.Name. The
	/// partner is created last, and CurrentExp needs it when experience goes past NextExp.
	/// </summary>
	public ZZDP_Player ()
	{
		// Assigned through the property and then padded below so every dungeon index up to 49 can
		// be read.
		DungeonClearCounts = new List<int>();
		CurrentStamina = 5;
		StaminaTimeStamp = DateTime.Now;
		
		for(int i = 0; i < 50; i++){
			dungeonClearCounts.Add(0);
		}
		
		LoadJobPool();
		
		SetupDefaultDeck(CurrentJob.Name);
		
		InitPartnerData();
	}
	
	public int Level{
		get{ return level; }
		set{ level = value; }
	}
	
	public int CurrentExp{
		get{ return currentExp; }
		// Experience above NextExp goes to the current partner's affection instead of being lost.
		// For example, with NextExp 100 and value 130, currentExp becomes 100 and affection rises
		// by 30. CurrentPartner must be set before this happens.
		set{ 
			if(value > NextExp){
				CurrentPartner.CurrentAffection += value - NextExp;
				currentExp = NextExp;
			}
			else if(value < 0){
				currentExp = 0;
			}
			else{
				currentExp = value;
			}
		}
	}
	
	public int NextExp{
		get{ return nextExp; }
		set{ nextExp = value; }
	}
	
	public int Gold{
		get{ return gold; }
		set{ gold = value; }
	}
	
	public int Crystal{
		get{ return crystal; }
		set{ crystal = value; }
	}
	
	public int CurrentHP{
		get{ return currentHP; }
		// Keeps HP between 0 and MaxHP, so MaxHP must be set before HP is restored;
		// UpdatePlayerData follows that order.
		set{ 
			if(value > MaxHP){
				currentHP = MaxHP;
			}
			else if(value < 0){
				currentHP = 0;
			}
			else{
				currentHP = value;
			}
		}
	}
	
	public int MaxHP{
		get{ return maxHP; }
		set{ maxHP = value; }
	}
	
	public int BaseHP{
		get{ return baseHP; }
		set{ baseHP = value; }
	}
	
	public int Attack{
		get{ return attack; }
		set{ attack = value; }
	}
	
	public int BaseAttack{
		get{ return baseAttack; }
		set{ baseAttack = value; }
	}
	
	public int Heal{
		get{ return heal; }
		set{ heal = value; }
	}
	
	public ZZDP_Job CurrentJob{
		get{ return currentJob; }
		// Throws on null, because the assigned job is used straight away.
		set{ currentJob = value; currentJob.IsSelected = true; }
	}
	
	public ZZDP_Partner CurrentPartner{
		get{ return currentPartner; }
		set{ currentPartner = value; }
	}
	
	public List<ZZDP_Job> JobPool{
		get{ return jobPool; }
		set{ jobPool = value; }
	}
	
	public List<string> GameFlag{
		get{ return gameFlag; }
		set{ gameFlag = value; }
	}
	
	public List<string> EventFlag{
		get{ return eventFlag; }
		set{ eventFlag = value; }
	}
	
	public int CurrentWaypoint{
		get{ return currentWaypoint; }
		set{ currentWaypoint = value; }
	}
	
	public int CurrentRecordDistance{
		get{ return currentRecordDistance; }
		set{ currentRecordDistance = value; }
	}
	
	public int ChallengeClearCount{
		get{ return challengeClearCount; }
		set{ challengeClearCount = value; }
	}
	
	public List<int> DungeonClearCounts{
		get{ return dungeonClearCounts; }
		set{ dungeonClearCounts = value; }
	}
	
	public int LevelAttack{
		get{ return levelAttack; }
		set{ levelAttack = value; }
	}
	
	public int LevelCounter{
		get{ return levelCounter; }
		set{ levelCounter = value; }
	}
	
	public int LevelHeal{
		get{ return levelHeal; }
		set{ levelHeal = value; }
	}
	
	public int LevelCharge{
		get{ return levelCharge; }
		set{ levelCharge = value; }
	}
	
	public int ExpAttack{
		get{ return expAttack; }
		set{ expAttack = value; }
	}
	
	public int ExpCounter{
		get{ return expCounter; }
		set{ expCounter = value; }
	}
	
	public int ExpHeal{
		get{ return expHeal; }
		set{ expHeal = value; }
	}
	
	public int ExpCharge{
		get{ return expCharge; }
		set{ expCharge = value; }
	}
	
	public List<ZZDP_Partner> PartnerPool{
		get{ return partnerPool; }
		set{ partnerPool = value; }
	}
	
	public List<ZZDP_Item> Inventory{
		get{ return inventory; }
		set{ inventory = value; }
	}
	
	public int CurrentStamina{
		get{ return currentStamina; }
		set{ currentStamina = value; }
	}
	
	public DateTime StaminaTimeStamp{
		get{ return staminaTimeStamp; }
		set{ staminaTimeStamp = value; }
	}
	
	public DateTime AdvertisementTimeStamp{
		get{ return advertisementTimeStamp; }
		set{ advertisementTimeStamp = value; }
	}
	
	public bool IsAdvertisementBonusAvailable{
		get{ return isAdvertisementBonusAvailable; }
		set{ isAdvertisementBonusAvailable = value; }
	}
	
	public DateTime AdvertisementCrystalTimeStamp{
		get{ return advertisementCrystalTimeStamp; }
		set{ advertisementCrystalTimeStamp = value; }
	}
	
	public bool IsAdvertisementCrystalBonusAvailable{
		get{ return isAdvertisementCrystalBonusAvailable; }
		set{ isAdvertisementCrystalBonusAvailable = value; }
	}
	
		public DateTime AdvertisementStaminaTimeStamp{
		get{ return advertisementStaminaTimeStamp; }
		set{ advertisementStaminaTimeStamp = value; }
	}
	
	public bool IsAdvertisementStaminaBonusAvailable{
		get{ return isAdvertisementStaminaBonusAvailable; }
		set{ isAdvertisementStaminaBonusAvailable = value; }
	}
	
	public bool IsAdvertisementAvailable{
		get{ return isAdvertisementAvailable; }
		set{ isAdvertisementAvailable = value; }
	}
	
	public bool AutoLogIn{
		get{ return autoLogIn; }
		set{ autoLogIn = value; }
	}
	
	public int FriendInviteCount{
		get{ return friendInviteCount; }
		set{ friendInviteCount = value; }
	}
	
	public List<bool> InviteRewardClaimed{
		get{ return inviteRewardClaimed; }
		set{ inviteRewardClaimed = value; }
	}
	
	public List<string> InvitedFriends{
		get{ return invitedFriends; }
		set{ invitedFriends = value; }
	}
	
	public int CurrentLoginDay{
		get{ return currentLoginDay; }
		set{ currentLoginDay = value; }
	}
	
	public DateTime LastLoginBonusTime{
		get{ return lastLoginBonusTime; }
		set{ lastLoginBonusTime = value; }
	}
	
	//================================================================================
	// 					CARD PROPERTIES
	//==================================================================================
	
	public List<ZZDP_Card> Hand{
		get{ return hand; }
		set{ hand = value; }
	}
	
	public List<ZZDP_Card> Deck{
		get{ return deck; }
		set{ deck = value; }
	}
	
	public List<ZZDP_Card> MainDeck{
		get{ return mainDeck; }
		set{ mainDeck = value; }
	}
	
	public List<ZZDP_Card.CardBoxType> HandBox{
		get{ return handBox; }
		set{ handBox = value; }
	}
	
	public int MaxHandBoxSize{
		get{ return maxHandBoxSize; }
	}
	
	public int DeckIndex{
		get{ return deckIndex; }
		set{ deckIndex = value; }
	}
	
	public int CurrentDeckSize{
		// The number of cards still undrawn in the current pass. For example, 20 cards with
		// DeckIndex 7 gives 13.
		get{ return deck.Count - DeckIndex; }
	}
	
	public int MaxHandSize{
		get{ return maxHandSize; }
		set{ maxHandSize = value; }
	}
	
	public int MaxDeckSize{
		get{ return maxDeckSize; }
		set{ maxDeckSize = value; }
	}
	
	public int MinHandSize{
		get{ return minHandSize; }
		set{ minHandSize = value; }
	}
	
	public int SelectedIndex{
		get{ return selectedIndex; }
		set{ selectedIndex = value; }
	}
	
	public List<int> DiscardIndex{
		get{ return discardIndex; }
		set{ discardIndex = value; }
	}
	
	public List<ZZDP_CardPack> BoosterInventory{
		get{ return boosterInventory; }
		set{ boosterInventory = value; }
	}
	
	public List<ZZDP_CardPack> BoostersUsed{
		get{ return boostersUsed; }
		set{ boostersUsed = value; }
	}
	
	public List<ZZDP_CardPack> ShopBoosterPool{
		get{ return shopBoosterPool; }
		set{ shopBoosterPool = value; }
	}
	
	public List<ZZDP_Partner> StampPartnerPool{
		get{ return stampPartnerPool; }
		set{ stampPartnerPool = value; }
	}
	
	public bool GachaLock1{
		get{ return gachaLock1; }
		set{ gachaLock1 = value; }
	}
	
	public bool GachaLock2{
		get{ return gachaLock2; }
		set{ gachaLock2 = value; }
	}
	
	public int ActiveSkillChangeCardIndex{
		get{ return activeSkillChangeCardIndex; }
		set{ activeSkillChangeCardIndex = value; }
	}
		
	/*
	///==================================================
	/// CARD METHODS
	//================================================
	*/
	
	public void SetupDefaultDeck(string _jobname)
	{
		// Fills deck with the named job's cards in shuffled order. It does not reset deckIndex or
		// touch mainDeck.
		ZZDP_CardPacks cardPacks = new ZZDP_CardPacks();

		deck = cardPacks.GetCardsByJobName(_jobname);
		deck = ExtRandom<ZZDP_Card>.Shuffle(deck);
	}
	
	/// <summary>
	/// Rebuilds the deck from the current job's cards plus one booster card for each entry in
	/// BoostersUsed. MaxDeckSize becomes that total, for example 15 job cards and 3 used boosters
	/// give 18. Drawing then starts again from index 0 of the shuffled result.
	/// </summary>
	public void MakeNewDeck()
	{
		Deck.Clear();
		
		int newDeckCount = 0;
		
		ZZDP_CardPacks cardPacks = new ZZDP_CardPacks();

		Deck = cardPacks.GetCardsByJobName(CurrentJob.Name);
		
		newDeckCount += Deck.Count;
		
		foreach(ZZDP_CardPack cardPack in BoostersUsed){
			Deck.Add(cardPack.CardBooster);
			newDeckCount++;
		}
		
		MaxDeckSize = newDeckCount;
		
		deckIndex = 0;
		
		deck = ExtRandom<ZZDP_Card>.Shuffle(Deck);
	}
	
	/// <summary>
	/// Returns one hashtable per card currently in hand, in hand order.
	/// </summary>
	public List<Hashtable> GetHandCardsHashtables()
	{
		List<Hashtable> localHashtables = new List<Hashtable>();

		foreach(ZZDP_Card card in hand){
			localHashtables.Add(card.GetCardHashtable());
		}
		
		return localHashtables;
	}
	
	/// <summary>
	/// Draws enough cards to bring the hand up to maxHandSize and returns hashtables for the newly
	/// drawn cards only. For example, with a maximum of 5 and 2 cards in hand, three cards are
	/// drawn. When deckIndex passes the last card, the whole deck is reshuffled and drawing goes on
	/// from index 0, so cards still in hand can be drawn again. If the hand already holds
	/// maxHandSize or more cards, nothing is drawn. A null or empty deck throws.
	/// </summary>
	public List<Hashtable> RefillHandCards()
	{
		List<Hashtable> localHashtables = new List<Hashtable>();
		
		int gapSize = maxHandSize - hand.Count;
		
		for(int i = 0; i < gapSize; i++){
			hand.Add(deck[deckIndex]);
			localHashtables.Add(deck[deckIndex].GetCardHashtable());
			
			deckIndex++;
			
			if(deckIndex >= deck.Count){
				Debug.Log("Reshuffle Deck");
				deckIndex = 0;
				deck = ExtRandom<ZZDP_Card>.Shuffle(deck);
			}
		}
		
		return localHashtables;
	}
	
	public bool CheckForDraw()
	{
		// True when the hand has shrunk to MinHandSize cards or fewer, which is 1 by default.
		if(hand.Count <= MinHandSize){
			return true;
		}
		else{
			return false;
		}
	}
	
	public void RemoveHandCardAt(int _index)
	{
		hand.RemoveAt(_index);
	}
	
	public Hashtable GetHandCardHashtableAt(int _index)
	{
		ZZDP_Card card = hand[_index];
		
		return card.GetCardHashtable();
	}
	
	/// <summary>
	/// Removes one random card from the hand and records its hand position in DiscardIndex. "All"
	/// picks from the whole hand; any other value must be a CardBattleType name, or Enum.Parse
	/// throws. An empty hand, or no card of the given type, leaves everything unchanged.
	/// </summary>
	public void DiscardCardWithType(string _type)
	{
		int localCount = Hand.Count;
		
		if(localCount > 0){
			if(_type.Equals("All")){
				// Unity's integer Random.Range excludes its upper bound, so the result before the
				// modulo is in 0 to 5n-1, and the modulo maps it to a valid index from 0 to n-1.
				int index = (UnityEngine.Random.Range(0, 5 * localCount)) % localCount;
				
				DiscardIndex.Add(index);
				Hand.RemoveAt(index);
			}
			else{
				ZZDP_Card.CardBattleType battleType = (ZZDP_Card.CardBattleType)Enum.Parse(typeof(ZZDP_Card.CardBattleType), _type);
				int newTypeCount = 0;
				int cardCounter = 0;
				List<int> newIndexList = new List<int>();
				
				// Collects the hand positions of matching cards. For example, a hand of types [A,
				// B, A] with type A gives [0, 2], and one of those two positions is removed.
				foreach(ZZDP_Card card in Hand){
					if(card.BattleCardType == battleType){
						newIndexList.Add(cardCounter);
						newTypeCount++;
					}
					
					cardCounter++;
				}
				
				if(newTypeCount > 0){
					int index = (UnityEngine.Random.Range(0, 5 * newTypeCount)) % newTypeCount;
					
					cardCounter = newIndexList[index];
					
					Hand.RemoveAt(cardCounter);
					
					// The recorded index is the card's position before removal; cards after it
					// have since moved down by one.
					DiscardIndex.Add(cardCounter);
				}
			}
		}
	}
	
	/*
	//================================================
	//		ITEM METHODS
	//==============================================
	*/
	
	private void InitInventory()
	{
		for(int i = 0; i < ZZDataContainer_DNG.Instance.Items.Count; i++){
			Inventory.Add(null);
		}
	}
	
	/// <summary>
	/// Stacks items by IDNumber. A first copy is stored as the passed object itself with Count set
	/// to 1; later copies only raise the stored entry's Count.
	/// </summary>
	public void AddItem(ZZDP_Item _item)
	{
		ZZDP_Item item = Inventory.Find(delegate(ZZDP_Item obj) {
				return obj.IDNumber == _item.IDNumber;
			});
		
		if(item == null){
			_item.Count = 1;
			Inventory.Add(_item);
		}
		else{
			item.Count += 1;
		}
	}
	
	/// <summary>
	/// Stacks booster packs by Name in the same way as AddItem and returns the stored pack, whether
	/// it was new or already present.
	/// </summary>
	public ZZDP_CardPack AddBooster(string _name)
	{
		ZZDP_CardPack cardPack = BoosterInventory.Find(delegate(ZZDP_CardPack obj) {
			return obj.Name == _name;
		});
		
		ZZDP_CardPack localBooster;
		
		if(cardPack == null){
			localBooster = new ZZDP_CardPack(_name);
			localBooster.Count = 1;
			BoosterInventory.Add(localBooster);
		}
		else{
			localBooster = cardPack;
			cardPack.Count += 1;
		}
		
		return localBooster;
	}
	
	/// <summary>
	/// Returns true only when Phoenix is not yet owned and every partner listed under the
	/// "PhoenixCheck" flag is owned. Partners are matched by Name.
	/// </summary>
	public bool CheckForPhoenix()
	{
		if(PartnerPool.Exists(item => item.Name == "P_Phoenix")){
			return false;
		}
		// The Gameflags entry must be a string array or the cast throws. If the array is empty,
		// the method returns true whenever Phoenix is not owned.
		string[] localArray = (string[])ZZDataContainer_DNG.Instance.Gameflags["PhoenixCheck"];
		
		foreach(string name in localArray){
			if(!PartnerPool.Exists(item => item.Name == name)){
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Builds the box-reward hand from a drop-table string of comma-separated "key=value" entries.
	/// Only the value after "=" in each of the first three entries is used: the highest Miss count,
	/// the percent chance of a Crystal slot, and the dungeon's gold factor. The remaining slots up
	/// to MaxHandBoxSize are then filled with rewards. Slots are added in a fixed order, so
	/// ShuffleBoxHand should run afterwards.
	/// </summary>
	public void DrawNewBoxHand()
	{
		ZZDP_Dungeon localDungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
		
		ZZDataContainer_DNG dataContainer = ZZDataContainer_DNG.Instance;
		
		string dropTable;
		
		int filledSlots = 0;
		
		// Boxes that are not normal use the Christmas table while that event flag is set, and the
		// rare table otherwise.
		if(localDungeon.BoxType == GameDefine.BoxType.BxT_Normal){
			dropTable = dataContainer.Boxdroptable["NormalBox"] as string;
		}
		else{
			if(IsEventFlagAvailable("Event_Xmas2013")){
				dropTable = dataContainer.Boxdroptable["XmasBox"] as string;
			}
			else{
				dropTable = dataContainer.Boxdroptable["RareBox"] as string;
			}
		}
		
		HandBox.Clear();
		
		string[] tableArray = dropTable.Split(',');
		
		string[] tempArray = tableArray[0].Split('=');
		// Gives 1 to N Miss slots for a value of N, because Range excludes N and 1 is added. For
		// example, a value of 2 gives one or two misses.
		int count = UnityEngine.Random.Range(0, int.Parse(tempArray[1])) + 1;
		
		for(int i = 0; i < count; i++){
			HandBox.Add(ZZDP_Card.CardBoxType.Miss);
			filledSlots += 1;
		}
		
		tempArray = tableArray[1].Split('=');
		// A value of 30 adds a Crystal slot when the roll of 0 to 99 is below 30, which is 30 of
		// the 100 outcomes.
		count = UnityEngine.Random.Range(0, 100);
		
		if(count < int.Parse(tempArray[1])){
			HandBox.Add(ZZDP_Card.CardBoxType.Crystal);
			filledSlots += 1;
		}
		
		tempArray = tableArray[2].Split('=');
		localDungeon.GoldFactor = int.Parse(tempArray[1]);
		
		// With at least one Miss, 4 free slots is the most possible. Four slots give Item, Booster
		// and Gold plus the enum value 0 to 2 places after Booster. If 5 or fewer than 1 slots
		// were free, no case matches and nothing more is added.
		switch(MaxHandBoxSize - filledSlots)
		{
		case 4:
			HandBox.Add(ZZDP_Card.CardBoxType.Item);
			HandBox.Add(ZZDP_Card.CardBoxType.Booster);
			HandBox.Add(ZZDP_Card.CardBoxType.Gold);
			count = UnityEngine.Random.Range(0, 3);
			HandBox.Add(ZZDP_Card.CardBoxType.Booster + count);
			break;
		case 3:
			HandBox.Add(ZZDP_Card.CardBoxType.Item);
			HandBox.Add(ZZDP_Card.CardBoxType.Booster);
			HandBox.Add(ZZDP_Card.CardBoxType.Gold);
			break;
		// Two free slots take one of three pairs, each with the same chance.
		case 2:
			count = UnityEngine.Random.Range(0, 3);
			if(count == 0){
				HandBox.Add(ZZDP_Card.CardBoxType.Item);
				HandBox.Add(ZZDP_Card.CardBoxType.Booster);
			}
			else if(count == 1){
				HandBox.Add(ZZDP_Card.CardBoxType.Booster);
				HandBox.Add(ZZDP_Card.CardBoxType.Gold);
			}
			else{
				HandBox.Add(ZZDP_Card.CardBoxType.Item);
				HandBox.Add(ZZDP_Card.CardBoxType.Gold);
			}
			break;
		case 1:
			count = UnityEngine.Random.Range(0, 3);
			HandBox.Add(ZZDP_Card.CardBoxType.Booster + count);
			break;
		}
	}
	
	/// <summary>
	/// Replaces HandBox with the shuffled result, so any reference to the old list is not
	/// reordered.
	/// </summary>
	public void ShuffleBoxHand()
	{
		HandBox = ExtRandom<ZZDP_Card.CardBoxType>.Shuffle(HandBox);
	}
	
	/*
	//======================================================
	//		PLAYER METHODS
	//============================================================
	*/
	
	public void SetCurrentJobByName(string _name)
	{
		ZZDP_Job job = new ZZDP_Job(_name);
		CurrentJob = job;
		SetupDefaultDeck(CurrentJob.Name);
		
		job.IsSelected = true;
		
		MainDeck = new ZZDP_CardPacks().GetCardsByJobName(CurrentJob.Name);
		
		UpdatePlayerData();
	}
	
	/// <summary>
	/// Compares names with ordinal equality and returns null when no job matches.
	/// </summary>
	public ZZDP_Job FindJobByName(string _name)
	{
		foreach(ZZDP_Job job in JobPool){
			if(string.Equals(job.Name, _name)){
				return job;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The index refers to JobPool, which LoadJobPool sorts by IDNumber. Any earlier job keeps its
	/// IsSelected flag unless ClearJobSelection is called first.
	/// </summary>
	public void SetCurrentJobByIndex(int _index)
	{
		CurrentJob = JobPool[_index];
		SetupDefaultDeck(CurrentJob.Name);
		MainDeck = new ZZDP_CardPacks().GetCardsByJobName(CurrentJob.Name);
		
		UpdatePlayerData();
	}
	
	/// <summary>
	/// Matches by Name, so it also finds a job set through SetCurrentJobByName, and returns -1 when
	/// there is no match.
	/// </summary>
	public int GetCurrentJobIndex()
	{
		return JobPool.FindIndex(delegate (ZZDP_Job obj) {
				return obj.Name == CurrentJob.Name;
			});
	}
	
	public void ClearJobSelection()
	{
		foreach(ZZDP_Job job in JobPool){
			job.IsSelected = false;
		}
	}
	
	/// <summary>
	/// Leaves CurrentPartner null when no partner has that name, because List.Find returns null for
	/// a class type.
	/// </summary>
	public void SetCurrentPartnerByName(string _name)
	{
		CurrentPartner = partnerPool.Find(delegate (ZZDP_Partner obj) {
			return obj.Name == _name;
		});
		
	}
	
	public void SetCurrentPartnerWithIndex(int _index)
	{
		CurrentPartner = PartnerPool[_index];
	}
	
	public bool IsPlayerDead()
	{
		return CurrentHP <= 0;
	}
	
	/// <summary>
	/// Adds the flag only once, so EventFlag never holds duplicates through this method.
	/// </summary>
	public void SetEventFlagWithFlag(string _flag)
	{
		if(!IsEventFlagAvailable(_flag)){
			EventFlag.Add(_flag);
		}
	}
	
	public bool IsEventFlagAvailable(string _flag)
	{
		if(!string.IsNullOrEmpty(EventFlag.Find(delegate (string obj) {
				return string.Equals(obj, _flag);
			}))){
			return true;
		}
		return false;
	}
	
	public bool IsGameFlagAvailable(string _flag)
	{
		if(!string.IsNullOrEmpty(GameFlag.Find(delegate (string obj) {
			return string.Equals(obj, _flag);
		}))){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds the flag and returns true the first time it is seen; later calls return false. This
	/// makes it suitable for one-time triggers.
	/// </summary>
	public bool CheckForGameFlag(string _flag)
	{
		if(string.IsNullOrEmpty(GameFlag.Find(delegate (string obj) {
					return string.Equals(obj, _flag);
				}))){
			GameFlag.Add(_flag);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// List.Remove drops only the first matching entry.
	/// </summary>
	public void RemoveGameFlag(string _flag)
	{
		GameFlag.Remove(_flag);
	}
	
	/// <summary>
	/// Time elapsed since the stamina timestamp, using local time.
	/// </summary>
	public TimeSpan GetStaminaTime()
	{
		return DateTime.Now - StaminaTimeStamp;
	}
	
	private long remainingTick = 12000000000L;
	
	/// <summary>
	/// Time left until the next stamina point, which arrives after one hour. The result is negative
	/// if more than an hour has passed without a RefreshStamina call.
	/// </summary>
	public TimeSpan GetRemainingStaminaRefillTime()
	{
		TimeSpan localSpan = GetStaminaTime();
		
		long remainder = (TimeSpan.TicksPerMinute * 60) - localSpan.Ticks;
		
		return new TimeSpan(remainder);
	}
	
	/// <summary>
	/// Adds one stamina point for each whole hour since the timestamp, up to 5. When fewer hours
	/// are added than are missing, the timestamp moves forward by those whole hours only, so the
	/// partial hour carries over. For example, stamina 2 after 2h30m becomes 4, with the timestamp
	/// 2 hours later and 30 minutes already counted toward the next point.
	/// </summary>
	public void RefreshStamina()
	{
		// At full stamina the timer restarts, so no refill time builds up while full.
		if(CurrentStamina == 5){
			StaminaTimeStamp = DateTime.Now;
		}
		else{
			int count = 5 - CurrentStamina;
			
			TimeSpan localSpan = GetStaminaTime();
			
			long refillCount = localSpan.Ticks / (TimeSpan.TicksPerMinute * 60);
			
			if(count <= refillCount){
				StaminaTimeStamp = DateTime.Now;
				CurrentStamina = 5;
			}
			else{
				IncrementStamina((int)refillCount);
				
				if(refillCount > 0){
					StaminaTimeStamp = new DateTime(StaminaTimeStamp.Ticks + (refillCount * TimeSpan.TicksPerMinute * 60));
				}
			}
		}
	}
	
	/// <summary>
	/// Caps stamina at 5. Negative counts lower it with no floor here.
	/// </summary>
	public void IncrementStamina(int _count)
	{
		CurrentStamina = Mathf.Min(CurrentStamina + _count, 5);
	}
		
	public TimeSpan GetAdvertisementTime()
	{
		return DateTime.Now - AdvertisementTimeStamp;
	}
	
	public TimeSpan GetRemainingAdvertisementRefillTime()
	{
		TimeSpan localSpan = GetAdvertisementTime();
		
		remainingTick -= localSpan.Ticks;
		
		return new TimeSpan(remainingTick);
	}
	
	/// <summary>
	/// While the bonus is available, the timestamp is kept at now and the 20-minute remainder is
	/// reset. Otherwise the remainder is checked, and the bonus becomes available again once it
	/// drops below zero; until then the timestamp moves forward by the time elapsed.
	/// </summary>
	public void RefreshAdvertisement()
	{
		if(IsAdvertisementBonusAvailable){
			AdvertisementTimeStamp = DateTime.Now;
			
			remainingTick = TimeSpan.TicksPerMinute * 20;
		}
		else{
			TimeSpan localSpan = GetRemainingAdvertisementRefillTime();
			
			if(localSpan.Ticks < 0){
				IsAdvertisementBonusAvailable = true;
				
				remainingTick = TimeSpan.TicksPerMinute * 20;
			}
			else{
				TimeSpan spanDifference = GetAdvertisementTime();
				
				AdvertisementTimeStamp = new DateTime(AdvertisementTimeStamp.Ticks + spanDifference.Ticks);
			}
		}
	}
	
	private long remainingTickCrystal = 216000000000L;
	
	public TimeSpan GetAdvertisementCrystalTime()
	{
		return DateTime.Now - AdvertisementCrystalTimeStamp;
	}
	
	public TimeSpan GetRemainingAdvertisementCrystalRefillTime()
	{
		TimeSpan localSpan = GetAdvertisementCrystalTime();
		
		remainingTickCrystal -= localSpan.Ticks;
		
		return new TimeSpan(remainingTickCrystal);
	}
	
	/// <summary>
	/// Follows the same pattern as RefreshAdvertisement, but with a six-hour remainder for the
	/// crystal bonus.
	/// </summary>
	public void RefreshAdvertisementCrystal()
	{
		if(IsAdvertisementCrystalBonusAvailable){
			AdvertisementCrystalTimeStamp = DateTime.Now;
			remainingTickCrystal = TimeSpan.TicksPerMinute * 60 * 6;
		}
		else{
			TimeSpan localSpan = GetRemainingAdvertisementCrystalRefillTime();
			
			if(localSpan.Ticks < 0){
				IsAdvertisementCrystalBonusAvailable = true;
				remainingTickCrystal = TimeSpan.TicksPerMinute * 60 * 6;
			}
			else{
				TimeSpan spanDifference = GetAdvertisementCrystalTime();
				
				AdvertisementCrystalTimeStamp = new DateTime(AdvertisementCrystalTimeStamp.Ticks + spanDifference.Ticks);
			}
		}
	}
	
	private long remainingTickStamina = 216000000000L;
	
	public TimeSpan GetAdvertisementStaminaTime()
	{
		return DateTime.Now - AdvertisementStaminaTimeStamp;
	}
	
	public TimeSpan GetRemainingAdvertisementStaminaRefillTime()
	{
		TimeSpan localSpan = GetAdvertisementStaminaTime();
		
		remainingTickStamina -= localSpan.Ticks;
		
		return new TimeSpan(remainingTickStamina);
	}
	
	/// <summary>
	/// Follows the same pattern as RefreshAdvertisement, but with a six-hour remainder for the
	/// stamina bonus.
	/// </summary>
	public void RefreshAdvertisementStamina()
	{
		if(IsAdvertisementStaminaBonusAvailable){
			AdvertisementStaminaTimeStamp = DateTime.Now;
			
			remainingTickStamina = TimeSpan.TicksPerMinute * 60 * 6;
		}
		else{
			TimeSpan localSpan = GetRemainingAdvertisementStaminaRefillTime();
			
			if(localSpan.Ticks < 0){
				IsAdvertisementStaminaBonusAvailable = true;
				
				remainingTickStamina = TimeSpan.TicksPerMinute * 60 * 6;
			}
			else{
				TimeSpan spanDifference = GetAdvertisementStaminaTime();
				
				AdvertisementStaminaTimeStamp = new DateTime(AdvertisementStaminaTimeStamp.Ticks + spanDifference.Ticks);
			}
		}
	}
	
	
	
	/// <summary>
	/// Creates one job per key in the job data, all unavailable, sorted by ascending IDNumber. The
	/// first job is then unlocked and made current. At least one job must exist, or indexing 0
	/// throws. SetCurrentJobByIndex also builds the deck and calls UpdatePlayerData.
	/// </summary>
	public void LoadJobPool()
	{
		JobPool = new List<ZZDP_Job>();
		
		foreach(string localJobName in ZZDataContainer_DNG.Instance.Jobs.Keys){
			ZZDP_Job job = new ZZDP_Job(localJobName);
			job.IsAvailable = false;
			JobPool.Add(job);
		}
		
		JobPool.Sort(delegate (ZZDP_Job left, ZZDP_Job right) {
				return left.IDNumber.CompareTo(right.IDNumber);
			});
		
		JobPool[0].IsAvailable = true;
		
		CurrentJob = JobPool[0];
		
		SetCurrentJobByIndex(0);
	}
	
	/// <summary>
	/// Starts the partner pool with only P_Fairy and makes it the current partner.
	/// </summary>
	private void InitPartnerData()
	{
		PartnerPool = new List<ZZDP_Partner>();
		
		ZZDP_Partner partner = new ZZDP_Partner("P_Fairy");
		
		partner = new ZZDP_Partner("P_Fairy");
		
		PartnerPool.Add(partner);
		
		SetCurrentPartnerByName("P_Fairy");
	}
	
	public void LoadDebugData()
	{
	}
	
	/// <summary>
	/// Resets attack and HP to the current job's base values and restores HP to full. It then sets
	/// the job's base skill and level-up skill pool on the shared ZZDP_Game skills object, which
	/// must already exist.
	/// </summary>
	public void UpdatePlayerData()
	{
		Attack = CurrentJob.BaseAttack;
		BaseAttack = CurrentJob.BaseAttack;
		
		MaxHP = CurrentJob.BaseHP;
		BaseHP = CurrentJob.BaseHP;
		CurrentHP = MaxHP;
		
		ZZDP_Skills skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		
		Debug.Log(skills);
		
		Debug.Log(CurrentJob.BaseSkill);
		
		skills.SetBaseSkill(CurrentJob.BaseSkill);
		skills.SetLevelUpSkillPoolWithJob(CurrentJob);
	}
	
	/// <summary>
	/// Starts from 30 and adds 5 when the next stamp count (current + 1) is a multiple of 5, and
	/// another 15 when it is a multiple of 10. For example, 4 gives 35, 9 gives 50 and 3 gives 30.
	/// The "&gt; 0" check keeps a count of -1 from matching.
	/// </summary>
	public int CalculateGachaCost(int _currentStampCount)
	{
		int localCost = 30;
		
		if(((_currentStampCount + 1) % 5 == 0) && _currentStampCount > 0){
			localCost += 5;
		}
		
		if(((_currentStampCount + 1) % 10 == 0) && _currentStampCount > 0){
			localCost += 15;
		}
		
		return localCost;
	}
	
	/// <summary>
	/// Counts partners whose level has reached MaxLevel and reports the count to achievements as
	/// "maxAffectionCount" before returning it.
	/// </summary>
	public int GetMaxAffectionCount()
	{
		int maxAffectionCount = 0;
		
		foreach(ZZDP_Partner partner in PartnerPool){
			if(partner.Level >= partner.MaxLevel){
				maxAffectionCount++;
			}
		}
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("maxAffectionCount", maxAffectionCount);
		
		return maxAffectionCount;
	}
	
	/// <summary>
	/// Counts the non-null inventory entries as a share of all defined items, truncated to a whole
	/// percent; for example, 7 of 20 gives 35. It reports this as "itemPercentage" and then runs
	/// the achievement check.
	/// </summary>
	public int GetInventoryPercentage()
	{
		int itemCount = 0;
		int percentage = 0;
		
		foreach(ZZDP_Item item in Inventory){
			if(item != null){
				itemCount++;
			}
		}
		
		percentage = (int)(((float)itemCount / (float)ZZDataContainer_DNG.Instance.Items.Count) * 100);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("itemPercentage", percentage); 
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
		
		return percentage;
	}
	
	/// <summary>
	/// Grants at most one reward per local calendar day, comparing day, month and year. Days 0 to 6
	/// give 500 gold, 1000 gold, an item, 5 crystals, 2000 gold, 5 crystals and 10 crystals in
	/// turn. After the last reward, or for any unexpected value, CurrentLoginDay becomes -1 and no
	/// more rewards are given.
	/// </summary>
	public int ProcessLoginBonus()
	{
		if(CurrentLoginDay == -1)
		{
			return -1;
		}
		
		if(LastLoginBonusTime.Day != DateTime.Now.Day || LastLoginBonusTime.Month != DateTime.Now.Month || LastLoginBonusTime.Year != DateTime.Now.Year){
			switch (CurrentLoginDay) {
			case 0:
				CurrentLoginDay += 1;
				Gold += 500;
				break;
				
			case 1:
				CurrentLoginDay += 1;
				Gold += 1000;
				break;
				
			case 2:
				CurrentLoginDay += 1;
				AddItem(new ZZDP_Item("Item_General_1"));
				break;
				
			case 3:
				CurrentLoginDay += 1;
				Crystal += 5;
				break;
				
			case 4:
				CurrentLoginDay += 1;
				Gold += 2000;
				break;
				
			case 5:
				CurrentLoginDay += 1;
				Crystal += 5;
				break;
				
			case 6:
				CurrentLoginDay = -1;
				Crystal += 10;
				break;
				
			default:
				CurrentLoginDay = -1;
				break;
			}
			
			LastLoginBonusTime = DateTime.Now;
			
			// Returns the updated day counter. -1 is returned both when nothing is granted and
			// after the final reward.
			return CurrentLoginDay;
		}
		else{
			return -1;
		}
	}
}
