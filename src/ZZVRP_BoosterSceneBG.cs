/*
 * Sets localized sprite names on the shared tab bar at start, showing the current scene's tab as
 * Normal and the others as Disable.
 */
using UnityEngine;

using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZVRP_BoosterSceneBG : ZZViewReceiverPanel {
    
    void Start() {
        sprites["Sprite - BackButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");
        // The buy button is optional, so the same panel also works in scenes that lack it.
        if(sprites.ContainsKey("Sprite - BuyBoosterButton")) {
            sprites["Sprite - BuyBoosterButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_BuyBooster");
        }
        
		// These three scene names match the ones ZZScene_Upgrade loads from its tab handlers. At
		// most one tab is Normal, and none is when a different scene is loaded.
		string sceneName = Application.loadedLevelName;
		if(sceneName == "DeckScene") {
			sprites["Sprite - DeckButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Deck_Normal");
		} else {
			sprites["Sprite - DeckButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Deck_Disable");
		}
		
		if(sceneName == "UpgradeScene") {
			sprites["Sprite - UpgradeButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Upgrade_Normal");
		} else {
			sprites["Sprite - UpgradeButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Upgrade_Disable");
		}
		
		if(sceneName == "BoosterScene") {
			sprites["Sprite - BoostersButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Booster_Normal");
		} else {
			sprites["Sprite - BoostersButton"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Tab_Booster_Disable");
		}
    }
}
