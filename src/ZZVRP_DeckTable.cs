/*
 * Builds the deck list by instantiating one CardPanel prefab per card Hashtable, sending it
 * ShowCard, making it fully opaque and adding it to the scroll list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Utils;


public class ZZVRP_DeckTable : solvoLix.View.ZZViewReceiverPanel {
	
	public void CreateDeckTable(Hashtable _parameter){
		List<Hashtable> cards = _parameter["cardViewList"] as List<Hashtable>;
		
		var obj = Resources.Load<GameObject>("CardPanel");
		int index = 0;
		
		foreach(Hashtable card in cards){
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			go.SendMessage("ShowCard", card);
			// The index is zero-padded to two digits, so the fourth card gets the suffix "_03".
			go.name = go.name + "_"+ index.ToString("00");
			
			go.GetComponentInChildren<ZZGUIModifierAlpha>().Alpha = 1f;
			
			scrollLists["ScrollableArea"].AddItem(go);
			index++;
		}
	}
}
