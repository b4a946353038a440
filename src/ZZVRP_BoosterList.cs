/*
 * Fills the booster scroll list with one instantiated "Panel - Booster" per table in
 * boosterViewList, and passes each panel its table through UpdateBooster.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using solvoLix.View;
using solvoLix.Scene;

public class ZZVRP_BoosterList : solvoLix.View.ZZViewReceiverPanel {
    public void CreateBoosterList(Hashtable _parameter) {

        List<Hashtable> boosterListHashtable = _parameter["boosterViewList"] as List<Hashtable>;
        GameObject prefab = Resources.Load<GameObject>("Panel - Booster");
        
        for(int i=0; i<boosterListHashtable.Count; i++) {
            Hashtable value = boosterListHashtable[i];
            GameObject boosterPanel = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Appends a two-digit index to the clone's name, for example "_07" for i = 7, so every
            // row gets a distinct name.
            boosterPanel.name += "_" + i.ToString("00");
            
            scrollLists["ScrollableArea"].AddItem(boosterPanel);
            boosterPanel.SendMessage("UpdateBooster", value);
        }
    }
}
