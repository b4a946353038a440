/*
 * Builds the partner roster screen in one of two modes chosen by the shared IsAllClick flag. In
 * "all" mode it makes one slot per partner defined in ZZDataContainer_DNG and leaves unowned slots
 * null. Otherwise it lists only the player's partners, sorted by ID. GetPartnerListViewParameter
 * turns the list into per-slot Hashtables for the view. Mode buttons set the flag and reload this
 * same scene so that Start rebuilds the list. Tapping a portrait stores that partner as
 * camp.TargetPartner and records this scene in PrevSceneName for PartnerStatusScene's back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZScene_PartnerList : ZZScene 
{   
    /// <summary>
    /// Indexed the same way as the view's portraits, so the index from OnClickPartnerPortrait
    /// addresses this list directly.
    /// </summary>
    private List<ZZDP_Partner> dpPartnerList;

    void Start()
    {
        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick)
        {
            Dictionary<string, object> partnerPool = 
                ZZDataContainer_DNG.Instance.Partners;
            dpPartnerList = new List<ZZDP_Partner>();
            // Fills the list with nulls first so that owned partners can be placed by ID. Every
            // IDNumber must lie between 1 and partnerPool.Count, or the indexer throws.
            for(int i = 0; i < partnerPool.Count; ++i)
            {
                dpPartnerList.Add(null);
            }
            foreach(ZZDP_Partner item in player.PartnerPool)
            {
                // The slot is IDNumber - 1. For example, with 3 defined partners and only ID 2
                // owned, the list becomes [null, p2, null].
                dpPartnerList[item.IDNumber - 1] = item;
            }

            // UI Update
            Hashtable msg = GetPartnerListViewParameter();
            msg.Add("isAll", true);
            BroadCastViewMessage("CreatePartnerTable", msg);
        }
        else
        {
            // This refers to the player's own list rather than a copy, so the sort below also
            // reorders player.PartnerPool.
            dpPartnerList = player.PartnerPool;
            dpPartnerList.Sort(delegate(ZZDP_Partner left, ZZDP_Partner right) 
                {
                    return left.IDNumber.CompareTo(right.IDNumber);
                } );

            // UI Update
            Hashtable msg = GetPartnerListViewParameter();
            msg.Add("isAll", false);
            BroadCastViewMessage("CreatePartnerTable", msg);
        }

        // Starts the partner menu tutorial script only when the player's game flag says it
        // applies.
        if (player.CheckForGameFlag("TutorialPartnerMenu") == true)
        {
            Hashtable localUserData = new Hashtable();
            localUserData.Add("script", "TutorialPartnerMenu_1");

            ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", localUserData);
        }
    }

    /// <summary>
    /// Emits one Hashtable per slot, null slots included, flagged isEmpty. Only filled slots get
    /// details, and isSelected requires player.CurrentPartner to be non-null. The love skill count
    /// is always sent as 0.
    /// </summary>
    private Hashtable GetPartnerListViewParameter()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        List<Hashtable> partnerList = new List<Hashtable>();
        
        Hashtable localUserData = new Hashtable();
        localUserData.Add("partnerViewList", partnerList);

        foreach(ZZDP_Partner item in dpPartnerList)
        {
            Hashtable localUserPData = new Hashtable();
            partnerList.Add(localUserPData);

            localUserPData.Add("isEmpty", (item == null));

            if (item != null)
            {
                localUserPData.Add("id", item.IDNumber);
                localUserPData.Add("isSelected", 
                    player.CurrentPartner.IDNumber == item.IDNumber);
                localUserPData.Add("partnerResourceName", item.ResourceName);
                localUserPData.Add("partnerLevel", item.Level);
                localUserPData.Add("partnerState", item.CurrentState);
                localUserPData.Add("partnerAffectionPercent", item.AffectionPercent);
                localUserPData.Add("partnerLoveSkillCount", 0);
                localUserPData.Add("partnerLimitBreak", item.LimitBreakLevel);

            }

        }

        return localUserData;
    }
    
    public void OnClickPartnerPortrait(int _index)
    {
        // Empty slots in "all" mode do nothing, so the tap sound only plays for owned partners.
        if (dpPartnerList[_index] == null)
        {
            return;
        }

        ZZSoundManager.Instance.PlayEffect("SE_UI_PortraitTap");
        // Selected Partner Save
        ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetPartner = dpPartnerList[_index];
        // Lets PartnerStatusScene's back button return to this list.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;

        Application.LoadLevel("PartnerStatusScene");
    }

    public void OnClickObtained(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        // Clearing the flag and reloading this scene makes Start rebuild the list in owned-only
        // mode. OnClickAll below does the same with the flag set.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = false;

        Application.LoadLevel("PartnerListScene");
    }

    public void OnClickAll(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = true;

        Application.LoadLevel("PartnerListScene");
    }

    public void OnClickBack(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back");

        // Resets the mode so the next visit starts with owned partners only.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAllClick = false;
        Application.LoadLevel("CampScene");
    }
    
    public void OnClickPopUpOK(GameObject _obj)
    {

    }

    /// <summary>
    /// Moves the running tutorial script on by one step.
    /// </summary>
    public void OnClickTutorialOK(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp");

        ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
    }
}
