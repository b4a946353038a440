using UnityEngine;
using System.Collections;
using solvoLix.Scene;
using solvoLix.Manager;

/// <summary>
/// The camp: the menu that leads to every screen outside the dungeon. While a dungeon is under way
/// its escape button goes back to it.
/// </summary>
public class ZZScene_Camp : ZZScene
{
	void Start()
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode = GameMode.GM_Camp;
		// Saved at once, so a continue from the title comes back to the camp.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;

		BroadCastViewMessage("ShowCampBG", new Hashtable());
		BroadCastViewMessage("ShowCampButtons", new Hashtable());
		ZZSoundManager.Instance.PlayBGM("BGM_Camp");
	}

	public void OnClickCards(GameObject _obj)
	{
		// The upgrade tab's back button returns to the scene recorded here.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		LoadMenuScene("BoosterScene");
	}

	public void OnClickCharacters(GameObject _obj)
	{
		// The status screen's back button returns to the scene recorded here.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		LoadMenuScene("PlayerStatusScene");
	}

	public void OnClickItems(GameObject _obj)
	{
		LoadMenuScene("InventoryScene");
	}

	public void OnClickPartners(GameObject _obj)
	{
		LoadMenuScene("PartnerListScene");
	}

	public void OnClickShop(GameObject _obj)
	{
		// The shop's back button returns to the scene recorded here.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		LoadMenuScene("ShopBoosterScene");
	}

	public void OnClickSummon(GameObject _obj)
	{
		LoadMenuScene("GachaScene");
	}

	public void OnClickDungeon(GameObject _obj)
	{
		LoadMenuScene("WaypointScene");
	}

	/// <summary>
	/// Goes back to the dungeon scene that ZZScene_Dungeon.OnClickCamp left. It is named here, not
	/// read from PrevSceneName, which the camp's screens overwrite for their own back buttons. The
	/// escape is shown only while a dungeon is under way, and does its work only then.
	/// </summary>
	public void OnClickEscape(GameObject _obj)
	{
		if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon)
		{
			return;
		}
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");
		Application.LoadLevel("DungeonScene");
	}

	private void LoadMenuScene(string _sceneName)
	{
		ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");
		Application.LoadLevel(_sceneName);
	}
}
