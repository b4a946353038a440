/*
 * Builds the item shop list and refreshes one row on demand. Rows are made from "Panel - ShopItem"
 * in the order of "itemViewList" and stored in itemList, so a row's list index, button index and
 * name suffix all match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopItemTable : ZZViewReceiverPanel 
{
	private List<GameObject> itemList = new List<GameObject>();

	public ZZVRP_ShopItemTable()
	{
	}
	
	public void CreateShopItemTable(Hashtable _parameter) 
	{
		GGManager.Log("ZZVRP_ShopItemTable CreateShopItemTable");

		List<Hashtable> itemViewList = _parameter["itemViewList"] as List<Hashtable>;
		
		GameObject itemResource = Resources.Load<GameObject>("Panel - ShopItem");
		
		for (int i = 0; i < itemViewList.Count; i++)
		{
			GameObject newObj = Object.Instantiate(itemResource) as GameObject;
			newObj.SendMessage("UpdateShopItem", itemViewList[i]);
			newObj.BroadcastMessage("SetButtonIndex", i);
			newObj.name = newObj.name + "_" + i.ToString("00");
			
			scrollLists["ScrollableArea"].AddItem(newObj);
			
			itemList.Add(newObj);
		}
	}

	public void UpdateShopItemTable(Hashtable _parameter) 
	{
		GGManager.Log("ZZVRP_ShopItemTable UpdateShopItemTable");
		int selectIndex = (int)_parameter["selectIndex"];
		// A "selectIndex" outside the created rows throws; the row reads this same table, so it
		// must also carry keys such as "cost" and "canBuy".
		itemList[selectIndex].SendMessage("UpdateShopItem", _parameter);
	}
}
