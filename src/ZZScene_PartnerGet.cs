/*
 * Shows the result of a summon, reading the partner from camp.SummonedPartner, which must be
 * non-null. When the scene starts, it hides the back button, sends the partner's id, name, rarity
 * and resource to the view, and starts a white 0.4 s fade. For three specific partners it also
 * updates an achievement value and runs the achievement check. OK moves on to PartnerStatusScene,
 * whose Start shows SummonedPartner whenever it is set.
 */
using System.Collections;
using UnityEngine;
using solvoLix;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZScene_PartnerGet : ZZScene
{
    void Start()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;
        ZZDP_Partner partner = camp.SummonedPartner;
        

        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = false;

        //BroadcastMessage
        BroadCastViewMessage("ShowPartnerGet", new Hashtable());

        Hashtable comData = new Hashtable();
        comData.Add("id", partner.IDNumber);
        comData.Add("name", partner.Name);
        comData.Add("rarity",partner.Rarity);
        comData.Add("resource", partner.ResourceName);
        BroadCastViewMessage("UpdageGetPartner", comData);

        comData = new Hashtable();
        comData.Add("color", Color.white);
        comData.Add("duration", 0.4f);
        comData.Add("isDeactive", true);
        BroadCastViewMessage("ShowFadeOut", comData);

        //achievement
        if(partner.Name == "P_Dragon")
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("obtainDragon", 1);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
        }
        if(partner.Name == "P_Vampire")
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("obtainVampire", 1);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
        }
        if(partner.Name == "P_Valkyrie")
        {
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue("obtainValkyrie", 1);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
        }
    }
    /// <summary>
    /// Left empty; the popup OK event has no action on this screen.
    /// </summary>
    public void OnClickPopUpOK(GameObject _obj)
    {
    }

    public void OnClickOK(GameObject _obj)
    {
        Application.LoadLevel("PartnerStatusScene");
    }
}
