/*
 * Shows and hides the partner-obtained and partner-status panels. The obtain path flashes the
 * screen through a scene broadcast, waits, re-enables touch and then broadcasts the new partner's
 * basic data. The status path reads the battle's dropped partner and broadcasts its full stats and
 * skills for other receivers to draw.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

public class ZZVRP_PartnerObtain : ZZViewReceiverPanel
{
    public void ShowPartnerGetScene(Hashtable _parameter)
    {
        // Runs as a coroutine so that the panel appears only after the flash delay.
        StartCoroutine(ShowFXPartnerGetScene(_parameter));
    }

    private IEnumerator ShowFXPartnerGetScene(Hashtable _parameter)
    {
        ZZScene.Instance.BroadCastViewMessage("ShowFXFlashLong", new Hashtable());

        // Touch stays in whatever state the caller left it until this delay ends.
        yield return new WaitForSeconds(0.6f);

        ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);

        guiObjects["Panel - PartnerGet"].SetActive(true);
        ZZDP_Partner partner = (ZZDP_Partner)_parameter["partner"];
        Hashtable htParam = new Hashtable();
        htParam.Add("resource", partner.ResourceName);
        htParam.Add("name", partner.Name);
        htParam.Add("id", partner.IDNumber);
        htParam.Add("rarity", partner.Rarity);
        // The broadcast reaches a receiver only if its method name matches this string exactly as
        // spelled.
        ZZScene.Instance.BroadCastViewMessage("UpdageGetPartner", htParam);
    }

    public void HidePartnerGetScene(Hashtable _parameter)
    {
        guiObjects["Panel - PartnerGet"].SetActive(false);
    }

    public void ShowPartnerStatus(Hashtable _parameter)
    {
        guiObjects["Panel - PartnerStatus"].SetActive(true);

        // The data comes from the battle's dropped partner; _parameter is not read here.
        ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.DropPartner;
        Hashtable htParam = new Hashtable();
        htParam.Add("resource", partner.ResourceName);
        htParam.Add("name", partner.Name);
        htParam.Add("level", partner.Level);
        htParam.Add("expRate", partner.AffectionPercent);
        // True only when Level equals MaxLevel exactly.
        htParam.Add("isLvMax", partner.Level == partner.MaxLevel);
        htParam.Add("lbLv", partner.LimitBreakLevel);

        htParam.Add("id", partner.IDNumber);
        htParam.Add("attack", partner.Attack);
        htParam.Add("hp", partner.HP);
        htParam.Add("atkRate", partner.AttackRate);
        htParam.Add("rarity", partner.Rarity);
        htParam.Add("state", partner.CurrentState);
        // Both state keys get the current state, so receivers see no pending change.
        htParam.Add("targetState", partner.CurrentState);
        htParam.Add("facePos", partner.FacePosition);

        htParam.Add("isSelect", partner.IDNumber == ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.IDNumber);

        // Like Skill
        if (partner.LikeSkill != "None")
        {
            // Skill keys are added only when the skill name is not the literal "None", so
            // receivers must test for them before reading. Unlock is true once Level reaches the
            // unlock level, e.g. LikeLevel 10 at Level 10 counts as unlocked.
            htParam.Add("lkName", partner.LikeSkill);
            htParam.Add("lkIsUnlock", partner.LikeLevel <= partner.Level);
            htParam.Add("lkIsUnlockLv", partner.LikeLevel);
            htParam.Add("lkRate", partner.LikeSkillRate);
        }

        // Love Skill
        if (partner.LoveSkill != "None")
        {
            htParam.Add("lvName", partner.LoveSkill);
            htParam.Add("lvIsUnlock", partner.LoveLevel <= partner.Level);
            htParam.Add("lvIsUnlockLv", partner.LoveLevel);
            htParam.Add("lvCount", partner.LoveSkillCountBase);
        }

        ZZScene.Instance.BroadCastViewMessage("UpdatePartnerStatus", htParam);
        // Both receivers get the same Hashtable.
        ZZScene.Instance.BroadCastViewMessage("HideButtons", htParam);
    }

    public void HidePartnerStatus(Hashtable _parameter)
    {
        guiObjects["Panel - PartnerStatus"].SetActive(false);
    }
}
