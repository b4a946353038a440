/*
 * Builds the booster screen's pack list from the card pack data keyed by name. Keys whose first
 * underscore-separated part is "M" and packs with IDNumber above 12 are skipped, and each
 * remaining pack's count is copied from the player's BoosterInventory by name. The list is sorted
 * by IDNumber and broadcast to the view as "CreateBoosterList". The click handlers play a sound
 * and load another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.UI.Tweener;
using System;
using GoogleMobileAds.Api;

public class ZZScene_Booster : ZZScene
{
	void Start()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

        Dictionary<string, object> xmlCardpacks = ZZDataContainer_DNG.Instance.Cardpacks;
        ZZDP_CardPack cardPack = null;

        List<ZZDP_CardPack> cardpacks = new List<ZZDP_CardPack>();
        foreach (string cardKey in xmlCardpacks.Keys)
        {
			string[] keyParts = cardKey.Split('_');
			if(keyParts[0] == "M")
				continue;
            cardPack = new ZZDP_CardPack(cardKey);
            // Count starts at 0, so a pack the player doesn't own is shown with a count of 0.
            cardPack.Count = 0;
			if(cardPack.IDNumber > 12) //부스터가 13(Arcade_02) 이상 들어오면 버튼 3개 배치되어 있으니 튕긴다. 13부터 부스터 팩을하나 추가한다면 수정해야한다.
				continue;
            cardpacks.Add(cardPack);
        }

		foreach (ZZDP_CardPack booster in cardpacks)
		{
            // With no inventory, the loop stops at once and every count stays 0.
            if (player.BoosterInventory == null)
                break;

            // Find returns the first inventory entry with the same Name, or null if none matches.
            cardPack = player.BoosterInventory.Find(delegate (ZZDP_CardPack item)
		    {
				return item.Name == booster.Name;
		    });

            if (cardPack != null)
            {
                booster.Count = cardPack.Count;
            }
		}
		// Sorting by IDNumber makes the view order follow the pack IDs, for example ID 3 before ID
		// 10.
		cardpacks.Sort(delegate (ZZDP_CardPack left, ZZDP_CardPack right)
		{
			return left.IDNumber.CompareTo(right.IDNumber);
		});
        {
            Hashtable param = new Hashtable();
            {
				List<Hashtable> boosterViewList = new List<Hashtable>();
				param.Add("boosterViewList", boosterViewList);

				foreach (ZZDP_CardPack card in cardpacks)
				{
	                Hashtable boosterView = new Hashtable();
	                boosterView.Add("count", card.Count);
	                boosterView.Add("card", card.CardBooster.GetCardHashtable());
	                boosterViewList.Add(boosterView);
				}
				BroadCastViewMessage("CreateBoosterList", param);
			}
        }
	}
	
	public void OnClickUpgradeScene(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		Application.LoadLevel("UpgradeScene");
	}
	
	public void OnClickDeckScene(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		Application.LoadLevel("DeckScene");
	}
	public void OnClickBoostersScene(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		Application.LoadLevel("BoosterScene");
	}
	public void OnClickBack(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		Application.LoadLevel("CampScene");
	}
	public void OnClickPopUpOK(GameObject _obj)
	{
	}
	
	public void OnClickBuyBooster(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		
		// The current scene name goes into the shared game data before the shop scene is loaded.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		
		Application.LoadLevel("ShopBoosterScene");
	}
	

}
