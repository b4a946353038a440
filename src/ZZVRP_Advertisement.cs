/*
 * Sets the advertisement panel's look from the current scene and the player's cooldown state. Each
 * scene reads its own availability flag and remaining time: DungeonEntranceScene uses the stamina
 * bonus, ShopCrystalScene the crystal bonus, and any other scene the general bonus. The panel ends
 * up hidden with its colliders off when no ad source is ready, enabled at full opacity when the
 * bonus is available, or dimmed with a countdown otherwise. The Show and Hide methods set the
 * panel, the button and the colliders directly.
 */
using UnityEngine;
using System;
using System.Collections;

using UnityEngine.Advertisements;

using solvoLix.View;
using solvoLix.Scene;

public class ZZVRP_Advertisement : ZZViewReceiverPanel {
    public void UpdateAdvertisement(Hashtable _parameter) {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        
        bool isAdvertisementTime = false;
        if(Application.loadedLevelName == "DungeonEntranceScene") {
            isAdvertisementTime = player.IsAdvertisementStaminaBonusAvailable;
        } else if(Application.loadedLevelName == "ShopCrystalScene") {
            isAdvertisementTime = player.IsAdvertisementCrystalBonusAvailable;
        } else {
            isAdvertisementTime = player.IsAdvertisementBonusAvailable;
        }
        
        
        // This is checked before the cooldown: if AdColony, AdMob and Unity Ads all report not
        // ready, the panel is hidden even when the bonus is available.
        if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable && !ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable && !Advertisement.IsReady()) {
            guiObjects["Panel - Advertisement"].SetActive(false);
            GetComponent<Collider>().enabled = false;
            guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = false;
        } else if(isAdvertisementTime) {
        
            // In DungeonEntranceScene the panel's visibility and colliders are left unchanged;
            // only the label and sprite color change.
            if(Application.loadedLevelName != "DungeonEntranceScene") {
                guiObjects["Panel - Advertisement"].SetActive(true);
                GetComponent<Collider>().enabled = true;
                guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = true;
            }
            guiObjects["Label - AdvertisementTime"].SetActive(false);
            sprites["Sprite - AdvertisementButton"].Color = new Color(1, 1, 1, 1);
        } else {
            
            if(Application.loadedLevelName != "DungeonEntranceScene") {
                guiObjects["Panel - Advertisement"].SetActive(true);
            }
            
            guiObjects["Label - AdvertisementTime"].SetActive(true);
            TimeSpan diff;
            if(Application.loadedLevelName == "DungeonEntranceScene") {
                diff = player.GetRemainingAdvertisementStaminaRefillTime();
            } else if(Application.loadedLevelName == "ShopCrystalScene") {
                diff = player.GetRemainingAdvertisementCrystalRefillTime();
            } else {
                diff = player.GetRemainingAdvertisementRefillTime();
            }
            // Formatted as minutes:seconds. For 4 min 7 s, TotalMinutes 4.11 gives "04" and 247 %
            // 60 = 7 gives "07", so "04:07". Minutes do not wrap, so 75 minutes shows "75:00".
            labels["Label - AdvertisementTime"].Text = ((int)diff.TotalMinutes).ToString("D2") + ":" + ((int)(diff.TotalSeconds%60)).ToString("D2");
            GetComponent<Collider>().enabled = false;
            guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = false;
            // Alpha 0.35 dims the button while both of its colliders are off.
            sprites["Sprite - AdvertisementButton"].Color = new Color(1, 1, 1, 0.35f);
        }
    }
    
    public void ShowAdvertisementPanel(Hashtable _parameter) {
        guiObjects["Panel - Advertisement"].SetActive(true);
        GetComponent<Collider>().enabled = true;
        guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = true;
    }

    public void HideAdvertisementPanel(Hashtable _parameter) {
        guiObjects["Panel - Advertisement"].SetActive(false);
        GetComponent<Collider>().enabled = false;
        guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = false;
    }

    public void ShowAdvertisementButton(Hashtable _parameter) {
        guiObjects["Button - Advertisement"].SetActive(true);
        guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = true;
    }
    
    public void HideAdvertisementButton(Hashtable _parameter) {
        guiObjects["Button - Advertisement"].SetActive(false);
        guiObjects["Button - Advertisement"].GetComponent<Collider>().enabled = false;
    }
}
