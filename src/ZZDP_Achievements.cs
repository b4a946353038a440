/*
 * Builds and holds a fixed set of 53 threshold achievements, each tied to a named integer counter
 * and to an ID string taken by position from a prepared list. Init fills the ID list, creates each
 * counter at zero unless it already exists, and adds each achievement only if none with the same
 * name is present. Because of this it can run again over lists and counters restored through the
 * property setters without duplicating entries or resetting progress. Game code then changes
 * counters through UpdateCustomValue or IncrementCustomValue and calls CheckAchievements, which
 * asks every achievement to evaluate its own condition.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZZDP_Achievements {
	/// <summary>
	/// Achievements in the order Init adds them; entries already present keep their place and are
	/// skipped by Init.
	/// </summary>
	List<ZZDP_Achievement> achievementList = new List<ZZDP_Achievement>();
	/// <summary>
	/// Counter name to current value; the conditions built in Init refer to these keys by string.
	/// </summary>
	Dictionary<string, int> customValues = new Dictionary<string, int>();
	/// <summary>
	/// Achievement ID strings, consumed strictly by position in Init; Init replaces this list, so a
	/// list assigned through the setter does not survive a later Init.
	/// </summary>
	List<string> iDList = new List<string>();

	public ZZDP_Achievements() { }

	/// <summary>
	/// The setters replace the whole collection, so restored data can be swapped in before Init,
	/// which then only fills in what is missing.
	/// </summary>
	public List<ZZDP_Achievement> AchievementList {
		get {
			return achievementList;
		}
		set {
			achievementList = value;
		}
	}

	public Dictionary<string, int> CustomValues {
		get {
			return customValues;
		}
		set {
			customValues = value;
		}
	}

	public List<string> IDList {
		get {
			return iDList;
		}
		set {
			iDList = value;
		}
	}

	/// <summary>
	/// Keeps an existing value untouched, so calling Init after counters are restored does not
	/// reset progress to the start value.
	/// </summary>
	public void CreateCustomValue(string _baseValueName, int _startValue) {
		if(CustomValues.ContainsKey(_baseValueName)) return;

		CustomValues.Add(_baseValueName, _startValue);
	}

	/// <summary>
	/// The indexer assignment adds the key if it is missing, so unlike IncrementCustomValue this
	/// works on a counter that was never created.
	/// </summary>
	public void UpdateCustomValue(string _baseValueName, int _update) {
		CustomValues[_baseValueName] = _update;
	}

	/// <summary>
	/// The key must already exist, normally from Init; reading a missing key through the dictionary
	/// indexer throws KeyNotFoundException.
	/// </summary>
	public void IncrementCustomValue(string _baseValueName, int _increment) {
		CustomValues[_baseValueName] += _increment;
	}

	/// <summary>
	/// Only triggers evaluation; whatever each achievement does once its condition holds happens
	/// inside ZZDP_Achievement.CheckConditions.
	/// </summary>
	public void CheckAchievements() {
		foreach(ZZDP_Achievement a in AchievementList)
			a.CheckConditions();
	}

	/// <summary>
	/// Exactly 53 IDs, matching the 53 achievements Init creates; Init reads them with
	/// IDList[index], so adding an achievement there needs one more entry here or the lookup goes
	/// out of range.
	/// </summary>
	void InitIDList() {
		IDList = new List<string>();

		IDList.Add("ACHIEVEMENT_ID_01");
		IDList.Add("ACHIEVEMENT_ID_02");
		IDList.Add("ACHIEVEMENT_ID_03");
		IDList.Add("ACHIEVEMENT_ID_04");
		IDList.Add("ACHIEVEMENT_ID_05");
		IDList.Add("ACHIEVEMENT_ID_06");
		IDList.Add("ACHIEVEMENT_ID_07");
		IDList.Add("ACHIEVEMENT_ID_08");
		IDList.Add("ACHIEVEMENT_ID_09");
		IDList.Add("ACHIEVEMENT_ID_10");
		IDList.Add("ACHIEVEMENT_ID_11");
		IDList.Add("ACHIEVEMENT_ID_12");
		IDList.Add("ACHIEVEMENT_ID_13");
		IDList.Add("ACHIEVEMENT_ID_14");
		IDList.Add("ACHIEVEMENT_ID_15");
		IDList.Add("ACHIEVEMENT_ID_16");
		IDList.Add("ACHIEVEMENT_ID_17");
		IDList.Add("ACHIEVEMENT_ID_18");
		IDList.Add("ACHIEVEMENT_ID_19");
		IDList.Add("ACHIEVEMENT_ID_20");
		IDList.Add("ACHIEVEMENT_ID_21");
		IDList.Add("ACHIEVEMENT_ID_22");
		IDList.Add("ACHIEVEMENT_ID_23");
		IDList.Add("ACHIEVEMENT_ID_24");
		IDList.Add("ACHIEVEMENT_ID_25");
		IDList.Add("ACHIEVEMENT_ID_26");
		IDList.Add("ACHIEVEMENT_ID_27");
		IDList.Add("ACHIEVEMENT_ID_28");
		IDList.Add("ACHIEVEMENT_ID_29");
		IDList.Add("ACHIEVEMENT_ID_30");
		IDList.Add("ACHIEVEMENT_ID_31");
		IDList.Add("ACHIEVEMENT_ID_32");
		IDList.Add("ACHIEVEMENT_ID_33");
		IDList.Add("ACHIEVEMENT_ID_34");
		IDList.Add("ACHIEVEMENT_ID_35");
		IDList.Add("ACHIEVEMENT_ID_36");
		IDList.Add("ACHIEVEMENT_ID_37");
		IDList.Add("ACHIEVEMENT_ID_38");
		IDList.Add("ACHIEVEMENT_ID_39");
		IDList.Add("ACHIEVEMENT_ID_40");
		IDList.Add("ACHIEVEMENT_ID_41");
		IDList.Add("ACHIEVEMENT_ID_42");
		IDList.Add("ACHIEVEMENT_ID_43");
		IDList.Add("ACHIEVEMENT_ID_44");
		IDList.Add("ACHIEVEMENT_ID_45");
		IDList.Add("ACHIEVEMENT_ID_46");
		IDList.Add("ACHIEVEMENT_ID_47");
		IDList.Add("ACHIEVEMENT_ID_48");
		IDList.Add("ACHIEVEMENT_ID_49");
		IDList.Add("ACHIEVEMENT_ID_50");
		IDList.Add("ACHIEVEMENT_ID_51");
		IDList.Add("ACHIEVEMENT_ID_52");
		IDList.Add("ACHIEVEMENT_ID_53");
	}

	/// <summary>
	/// Shared cursor into IDList; every block advances it whether or not the achievement was added,
	/// so each achievement keeps the same ID on every run.
	/// </summary>
	public void Init() {
		int index = 0;
		// Must run before the first IDList[index] lookup below.
		InitIDList();

		//distance
		CreateCustomValue("distance", 0);
		// Ten distance thresholds in steps of 500; for i = 3, dis = 1500, the name is
		// "Distance1500" and it takes IDList[2], which is "ACHIEVEMENT_ID_03".
		for(int i = 1; i <= 10; ++i) {
			int dis = i * 500;
			string distanceStr = "Distance" + dis;

			// Duplicate guard by name: if an achievement with this name is already listed it is
			// not replaced, and its existing ID and condition stay as they were.
			if(AchievementList.Find(item => item.Name == distanceStr) == null)
				AchievementList.Add(new ZZDP_Achievement(distanceStr, IDList[index], new ZZDP_Condition("distance", ">=", dis)));

			// Advanced outside the if, keeping IDs aligned with positions even when the add is
			// skipped.
			++index;
		}

		//favorite item
		CreateCustomValue("favoriteItem", 0);
		// Index is 10 here after the ten distance entries; the condition needs the counter to
		// equal exactly 1, not at least 1.
		if(AchievementList.Find(item => item.Name == "FavoriteItem") == null)
			AchievementList.Add(new ZZDP_Achievement("FavoriteItem", IDList[index], new ZZDP_Condition("favoriteItem", "==", 1)));

		++index;

		//max affection
		CreateCustomValue("maxAffectionCount", 0);
		// Indexes 11 to 13; for i = 1 the name is "MaxAffection1", the threshold is at least 1 and
		// the ID is "ACHIEVEMENT_ID_12".
		for(int i = 1; i <= 3; ++i){
			string nameStr = "MaxAffection" + i;

			if(AchievementList.Find(item => item.Name == nameStr) == null)
				AchievementList.Add(new ZZDP_Achievement(nameStr, IDList[index], new ZZDP_Condition("maxAffectionCount", ">=", i)));

			++index;
		}

		//npc obtained
		CreateCustomValue("obtainPhoenix", 0);
		CreateCustomValue("obtainDragon", 0);
		CreateCustomValue("obtainVampire", 0);
		CreateCustomValue("obtainValkyrie", 0);

		if(AchievementList.Find(item => item.Name == "ObtainPhoenix") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainPhoenix", IDList[index], new ZZDP_Condition("obtainPhoenix", "==", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainDragon") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainDragon", IDList[index], new ZZDP_Condition("obtainDragon", "==", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainVampire") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainVampire", IDList[index], new ZZDP_Condition("obtainVampire", "==", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainValkyrie") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainValkyrie", IDList[index], new ZZDP_Condition("obtainValkyrie", "==", 1)));
		++index;

		//item percentage
		CreateCustomValue("itemPercentage", 0);
		// Four thresholds of 25, 50, 75 and 100 at indexes 18 to 21; for i = 2 the name is
		// "ItemGlossary50" with ID "ACHIEVEMENT_ID_20".
		for(int i = 1; i <= 4; ++i) {
			int val = i * 25;
			string percentageStr = "ItemGlossary" + val;

			if(AchievementList.Find(item => item.Name == percentageStr) == null)
				AchievementList.Add(new ZZDP_Achievement(percentageStr, IDList[index], new ZZDP_Condition("itemPercentage", ">=", val)));

			++index;
		}

		//class
		CreateCustomValue("dungeonExplorerClear", 0);
		CreateCustomValue("treasureHunterClear", 0);
		CreateCustomValue("holyGuardianClear", 0);
		CreateCustomValue("swordDancerClear", 0);

		if(AchievementList.Find(item => item.Name == "DungeonExplorerClear1") == null)
			AchievementList.Add(new ZZDP_Achievement("DungeonExplorerClear1", IDList[index], new ZZDP_Condition("dungeonExplorerClear", ">=", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "DungeonExplorerClear10") == null)
			AchievementList.Add(new ZZDP_Achievement("DungeonExplorerClear10", IDList[index], new ZZDP_Condition("dungeonExplorerClear", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "DungeonExplorerClear25") == null)
			AchievementList.Add(new ZZDP_Achievement("DungeonExplorerClear25", IDList[index], new ZZDP_Condition("dungeonExplorerClear", ">=", 25)));
		++index;

		if(AchievementList.Find(item => item.Name == "DungeonExplorerClear50") == null)
			AchievementList.Add(new ZZDP_Achievement("DungeonExplorerClear50", IDList[index], new ZZDP_Condition("dungeonExplorerClear", ">=", 50)));
		++index;

		if(AchievementList.Find(item => item.Name == "DungeonExplorerClear100") == null)
			AchievementList.Add(new ZZDP_Achievement("DungeonExplorerClear100", IDList[index], new ZZDP_Condition("dungeonExplorerClear", ">=", 100)));
		++index;

		if(AchievementList.Find(item => item.Name == "TreasureHunterClear1") == null)
			AchievementList.Add(new ZZDP_Achievement("TreasureHunterClear1", IDList[index], new ZZDP_Condition("treasureHunterClear", ">=", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "TreasureHunterClear10") == null)
			AchievementList.Add(new ZZDP_Achievement("TreasureHunterClear10", IDList[index], new ZZDP_Condition("treasureHunterClear", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "TreasureHunterClear25") == null)
			AchievementList.Add(new ZZDP_Achievement("TreasureHunterClear25", IDList[index], new ZZDP_Condition("treasureHunterClear", ">=", 25)));
		++index;

		if(AchievementList.Find(item => item.Name == "TreasureHunterClear50") == null)
			AchievementList.Add(new ZZDP_Achievement("TreasureHunterClear50", IDList[index], new ZZDP_Condition("treasureHunterClear", ">=", 50)));
		++index;

		if(AchievementList.Find(item => item.Name == "TreasureHunterClear100") == null)
			AchievementList.Add(new ZZDP_Achievement("TreasureHunterClear100", IDList[index], new ZZDP_Condition("treasureHunterClear", ">=", 100)));
		++index;

		if(AchievementList.Find(item => item.Name == "HolyGuardianClear1") == null)
			AchievementList.Add(new ZZDP_Achievement("HolyGuardianClear1", IDList[index], new ZZDP_Condition("holyGuardianClear", ">=", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "HolyGuardianClear10") == null)
			AchievementList.Add(new ZZDP_Achievement("HolyGuardianClear10", IDList[index], new ZZDP_Condition("holyGuardianClear", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "HolyGuardianClear25") == null)
			AchievementList.Add(new ZZDP_Achievement("HolyGuardianClear25", IDList[index], new ZZDP_Condition("holyGuardianClear", ">=", 25)));
		++index;

		if(AchievementList.Find(item => item.Name == "HolyGuardianClear50") == null)
			AchievementList.Add(new ZZDP_Achievement("HolyGuardianClear50", IDList[index], new ZZDP_Condition("holyGuardianClear", ">=", 50)));
		++index;

		if(AchievementList.Find(item => item.Name == "HolyGuardianClear100") == null)
			AchievementList.Add(new ZZDP_Achievement("HolyGuardianClear100", IDList[index], new ZZDP_Condition("holyGuardianClear", ">=", 100)));
		++index;

		if(AchievementList.Find(item => item.Name == "SwordDancerClear1") == null)
			AchievementList.Add(new ZZDP_Achievement("SwordDancerClear1", IDList[index], new ZZDP_Condition("swordDancerClear", ">=", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "SwordDancerClear10") == null)
			AchievementList.Add(new ZZDP_Achievement("SwordDancerClear10", IDList[index], new ZZDP_Condition("swordDancerClear", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "SwordDancerClear25") == null)
			AchievementList.Add(new ZZDP_Achievement("SwordDancerClear25", IDList[index], new ZZDP_Condition("swordDancerClear", ">=", 25)));
		++index;

		if(AchievementList.Find(item => item.Name == "SwordDancerClear50") == null)
			AchievementList.Add(new ZZDP_Achievement("SwordDancerClear50", IDList[index], new ZZDP_Condition("swordDancerClear", ">=", 50)));
		++index;

		if(AchievementList.Find(item => item.Name == "SwordDancerClear100") == null)
			AchievementList.Add(new ZZDP_Achievement("SwordDancerClear100", IDList[index], new ZZDP_Condition("swordDancerClear", ">=", 100)));
		++index;

		//gold
		CreateCustomValue("goldObtained", 0);

		if(AchievementList.Find(item => item.Name == "ObtainGold100000") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainGold100000", IDList[index], new ZZDP_Condition("goldObtained", ">=", 100000)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainGold1000000") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainGold1000000", IDList[index], new ZZDP_Condition("goldObtained", ">=", 1000000)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainGold10000000") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainGold10000000", IDList[index], new ZZDP_Condition("goldObtained", ">=", 10000000)));
		++index;

		if(AchievementList.Find(item => item.Name == "ObtainGold50000000") == null)
			AchievementList.Add(new ZZDP_Achievement("ObtainGold50000000", IDList[index], new ZZDP_Condition("goldObtained", ">=", 50000000)));
		++index;

		//upgrade count
		CreateCustomValue("upgradeCount", 0);

		if(AchievementList.Find(item => item.Name == "UpgradeCount10") == null)
			AchievementList.Add(new ZZDP_Achievement("UpgradeCount10", IDList[index], new ZZDP_Condition("upgradeCount", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "UpgradeCount100") == null)
			AchievementList.Add(new ZZDP_Achievement("UpgradeCount100", IDList[index], new ZZDP_Condition("upgradeCount", ">=", 100)));
		++index;

		//max upgrade count
		CreateCustomValue("maxUpgradeCount", 0);

		if(AchievementList.Find(item => item.Name == "MaxUpgrade1") == null)
			AchievementList.Add(new ZZDP_Achievement("MaxUpgrade1", IDList[index], new ZZDP_Condition("maxUpgradeCount", ">=", 1)));
		++index;

		if(AchievementList.Find(item => item.Name == "MaxUpgrade4") == null)
			AchievementList.Add(new ZZDP_Achievement("MaxUpgrade4", IDList[index], new ZZDP_Condition("maxUpgradeCount", ">=", 4)));
		++index;

		//partner present
		CreateCustomValue("partnerPresentCount", 0);

		if(AchievementList.Find(item => item.Name == "PartnerPresent10") == null)
			AchievementList.Add(new ZZDP_Achievement("PartnerPresent10", IDList[index], new ZZDP_Condition("partnerPresentCount", ">=", 10)));
		++index;

		if(AchievementList.Find(item => item.Name == "PartnerPresent100") == null)
			AchievementList.Add(new ZZDP_Achievement("PartnerPresent100", IDList[index], new ZZDP_Condition("partnerPresentCount", ">=", 100)));
		++index;

		// This uses index 52, the final entry "ACHIEVEMENT_ID_53", so all 53 IDs are consumed and
		// index ends at 53.
		if(AchievementList.Find(item => item.Name == "PartnerPresent500") == null)
			AchievementList.Add(new ZZDP_Achievement("PartnerPresent500", IDList[index], new ZZDP_Condition("partnerPresentCount", ">=", 500)));
		++index;
	}
}
