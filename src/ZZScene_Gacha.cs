/*
 * Runs the partner gacha screen. Start builds three candidate pools (plus, rare, SR) from the
 * gacha data, leaving out every partner name already in the player's StampPartnerPool, and sends
 * the stamp table, currency and tutorial messages. OnClickGacha picks one popup from the stamp
 * count, crystal balance and lock flags. OnClickLock1OK and OnClickLock2OK each clear a lock, and
 * OnClickPopUpOK starts ShowSummonAnimation. That coroutine charges crystals, picks a partner by
 * stamp position and records it in camp.SummonedPartner and both partner pools. It then saves,
 * plays the animation and loads PartnerGetScene, and Start clears SummonedPartner after showing it
 * as new.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Scene;

public class ZZScene_Gacha : ZZScene
{
	/// <summary>
	/// Names still summonable in each tier, filled once in Start and read by ShowSummonAnimation.
	/// </summary>
	private List<string> partnerPlusGachaTable = new List<string>();
	private List<string> partnerRareGachaTable = new List<string>();
	private List<string> partnerSRGachaTable = new List<string>();

	private void Start()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;

		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

		// Each tier is a dictionary keyed by partner name; only the keys are used here.
		Dictionary<string, object> partnersPlusTable = (ZZDataContainer_DNG.Instance.Gachapartners["PlusTable"]) as Dictionary<string, object>;
		Dictionary<string, object> partnersRareTable = (ZZDataContainer_DNG.Instance.Gachapartners["RareTable"]) as Dictionary<string, object>;
		Dictionary<string, object> partnersSRTable = (ZZDataContainer_DNG.Instance.Gachapartners["SRTable"]) as Dictionary<string, object>;

		foreach (string key in partnersPlusTable.Keys)
		{
			// Find matches by Name, so a partner already stamped is excluded. For example, a name
			// already present in StampPartnerPool can't be drawn again from this tier.
			ZZDP_Partner stampPartner = player.StampPartnerPool.Find(item => item.Name == key);
			if (stampPartner != null)
				continue;

			partnerPlusGachaTable.Add(key);
		}
		foreach (string key in partnersRareTable.Keys)
		{
			ZZDP_Partner stampPartner = player.StampPartnerPool.Find(item => item.Name == key);
			if (stampPartner != null)
				continue;

			partnerRareGachaTable.Add(key);
		}
		foreach (string key in partnersSRTable.Keys)
		{
			ZZDP_Partner stampPartner = player.StampPartnerPool.Find(item => item.Name == key);
			if (stampPartner != null)
				continue;

			partnerSRGachaTable.Add(key);
		}

		// send to add partners on new arrived partners

		Hashtable _parameter = new Hashtable();
		List<Hashtable> partnerViewList = new List<Hashtable>();
		_parameter.Add("partnerViewList", partnerViewList);
		// One entry per stamped partner in pool order, and the view gets only each resource name.
		foreach (ZZDP_Partner p in player.StampPartnerPool)
		{
			Hashtable _param = new Hashtable();
			_param.Add("resource", p.ResourceName);
			partnerViewList.Add(_param);
		}

		// A non-null SummonedPartner was set by ShowSummonAnimation. It is shown with the
		// new-partner variant once and then cleared, so a later visit uses the plain update.
		if (camp.SummonedPartner != null)
		{
			BroadCastViewMessage("UpdateStampTableWithNew", _parameter);
			camp.SummonedPartner = null;
		}
		else
		{
			BroadCastViewMessage("UpdateStampTable", _parameter);
		}

		// Update Gold and Cash
		_parameter.Add("gold", player.Gold);
		_parameter.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", _parameter);

		// Process Tutorial
		if (player.CheckForGameFlag("TutorialGacha"))
		{
			Hashtable param = new Hashtable();
			param.Add("script", "TutorialGacha_1");
			ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", param);
		}
	}

	public void OnClickGacha(GameObject _obj)
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// The stamp count is the number of summons made so far, and it drives both the cost and
		// the branch below.
		int currentGacharCount = player.StampPartnerPool.Count;
		int cost = player.CalculateGachaCost(currentGacharCount);

		// At exactly 10 or 20 stamps with the matching lock still set, the cost becomes the
		// 50-crystal unlock price instead of the gacha cost.
		if (currentGacharCount == 10 && player.GachaLock1)
			cost = 50;
		else if (currentGacharCount == 20 && player.GachaLock2)
			cost = 50;


		// Branch order matters: a full card wins first, then a crystal shortfall, then a pending
		// unlock, then the normal confirm. Example: with 10 stamps, GachaLock1 set and 30
		// crystals, the buy popup asks for 20 more.
		if (currentGacharCount >= 30)
		{
			// Stamp Full!
			Hashtable boardCastParam = new Hashtable();
			boardCastParam.Add("msg", ZZLocalizationManager.Instance.Get("GachaStampFull_text"));
			boardCastParam.Add("isYesNo", false);
			boardCastParam.Add("onClickOKEvent", "OnClickPopUpStampFull");
			BroadCastViewMessage("ShowPopUp", boardCastParam);
		}
		else if (player.Crystal < cost)
		{
			// Not Enough Crystal!
			Hashtable boardCastParam = new Hashtable();
			boardCastParam.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaCrystalBuy_text"), cost - player.Crystal));
			boardCastParam.Add("onClickOKEvent", "OnClickPopUpCrystalOK");
			BroadCastViewMessage("ShowPopUp", boardCastParam);
		}
		else if (currentGacharCount == 10 && player.GachaLock1)
		{
			// First Unlock
			Hashtable boardCastParam = new Hashtable();
			// The 40000 shown here must match the gold granted in OnClickLock1OK, as 200000 must
			// match OnClickLock2OK.
			boardCastParam.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaLockConfirm_text"), cost, ""+40000));
			boardCastParam.Add("onClickOKEvent", "OnClickLock1OK");
			BroadCastViewMessage("ShowPopUp", boardCastParam);
		}
		else if (currentGacharCount == 20 && player.GachaLock2)
		{
			// second unlock
			Hashtable boardCastParam = new Hashtable();
			boardCastParam.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaLockConfirm_text"), cost, ""+200000));
			boardCastParam.Add("onClickOKEvent", "OnClickLock2OK");
			BroadCastViewMessage("ShowPopUp", boardCastParam);
		}
		else
		{
			// Show Confirm! for Gacha
			Hashtable boardCastParam = new Hashtable();
			// Unlike the other popups, this one names no onClickOKEvent; OnClickPopUpOK is the
			// handler that starts the summon.
			boardCastParam.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaConfirm_text"), cost));
			BroadCastViewMessage("ShowPopUp", boardCastParam);
		}
	}

	public void OnClickPopUpStampFull(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		BroadCastViewMessage("HidePopUp", new Hashtable());
	}

	public void OnClickPopUpCrystalOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
		// Records this scene as PrevSceneName before leaving for the shop.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("ShopCrystalScene");
	}

	public void OnClickLock1OK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");

		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// Pays 50 crystals, grants 40000 gold and clears the lock, so the next OnClickGacha at 10
		// stamps goes on to the normal confirm. No partner is summoned here.
		player.Crystal -= 50;
		player.Gold += 40000;
		player.GachaLock1 = false;

		// Update Gold and Cash
		Hashtable _parameter = new Hashtable();
		_parameter.Add("gold", player.Gold);
		_parameter.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", _parameter);
		BroadCastViewMessage("HidePopUp", _parameter);
		BroadCastViewMessage("UpdateLockStatus", _parameter);

		// Increment goldObtained for achievements
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", 40000);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("gachaUnlock1");
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
	}

	public void OnClickLock2OK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
		
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// Same as OnClickLock1OK for the 20-stamp lock, with 200000 gold.
		player.Crystal -= 50;
		player.Gold += 200000;
		player.GachaLock2 = false;

		// Update Gold and Cash
		Hashtable _parameter = new Hashtable();
		_parameter.Add("gold", player.Gold);
		_parameter.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", _parameter);
		BroadCastViewMessage("HidePopUp", _parameter);
		BroadCastViewMessage("UpdateLockStatus", _parameter);

		// Increment goldObtained for achievements
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue("goldObtained", 200000);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("gachaUnlock2");
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
	}

	/// <summary>
	/// Charges the gacha cost for the current stamp count, then chooses the tier from the position
	/// of the new stamp.
	/// </summary>
	private IEnumerator ShowSummonAnimation()
	{
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		int currentGacharCount = player.StampPartnerPool.Count;
		int cost = player.CalculateGachaCost(currentGacharCount);

		// pay
		player.Crystal -= cost;

		// Summon
		if ((currentGacharCount + 1) % 10 == 0 && currentGacharCount > 0)
		{
			// Int Range excludes the upper bound, so idx runs from 0 to Count - 1.
			int idx = UnityEngine.Random.Range(0, partnerSRGachaTable.Count);

			ZZDP_Partner summonedPartner = new ZZDP_Partner(partnerSRGachaTable[idx]);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SummonedPartner = summonedPartner;
			player.StampPartnerPool.Add(summonedPartner);
		}
		else if ((currentGacharCount + 1) % 5 == 0 && currentGacharCount > 0)
		{
			// Normal
			int idx = UnityEngine.Random.Range(0, partnerRareGachaTable.Count);

			ZZDP_Partner summonedPartner = new ZZDP_Partner(partnerRareGachaTable[idx]);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SummonedPartner = summonedPartner;
			player.StampPartnerPool.Add(summonedPartner);
		}
		else
		{
			// Normal
			int idx = UnityEngine.Random.Range(0, partnerPlusGachaTable.Count);

			ZZDP_Partner summonedPartner = new ZZDP_Partner(partnerPlusGachaTable[idx]);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SummonedPartner = summonedPartner;
			player.StampPartnerPool.Add(summonedPartner);
		}

		// Add to Current Partner Pool;
		player.PartnerPool.Add(ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SummonedPartner);

		// Update Gold and Cash
		Hashtable _parameter = new Hashtable();
		_parameter.Add("gold", player.Gold);
		_parameter.Add("cash", player.Crystal);
		BroadCastViewMessage("UpdateCashGold", _parameter);
		BroadCastViewMessage("HidePopUp", _parameter);

		// Save
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
		
		// The save above happens before any wait, so the crystal charge and new partner are
		// already saved when the animation starts.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("gacha",""+ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SummonedPartner.Name);

		yield return new WaitForSeconds(0.4f);

		// Animation;
		BroadCastViewMessage("ShowSummonHeartGacha", _parameter);

		// Timeline: a 0.4 s pause, the heart animation, a 2 s wait, a 0.5 s white fade, and then
		// PartnerGetScene loads once the fade's duration has passed.
		yield return new WaitForSeconds(2);
		// Change scene to Partner Gacha
		_parameter = new Hashtable();
		_parameter.Add("color", Color.white);
		_parameter.Add("duration", 0.5f);
		_parameter.Add("isDeactive", false);
		BroadCastViewMessage("ShowFadeIn", _parameter);

		yield return new WaitForSeconds(0.5f);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("PartnerGetScene");
	}

	public void OnClickPopUpOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_GachaConfirm");
		StartCoroutine(ShowSummonAnimation());
	}

	public void OnClickBack(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");

		ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;
		// Cleared so the next Start doesn't show a leftover partner as new.
		camp.SummonedPartner = null;

		Application.LoadLevel("CampScene");
	}

	public void OnClickTutorialOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}
}
