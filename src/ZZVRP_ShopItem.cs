/*
 * Fills one item row of the shop in the same way as the booster row, but with a scaled item
 * preview in place of a card. The preview is created on the first call and reused after that, and
 * it receives the whole message table each time.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopItem : ZZViewReceiverPanel 
{
	private GameObject itemObj;

	public ZZVRP_ShopItem()
	{
	}

	public void UpdateShopItem(Hashtable _parameter)
	{
		GameObject itemResource = Resources.Load<GameObject>("Panel - Item");
		if(itemObj == null)
		{
			itemObj = Object.Instantiate(itemResource) as GameObject;
			itemObj.transform.parent = this.transform;
			// The preview sits at a fixed offset inside the row and is shrunk to 70% of its prefab
			// size.
			itemObj.transform.localPosition = new Vector3(9, -22, -2);
			itemObj.transform.localScale = Vector3.one * 0.7f;
			itemObj.SendMessage("UpdatePreviewItem", _parameter);
		}
		else
		{
			itemObj.SendMessage("UpdatePreviewItem", _parameter);
		}
		
		bool canBuy = (bool)_parameter["canBuy"];
		string description = (string)_parameter["itemDesc"];
		
		bool isGold = (bool)_parameter["isGoldItem"];
		
		// This flag reads the other way round from the booster row: true means the gold icon,
		// false means the crystal icon.
		if (isGold)
		{
			sprites["Sprite - Cost"].SpriteName = "UI_Icon_Gold";
		}
		else
		{
			sprites["Sprite - Cost"].SpriteName = "UI_Icon_Cashtem";
		}
		
		labels["Label - CostValue"].Text = ((int)_parameter["cost"]).ToString("#,##0");
		labels["Label - StockValue"].Text = ((int)_parameter["stock"]).ToString();
		labels["Label - Desc"].Text = ZZLocalizationManager.Instance.Get(description);
		
		if(canBuy == false)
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
