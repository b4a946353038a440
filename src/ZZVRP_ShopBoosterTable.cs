/*
 * Builds the booster shop list and refreshes single rows. CreateShopBoosterTable makes one row per
 * view table and keeps the rows in boosterList in the same order, so UpdateShopBoosterTable can
 * reach a row by its "selectIndex".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopBoosterTable : ZZViewReceiverPanel 
{
	private List<GameObject> boosterList = new List<GameObject>();

	public ZZVRP_ShopBoosterTable()
	{
	}
	
	public void CreateShopBoosterTable(Hashtable _parameter) 
	{
		List<Hashtable> boosterViewList = _parameter["boosterViewList"] as List<Hashtable>;

		GameObject itemResource = Resources.Load<GameObject>("Panel - ShopBoosterItem");

		for (int i = 0; i < boosterViewList.Count; i++)
		{
			GameObject newObj = Object.Instantiate(itemResource) as GameObject;
			newObj.SendMessage("UpdateShopBooster", boosterViewList[i]);
			// The broadcast reaches the row and all its children, so any button beneath it reports
			// index i when clicked.
			newObj.BroadcastMessage("SetButtonIndex", i);
			newObj.name = newObj.name + "_" + i.ToString("00");
			
			scrollLists["ScrollableArea"].AddItem(newObj);
			
			boosterList.Add(newObj);
		}
	}

	public void UpdateShopBoosterTable(Hashtable _parameter) 
	{
		int selectIndex = (int)_parameter["selectIndex"];
		boosterList[selectIndex].SendMessage("UpdateShopBooster", _parameter);
	}
}
