/*
 * Sets the shop background's sprites once when it starts: the back button, and the three tabs,
 * where the tab of the currently loaded shop scene gets its normal sprite and the other two get
 * their disabled ones. Every sprite name goes through the localization manager, so each language
 * can supply its own art.
 */
using UnityEngine;
using solvoLix.Service;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.SharedData;
using solvoLix.View;

public class ZZVRP_ShopSceneBG : ZZViewReceiverPanel
{
	public ZZVRP_ShopSceneBG()
	{
	}

	void Start()
	{
		sprites["Sprite - BackButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");

		string sceneName = Application.loadedLevelName;
		// Scene names are compared exactly, so a scene whose name matches none of the three leaves
		// every tab disabled.
		if( sceneName == "ShopCrystalScene" )
		{
			sprites["Sprite - CrystalButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Crystal_Normal");

			if( ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == false 
			   && ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable == false 
			   && UnityEngine.Advertisements.Advertisement.IsReady() == false )
				sprites["Sprite - AdvertisementButton"].SpriteName = ZZLocalizationManager.Instance.Get("DnG_icon_freecrystal_JP");
			else
				sprites["Sprite - AdvertisementButton"].SpriteName = ZZLocalizationManager.Instance.Get("DnG_icon_freecrystal_JP");
		}
		else
		{
			sprites["Sprite - CrystalButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Crystal_Disable");
		}


		if( sceneName == "ShopItemScene" )
		{
			sprites["Sprite - ItemButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Item_Normal");
		}
		else
		{
			sprites["Sprite - ItemButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Item_Disable");
		}


		if( sceneName == "ShopBoosterScene" )
		{
			sprites["Sprite - BoostersButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Booster_Normal");
		}
		else
		{
			sprites["Sprite - BoostersButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Tab_Booster_Disable");
		}
	}
}
