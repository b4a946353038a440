/*
 * Runs the booster-pack shop, where players buy card packs with gold or crystals. Start builds the
 * list of packs on sale from the pack data and takes each stock count from the player's
 * BoosterInventory. It sorts the list by IDNumber and sends one row per pack to the table view.
 * OnClickBuy stores the tapped row in selectedIndex and either shows a shortfall popup or a
 * purchase confirmation. OnClickPopUpOK then charges the price, adds the pack to the inventory,
 * redraws every row, and saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.GUI;

public class ZZScene_ShopBooster : ZZScene
{
	/// <summary>
	/// The packs on sale, ordered by IDNumber; view row positions map to these indices.
	/// </summary>
	private List<ZZDP_CardPack> dpCardPacks = new List<ZZDP_CardPack>();
	/// <summary>
	/// Row chosen by OnClickBuy and read by OnClickPopUpOK; -1 until a row is tapped.
	/// </summary>
	private int selectedIndex = -1;
	
	public ZZScene_ShopBooster(){}

	private void Start(){
		GGManager.Log("ZZScene_ShopBooster Start");
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

		foreach(string str in ZZDataContainer_DNG.Instance.Cardpacks.Keys){

			// Keys whose first underscore-separated part is "M" are left out, as are packs with an
			// IDNumber above 12.
			if (str.Split('_')[0] == "M")
				continue;

			ZZDP_CardPack dpCardPack = new ZZDP_CardPack(str);
			if (dpCardPack.IDNumber > 12) continue;

			ZZDP_CardPack currentPlayerPack = dpPlayer.BoosterInventory.Find(item => item.IDNumber == dpCardPack.IDNumber);
			if (currentPlayerPack != null)
			{
				// Stock is copied from the owned pack with the same IDNumber, or 0 if the player
				// has none.
				dpCardPack.Count = currentPlayerPack.Count;
			}else{
				dpCardPack.Count = 0;
			}
			dpCardPacks.Add(dpCardPack);
		}

		// Sorting after filtering fixes the row order that both OnClickBuy and the update loop
		// rely on.
		dpCardPacks.Sort(delegate(ZZDP_CardPack left, ZZDP_CardPack right){
			return left.IDNumber.CompareTo(right.IDNumber);
		});

		Hashtable param = new Hashtable();
		List<Hashtable> shopBoosterViewList = new List<Hashtable>();
		param.Add("boosterViewList", shopBoosterViewList);

		foreach(ZZDP_CardPack dpCardPack in dpCardPacks){
			Hashtable h = new Hashtable();
			h.Add("cost", dpCardPack.Price);
			h.Add("stock", dpCardPack.Count);
			h.Add("itemDesc", dpCardPack.Name);
			h.Add("isCrystal", dpCardPack.Type == ZZDP_Card.CardPackType.BoosterCash);
			if (dpCardPack.Type == ZZDP_Card.CardPackType.BoosterCash){
				// Crystal packs are checked against crystals and all other types against gold; for
				// example, a 100-gold pack with 250 gold gives canBuy true.
				h.Add("canBuy", dpPlayer.Crystal >= dpCardPack.Price);
			}else{
				h.Add("canBuy", dpPlayer.Gold >= dpCardPack.Price);
			}
			h.Add ("card", dpCardPack.CardBooster.GetCardHashtable());
			shopBoosterViewList.Add(h);
		}
		
		BroadCastViewMessage("CreateShopBoosterTable", param);

		// Visits every GameObject, including inactive children, and changes labels reading "Stock"
		// to "X" and "Cost" to a blank.
		GameObject[] go_array = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach(GameObject go in go_array){
			ZZGUIModifierLabel[] labels = go.GetComponentsInChildren<ZZGUIModifierLabel>(true);
			for(int i = 0; i < labels.Length; i++){
				if (labels[i].Text == "Stock"){
					labels[i].Text = "X";
				}else if (labels[i].Text == "Cost"){
					labels[i].Text = " ";
				}
			}
		}

		// Gold and cash are added to the hashtable already sent as the table parameter, so
		// UpdateCashGold also receives "boosterViewList".
		param.Add("gold", dpPlayer.Gold);
		param.Add ("cash", dpPlayer.Crystal);
		BroadCastViewMessage("UpdateCashGold", param);
	}

	public void OnClickBack(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back", false, false, 1f);
		
		string scene_name = ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName;
		if (scene_name.Equals(Application.loadedLevelName))
			scene_name = "CampScene";
		
		Application.LoadLevel(scene_name);
	}

	public void OnClickBuy(int _index){
		selectedIndex = _index;
		ZZDP_CardPack dpCardPack = dpCardPacks[_index];
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		Hashtable param = new Hashtable();

		// Gold shortage shows an informational popup only; crystal shortage shows the missing
		// amount, such as 30 for a 100-crystal pack with 70 crystals, and offers the crystal shop.
		if (dpCardPack.Type == ZZDP_Card.CardPackType.Booster){
			if (dpCardPack.Price > dpPlayer.Gold){
				param = new Hashtable();
				param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("ShopGoldBuy_text")));
				param.Add("isYesNo", false);
				param.Add("onClickOKEvent", "OnClickPopUpNo");
				BroadCastViewMessage("ShowPopUp", param);
				return;
			}
		}else if (dpCardPack.Type == ZZDP_Card.CardPackType.BoosterCash){
			if (dpCardPack.Price > dpPlayer.Crystal){
				param = new Hashtable ();
				param.Add ("msg", string.Format (ZZLocalizationManager.Instance.Get ("GachaCrystalBuy_text"), dpCardPack.Price - dpPlayer.Crystal));
				param.Add ("onClickOKEvent", "OnClickPopUpCrystalOK");
				BroadCastViewMessage("ShowPopUp", param);
				return;
			}
		}

		string msg = null;
		
		if (dpCardPack.Type == ZZDP_Card.CardPackType.BoosterCash){
			msg = string.Format(ZZLocalizationManager.Instance.Get("ShopBuyConfirmCrystal_text"), ZZLocalizationManager.Instance.Get(dpCardPack.Name), dpCardPack.Price);
		}else{
			msg = string.Format(ZZLocalizationManager.Instance.Get("ShopBuyConfirmGold_text"), ZZLocalizationManager.Instance.Get(dpCardPack.Name), dpCardPack.Price);
		}
		
		// The confirmation popup holds the pack name and price; the purchase itself is done in
		// OnClickPopUpOK, using the selectedIndex stored above.
		param = new Hashtable();
		param.Add("msg", msg);
		BroadCastViewMessage("ShowPopUp", param);
	}

	public void OnClickPopUpCrystalOK(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("ShopCrystalScene");
	}
	
	public void OnClickPopUpOK(GameObject _obj){
		
		ZZDP_CardPack dpCardPack = dpCardPacks[selectedIndex];
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		// Funds were checked in OnClickBuy, so the subtraction uses the same currency rule:
		// crystals for crystal packs, otherwise gold.
		if (dpCardPack.Type == ZZDP_Card.CardPackType.BoosterCash){
			dpPlayer.Crystal = dpPlayer.Crystal - dpCardPack.Price;
		}else{
			dpPlayer.Gold = dpPlayer.Gold - dpCardPack.Price;
		}

		ZZDP_CardPack currentPlayerPack = dpPlayer.BoosterInventory.Find(item => item.IDNumber == dpCardPack.IDNumber);
		if (currentPlayerPack != null)
		{
			currentPlayerPack.Count += 1;
			dpCardPack = currentPlayerPack;
			// The display row's count is synced so the redraw below shows the new stock.
			dpCardPacks[selectedIndex].Count = currentPlayerPack.Count;
		}else{
			// With no owned copy, the displayed pack object itself goes into the inventory with
			// count 1, so the shop list and inventory share it afterwards.
			dpCardPack.Count = 1;
			dpPlayer.BoosterInventory.Add (dpCardPack);
		}

		Hashtable param = new Hashtable();
		
		param.Add("gold", dpPlayer.Gold);
		param.Add ("cash", dpPlayer.Crystal);
		BroadCastViewMessage("UpdateCashGold", param);
		
		// Each row is resent with its list position as "selectIndex", because canBuy may change on
		// every row once the balance drops.
		int selectIndex = 0;
		foreach(ZZDP_CardPack cardPack in dpCardPacks){
			param = new Hashtable();
			param.Add("cost", cardPack.Price);
			param.Add("stock", cardPack.Count);
			param.Add("itemDesc", cardPack.Name);
			param.Add("isCrystal", cardPack.Type == ZZDP_Card.CardPackType.BoosterCash);
			if (cardPack.Type == ZZDP_Card.CardPackType.BoosterCash){
				param.Add("canBuy", dpPlayer.Crystal >= cardPack.Price);
			}else{
				param.Add("canBuy", dpPlayer.Gold >= cardPack.Price);
			}
			param.Add ("card", cardPack.CardBooster.GetCardHashtable());
			param.Add ("selectIndex", selectIndex);
			BroadCastViewMessage("UpdateShopBoosterTable", param);
			selectIndex++;
		}
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("buyBooster", dpCardPack.Name);
		BroadCastViewMessage("HidePopUp", new Hashtable());
		
		// Saving comes after the inventory and currency changes, so both are written together.
		ZZGlobalSingletonData<solvoLix.Manager.ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
		
		ZZSoundManager.Instance.PlayEffect("SE_UI_BuyConfirm", false, false, 1f);
	}

	public void OnClickShopCrystalScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
		Application.LoadLevel("ShopCrystalScene");
	}
	
	public void OnClickShopBoosterScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
		Application.LoadLevel("ShopBoosterScene");
	}
	
	public void OnClickShopItemScene(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
		Application.LoadLevel("ShopItemScene");
	}
}
