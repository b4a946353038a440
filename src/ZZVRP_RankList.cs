/*
 * Builds a scrolling friend ranking: one row per friend table is made from the "Panel -
 * FriendRanking" prefab, added to the "ScrollableArea" list and told to fill itself through an
 * "UpdateRanking" message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_RankList : ZZViewReceiverPanel
{
	private List<GameObject> rankingObjList = new List<GameObject>();

	public ZZVRP_RankList()
	{
	}

	public void CreateRankList(Hashtable _parameter)
	{
		List<Hashtable> friendList = _parameter["friendList"] as List<Hashtable>;
		GameObject rankingObj = Resources.Load<GameObject>("Panel - FriendRanking");
		for(int i = 0; i < friendList.Count; i++)
		{
			Hashtable item = friendList[i];
			GameObject newObj = Object.Instantiate(rankingObj) as GameObject;
			// Each row gets a two-digit index suffix, so the third friend gives "..._02".
			newObj.name = newObj.name + "_" + i.ToString("00");
			scrollLists["ScrollableArea"].AddItem(newObj);
			
			newObj.SendMessage("UpdateRanking", item);

			rankingObjList.Add(newObj);
		}
	}
}
