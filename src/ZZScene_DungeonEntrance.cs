/*
 * Runs the dungeon entrance screen, where the player picks up to five booster packs and spends
 * stamina to enter. Start sends partner and job stats and the list of owned, non-empty packs to
 * the view, then polls stamina and advertisement stamina once a second, saving each time.
 * Selecting a pack moves one count from ownedBoosters into selectedBooster, and removing it or
 * leaving the scene gives that count back. Counts stay spent only when OnClickStaminaUseOK passes
 * the selection to the player and loads the dungeon. With no stamina, popups lead to a crystal
 * refill and then to the crystal shop.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using solvoLix.Manager;

public class ZZScene_DungeonEntrance : solvoLix.Scene.ZZScene
{
    /// <summary>
    /// ownedBoosters holds only packs with a count above zero, in the same order as the booster view
    /// list. Card-select indexes refer to this list.
    /// </summary>
    private List<ZZDP_CardPack> ownedBoosters = new List<ZZDP_CardPack>();
    /// <summary>
    /// Packs picked for the run, oldest first. Each pack appears at most once and stands for one
    /// count taken from it, and the list never holds more than five.
    /// </summary>
    private List<ZZDP_CardPack> selectedBooster = new List<ZZDP_CardPack>();
    
    private void Start()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Partner partner = player.CurrentPartner;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

        Hashtable param = new Hashtable();
        param.Add("attack", partner.Attack);
        param.Add("hp", partner.HP);
        param.Add("atkRate", partner.AttackRate);
        param.Add("partnerResourceName", partner.ResourceName);
        param.Add("partnerLevel", partner.Level);
        param.Add("partnerState", partner.CurrentState);
        param.Add("partnerAffectionPercent", partner.AffectionPercent);
        param.Add("partnerLoveSkillCount", partner.LoveSkillCount);
        param.Add("partnerLimitBreak", partner.LimitBreakLevel);
        param.Add("jobResourceName", player.CurrentJob.ResourceName);
       
        List<Hashtable> viewList = new List<Hashtable>();
        param.Add("boosterViewList", viewList);
        
        foreach(ZZDP_CardPack pack in player.BoosterInventory)
        {
            // Empty packs are left out, so the view list and ownedBoosters stay in step.
            if(pack.Count <= 0)
                continue;
            
            // The refresh runs before the card hashtable is read, so the view shows the refreshed
            // booster.
            if(pack.CardBooster.CardDistance > 25)
            {
                pack.RefreshBooster();
            }
            
            Hashtable itemParam = new Hashtable();
            itemParam.Add("count", pack.Count);
            itemParam.Add("card", pack.CardBooster.GetCardHashtable());
            itemParam.Add("isSelected", false);
            viewList.Add(itemParam);
            
            ownedBoosters.Add(pack);
        }
        
        BroadCastViewMessage("UpdateDungeonEntrance", param);
        // Both start without delay and then repeat every second for as long as this component
        // runs, and each call saves game data.
        InvokeRepeating("UpdateStaminaGuage", 0, 1.0f);
        InvokeRepeating("UpdateAdvertisement", 0, 1.0f);
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
    }
    
    private void UpdateStaminaGuage()
    {
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        game.player.RefreshStamina();
        game.SaveGameData();
    }
    
    private void UpdateAdvertisement()
    {
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        game.player.RefreshAdvertisementStamina();
        game.SaveGameData();
        // This message carries an empty table, so it sends no values to the view.
        BroadCastViewMessage("UpdateAdvertisement", new Hashtable());
    }
    
    /// <summary>
    /// Gives back the count held by each selected pack before leaving the scene. A pack that was
    /// removed from ownedBoosters when its count reached zero is added back. The selection list
    /// itself is not cleared.
    /// </summary>
    public void RestoreSelectedCards()
    {
        foreach(ZZDP_CardPack selectedCard in selectedBooster)
        {
            // Matching is by reference, so a pack is found only if that same object is still in
            // ownedBoosters.
            ZZDP_CardPack refCard = ownedBoosters.Find(delegate(ZZDP_CardPack item)
            {
                return item == selectedCard;
            });
            
            if(refCard != null)
            {
                refCard.Count++;
            }
            else
            {
                // Count goes from zero back to one, and the pack is appended at the end, so its
                // place in the view list can change.
                selectedCard.Count++;
                ownedBoosters.Add(selectedCard);
            }
        }
    }
    
    /// <summary>
    /// Picks one pack by its index in ownedBoosters. For example, with owned A(2) and B(1) and five
    /// picks already made with A oldest, choosing B gives A back one count (A becomes 3). B is then
    /// added and drops to 0, and it is removed from ownedBoosters, which leaves [A(3)].
    /// </summary>
    public void OnClickCardSelect(int _index)
    {
        ZZDP_CardPack pack = ownedBoosters[_index];
        if(pack.Count <= 0)
            return;

        // Choosing a pack that is already picked does nothing, so selectedBooster never holds a
        // pack twice.
        if(selectedBooster.Contains(pack))
            return;
        
        // With five picks already made, the oldest is given back before the new one is added,
        // which keeps the cap at five.
        if(selectedBooster.Count >= 5)
        {
            //Program returns oldest card
            ZZDP_CardPack removeCard = selectedBooster[0];
            // Removing the oldest pick can add it to the end of ownedBoosters, but that does not
            // shift _index.
            selectedBooster.RemoveAt(0);
            
            //Find same card from boosters
            ZZDP_CardPack refCard = ownedBoosters.Find(delegate(ZZDP_CardPack item)
            {
                return item == removeCard;
            });
            
            if(refCard != null)
            {
                refCard.Count++;
            }
            else
            {
                removeCard.Count++;
                ownedBoosters.Add(removeCard);
            }
        }
        
        selectedBooster.Add(pack);
        ownedBoosters[_index].Count--;
        
        // Removing an emptied pack moves later indexes down by one, and the view list rebuilt
        // below follows that new order.
        if(ownedBoosters[_index].Count <= 0)
        {
            ownedBoosters.RemoveAt(_index);
        }
        
        //UI Updating
        Hashtable param = new Hashtable();
        
        List<Hashtable> viewList = new List<Hashtable>();
        param.Add("boosterViewList", viewList);
        foreach(ZZDP_CardPack updatedCard in ownedBoosters)
        {
            Hashtable itemParam = new Hashtable();
            itemParam.Add("count", updatedCard.Count);
            itemParam.Add("card", updatedCard.CardBooster.GetCardHashtable());
            // A pack can be both selected and still listed here while it has counts left;
            // isSelected marks that case.
            itemParam.Add("isSelected", selectedBooster.Contains(updatedCard));
            viewList.Add(itemParam);
        }
    
        List<Hashtable> cardViewList = new List<Hashtable>();
        param.Add("selectedBoosterView", cardViewList);
        foreach(ZZDP_CardPack updatedPack in selectedBooster)
        {
            cardViewList.Add(updatedPack.CardBooster.GetCardHashtable());
        }
        
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
        BroadCastViewMessage("UpdateSelectedBooster", param);
    }
    
    /// <summary>
    /// Gives one count of the chosen selected pack back to ownedBoosters, appending the pack if it
    /// had been removed, then rebuilds the same two view lists as OnClickCardSelect.
    /// </summary>
    public void OnClickCardRemove(int _index)
    {
        // _index refers to the selected list, not to ownedBoosters.
        ZZDP_CardPack removeCard = selectedBooster[_index];
        selectedBooster.RemoveAt(_index);
        ZZDP_CardPack refCard = ownedBoosters.Find(delegate(ZZDP_CardPack item)
        {
            return item == removeCard;
        });

        if(refCard != null)
        {
            refCard.Count++;
        }
        else
        {
            removeCard.Count++;
            ownedBoosters.Add(removeCard);
        }
        
        //UI Updating
        Hashtable param = new Hashtable();
        
        List<Hashtable> viewList = new List<Hashtable>();
        param.Add("boosterViewList", viewList);
        foreach(ZZDP_CardPack updatedCard in ownedBoosters)
        {
            Hashtable itemParam = new Hashtable();
            itemParam.Add("count", updatedCard.Count);
            itemParam.Add("card", updatedCard.CardBooster.GetCardHashtable());
            itemParam.Add("isSelected", selectedBooster.Contains(updatedCard));
            viewList.Add(itemParam);
        }
    
        List<Hashtable> cardViewList = new List<Hashtable>();
        param.Add("selectedBoosterView", cardViewList);
        foreach(ZZDP_CardPack updatedPack in selectedBooster)
        {
            cardViewList.Add(updatedPack.CardBooster.GetCardHashtable());
        }
        
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");
        BroadCastViewMessage("UpdateSelectedBooster", param);
    }
    
    public void OnClickGo(GameObject _obj)
    {
        Hashtable param = new Hashtable();
        // The message is formatted with current stamina and 5, while the OK handler spends 1
        // stamina per entry. No cancel handler is given.
        param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("StaminaUse_text"),
                                       ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentStamina,
                                       5));
        param.Add("onClickOKEvent", "OnClickStaminaUseOK");
        BroadCastViewMessage("ShowPopUp", param);

        Hashtable advHashtable = new Hashtable();
        BroadCastViewMessage("HideAdvertisementPanel",advHashtable);
        
    }
    
    public void OnClickBuyBooster(GameObject _obj)
    {
        // The counts are given back first because both selection lists belong to this scene object
        // and are gone once another level loads.
        RestoreSelectedCards();
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_OKButton");
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        Application.LoadLevel("ShopBoosterScene");
    }
    
    public void OnClickBack(GameObject _obj)
    {
        RestoreSelectedCards();
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
        Application.LoadLevel("WaypointScene");
    }

    public void OnClickStaminaUseOK(GameObject _obj)
    {
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        // With zero or less stamina, entry is refused: the current popup closes and, half a second
        // later, a refill offer and the advertisement panel appear.
        if(player.CurrentStamina <= 0)
        {
            BroadCastViewMessage("HidePopUp", new Hashtable());
            Hashtable param = new Hashtable();
            param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("StaminaEmptyRefill_text"), 10));
            param.Add("onClickOKEvent", "OnClickStaminaRefillOK");
            StartCoroutine(ShowPopUpAfterDelay(param));
            StartCoroutine(ShowAdvertisementButtonAfterDelay());
        }
        else
        {
            player.CurrentStamina -= 1;
            // The list reference itself is handed to the player, not a copy. Nothing gives the
            // counts back on this path, so they stay spent.
            player.BoostersUsed = selectedBooster;
            // The dungeon distance is taken from the waypoint chosen at camp and is set before
            // PrepareDungeon runs.
            ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.WayPointDistance = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.SelectedWayPoint;
            ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.PrepareDungeon();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("dungeonEnterJob",player.CurrentJob.Name);
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("dungeonEnterPartner",player.CurrentPartner.Name);
            solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_DungeonEnter");
            Application.LoadLevel("DungeonScene");
        }
    }
    
    public void OnClickStaminaRefillOK(GameObject _obj)
    {
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        // A refill costs 10 crystals and sets stamina to 5 rather than adding to it. For example,
        // with 4 crystals the popup asks for 10 - 4 = 6 more and offers the crystal shop instead.
        if(player.Crystal < 10)
        {
            BroadCastViewMessage("HidePopUp", new Hashtable());
            Hashtable param = new Hashtable();
            param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("GachaCrystalBuy_text"), 10 - player.Crystal));
            param.Add("onClickOKEvent", "OnClickPopUpCrystalOK");
            StartCoroutine(ShowPopUpAfterDelay(param));
            Hashtable advHashtable = new Hashtable();
            BroadCastViewMessage("HideAdvertisementPanel",advHashtable);
        }
        else
        {
            player.Crystal -= 10;
            player.CurrentStamina = 5;
            ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("staminaRefill");
            BroadCastViewMessage("HidePopUp", new Hashtable());
            Hashtable advHashtable = new Hashtable();
            BroadCastViewMessage("HideAdvertisementPanel",advHashtable);
        }
    }
    
    /// <summary>
    /// Waits half a second after the caller has hidden the previous popup before showing the next
    /// one.
    /// </summary>
    private IEnumerator ShowPopUpAfterDelay(Hashtable _param)
    {
        yield return new WaitForSeconds(0.5f);
        BroadCastViewMessage("ShowPopUp", _param);
    }
    private IEnumerator ShowAdvertisementButtonAfterDelay()
    {
        yield return new WaitForSeconds(0.5f);
        BroadCastViewMessage("ShowAdvertisementPanel", new Hashtable());
    }
    
    public void OnClickPopUpCrystalOK(GameObject _obj)
    {
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        // PrevSceneName records this scene before the crystal shop loads.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        Application.LoadLevel("ShopCrystalScene");
    }

    public void OnClickPlayerPortrait()
    {
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        // The counts are given back before this scene is left, and PrevSceneName records it for
        // the status scene.
        RestoreSelectedCards();
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
        Application.LoadLevel("PlayerStatusScene");
    }

    public void OnClickPartnerPortrait()
    {
        solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        RestoreSelectedCards();
        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        game.PrevSceneName = Application.loadedLevelName;
        // The partner status scene receives the current partner through camp.TargetPartner.
        game.camp.TargetPartner = game.player.CurrentPartner;
        Application.LoadLevel("PartnerStatusScene");
    }

    public void OnAdvertisementSuccess()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        // Clears the advertisement bonus and adds one stamina, then saves. UpdateStaminaGuage then
        // refreshes stamina and saves a second time.
        player.IsAdvertisementStaminaBonusAvailable = false;
        player.CurrentStamina += 1;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
        UpdateStaminaGuage();
        BroadCastViewMessage("HidePopUp", new Hashtable());

    }

    public void OnAdvertisementFailure()
    {

    }
}
