/*
 * Runs the inventory screen. On Start it picks a target partner, builds the item list for the view
 * and sends the gold and crystal totals. It then handles clicks on item slots and on the sell,
 * present, tab, back and popup buttons. Every display change goes out through BroadCastViewMessage
 * as a named message with a Hashtable payload, so the view sees only those keys. All handlers
 * share dpItems and selectItemIndex: UpdateItemTable must fill dpItems before any click handler
 * indexes it. A present stores the partner's earlier stats so that a later popup OK can show a
 * level-up panel comparing old and new values.
 */
using System.Collections.Generic;

using solvoLix.Scene;
using solvoLix.Manager;
using UnityEngine;
using System.Collections;

public class ZZScene_Inventory : ZZScene
{
	/// <summary>
	/// Index into dpItems of the slot last chosen through OnClickItem. The value -1 means nothing
	/// is selected, and in that case sell and present return at once.
	/// </summary>
	private int selectItemIndex = -1;

	/// <summary>
	/// Written by OnClickPresent and read by OnClickPopUpOK to decide whether the level-up panel
	/// follows the popup.
	/// </summary>
	private bool isLevelUp = false;
	/// <summary>
	/// Values captured just before a present takes effect. In the limit-break branch prevLevel
	/// holds LimitBreakLevel, and otherwise it holds Level. ShowLevelUpPopUp compares prevLevel
	/// against the Like and Love level thresholds.
	/// </summary>
	private int prevLevel = -1;
	private int prevAtk = -1;
	private int prevHp = -1;

	/// <summary>
	/// In all mode this list has one slot per entry in the item data table, with null where the
	/// player has no item. Otherwise it refers to the player's own Inventory list, so sorting or
	/// editing it changes that list too.
	/// </summary>
	private List<ZZDP_Item> dpItems;
	
	#region MonoBehaviour
	void Start()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

		ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;

		// A partner already set before the scene loads is kept. Otherwise the current partner
		// becomes the target for presents and portrait data.
		if (camp.TargetPartner == null)
		{
			camp.TargetPartner = player.CurrentPartner;
		}
		
		Hashtable cashGoldTable = null;

		UpdateItemTable();
		
		cashGoldTable = new Hashtable();
		cashGoldTable.Add("gold", player.Gold);
		cashGoldTable.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", cashGoldTable);

		// The tutorial script starts only in inventory mode and only when the player's game flag
		// check passes.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.InvMode == InventoryMode.INVENTORY_MODE &&
		    player.CheckForGameFlag("TutorialItemMenu"))
		{
			Hashtable tutorialTable = new Hashtable();
			tutorialTable.Add("script", "TutorialItemMenu_1");
			ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", tutorialTable);
		}
	}
	#endregion
	
	#region PrivateMethod
	private void UpdateItemTable()
	{
		Hashtable tableParameter = null;
		
		// OnClickAll sets this flag before reloading the scene, and OnClickObtained and
		// OnClickBack clear it, so each reload rebuilds the list in the chosen mode.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick)
		{
			dpItems = new List<ZZDP_Item>();
			
			Dictionary<string, object> dictItems = ZZDataContainer_DNG.Instance.Items;
			
			// The list is filled with nulls first so the indexer below can place items by ID. For
			// example, an item with IDNumber 3 lands in slot 2, and the list indexer throws on any
			// ID outside 1..Count.
			for (int i = 0; i < dictItems.Count; ++i)
			{
				dpItems.Add(null);
			}
			
			foreach (ZZDP_Item item in ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Inventory)
			{
				dpItems[item.IDNumber - 1] = item;
			}
			
			tableParameter = GetItemViewParameter();
			tableParameter.Add("isAll", true);
			
			BroadCastViewMessage("UpdateInventoryInfo", tableParameter);
		}
		else
		{
			dpItems = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Inventory;
			
			// Sorts the inventory in place by ID, so view slot order and dpItems order match.
			dpItems.Sort((left, right) => left.IDNumber.CompareTo(right.IDNumber));
			
			tableParameter = GetItemViewParameter();
			tableParameter.Add("isAll", false);
			
			BroadCastViewMessage("UpdateInventoryInfo", tableParameter);
		}

		// Reselects the previous slot after a rebuild. In a freshly loaded scene the field is
		// still -1, so nothing is reselected.
		if (selectItemIndex != -1)
		{
			OnClickItem(selectItemIndex);
		}
	}
	
	/// <summary>
	/// Builds the payload in dpItems order, so the view's slot index equals the dpItems index that
	/// OnClickItem later receives. Null slots are sent only as isEmpty. isEmptyItem is true here
	/// and false in the payloads sent for a selected item.
	/// </summary>
	private Hashtable GetItemViewParameter()
	{
		ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;

		Hashtable tableResult = new Hashtable();
		List<Hashtable> tableList = new List<Hashtable>();
		
		tableResult.Add("itemViewList", tableList);
		
		foreach (ZZDP_Item dpItem in dpItems)
		{
			Hashtable tableItem = new Hashtable();
			
			if (dpItem == null)
			{
				tableItem.Add("isEmpty", true);
			}
			else
			{
				tableItem.Add("category", dpItem.Category);
				tableItem.Add("resource", dpItem.ResourceName);
				tableItem.Add("grade", dpItem.Grade);
				tableItem.Add("count", dpItem.Count);
				tableItem.Add("isSelect", false);
				tableItem.Add("isEmpty", false);
			}
			
			tableList.Add(tableItem);
		}
		
		tableResult.Add("isPresent", ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode);
		tableResult.Add("isEmptyItem", true);
		
		// In present mode the payload also carries the partner portrait fields, using the same
		// keys that OnClickPopUpOK sends with RefreshPartnerPortrait.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode)
		{
			ZZDP_Partner partner = camp.TargetPartner;
			
			tableResult.Add("tysDesc", ZZLocalizationManager.Instance.Get("ItemScenePresent_dialog"));
			tableResult.Add("partnerResourceName", partner.ResourceName);
			tableResult.Add("partnerLevel", partner.Level);
			tableResult.Add("partnerState", partner.CurrentState);
			tableResult.Add("partnerAffectionPercent", partner.AffectionPercent);
			tableResult.Add("partnerLoveSkillCount", 0);
			tableResult.Add("partnerLimitBreak", partner.LimitBreakLevel);
		}
		else
		{
			tableResult.Add("tysDesc", ZZLocalizationManager.Instance.Get("ItemSceneSell_dialog"));
		}
		
		
		return tableResult;
	}
	#endregion
	
	#region ClickHandling
	
	/// <summary>
	/// A click on an empty slot is ignored and keeps the earlier selection. The same payload goes
	/// out twice: UpdateItemByIndex redraws the slot as selected and UpdateSelectItem fills the
	/// detail panel.
	/// </summary>
	public void OnClickItem(int _index)
	{
		ZZDP_Item dpItem = dpItems[_index];
		
		if (dpItem == null) return;
		
		selectItemIndex = _index;
		
		Hashtable selectItemViewParameter = new Hashtable();
		selectItemViewParameter.Add("category", dpItem.Category);
		selectItemViewParameter.Add("resource", dpItem.ResourceName);
		selectItemViewParameter.Add("grade", dpItem.Grade);
		selectItemViewParameter.Add("count", dpItem.Count);
		selectItemViewParameter.Add("isSelect", true);
		selectItemViewParameter.Add("isEmpty", false);
		selectItemViewParameter.Add("itemName", dpItem.Name);
		selectItemViewParameter.Add("selectIndex", selectItemIndex);
		selectItemViewParameter.Add("isEmptyItem", false);
		selectItemViewParameter.Add("isPresent", ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode);
		
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode)
		{
			selectItemViewParameter.Add("tysDesc", ZZLocalizationManager.Instance.Get("ItemScenePresentSelected_dialog"));
		}
		else
		{
			string format = ZZLocalizationManager.Instance.Get("ItemSceneSellSelected_dialog");
			
			// The localized sell text receives the item's Price as its first format argument.
			string strFormat = string.Format(format, dpItem.Price);

			selectItemViewParameter.Add("tysDesc", strFormat);
		}
		
		BroadCastViewMessage("UpdateItemByIndex", selectItemViewParameter);
		
		BroadCastViewMessage("UpdateSelectItem", selectItemViewParameter);

		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
	}
	
	/// <summary>
	/// Selling lowers the count by one and adds one Price to gold. For example, a count of 2 with a
	/// price of 50 and 100 gold becomes a count of 1 with 150 gold. The item stays in the list at
	/// count 0, and further sells stop at the count check.
	/// </summary>
	public void OnClickSell(GameObject _obj)
	{
		if (selectItemIndex == -1) return;
		
		ZZDP_Item dpItem = dpItems[selectItemIndex];
		
		if (dpItem.Count <= 0) return;
		
		if (dpItem == null) return ;
		
		dpItem.Count -= 1;

		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		player.Gold += dpItem.Price;
		
		Hashtable tableCashGold = new Hashtable();
		tableCashGold.Add("gold", player.Gold);
		tableCashGold.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", tableCashGold);

		// The achievement counter grows by the price earned before the achievements are checked.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", dpItem.Price);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();

		// Saves only after both the gold and the item count have changed.
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);

		ZZSoundManager.Instance.PlayEffect("SE_UI_SellConfirm");
		
		Hashtable selectItemViewParameter = new Hashtable();
		selectItemViewParameter.Add("category", dpItem.Category);
		selectItemViewParameter.Add("resource", dpItem.ResourceName);
		selectItemViewParameter.Add("grade", dpItem.Grade);
		selectItemViewParameter.Add("count", dpItem.Count);
		selectItemViewParameter.Add("isSelect", true);
		selectItemViewParameter.Add("isEmpty", false);
		selectItemViewParameter.Add("itemName", dpItem.Name);
		selectItemViewParameter.Add("selectIndex", selectItemIndex);
		selectItemViewParameter.Add("isEmptyItem", false);
		selectItemViewParameter.Add("isPresent", ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode);
		
		BroadCastViewMessage("UpdateItemByIndex", selectItemViewParameter);
		
		// Sends the detail text again and plays the select sound.
		OnClickItem(selectItemIndex);
	}
	
	/// <summary>
	/// Gives the selected item to the target partner. There are three branches: a partner at
	/// MaxLevel uses up the item with only a refusal popup; the card branch raises the limit-break
	/// level; any other case adds affection from the present table.
	/// </summary>
	public void OnClickPresent(GameObject _obj)
	{
		if (selectItemIndex == -1) return;

		ZZDP_Item dpItem = dpItems[selectItemIndex];
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetPartner;

		if (dpItem.Count <= 0) return;

		if (dpItem == null) return;

		bool hasTargetCharacterCard = false;
		
		if (partner.Level >= partner.MaxLevel && !hasTargetCharacterCard)
		{
			dpItem.Count -= 1;

			dpItems[selectItemIndex].Count = dpItem.Count;
			
			// A refusal leaves no level-up to show.
			isLevelUp = false;
			OnClickItem(selectItemIndex);

			Hashtable popupTable = new Hashtable();
			popupTable.Add("msg", ZZLocalizationManager.Instance.Get("PresentRefuse_text"));
			popupTable.Add("isYesNo", false);
			
			BroadCastViewMessage("ShowPopUp", popupTable);
		}
		else if (hasTargetCharacterCard)
		{
			dpItem.Count -= 1;

			dpItems[selectItemIndex].Count = dpItem.Count;
			
			isLevelUp = true;
			// This branch stores LimitBreakLevel rather than Level as the earlier value.
			prevLevel = partner.LimitBreakLevel;
			prevAtk = partner.Attack;
			prevHp = partner.HP;
			
			// 각성시키기
			partner.LimitBreakLevel += 1;
			partner.ProcessCurrentLevel();
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CalculateHP();

			// Outside a dungeon the player's HP is refilled to the MaxHP that CalculateHP has just
			// recomputed.
			if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon)
			{
				player.CurrentHP = player.MaxHP;
			}

			OnClickItem(selectItemIndex);
			
			// The format arguments are the localized partner name, the new limit-break level and
			// the number 10.
			string presentConfirmText = string.Format(ZZLocalizationManager.Instance.Get("PartnerLimitBreakPopup_text"), ZZLocalizationManager.Instance.Get(partner.Name), partner.LimitBreakLevel, 10);
			
			Hashtable popupTable = new Hashtable();
			popupTable.Add("msg", presentConfirmText);
			popupTable.Add("isYesNo", false);
			
			BroadCastViewMessage("ShowPopUp", popupTable);
			
			if (partner.FavoriteItem == dpItem.Name)
			{
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("favoriteItem", 1);
			}
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("partnerPresentCount", 1);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
		}
		else
		{
			dpItem.Count -= 1;

			dpItems[selectItemIndex].Count = dpItem.Count;
			
			prevLevel = partner.Level;
			prevAtk = partner.Attack;
			prevHp = partner.HP;

			// The key is built from the item grade; grade 3 gives "Item 3". If the table has no
			// such key, the method returns here without adding affection.
			string key = "Item " + dpItem.Grade;

			if(!ZZDataContainer_DNG.Instance.Presentexp.ContainsKey(key))
				return;

			// Present table values are stored as strings and parsed into an affection amount.
			int increaseAffectionPoint = int.Parse((string)ZZDataContainer_DNG.Instance.Presentexp[key]);

			// 선물 취향!
			if (partner.FavoriteItem == dpItem.Name)
			{
				// A favourite item always gives 500, whatever its grade. A matching category
				// doubles the table value instead, so a table value of 40 becomes 80.
				increaseAffectionPoint = 500;
			}
			// 좋아하는 카테고리와 일치!
			else if (partner.FavoriteCategory == dpItem.Category)
			{
				increaseAffectionPoint *= 2;
			}
			
			partner.CurrentAffection += increaseAffectionPoint;
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.CalculateHP();

			if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon)
			{
				player.CurrentHP = player.MaxHP;
			}
			
			// A level-up is reported only when Level, Attack and HP all differ from the snapshot
			// taken before the affection was added.
			isLevelUp = prevLevel != partner.Level && prevAtk != partner.Attack && prevHp != partner.HP;
			
			OnClickItem(selectItemIndex);
			
			string msg = string.Format(ZZLocalizationManager.Instance.Get("PresentConfirm_text"), increaseAffectionPoint);
			
			Hashtable popupTable = new Hashtable();
			popupTable.Add("msg", msg);
			popupTable.Add("isYesNo", false);
			
			BroadCastViewMessage("ShowPopUp", popupTable);
			// The same table is also sent as UpdatePresentButton.
			BroadCastViewMessage("UpdatePresentButton", popupTable);
			
			player.GetMaxAffectionCount();
			
			if (partner.FavoriteItem == dpItem.Name)
			{
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("favoriteItem", 1);
			}
			
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("partnerPresentCount", 1);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();

		}

		// The save, the sound and the slot refresh below run after the max-level branch and after
		// both gift branches.
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);

		ZZSoundManager.Instance.PlayEffect("SE_UI_PresentConfirm");
		
		Hashtable selectItemViewParameter = new Hashtable();
		selectItemViewParameter.Add("category", dpItem.Category);
		selectItemViewParameter.Add("resource", dpItem.ResourceName);
		selectItemViewParameter.Add("grade", dpItem.Grade);
		selectItemViewParameter.Add("count", dpItem.Count);
		selectItemViewParameter.Add("isSelect", true);
		selectItemViewParameter.Add("isEmpty", false);
		selectItemViewParameter.Add("itemName", dpItem.Name);
		selectItemViewParameter.Add("selectIndex", selectItemIndex);
		selectItemViewParameter.Add("isEmptyItem", false);
		selectItemViewParameter.Add("isPresent", ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode);
		
		BroadCastViewMessage("UpdateItemByIndex", selectItemViewParameter);
		
		// Reselects the slot to send the detail text again and play the select sound.
		OnClickItem(selectItemIndex);
	}
	
	/// <summary>
	/// Both tab buttons reload the scene with IsAllClick set, so Start rebuilds the list in the
	/// chosen mode.
	/// </summary>
	public void OnClickObtained(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = false;
		
		Application.LoadLevel("InventoryScene");
	}
	public void OnClickAll(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = true;
		
		Application.LoadLevel("InventoryScene");
	}

	public void OnClickBack(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = false;
		
		// Present mode was entered from the partner status screen, so back returns there and
		// leaves it; otherwise back goes to the camp.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode)
		{
			ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode = false;
			Application.LoadLevel("PartnerStatusScene");
		}
		else
		{
			Application.LoadLevel("CampScene");
		}
	}
	#endregion

	#region PopUp

	public void OnClickPopUpOKLevelUp(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		
		BroadCastViewMessage("HidePartnerLevelUp", new Hashtable());
	}

	/// <summary>
	/// Closes the result popup and at once refreshes the portrait from the partner's current
	/// values. The level-up panel follows only if the last present set isLevelUp.
	/// </summary>
	public void OnClickPopUpOK(GameObject _obj)
	{
		BroadCastViewMessage("HidePopUp", new Hashtable());

		if (isLevelUp)
		{
			StartCoroutine(ShowLevelUpPopUp());
		}

		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetPartner;

		Hashtable pairData = new Hashtable();

		pairData = new Hashtable();
		pairData.Add("partnerResourceName", partner.ResourceName);
		pairData.Add("partnerLevel", partner.Level);
		pairData.Add("partnerState", partner.CurrentState);
		pairData.Add("partnerAffectionPercent", partner.AffectionPercent);
		pairData.Add("partnerLoveSkillCount", 0);
		pairData.Add("partnerLimitBreak", partner.LimitBreakLevel);

		BroadCastViewMessage("RefreshPartnerPortrait", pairData);
	}

	/// <summary>
	/// After half a second this builds the level-up panel from the current partner stats and the
	/// stored earlier values.
	/// </summary>
	IEnumerator ShowLevelUpPopUp()
	{
		yield return new WaitForSeconds(0.5f);
		
		ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetPartner;
		
		bool isLimitBreak = partner.LimitBreakLevel > 0;
		bool isAffectionUpLike = partner.Level >= partner.LikeLevel && prevLevel < partner.LikeLevel;
		bool isAffectionUpLove = partner.Level >= partner.LoveLevel && prevLevel < partner.LoveLevel;

		// When one present crosses both thresholds, only Love is reported. For example, with
		// LikeLevel 5, LoveLevel 10, prevLevel 4 and a new Level of 11, Like is cleared and Love
		// is shown.
		isAffectionUpLike = !isAffectionUpLove ? isAffectionUpLike : false;

		Debug.Log(isAffectionUpLove + " " + isAffectionUpLike);
		
		Hashtable levelUpPopupData = new Hashtable();

		levelUpPopupData.Add("isLimitBreak", isLimitBreak);
		levelUpPopupData.Add("isAffectionUpLike", isAffectionUpLike);
		levelUpPopupData.Add("isAffectionUpLove", isAffectionUpLove);
		
		levelUpPopupData.Add("level", partner.Level);
		levelUpPopupData.Add("attack", partner.Attack);
		levelUpPopupData.Add("hp", partner.HP);
		
		levelUpPopupData.Add("prevLevel", prevLevel);
		levelUpPopupData.Add("prevAttack", prevAtk);
		levelUpPopupData.Add("prevHp", prevHp);
		
		levelUpPopupData.Add("resource", partner.ResourceName);
		levelUpPopupData.Add("name", partner.Name);
		
		// The suffix names the highest stage reached, with Love overriding Like.
		string affection = "_Normal";
		if (partner.Level >= partner.LikeLevel)
		{
			affection = "_Like";
		}
		
		if (partner.Level >= partner.LoveLevel)
		{
			affection = "_Love";
		}
		
		levelUpPopupData.Add("affection", affection);
		
		if (isAffectionUpLike)
		{
			levelUpPopupData.Add("skillName", partner.LikeSkill);
			levelUpPopupData.Add("skillValue", partner.LikeSkillRate);

			levelUpPopupData.Add("hasLikeSkill", true);
			levelUpPopupData.Add("hasLoveSkill", false);
		}

		if (isAffectionUpLove)
		{
			// A Love skill of "None" falls back to showing the Like skill and its rate.
			if (partner.LoveSkill == "None")
			{
				levelUpPopupData.Add("skillName", partner.LikeSkill);
				levelUpPopupData.Add("skillValue", partner.LikeSkillRate);
				
				levelUpPopupData.Add("hasLoveSkill", false);
				levelUpPopupData.Add("hasLikeSkill", true);
			}
			else
			{
				levelUpPopupData.Add("skillName", partner.LoveSkill);
				levelUpPopupData.Add("skillValue", partner.LoveSkillCountBase);

				levelUpPopupData.Add("hasLikeSkill", false);
				levelUpPopupData.Add("hasLoveSkill", true);
			}
		}
		
		BroadCastViewMessage("ShowPartnerLevelUp", levelUpPopupData);
	}

	#endregion

	#region Tutorial

	/// <summary>
	/// Plays the camp button sound and moves the tutorial on to its next script step.
	/// </summary>
	public void OnClickTutorialOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp"); 
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}

	#endregion
}
