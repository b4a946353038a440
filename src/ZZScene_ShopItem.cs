/*
 * Runs the item shop screen. Start builds a fixed list of seven shop items, copies each one's
 * owned count from the player's inventory, and broadcasts table rows plus gold and crystal totals
 * to the view. OnClickBuy stores the chosen row in selectedIndex and shows either a shortfall
 * popup or a confirmation popup. OnClickPopUpOK later reads that same index to deduct the price,
 * add the item to the inventory and rebroadcast every row. Gold items cost 100000 gold and all
 * others 10 crystals, and these prices are written out separately in Start, OnClickBuy and
 * OnClickPopUpOK.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.GUI;
using solvoLix.Scene;

public class ZZScene_ShopItem : ZZScene
{
    /// <summary>
    /// Shop entries in display order; a row index coming from the view indexes this list directly.
    /// </summary>
    private List<ZZDP_Item> dpItems = new List<ZZDP_Item>();

    /// <summary>
    /// Row picked in OnClickBuy; it stays -1 until then, and OnClickPopUpOK indexes dpItems with
    /// it.
    /// </summary>
    private int selectedIndex = -1;

    // Use this for initialization
    void Start()
    {
        GGManager.Log("ZZScene_ShopItem Start");
        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

        // Entries are created fresh each time the scene starts, so their counts come only from the
        // inventory lookup below.
        dpItems.Add(new ZZDP_Item("Item_General_1"));
        dpItems.Add(new ZZDP_Item("Item_Good_10"));
        dpItems.Add(new ZZDP_Item("Item_Weapon_10"));
        dpItems.Add(new ZZDP_Item("Item_Flower_10"));
        dpItems.Add(new ZZDP_Item("Item_Jewel_10"));
        dpItems.Add(new ZZDP_Item("Item_Food_10"));
        dpItems.Add(new ZZDP_Item("Item_Wear_10"));

        // 인벤토리와 대조해서 값 세팅
        foreach (ZZDP_Item dpItem in dpItems)
        {
            // 인벤토리에 있는지 체크 한다.
            ZZDP_Item foundItem = dpPlayer.Inventory.Find(delegate (ZZDP_Item item) { return item.IDNumber == dpItem.IDNumber; });

            // 있으면..
            if (foundItem != null)
            {
                dpItem.Count = foundItem.Count;
            }
            else
            {
                dpItem.Count = 0;
            }
        }
        
        // 상점아이템 보여줄 테이블뷰 정보 세팅
        var paramHash = new Hashtable();

        // Each hashtable added to this list becomes one table row, in the same order as dpItems.
        var listHash = new List<Hashtable>();
        paramHash.Add("itemViewList", listHash);

        foreach (ZZDP_Item dpItem in dpItems)
        {
            var itemHash = new Hashtable();
            // Price and affordability depend on the currency: a player with 99999 gold gets canBuy
            // false for a gold item, while the other items need at least 10 crystals.
            if (dpItem.IsGoldItem())
            {
                itemHash.Add("cost", 100000);
                itemHash.Add("canBuy", dpPlayer.Gold >= 100000);
            }
            else
            {
                itemHash.Add("cost", 10);
                itemHash.Add("canBuy", dpPlayer.Crystal >= 10);
            }
            itemHash.Add("isGoldItem", dpItem.IsGoldItem());
            // stock and count both carry the owned count, which is 0 for items not in the
            // inventory.
            itemHash.Add("stock", dpItem.Count);
            itemHash.Add("itemDesc", dpItem.Name);
            itemHash.Add("category", dpItem.Category);
            itemHash.Add("resource", dpItem.ResourceName);
            itemHash.Add("grade", dpItem.Grade);
            itemHash.Add("count", dpItem.Count);
            listHash.Add(itemHash);
        }

        BroadCastViewMessage("CreateShopItemTable", paramHash);

        // 스톡과 코스트 문구 교체.
        ZZGUIModifierLabel[] labelArr = new ZZGUIModifierLabel[0];
        // Scans every object the scene search returns, including inactive children, and rewrites
        // the Stock and Cost placeholder texts. A label reached again through a parent no longer
        // matches either text, so it is left unchanged.
        foreach (GameObject item in GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
            labelArr = item.GetComponentsInChildren<ZZGUIModifierLabel>(true);
            for (int i = 0; i < labelArr.Length; i++)
            {
                if (labelArr[i].Text == "Stock")
                    labelArr[i].Text = "X";
                else if (labelArr[i].Text == "Cost")
                    labelArr[i].Text = " ";
            }
        }

        // 재화.

        paramHash.Add("gold", dpPlayer.Gold);

        // The same paramHash that already holds itemViewList is reused, so UpdateCashGold receives
        // the item list as well.
        paramHash.Add("cash", dpPlayer.Crystal);
        BroadCastViewMessage("UpdateCashGold", paramHash);
    }

    public void OnClickBack(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back", false, false, 1f);
        string prevScene = ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName;
        // If the stored previous scene is the current one, Back would reload the same scene, so
        // CampScene is used instead.
        if (prevScene.Equals(Application.loadedLevelName))
        {
            prevScene = "CampScene";
        }
        Application.LoadLevel(prevScene);
    }

    public void OnClickBuy(int _index)
    {
        // Stored before the balance checks so OnClickPopUpOK knows which row to buy; it is set
        // even when a shortfall popup is shown.
        this.selectedIndex = _index;

        ZZDP_Item dpItem = dpItems[_index];
        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        Hashtable paramBroadcast = new Hashtable();

        // Gold shortfall shows an information-only popup whose OK event is OnClickPopUpNo, and
        // nothing is bought.
        if (dpItem.IsGoldItem() && 100000 > dpPlayer.Gold)
        {
            paramBroadcast = new Hashtable();
            paramBroadcast.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("ShopGoldBuy_text")));
            paramBroadcast.Add("isYesNo", false);
            paramBroadcast.Add("onClickOKEvent", "OnClickPopUpNo");
            BroadCastViewMessage("ShowPopUp", paramBroadcast);

            return;
        }
        else if (!dpItem.IsGoldItem() && 10 > dpPlayer.Crystal)
        {
            paramBroadcast = new Hashtable();
            // The message receives the missing crystal count: for example, a player with 3
            // crystals sees 10 - 3 = 7. OK then leads to OnClickPopUpCrystalOK.
            paramBroadcast.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaCrystalBuy_text"), 10 - dpPlayer.Crystal));
            paramBroadcast.Add("onClickOKEvent", "OnClickPopUpCrystalOK");
            BroadCastViewMessage("ShowPopUp", paramBroadcast);

            return;
        }

        string msg = "";

        // Both messages get the localized item name and the fixed price. No currency is taken
        // here; the deduction happens in OnClickPopUpOK.
        if (dpItem.IsGoldItem())
        {
            msg = string.Format(ZZLocalizationManager.Instance.Get("ShopBuyConfirmGold_text"),
                                ZZLocalizationManager.Instance.Get(dpItem.Name), 100000);
        }
        else
        {
            msg = string.Format(ZZLocalizationManager.Instance.Get("ShopBuyConfirmCrystal_text"),
                                            ZZLocalizationManager.Instance.Get(dpItem.Name), 10);
        }

        paramBroadcast = new Hashtable();
        paramBroadcast.Add("msg", msg);

        BroadCastViewMessage("ShowPopUp", paramBroadcast);

        // Game data is saved when the confirmation popup is shown, before any currency or
        // inventory changes.
        ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
    }

    public void OnClickPopUpCrystalOK(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
        // Stores this scene as the one to return to, which is the value OnClickBack in this class
        // reads.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        Application.LoadLevel("ShopCrystalScene");
    }

    public void OnClickPopUpOK(GameObject _obj)
    {
        // Depends on OnClickBuy having set selectedIndex; with the initial -1, this indexing
        // throws.
        ZZDP_Item dpItem = dpItems[this.selectedIndex];
        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // The balance check for this price was done in OnClickBuy, before the confirmation popup.
        if (dpItem.IsGoldItem())
        {
            dpPlayer.Gold -= 100000;
        }
        else
        {
            dpPlayer.Crystal -= 10;
        }

        // 아이템 구매.
        ZZDP_Item foundItem = dpPlayer.Inventory.Find(delegate (ZZDP_Item item) { return item.IDNumber == dpItem.IDNumber; });
        // An owned item has its count increased and the shop row mirrors the new count; dpItem
        // then refers to the inventory object.
        if (foundItem != null)
        {
            foundItem.Count += 1;
            dpItem = foundItem;

            dpItems[selectedIndex].Count = foundItem.Count;
        }
        else
        {
            // The shop's own entry object goes into the inventory, so the row and the inventory
            // then share one object. Later purchases in this scene take the found branch.
            dpItem.Count = 1;
            dpPlayer.Inventory.Add(dpItem);
            dpPlayer.GetInventoryPercentage();
        }

        Hashtable paramBroadcast = null;

        // 재화 갱신.        
        paramBroadcast = new Hashtable();
        paramBroadcast.Add("gold", dpPlayer.Gold);
        paramBroadcast.Add("cash", dpPlayer.Crystal);
        BroadCastViewMessage("UpdateCashGold", paramBroadcast);

        // 상점아이템 보여줄 테이블뷰 정보 세팅
        int idx = 0;
        // Every row is rebroadcast, not just the one bought, because canBuy for each row depends
        // on the new balance.
        foreach (ZZDP_Item _dpItem in dpItems)
        {
            paramBroadcast = new Hashtable();
            if (_dpItem.IsGoldItem())
            {
                paramBroadcast.Add("cost", 100000);
                paramBroadcast.Add("canBuy", dpPlayer.Gold >= 100000);
            }
            else
            {
                paramBroadcast.Add("cost", 10);
                paramBroadcast.Add("canBuy", dpPlayer.Crystal >= 10);
            }
            paramBroadcast.Add("isGoldItem", _dpItem.IsGoldItem());
            paramBroadcast.Add("stock", _dpItem.Count);
            paramBroadcast.Add("itemDesc", _dpItem.Name);
            paramBroadcast.Add("category", _dpItem.Category);
            paramBroadcast.Add("resource", _dpItem.ResourceName);
            paramBroadcast.Add("grade", _dpItem.Grade);
            paramBroadcast.Add("count", _dpItem.Count);
            // selectIndex tells the view which existing row this update is for.
            paramBroadcast.Add("selectIndex", idx);

            BroadCastViewMessage("UpdateShopItemTable", paramBroadcast);
            ++idx;
        }

        // Reports the purchase, with the item name, to the Adbrix retention tracker.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("buyItem", dpItem.Name);

        // The popup is closed only after the currency and row updates have been sent.
        BroadCastViewMessage("HidePopUp", new Hashtable());

        ZZSoundManager.Instance.PlayEffect("SE_UI_BuyConfirm", false, false, 1f);
    }

    public void OnClickShopCrystalScene(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
        // Unlike OnClickPopUpCrystalOK, this does not set PrevSceneName before loading.
        Application.LoadLevel("ShopCrystalScene");
    }

    public void OnClickShopBoosterScene(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
        Application.LoadLevel("ShopBoosterScene");
    }

    public void OnClickShopItemScene(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
        Application.LoadLevel("ShopItemScene");
    }
}
