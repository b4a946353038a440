/*
 * Holds the state of one dungeon run and the generated list of upcoming events, where each list
 * slot stands for 5 units of distance. ProcessWaypoint resets the list to a single placeholder
 * slot 0 and appends a generated patch: 100 slots for a normal dungeon, or 40 slots plus padding
 * for a challenge dungeon. Movement, lookahead and progress all index the list relative to
 * CurrentEventIndex. Reward, heal and reset methods read and change the player through the global
 * ZZDP_Game singleton. Clear counts, gold and item grades are all keyed by 500-distance bands.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZZDP_Dungeon
{
    /// <summary>
    /// Starts with empty event and monster queues and no distance moved. The other fields keep
    /// their declared initial values.
    /// </summary>
    public ZZDP_Dungeon()
    {

        EventQueue.Clear();

		MonsterQueue.Clear();
		
		DistanceMoved = 0;
    }


    #region Public Members

    public int CurrentDistance
    {
        get { return currentDistance; }
        set { currentDistance = value; }
    }
    public int RestDistance
    {
        // Returns the distance left to the next cycle boundary: 500 for normal dungeons and 100
        // for challenge dungeons. For example, at distance 730 a normal dungeon gives 500 - 230 =
        // 270. At exactly 1000 it gives 500, not 0.
        get {
            int cycle = 500;
            if(Type == DungeonType.DT_Challenge)
            {
                cycle = 100;
            }
            return cycle - CurrentDistance % cycle;
        }
    }

	public int ProgressDistance
	{
		// Converts the slot index to distance at 5 per slot, so index 12 gives 60.
		get { return CurrentEventIndex*5; }
	}

    public int CurrentEventIndex
    {
        get { return currentEventIndex; }
        set { currentEventIndex = value; }
    }

    public bool JustEntered
    {
        get { return justEntered; }
        set { justEntered = value; }
    }


    public bool IsInDungeon
    {
        get { return isInDungeon; }
        set { isInDungeon = value; }
    }

    public bool IsFromCamp
    {
        get { return isFromCamp; }
        set { isFromCamp = value; }
    }

    public int VisibleDistance
    {
        get { return visibleDistance; }
        set { visibleDistance = value; }
    }

    public List<DungeonEventType> EventQueue
    {
        get { return eventQueue; }
        set { eventQueue = value; }
    }

	public List<string> MonsterQueue
	{
		get { return monsterQueue; }
		set { monsterQueue = value; }
	}

    public GameDefine.BoxType BoxType
    {
        get { return boxType; }
        set { boxType = value; }
    }

    public int WayPointDistance
    {
        get { return wayPointDistance; }
        set { wayPointDistance = value; }
    }

    public int ContinueCount
    {
        get { return continueCount; }
        set { continueCount = value; }
    }

    public DungeonType Type
    {
        get { return type; }
        set {
            type = value;

        }
    }

    public float DistanceBonusRate
    {
        get { return distanceBonusRate; }
        set { distanceBonusRate = value; }
    }
	public bool IsBoxAvailable
	{
		get { return isBoxAvailable; }
		set { isBoxAvailable = value; }
	}
	
	public bool IsRandomEventAvailable
	{
		get { return isRandomEventAvailable; }
		set { isRandomEventAvailable = value; }
	}

	public bool IsEnemyAvailable
	{
		get { return isEnemyAvailable; }
		set { isEnemyAvailable = value; }
	}
	

    public string ForceEnemyName
    {
        get { return forceEnemyName; }
        set { forceEnemyName = value; }
    }


    public int DistanceTraveled
    {
        get { return distanceTraveled; }
        set { distanceTraveled = value; }
    }
    public int MonsterDefeated
    {
        get { return monsterDefeated; }
        set { monsterDefeated = value; }
    }
    public bool IsInitDungeon
    {
        get { return isInitDungeon; }
        set { isInitDungeon = value; }
    }

    public int GoldFactor
    {
        get { return goldFactor; }
        set { goldFactor = value; }
    }

    public bool IsBossCleared
    {
        get { return isBossCleared; }
        set { isBossCleared = value; }
    }

    public int ChallengeEnemyLevel
    {
        get { return challengeEnemyLevel; }
        set { challengeEnemyLevel = value; }
    }

    public ZZDP_Card LastSelectedCard
    {
        get { return lastSelectedCard; }
        set { lastSelectedCard = value; }
    }
    #endregion

    #region Public Methods

	
	public int DistanceMoved
	{
		get { return distanceMoved; }
		set { distanceMoved = value; }
	}
	
	
	public int CalculateDistance(int _distance)
	{
		// Turns a distance into slots (divided by 5), scales that by DistanceBonusRate and
		// truncates. The loop then stops the bonus at the first boss slot ahead. For example, 20
		// distance at rate 1.5 gives 6 slots, but a boss at CurrentEventIndex+3 cuts it to 3,
		// which returns 15.
		int bonusDistance = (int)((_distance / 5) * DistanceBonusRate);
		
		for (int i = CurrentEventIndex; i < CurrentEventIndex + bonusDistance; ++i) {
			DungeonEventType eventType = EventQueue[i+1];
			
			if(eventType == DungeonEventType.ET_MonsterBoss)
			{
				bonusDistance = i + 1 - CurrentEventIndex;
				break;
			}
		}
		
		return bonusDistance * 5;
	}
	
	
	
	
	public void prepareBoxWithType(GameDefine.BoxType _boxType)
	{
		// ProcessEventCrystal reads this BoxType later: in box mode, any type other than
		// BxT_Normal gives 3 crystals.
		BoxType = _boxType;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.DrawNewBoxHand();
	}
	
    public int ProcessPlayerHeal()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		int healAmount ;
		// Heals a percentage of MaxHP taken from the absolute value of player.Heal. For example,
		// Heal 20 with MaxHP 150 heals 30. The result is truncated and not clamped here.
		healAmount = (int)(player.MaxHP * (Mathf.Abs(player.Heal) / 100.0f));

        player.CurrentHP += healAmount;
		
        return healAmount;
    }
	
	
	public int ProcessPlayerHealFull()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// Heals exactly the missing HP, so the amount is 0 when the player is already at MaxHP.
		int healAmount = ( player.MaxHP - player.CurrentHP );		
		player.CurrentHP += healAmount;
		
		return healAmount;				
	}

	public int ProcessPlayerHealWithAmount(int _amount)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		int healAmount ;
		// A negative amount means a percentage of MaxHP: -25 with MaxHP 200 heals 50. A positive
		// amount heals that flat number, and 0 heals nothing.
		if(_amount < 0)
		{
			healAmount = (int)(player.MaxHP * (Mathf.Abs(_amount) / 100.0f));
		}
		else 
		{
			healAmount = _amount;
		}
		
		player.CurrentHP += healAmount;
		
		return healAmount;
	}

	public int ProcessPlayerWalkHealWithDistance(int _distance)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		// Heals 1% of MaxHP per full 5 distance. The integer division comes first, so 14 distance
		// counts as 2%, which is 6 HP at MaxHP 300.
		int healAmount = (int)(player.MaxHP * (Mathf.Abs(_distance / 5) / 100.0f));
		
		
		player.CurrentHP += healAmount;
		
		return healAmount;
	}
	

	public int CalculateCurrentGold()
	{
		// Multiplies the hundred-step within the current 500 band (1–5) by the band number
		// (1-based), then by 1000 and GoldFactor. For example, 730 gives (229/100+1)=3 times
		// (729/500+1)=2 times 1000, which is 6000. At distance 0, C# truncation of -1 still gives
		// 1 × 1 × 1000.
		int gold = GoldFactor * ( ((CurrentDistance - 1) % 500 / 100 + 1) * ( (CurrentDistance - 1) / 500 + 1) * 1000);
		
		// GoldFactor is consumed here, so any boost it carried applies to one payout only.
		GoldFactor = 1;
		
		int clearCount = GetCurrentDungeonClearCount();
		
		
		// From two clears on, this adds 20% per clear, counting at most 10 clears and never more
		// than double the gold. For example, 3 clears on 6000 adds 3600.
		if( clearCount > 1 )
		{
			gold += Mathf.Min( (int) ( gold * 0.2f * Mathf.Min( clearCount, 10 ) ), ( gold * 2 ));
		}
		return gold;
	}

  
    public int CalculateDungeonClearGold()
    {
		// Pays 10 per distance into the current 500 band, multiplied by the band number. For
		// example, 730 gives 229 × 2 × 10 = 4580. Exactly 500 gives 4990, but 501 gives 0 because
		// the band index wraps.
		int gold = ((CurrentDistance - 1) % 500) * ( (CurrentDistance - 1) / 500 + 1) * 10;
		int clearCount = GetCurrentDungeonClearCount();

		if( clearCount > 1 )
        {
			gold += Mathf.Min( (int) ( gold * 0.2f * Mathf.Min( clearCount, 10 ) ), ( gold * 2 ));
        }
		
		// A boss clear doubles the gold after the clear-count bonus has been added.
		if(IsBossCleared)
			gold *= 2;
		
        return gold;
    }

	public void IncrementCurrentDungeonClearCount ()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		// Challenge runs share one counter. Normal runs count per 500 band instead.
		if(Type == DungeonType.DT_Challenge)
		{
			player.ChallengeClearCount += 1;
			return;
		}


		// Maps distance to a band index: 1000 maps to 999/500 = 1, and 1001 maps to 2. The Max
		// keeps distance 0 in band 0 rather than letting -1 through.
		int dungeonNum = Mathf.Max(CurrentDistance - 1, 0) / 500;

        int clearCount = player.DungeonClearCounts[dungeonNum];
        clearCount++;
        player.DungeonClearCounts[dungeonNum] = clearCount;

	}
	
	public int GetCurrentDungeonClearCount()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		if(Type == DungeonType.DT_Challenge)
		{
			return player.ChallengeClearCount;
		}
		
		int dungeonNum = Mathf.Max(CurrentDistance - 1, 0) / 500;
		
		int clearCount =  player.DungeonClearCounts[dungeonNum];
		
		return clearCount;
		
	}
	
	/// <summary>
	/// Uses the same band rule as GetCurrentDungeonClearCount, but for a given distance. Patch
	/// generation relies on it to decide the box layout for the distance being generated.
	/// </summary>
	public int GetDungeonClearCountWithDistance(int _distance)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		if(Type == DungeonType.DT_Challenge)
		{
			return player.ChallengeClearCount;
		}
		
		int dungeonNum = Mathf.Max(_distance - 1, 0) / 500;
		
		int clearCount =  player.DungeonClearCounts[dungeonNum];
		
		return clearCount;
	}

    public int ProcessEventGold()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// CalculateCurrentGold also resets GoldFactor to 1 as a side effect.
		int gold = CalculateCurrentGold();
        player.Gold += gold;
		
		return gold;
    }

    public void ProcessEventExp()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // Gives no experience at level 20 or above. Otherwise the gain is a flat 5, and this
        // method does not handle any level-up.
        if (player.Level >= 20)
            return;
		

            player.CurrentExp += 5;
		

    }

    public bool ProcessEventLove()
    {
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;

		int prevLevel = partner.Level;
        // The affection gain is the 500 band number plus one, so distance 1200 gives 3. The
        // distance is read from the global dungeon instance, not from this object.
        partner.CurrentAffection += (dungeon.CurrentDistance / 500) + 1;
        // Only a partner level-up triggers recalculating HP, the max affection count and the
        // achievement checks, and only then is true returned.
        if (partner.Level > prevLevel)
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CalculateHP();
            ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetMaxAffectionCount();
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
            return true;
        }

        return false;
    }

    public int ProcessEventCrystal()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        int crystalAmount = 1;

        // Gives 3 crystals only in box mode with a box type other than BxT_Normal. Every other
        // case gives 1.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode == GameMode.GM_Box)
        {
            if (BoxType == GameDefine.BoxType.BxT_Normal)
                crystalAmount = 1;
            else
                crystalAmount = 3;
        }
        else
        {
            crystalAmount = 1;
        }

        player.Crystal += crystalAmount;
        return crystalAmount;
    }

    public void ProcessEventCharge()
    {
		ZZDP_Skills skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		skill.AdjustCoolTime(3);
    }

    public ZZDP_Item ProcessItemDropNormal()
    {
        // Range with integer bounds excludes the upper bound, so the category index is 0–5.
        int itemIndex = Random.Range(0, 6);
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

		// The grade is uniform from 1 up to the band number, capped at 10. For example, distance
		// 1200 is band 3, so the grade is 1–3. The resulting name has the form
		// "Item_<category>_<grade>".
		int itemGrade = Random.Range(1, (dungeon.CurrentDistance - 1) / 500 + 1 + 1);
		itemGrade = Mathf.Min(itemGrade, 10);

        Debug.Log("Item_" + ((ItemCategory)itemIndex).ToString() + '_' + itemGrade);
		
        ZZDP_Item item = new ZZDP_Item("Item_" + ((ItemCategory)itemIndex).ToString()+'_'+itemGrade);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.AddItem(item);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetInventoryPercentage();
		
		return item;
    }

    public ZZDP_Item ProcessItemDropRare()
    {
        int itemIndex = Random.Range(0, 6);
        ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        // Unlike a normal drop, the grade is fixed at the band number, and UpgradeRate is set to
        // that same value. Both are capped at 10.
        int itemGrade = (dungeon.CurrentDistance - 1) / 500 + 1;
        itemGrade = Mathf.Min(itemGrade, 10);

        ZZDP_Item item = new ZZDP_Item("Item_" + ((ItemCategory)itemIndex).ToString() + '_' + itemGrade);

        item.UpgradeRate = (dungeon.CurrentDistance - 1) / 500 + 1;
        item.UpgradeRate = Mathf.Min(item.UpgradeRate, 10);

		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.AddItem(item);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetInventoryPercentage();
		
		return item;
    }

    public void ProcessContinue()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        // A continue restores full HP, increments the counter and resets the enemy skill to a
        // normal attack.
        player.CurrentHP = player.MaxHP;
        ContinueCount += 1;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.EnemySkill = EnemySkillType.kEnemySkillType_NormalAttack;
    }


    public void PrepareDungeon()
    {
        // Resets the player before the run flags are set.
        PlayerDataCleanup();

        IsInitDungeon = true;
        IsInDungeon = true;
        IsFromCamp = false;
        JustEntered = true;
        IsBossCleared = false;
        MonsterDefeated = 0;
		DistanceBonusRate = 1;
        ContinueCount = 0;
		GoldFactor = 1;
        ChallengeEnemyLevel = 1;

        // Without a booster inventory the method returns early, so MakeNewDeck is skipped
        // entirely.
        if (ZZGlobalSingletonData<ZZDP_Game>.Instance.player.BoosterInventory == null)
            return;

       // Every booster is re-enabled before the new deck is built, so the deck is built with all
       // boosters enabled.
       foreach(ZZDP_CardPack card in ZZGlobalSingletonData<ZZDP_Game>.Instance.player.BoosterInventory)
        {
            card.IsEnabled = true;
        }

        ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MakeNewDeck();
    }

    public void ProcessWaypoint()
    {
        // Jumps to the stored waypoint distance and consumes it by setting it to 0.
        CurrentDistance = WayPointDistance;
        WayPointDistance = 0;

        CurrentEventIndex = 0;
        EventQueue = new List<DungeonEventType>();
        // Slot 0 is the placeholder for the current position. Generated events start at slot 1,
        // which matches CurrentEventIndex 0.
        EventQueue.Add(DungeonEventType.ET_Invalid);
        
        if(Type == DungeonType.DT_Challenge)
        {
            CreateNewChallengeDungeonPatch();
        }
        else
        {
            // A normal dungeon's patch is keyed to the next 5-distance step, whereas a challenge
            // patch always starts from its first table row.
            CreateNewDungeonPatchWithDistance(CurrentDistance + 5);
        }
        
        Debug.Log("EventQueue Count: " + EventQueue.Count);
    }

    public void PlayerDataCleanup()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        player.Level = 1;
        // Set again at the end of the method, after the job reset and skill recalculation, so that
        // CurrentHP matches MaxHP as it stands after those calls.
        player.CurrentHP = player.MaxHP;
        player.NextExp = 5;
        player.CurrentExp = 0;

        player.CurrentJob.ResetJobData();
        player.UpdatePlayerData();

        ZZDP_Skills skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skill.SetBaseSkill(player.CurrentJob.BaseSkill);
        skill.CalculateHP();
        skill.CalculateAttack();

        player.CurrentHP = player.MaxHP;
        player.CurrentPartner.LoveSkillCount = player.CurrentPartner.LoveSkillCountBase;

        player.MinHandSize = 1;
        player.MaxHandSize = 5;
    }

    public void LoveCleanup()
    {
        ZZDP_Skills skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skill.IsLoveSkillAvailable = true;
    }

    public void ProcessDungeonExit()
    {
        IsInDungeon = false;
        IsFromCamp = false;
        IsBossCleared = false;
		
		DistanceBonusRate = 1f;
		CurrentDistance = 0;
		DistanceTraveled = 0;
		MonsterDefeated = 0;
		// Writes the backing field directly, which has the same effect as setting ContinueCount.
		continueCount = 0;
        ChallengeEnemyLevel = 1;
		Type = DungeonType.DT_Normal;
        PlayerDataCleanup();

        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        player.Hand.Clear();
        player.Deck.Clear();
        player.BoostersUsed.Clear();
    }

    public void ProcessPlayerLevelUp()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        player.Level += 1;
        // Experience restarts at 0 on a level-up; any excess is not carried over.
        player.CurrentExp = 0;

        ZZDP_Skills skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skill.AdjustLevelUpSkillPoolWithLevel(player.Level);
    }


    #endregion



	#region Private Methods
    void InsertNewEvent()
    {
        // Drops the front slot, and only appends a new 100-slot patch once 20 or fewer slots
        // remain. That patch is generated for 100 distance ahead plus one step.
        EventQueue.RemoveAt(0);
		
		if( EventQueue.Count > 20 )
		{
			return;
		}
		
		int distance = CurrentDistance + 100 + 5;
		
        CreateNewDungeonPatchWithDistance(distance);
    }
	
	public void CreateNewDungeonPatchWithDistance(int _distance)
	{
		// Boss rows are looked up as "Item <row>", starting at distance/100+1. For example,
		// distance 5 uses rows 1 to 5 across the five boss slots.
		int bossTableRow = _distance / 100 + 1;
		// start is the index of the last existing slot, so start+i addresses new slot i for i from
		// 1 to 100.
		int start = EventQueue.Count - 1;
		
		// Insert Boss Monster, Fill Dummy Events
		for (int i = 1; i <= 100; i++) {
			// Slots 20, 40, 60, 80 and 100 become bosses when the table entry exists and is not
			// "None". Otherwise they stay empty.
			if (i % 20 == 0 )
			{
				string monsterStr = ZZDataContainer_DNG.Instance.Bossmonsters["Item "+bossTableRow] as string;
				if (monsterStr != null && !string.Equals(monsterStr, "None"))
				{
					EventQueue.Add(DungeonEventType.ET_MonsterBoss);
				}
				else
				{
					EventQueue.Add(DungeonEventType.ET_Invalid);
				}
				
				bossTableRow++;
			}
			else
			{
				EventQueue.Add(DungeonEventType.ET_Invalid);
			}
			
		}
		
		// Insert Normal Monsters
		int monsterPosition = 0;
		while(monsterPosition <= 100)
		{
			int step = Random.Range(0, 6);
			// A step that would land on a multiple of 20 is bumped by one, so normal monsters
			// never overwrite a boss slot. A step of 0 just rewrites the same slot.
			if( ( step + monsterPosition ) % 20 == 0)
			{
				step ++;
			}
			
			// Stops before passing slot 100. The final monsterPosition is reused by the box tests
			// below.
			if((step + monsterPosition) > 100 )
			{
				break;
			}
			
			monsterPosition += step;
			
			EventQueue[start + monsterPosition] = DungeonEventType.ET_Monster;
		}
		
		// Monster Rate Continue Count Increment
		for (int z = 0; z < 5; z++) {
			// For each 20-slot segment, counts the monsters and picks 0 to that count. A pick of 0
			// adds no rare monster; a pick of k turns the k-th monster rare. For example, with 4
			// monsters there is a 1-in-5 chance of none.
			int rareCount = 0;
			for (int i = 1; i <= 20; i++) {
				DungeonEventType eventType = EventQueue[start+20*z+i];
				if(eventType != DungeonEventType.ET_Invalid && 
					eventType == DungeonEventType.ET_Monster)
				{
					rareCount++;
				}
			}
			
			int pick = Random.Range(0, rareCount+1);
			
			rareCount = 0;
			for (int i = 1; i <= 20; i++) {
				DungeonEventType eventType = EventQueue[start+20*z+i];
				if(eventType != DungeonEventType.ET_Invalid &&
					eventType == DungeonEventType.ET_Monster)
				{
					rareCount++;
					if(rareCount == pick)
					{
						EventQueue[start+20*z+i] = DungeonEventType.ET_MonsterRare;
					}
				}
			}
		}
		

		
		
		// Insert Box
		int firstBoxPatch = 0;
		int secondBoxPatch = 0;
		int numBoxPatches = 0;
		
		int DistanceClearCount = GetDungeonClearCountWithDistance(_distance);

		// If this distance's band has been cleared before, the patch is split into 10 parts of 10
		// slots with two rare-box parts. Otherwise it is split into 5 parts of 20 slots with one
		// rare-box part.
		if (DistanceClearCount > 0)
		{
			firstBoxPatch = Random.Range(0, 10);
			secondBoxPatch = Random.Range(0, 9);
            // Drawing from 0–8 and shifting values at or above the first pick keeps the second
            // rare part distinct from the first, and uniform over the remaining 9 parts.
            if(secondBoxPatch >= firstBoxPatch)
            {
                secondBoxPatch++;
            }
			numBoxPatches = 10;
		}
		else
		{
			firstBoxPatch = Random.Range(0, 5);
			secondBoxPatch = -1;
			numBoxPatches = 5;
		}
		int patchSize = 100/numBoxPatches;
		
		for (int z = 0; z < numBoxPatches; z++) {
			
			// The same empty-slot test runs in both passes, so the pick-th counted slot is found
			// consistently. A pick of 0 leaves that part without a box.
			int emptyCount = 0;
			
			for (int i = 1; i <= patchSize; i++) {
				DungeonEventType eventType = EventQueue[start + z * patchSize + i];
				if(eventType == DungeonEventType.ET_Invalid &&
					(emptyCount+ monsterPosition ) % patchSize!= 0 )
				{
					emptyCount++;
				}
			}
			
			int pick = Random.Range(0,emptyCount+1);
			
			emptyCount = 0;
			for (int i = 1; i <= patchSize; i++) {
				DungeonEventType eventType = EventQueue[start + z * patchSize + i];
				if(eventType == DungeonEventType.ET_Invalid &&
					(emptyCount+ monsterPosition ) % patchSize!= 0 )
				{
					emptyCount++;
					if(emptyCount == pick)
					{
						
						DungeonEventType boxType;
						
						// Rare-box parts give a 10% MimicPlus and otherwise a rare box. Other
						// parts give a 10% Mimic and otherwise a normal box.
						if(z == firstBoxPatch || 
							(secondBoxPatch != -1 && z == secondBoxPatch ))
						{
							// Rare Box
							int boxMimicPlusRand = Random.Range(0, 100);
							
							if( boxMimicPlusRand < 10 )
							{
								boxType = DungeonEventType.ET_BoxMimicPlus;
							}
							else
							{
								boxType = DungeonEventType.ET_BoxRare;
							}
						}
						else
						{
							// normal box
							int boxMimicRand = Random.Range(0, 100);
							
							if( boxMimicRand < 10 )
							{
								boxType = DungeonEventType.ET_BoxMimic;
							}
							else
							{
								boxType = DungeonEventType.ET_Box;
							}
						}
						EventQueue[start + z * patchSize + i] = boxType;
					}
				}
			}
		}
		
		
		// The patch's last slot is forced to be a boss whatever the boss table says.
		EventQueue[EventQueue.Count-1] = DungeonEventType.ET_MonsterBoss;
	}

	public void CreateNewChallengeDungeonPatch()
	{
        int distance = 0;
        // Distance is fixed at 0, so challenge bosses always come from rows 1 and 2 of the
        // challenge table, at slots 20 and 40.
        int bossTableRow = distance / 100 + 1;
        int start = EventQueue.Count - 1;
        int challengeDungeonLength = 40;

		// Insert Boss Monster, Fill Dummy Events
		for (int i = 1; i <= challengeDungeonLength; i++) {
            if (i % 20 == 0)
            {
                string monsterStr = ZZDataContainer_DNG.Instance.Bossmonsterschallenge["Item "+bossTableRow] as string;
                if (monsterStr != null && !string.Equals(monsterStr, "None"))
				{
					EventQueue.Add(DungeonEventType.ET_MonsterBoss);
				}
                else
                {
                    EventQueue.Add(DungeonEventType.ET_Invalid);
                }

                bossTableRow++;
            }
            else
            {
                EventQueue.Add(DungeonEventType.ET_Invalid);
			}
			
		}
		
		// Insert Normal Monsters
		int eventIndex = 0;
		while(eventIndex <= challengeDungeonLength)
		{
			int step = 1;
			// Fills slots 1–39 one by one and breaks before slot 40. An empty slot 20, where the
			// table has no boss, becomes a monster as well.
			if( step + eventIndex >= challengeDungeonLength )
			{
				break;
			}
			
			eventIndex += step;
			
			if( EventQueue[start+eventIndex] == DungeonEventType.ET_Invalid )
			{
                int rand = UnityEngine.Random.Range(0, 100);
                
                // Each filled slot is rare with 30% odds and a normal monster otherwise.
                if (rand < 30)
                {
					EventQueue[start+eventIndex] = DungeonEventType.ET_MonsterRare;
				}
                else
                {
    				EventQueue[start+eventIndex] = DungeonEventType.ET_Monster;
				}
			}
		}
		
		// Slot 40 is always a boss, and 40 empty slots are appended after it.
		EventQueue[EventQueue.Count-1] = DungeonEventType.ET_MonsterBoss;
        for (int i = 0; i < challengeDungeonLength; i++)
        {
            EventQueue.Add(DungeonEventType.ET_Invalid);
        }
	}
	
	
	public DungeonEventType CreateRandomEvent()
	{
		
        int randomRate = Random.Range(0, 100);
       
		// Half of the calls yield no event. The rest use a second roll of 0–99 against weights
		// read from the Randomevents table.
		if(randomRate < 50)
			return DungeonEventType.ET_Invalid;

        randomRate = Random.Range(0, 100);
		
        // The weights accumulate in a fixed order. For example, FullHeal 5 and SkillCharge 10 give
        // a heal for rolls 0–4 and a charge for rolls 5–14. A roll above the total of all weights
        // returns ET_Invalid.
        int start = 0;

        string stringTemp = ZZDataContainer_DNG.Instance.Randomevents["FullHeal"] as string;
        start += int.Parse(stringTemp);
		if(randomRate < start)
		{
            return DungeonEventType.ET_HealFull;
		}

		stringTemp = ZZDataContainer_DNG.Instance.Randomevents["SkillCharge"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Charge;
        }
		
		stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Item"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Item;
        }

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Gold"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Gold;
        }

		stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Exp"] as string;
		start += int.Parse(stringTemp);
		if (randomRate < start)
		{
			return DungeonEventType.ET_Exp;
		}

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Booster"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Booster;
        }

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Crystal"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Crystal;
        }
		
		stringTemp = ZZDataContainer_DNG.Instance.Randomevents["Love"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Love;
        }

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["MonsterNormal"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_Monster;
        }

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["MonsterRare"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
            return DungeonEventType.ET_MonsterRare;
        }
		
		stringTemp = ZZDataContainer_DNG.Instance.Randomevents["BoxNormal"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
			// Box outcomes reroll for a 10% mimic chance.
			randomRate = Random.Range(0, 100);
			if( randomRate < 10 )
			{
				return DungeonEventType.ET_BoxMimic ;
			}
			else
			{
				return DungeonEventType.ET_Box;
			}
            
        }

        stringTemp = ZZDataContainer_DNG.Instance.Randomevents["BoxRare"] as string;
        start += int.Parse(stringTemp);
        if (randomRate < start)
        {
			randomRate = Random.Range(0,100);
			if(randomRate < 10)
			{
				return DungeonEventType.ET_BoxMimicPlus;
			}
			else
			{
				return DungeonEventType.ET_BoxRare;
			}
        }

		return DungeonEventType.ET_Invalid;
	}

	private void AddMonsterWithName(string _name)
	{
		MonsterQueue.Add(_name);
	}

	public bool CheckMonsterWithName(string _name)
	{
		// Uses exact, case-sensitive string matching over the whole queue.
		foreach(string item in MonsterQueue)
		{
			if(string.Equals(item, _name))
			{
				return true;
			}
		}
		
		return false;
	}

	public int GetCountToNextMonster()
	{
		int result = -1;
		// Looks at most 20 slots ahead and returns the slot count to the first monster of any
		// kind. For example, a rare monster at CurrentEventIndex+3 gives 3. It returns -1 if there
		// is none or the list ends first.
		for(int i=CurrentEventIndex; i < CurrentEventIndex + 20; i++)
		{
			if(i+1 >= eventQueue.Count)
				break;
			
			DungeonEventType type = EventQueue[i+1];
			if(type != DungeonEventType.ET_Invalid)
			{
				if(type == DungeonEventType.ET_MonsterBoss ||
					type == DungeonEventType.ET_Monster ||
					type == DungeonEventType.ET_MonsterRare)
				{
					result = i + 1 - CurrentEventIndex;
					break;
				}
			}
		}
		return result;

	}

	public int GetCountToNextBox()
	{
		int result = -1;
		// Applies the same 20-slot lookahead as GetCountToNextMonster, but to any of the four box
		// types.
		for(int i=CurrentEventIndex; i < CurrentEventIndex + 20; i++)
		{
			if(i+1 >= eventQueue.Count)
				break;

			DungeonEventType type = EventQueue[i+1];
			if(type != DungeonEventType.ET_Invalid)
			{
				if(type == DungeonEventType.ET_Box ||
					type == DungeonEventType.ET_BoxMimic ||
					type == DungeonEventType.ET_BoxMimicPlus ||
					type == DungeonEventType.ET_BoxRare )
				{
					result = i + 1 - CurrentEventIndex;
					break;
				}
			}
		}
		return result;

	}
	
	
	
	public string  CheckForDistanceUnlock()
	{
		// Only exact milestone distances unlock anything; 500 matches but does nothing. Each
		// unlock happens only the first time and returns its "Unlock_..._desc" string. Any other
		// call returns null.
		string result = null;
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		if(CurrentDistance == 500)
		{
			
		}
		else if(CurrentDistance == 1000)
		{
			ZZDP_Job job = player.FindJobByName("HolyGuardian");
			if(!job.IsAvailable)
			{
				job.IsAvailable = true;
				result = "Unlock_HolyGuardian_desc";
			}
		}
		else if(CurrentDistance == 2000)
		{
			ZZDP_Job job = player.FindJobByName("SwordDancer");
			if(!job.IsAvailable)
			{
				job.IsAvailable = true;
				result = "Unlock_SwordDancer_desc";
			}
		}
		else if(CurrentDistance == 3000)
		{
			ZZDP_Job job = player.FindJobByName("TreasureHunter");
			if(!job.IsAvailable)
			{
				job.IsAvailable = true;
				result = "Unlock_TreasureHunter_desc";
			}
		}
		else if(CurrentDistance == 5000)
		{
			ZZDP_Partner	partner = player.PartnerPool.Find(item => string.Equals(item.Name, "P_Seraph"));
			// The partner is created and added only when no partner in the pool already has that
			// name.
			if(partner == null)
			{
				partner = new ZZDP_Partner("P_Seraph");
				player.PartnerPool.Add(partner);
				result = "Unlock_Seraph_desc";
			}
			
		}
		return result;
	}

    #endregion

    #region Instance Members
    bool isInDungeon;
    bool isFromCamp;
    bool isEnemyAvailable = true;
	bool isBoxAvailable = true;
	bool isRandomEventAvailable = true;
	GameDefine.BoxType boxType;
	int wayPointDistance;
	int continueCount;
	DungeonType type;
	string forceEnemyName;
	int distanceTraveled;
    int monsterDefeated;

	int distanceMoved;
	
    bool isInitDungeon;
	
    bool isBossCleared;

	ZZDP_Card lastSelectedCard;

	/// <summary>
	/// Multiplier on bonus movement in CalculateDistance. It is reset to 1 on prepare and on exit.
	/// </summary>
	float distanceBonusRate = 1;

	/// <summary>
	/// Consumed by the next gold calculation, which resets it to 1.
	/// </summary>
	int goldFactor = 1;
	private int challengeEnemyLevel = 1;
	
	int currentDistance;
	/// <summary>
	/// Index of the current slot in eventQueue. The lookahead and movement methods read slots after
	/// this index.
	/// </summary>
	int currentEventIndex;
	bool justEntered = true;
	int visibleDistance = 100;

	/// <summary>
	/// Each slot stands for 5 distance. After a waypoint, slot 0 is the placeholder and generated
	/// events begin at slot 1.
	/// </summary>
	List<DungeonEventType> eventQueue = new List<DungeonEventType>();
	

	List<string> monsterQueue = new List<string>();
	
	#endregion
}
