/*
 * Sets the dungeon entrance screen's button and title sprites to localized names at Start, and
 * swaps the advertisement button to its stamina icon only when an ad source is ready.
 */
using UnityEngine;

using solvoLix.Manager;
using solvoLix.Export.Data;

using Holoville.HOTween;
using UnityEngine.Advertisements;

public class ZZVRP_DungeonEntranceSceneBG : solvoLix.View.ZZViewReceiverPanel {
	void Start () {
		sprites["Sprite - BackButton"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Button_Return");
		
		sprites["Sprite - BuyBoosterButton"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Button_BuyBooster");
			
		sprites["Sprite - PortalTitle"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_WindowTitle_Portal");
			
		sprites["Sprite - EquippedBooster"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Booster_Title_Select");
			
		sprites["Sprite - SelectBooster"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Booster_Title_Catalog");
			
		sprites["Sprite - GoButton"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Button_Go");
		
		sprites["Sprite - StatusBG"].SpriteName
			= ZZLocalizationManager.Instance.Get("UI_Status_PartnerStatus_BG");
		
		// When AdColony, AdMob and Unity Ads are all unavailable, the empty branch keeps whatever
		// sprite the advertisement button already has.
		if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable &&
		   !ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable &&
		   !Advertisement.IsReady()) {
			
		}else{
			sprites["Sprite - AdvertisementButton"].SpriteName
				= ZZLocalizationManager.Instance.Get("DnG_icon_1stamina_JP");
		}
	}
}
