/*
 * Shows the deck size against the player's maximum, for example 12 and MaxDeckSize 20 give
 * "12/20"; negative counts leave the label unchanged.
 */
using UnityEngine;
using System.Collections;

using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_Deck : solvoLix.View.ZZViewReceiverPanel {
	
	public void UpdateLabelDeckCount(Hashtable _param){
		int count = (int)_param["deckCount"];
		
		if(count < 0){
			return;
		}
		
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		labels["Label - DeckCount"].Text = count + "/" + player.MaxDeckSize;
	}

}
