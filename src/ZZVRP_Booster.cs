/*
 * Builds one booster row: it instantiates a card panel under this object, places the panel and its
 * animation anchor, gives it the card data and shows the count.
 */
using UnityEngine;
using System;
using System.Collections;
using solvoLix.GUI;

public class ZZVRP_Booster : solvoLix.View.ZZViewReceiverPanel {
    public void UpdateBooster(Hashtable _parameter) {
        UnityEngine.GameObject cardPrefab = Resources.Load<GameObject>("CardPanel");
        GameObject cardPanel = UnityEngine.Object.Instantiate(cardPrefab) as GameObject;
        cardPanel.transform.parent = this.transform;
        cardPanel.transform.localPosition = Vector3.zero;
        cardPanel.GetComponent<BoxCollider>().center = new Vector3(23.5f, -35, 0);
        
        Transform anchor = cardPanel.transform.FindChildWithName("AniAnchor - CardPanel");
        anchor.localPosition = new Vector3(4, -3, -1);
        anchor.GetComponent<ZZGUIModifierAlpha>().Alpha = 1;
        
        Hashtable cardValueTable = _parameter["card"] as Hashtable;
        // The card panel draws itself from the "card" table through its ShowCard message.
        cardPanel.SendMessage("ShowCard", cardValueTable);
        
        // The count must be a boxed int; a count of 3 shows "x3".
        int count = (int)_parameter["count"];
        labels["Label - Count"].Text = "x" + count;
    }
}
