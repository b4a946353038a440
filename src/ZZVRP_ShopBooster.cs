/*
 * Fills one booster row of the shop with a card preview, the cost with a gold or crystal icon, the
 * stock, a localized description and a Buy button sprite that shows whether the player can afford
 * it. Each call rereads every value from the message table, so the same row can be refreshed in
 * place.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopBooster : ZZViewReceiverPanel 
{
	private GameObject cardObj;

	public ZZVRP_ShopBooster()
	{
	}

	public void UpdateShopBooster(Hashtable _parameter)
	{
		GameObject cardResource = Resources.Load<GameObject>("CardPanel");
		// The card panel is created only on the first call, parented under this row, and reused by
		// later calls.
		if (cardObj == null)
		{
			cardObj = Object.Instantiate(cardResource) as GameObject;
			cardObj.transform.parent = this.transform;
			cardObj.transform.localPosition = new Vector3(35, -43, -2);
			cardObj.GetComponentInChildren<ZZGUIModifierAlpha>().Alpha = 1f;
			cardObj.SendMessage("ShowCard", _parameter["card"]); 
		}
		else
		{
			cardObj.SendMessage("ShowCard", _parameter["card"]); 
		}

		bool canBuy = (bool)_parameter["canBuy"];
		bool isCrystal = (bool)_parameter["isCrystal"];
		string description = (string)_parameter["itemDesc"];

		if (isCrystal)
		{
			sprites["Sprite - Cost"].SpriteName = "UI_Icon_Cashtem";
		}
		else
		{
			sprites["Sprite - Cost"].SpriteName = "UI_Icon_Gold";
		}

		// Cost is grouped by thousands, so 12000 shows as "12,000"; the stock is shown plain.
		labels["Label - CostValue"].Text = ((int)_parameter["cost"]).ToString("#,##0");
		labels["Label - StockValue"].Text = ((int)_parameter["stock"]).ToString();
		labels["Label - Desc"].Text = ZZLocalizationManager.Instance.Get(description);

		// Both colours are set each call, so a panel refreshed after becoming affordable returns to
		// white.
		if (!canBuy)
		{
			labels["Label - CostValue"].Color = Color.red;
			sprites["Sprite - Buy"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Buy_Disable");
		}
		else
		{
			labels["Label - CostValue"].Color = Color.white;
			sprites["Sprite - Buy"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Buy_Normal");
		}
	}
}
