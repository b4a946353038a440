using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using solvoLix.Manager;

/// <summary>
/// The deck view: the job on display and the cards of its default deck.
/// </summary>
public class ZZScene_Deck : ZZScene
{
	void Start()
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

		// The job the status screen has on display, else the equipped one.
		ZZDP_Job job = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentJob;
		if (IsFromJobScreen)
		{
			job = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetJob;
		}

		List<ZZDP_Card> cards = new ZZDP_CardPacks().GetCardsByJobName(job.Name);

		Hashtable info = new Hashtable();
		info.Add("jobName", ZZLocalizationManager.Instance.Get(job.Name));
		info.Add("jobDesc", ZZLocalizationManager.Instance.Get(job.Name + "_desc"));
		info.Add("jobCard", ZZLocalizationManager.Instance.Get("DeckCount_text"));
		info.Add("jobCardCount", cards.Count);
		info.Add("resourceName", job.ResourceName);
		BroadCastViewMessage("ShowDeckInfo", info);

		List<Hashtable> cardViewList = new List<Hashtable>();
		foreach (ZZDP_Card card in cards)
		{
			cardViewList.Add(card.GetCardHashtable());
		}
		Hashtable param = new Hashtable();
		param.Add("cardViewList", cardViewList);
		BroadCastViewMessage("CreateDeckTable", param);
	}

	/// <summary>
	/// True when the job screen opened the deck (it records itself in PrevSceneName); the cards
	/// menu's tabs do not.
	/// </summary>
	private bool IsFromJobScreen
	{
		get { return ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName == "PlayerStatusScene"; }
	}

	public void OnClickUpgradeScene(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		Application.LoadLevel("UpgradeScene");
	}

	public void OnClickBoostersScene(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
		Application.LoadLevel("BoosterScene");
	}

	public void OnClickBack(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
		Application.LoadLevel(IsFromJobScreen ? "PlayerStatusScene" : "CampScene");
	}
}
