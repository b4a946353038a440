/*
 * Fills one crystal row with the cost text as given, the crystal amount grouped by thousands, and
 * the normal Buy button.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopCrystal : ZZViewReceiverPanel 
{
	public ZZVRP_ShopCrystal()
	{
	}

	public void UpdateShopCrystal(Hashtable _parameter)
	{
		int itemDesc = (int)_parameter["itemDesc"];

		labels["Label - CostValue"].Text = (string)_parameter["cost"];
		GGManager.Log("UpdateShopCrystal : " + (string)_parameter["cost"]);

		Vector3 descPosition = labels["Label - Desc_x"].transform.localPosition;
		// Shifts "Label - Desc_x" left by 20 units for each digit of the amount beyond two: 1200
		// has four digits and moves it by 40.
		descPosition.x -= ((itemDesc.ToString().Length - 2) * 20);
		labels["Label - Desc_x"].transform.localPosition = descPosition;

		labels["Label - Desc"].Text = itemDesc.ToString("#,##0");

		sprites["Sprite - Buy"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Buy_Normal");
	}
}
