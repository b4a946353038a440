/*
 * Shows cost, resulting value, rank and title for upgrading one card type. Each type handler
 * forwards to UpdateUpgradeCard only when it matches cardType, so a broadcast reaches one panel;
 * the Hashtable must hold nextCost, rank, rate and Card_Type.
 */
using UnityEngine;
using System.Collections;
using solvoLix.View;
using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_CardUpgardeItem : ZZViewReceiverPanel 
{
	// Set in the inspector: each of the four panels answers only its own card type's message.
	public ZZDP_Card.CardBattleType cardType;

	public void UpdateAttackCard(Hashtable _parameter)
	{
		if (cardType == ZZDP_Card.CardBattleType.Attack) UpdateUpgradeCard(_parameter);
	}

	public void UpdateChargeCard(Hashtable _parameter)
	{
		if (cardType == ZZDP_Card.CardBattleType.Charge) UpdateUpgradeCard(_parameter);
	}

	public void UpdateCounterCard(Hashtable _parameter)
	{
		if (cardType == ZZDP_Card.CardBattleType.Counter) UpdateUpgradeCard(_parameter);
	}

	public void UpdateHealCard(Hashtable _parameter)
	{
		if (cardType == ZZDP_Card.CardBattleType.Heal) UpdateUpgradeCard(_parameter);
	}

	public void UpdateUpgradeCard(Hashtable _parameter)
	{
		// Each key is unboxed directly, so a missing or differently typed value makes the cast
		// throw.
		int cost = (int)_parameter["nextCost"];
		int rank = (int)_parameter["rank"];
		int result = (int)_parameter["rate"];
		ZZDP_Card.CardBattleType type = (ZZDP_Card.CardBattleType)_parameter["Card_Type"];

		// Zero cost or rate shows --; cost gets digit grouping, so 12500 shows as 12,500 in a
		// comma-grouping culture.
		if (cost != 0)
		{	
			labels["Label - CostValue"].Text = cost.ToString("#,##0");
		}
		else
		{
			labels["Label - CostValue"].Text = "--";
		}

		if (result != 0)
		{	
			labels["Label - ResultValue"].Text = result.ToString();
		}
		else
		{
			labels["Label - ResultValue"].Text = "--";
		}
		
		labels["Label - RankValue"].Text = rank.ToString();
		
		// The same Hashtable is passed on to draw the card preview.
		guiObjects["CardPanel"].SendMessage("ShowCard", _parameter);
		
		sprites["Sprite - UpgradeButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Upgrade");
		
		labels["Label - Rank"].Text = ZZLocalizationManager.Instance.Get("UpgradeRank_text");
		labels["Label - Result"].Text = ZZLocalizationManager.Instance.Get("UpgradeAfter_text");
		labels["Label - Cost"].Text = ZZLocalizationManager.Instance.Get("UpgradeCost_text");
		
		
		// The title follows Card_Type from the data, not the cardType field; other values leave
		// the title as it was.
		switch (type) 
		{
		case ZZDP_Card.CardBattleType.Attack:
			labels["Label - Title"].Text = ZZLocalizationManager.Instance.Get("UpgradeAttackCard_text");
			break;
		case ZZDP_Card.CardBattleType.Charge:
			labels["Label - Title"].Text = ZZLocalizationManager.Instance.Get("UpgradeChargeCard_text");
			break;
		case ZZDP_Card.CardBattleType.Counter:
			labels["Label - Title"].Text = ZZLocalizationManager.Instance.Get("UpgradeCounterCard_text");
			break;
		case ZZDP_Card.CardBattleType.Heal:
			labels["Label - Title"].Text = ZZLocalizationManager.Instance.Get("UpgradeHealCard_text");
			break;
		default: 
			break;
		}
	}
}
