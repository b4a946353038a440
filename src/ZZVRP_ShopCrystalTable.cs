/*
 * Builds the crystal shop list: each table in "crystalViewList" becomes a row from the "Panel -
 * ShopCrystalItem" prefab, filled through "UpdateShopCrystal", given its index and added to the
 * "ScrollableArea" list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopCrystalTable : ZZViewReceiverPanel 
{
	public ZZVRP_ShopCrystalTable()
	{
	}
	
	public void CreateShopCrystalTable(Hashtable _parameter) 
	{
		List<Hashtable> crystalViewList = _parameter["crystalViewList"] as List<Hashtable>;
		
		GameObject itemResource = Resources.Load<GameObject>("Panel - ShopCrystalItem");
		
		for (int i = 0; i < crystalViewList.Count; i++)
		{
			GameObject newObj = Object.Instantiate(itemResource) as GameObject;
			newObj.SendMessage("UpdateShopCrystal", crystalViewList[i]);
			// Every object under the row receives index i, which its buttons report on click.
			newObj.BroadcastMessage("SetButtonIndex", i);
			newObj.name = newObj.name + "_" + i.ToString("00");
			
			scrollLists["ScrollableArea"].AddItem(newObj);
		}
	}
}
