/*
 * Lays out a 30-slot stamp grid of 10 columns by 3 rows. Each entry in partnerViewList fills the
 * next slot with a portrait instance, every remaining slot gets a gacha cost label, and the lock
 * overlays follow the player's GachaLock flags. UpdateStampTableWithNew differs only in animating
 * the last portrait, and no instances are removed, so each call adds another set of children to
 * this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_StampTable : ZZViewReceiverPanel
{
    public void UpdateStampTable(Hashtable _parameter)
    {
        List<Hashtable> stampList = _parameter["partnerViewList"] as List<Hashtable>;
        
        GameObject stampPortrait = Resources.Load<GameObject>("Panel - StampPartnerPortrait");
        GameObject gachaCost = Resources.Load<GameObject>("Label - GachaCost");

        for(int i=0; i<stampList.Count; i++)
        {
            GameObject go = Instantiate(stampPortrait) as GameObject;
            go.transform.parent = this.transform;
            
            // Slot i sits at column i % 10 and row i / 10. For i = 13 that gives x = 30 + 87 = 117
            // and y = 154 - 45 = 109.
            float x = 30 + 29 * (i % 10);
            float y = 154 - 45 * (i / 10);
            go.transform.localPosition = new Vector3(x, y);

            go.SendMessage("UpdateStampPortrait", stampList[i]);

            // This is true for the tenth slot of a row (i = 9, 19, 29), which activates FX -
            // Gatcha_SR_01, _02 or _03 respectively.
            if(i % 10 + 1 == 10)
            {
                int index = i / 10 + 1;
                guiObjects["FX - Gatcha_SR_" + index.ToString("00")].SetActive(true);
            }
        }

        // Fills the slots after the last partner up to 30, and with 30 or more partners nothing is
        // added. Cost labels sit 11 left of and 10 below the portrait position for the same slot,
        // and each cost comes from the player for that slot index.
        for(int i=stampList.Count; i < 30; i++)
        {
            GameObject go = Instantiate(gachaCost) as GameObject;
            go.transform.parent = this.transform;
            
            int cost = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CalculateGachaCost(i);
            float x = 19 + 29 * (i % 10);
            float y = 144 - 45 * (i / 10);
            go.transform.localPosition = new Vector3(x, y);

            go.GetComponent<tk2dTextMesh>().text = "x" + cost;
        }
        
        UpdateLockStatus();
    }

    /// <summary>
    /// Each lock sprite is set from its flag on every call, so this can also run alone after a lock
    /// changes.
    /// </summary>
    public void UpdateLockStatus()
    {
        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GachaLock1)
        {
            guiObjects["Sprite - BG_SlotLock1"].SetActive(true);
        }
        else
        {
            guiObjects["Sprite - BG_SlotLock1"].SetActive(false);
        }

        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GachaLock2)
        {
            guiObjects["Sprite - BG_SlotLock2"].SetActive(true);
        }
        else
        {
            guiObjects["Sprite - BG_SlotLock2"].SetActive(false);
        }
    }

    public void UpdateStampTableWithNew(Hashtable _parameter)
    {
        List<Hashtable> stampList = _parameter["partnerViewList"] as List<Hashtable>;
        
        GameObject stampPortrait = Resources.Load<GameObject>("Panel - StampPartnerPortrait");
        GameObject gachaCost = Resources.Load<GameObject>("Label - GachaCost");

        for(int i=0; i<stampList.Count; i++)
        {
            GameObject go = Instantiate(stampPortrait) as GameObject;
            go.transform.parent = this.transform;
            
            float x = 30 + 29 * (i % 10);
            float y = 154 - 45 * (i / 10);
            go.transform.localPosition = new Vector3(x, y);

            // Only the last entry gets UpdateStampPortraitNew, which also plays the scale
            // animation.
            if (i == stampList.Count - 1)
            {
                go.SendMessage("UpdateStampPortraitNew", stampList[i]);
            }
            else
            {
                go.SendMessage("UpdateStampPortrait", stampList[i]);
            }

            if(i % 10 + 1 == 10)
            {
                int index = i / 10 + 1;
                guiObjects["FX - Gatcha_SR_" + index.ToString("00")].SetActive(true);
            }
        }

        for(int i=stampList.Count; i < 30; i++)
        {
            GameObject go = Instantiate(gachaCost) as GameObject;
            go.transform.parent = this.transform;
            
            int cost = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CalculateGachaCost(i);
            float x = 19 + 29 * (i % 10);
            float y = 144 - 45 * (i / 10);
            go.transform.localPosition = new Vector3(x, y);

            go.GetComponent<tk2dTextMesh>().text = "x" + cost;
        }

        UpdateLockStatus();
    }
}
