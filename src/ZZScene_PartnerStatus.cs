/*
 * Shows one partner's status: the summoned partner when camp.SummonedPartner is set, otherwise
 * camp.TargetPartner. If TargetPartner is null, a max-level P_SeraphPlus in the love state is
 * created in its place. Start sends every stat in one UpdatePartnerStatus message, and it hides
 * the buttons when a summoned partner is shown. The three affection buttons only change
 * targetState and resend the portrait data. The join, present and back buttons act on the shared
 * camp and game data.
 */
using System.Collections;
using UnityEngine;
using solvoLix;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZScene_PartnerStatus : ZZScene 
{
    /// <summary>
    /// The preview state chosen by the affection buttons. It starts equal to the partner's stored
    /// CurrentState.
    /// </summary>
    private AffectionState targetState;
    /// <summary>
    /// Set once in Start; later handlers read it instead of looking the partner up again.
    /// </summary>
    private ZZDP_Partner viewPartner;
    void Start()
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Camp camp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;

        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

        if (camp.TargetPartner == null)
        {
            camp.TargetPartner = new ZZDP_Partner("P_SeraphPlus");
            camp.TargetPartner.Level = camp.TargetPartner.MaxLevel;
            camp.TargetPartner.CurrentState = AffectionState.AS_Love;
        }
        if (camp.SummonedPartner != null)
        {
            viewPartner = camp.SummonedPartner;
        }
        else
        {
            viewPartner = camp.TargetPartner;
        }

        // Because targetState starts from the stored state, the first message sends equal state
        // and targetState.
        targetState = viewPartner.CurrentState;

        Hashtable localUserData = new Hashtable();
        localUserData.Add("resource", viewPartner.ResourceName);
        localUserData.Add("name", viewPartner.Name);
        localUserData.Add("level", viewPartner.Level);
        localUserData.Add("expRate", viewPartner.AffectionPercent);
        localUserData.Add("isLvMax", viewPartner.Level == viewPartner.MaxLevel);
        localUserData.Add("lbLv", viewPartner.LimitBreakLevel);
        localUserData.Add("id", viewPartner.IDNumber);
        localUserData.Add("attack", viewPartner.Attack);
        localUserData.Add("hp", viewPartner.HP);
        localUserData.Add("atkRate", viewPartner.AttackRate);
        localUserData.Add("rarity", viewPartner.Rarity);
        localUserData.Add("state", targetState);
        localUserData.Add("targetState", targetState);
        localUserData.Add("facePos", viewPartner.FacePosition);
        localUserData.Add("isSelect", viewPartner.IDNumber == player.CurrentPartner.IDNumber);


        // Skill entries are added only when the skill is not "None". A skill counts as unlocked
        // once Level reaches its unlock level; for example, LikeLevel 10 with Level 12 gives
        // lkIsUnlock true.
        if(viewPartner.LikeSkill != "None")
        {
            localUserData.Add("lkName", viewPartner.LikeSkill);
            localUserData.Add("lkIsUnlock", viewPartner.LikeLevel <= viewPartner.Level);
            localUserData.Add("lkIsUnlockLv", viewPartner.LikeLevel);
            localUserData.Add("lkRate", viewPartner.LikeSkillRate);
        }

        if (viewPartner.LoveSkill != "None")
        {
            localUserData.Add("lvName", viewPartner.LoveSkill);
            localUserData.Add("lvIsUnlock", viewPartner.LoveLevel <= viewPartner.Level);
            localUserData.Add("lvIsUnlockLv", viewPartner.LoveLevel);
            localUserData.Add("lvCount", viewPartner.LoveSkillCountBase);
        }

        BroadCastViewMessage("UpdatePartnerStatus", localUserData);

        // A summoned partner is view-only here, and the buttons are hidden for it.
        if (camp.SummonedPartner != null)
        {
            BroadCastViewMessage("HideButtons", new Hashtable());
        }
    }

    /// <summary>
    /// Uses camp.TargetPartner, which is the partner on screen whenever SummonedPartner is null.
    /// This handler saves through ZZGameManager, passing the game data object.
    /// </summary>
    public void OnClickPartnerJoin(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_BuyConfirm");
		
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		player.CurrentPartner = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetPartner;
        
		BroadCastViewMessage("DisableSelect", new Hashtable());

        ZZGlobalSingletonData<ZZGameManager>.Instance
            .SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);
    }

    public void OnClickPresent(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        // InventoryScene reads this flag as its present mode for the target partner.
        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPresentMode = true;

        Application.LoadLevel("InventoryScene");
    }

    public void OnClickPartnerNormal(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        targetState = AffectionState.AS_Normal;
        UpdatePartnerAffection();
    }

    public void OnClickPartnerLove(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        targetState = AffectionState.AS_Love;
        UpdatePartnerAffection();
    }

    public void OnClickPartnerLike(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect");

        targetState = AffectionState.AS_Like;
        UpdatePartnerAffection();
    }

    /// <summary>
    /// Uses the partner shown by Start and sends its stored state with the chosen preview state.
    /// The saved state never changes.
    /// </summary>
    private void UpdatePartnerAffection()
    {
        ZZDP_Partner partner = viewPartner;
        Hashtable localUserData = new Hashtable();
        localUserData.Add("resource", partner.ResourceName);
        localUserData.Add("facePos", partner.FacePosition);
        localUserData.Add("state", partner.CurrentState);
        localUserData.Add("targetState", targetState);
        BroadCastViewMessage("UpdatePartnerAffection", localUserData);
    }

    public void OnClickBack(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back");

        // If the previous scene is this scene, the handler falls back to CampScene rather than
        // reloading the status screen.
        string sceneName = ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName;

        if (sceneName.Equals(Application.loadedLevelName))
        {
            sceneName = "CampScene";
        }

        Application.LoadLevel(sceneName);
    }
    
    /// <summary>
    /// Left empty; the popup OK event has no action here.
    /// </summary>
    public void OnClickPopUpOK(GameObject _obj)
    {
    }
}
