/*
 * Fills a partner's like-skill or love-skill card from a status table, using the "lk" or "lv" key
 * set. It sets the localised name and description, the rate or count and the unlock level, and
 * shows a lock overlay while the skill is still locked.
 */
using System.Collections;

using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

public class ZZVRP_PartnerSkill : ZZViewReceiverPanel
{
    public void UpdatePartnerSkillLike(Hashtable _parameter)
    {
        // The "lk" keys are read without a check, so the table must hold them; they are added only
        // when a like skill exists.
        string skillName = (string)_parameter["lkName"];
        int skillValue = (int)_parameter["lkRate"];
        int unlockLevel = (int)_parameter["lkIsUnlockLv"];
        bool isUnlock = (bool)_parameter["lkIsUnlock"];
        
        labels["Label - SkillName"].Text = ZZLocalizationManager.Instance.Get(skillName);
        labels["Label - SkillDesc"].Text = ZZLocalizationManager.Instance.Get(skillName + "_desc");
        labels["Label - Rate"].Text = skillValue + "%";
        labels["Label - Level"].Text = unlockLevel.ToString();
        // The lock overlay is the inverse of the unlock flag, and the disable overlay is always
        // cleared.
        guiObjects["Panel - Lock"].SetActive(!isUnlock);
        guiObjects["Panel - Disable"].SetActive(false);
    }

    public void UpdatePartnerSkillLove(Hashtable _parameter)
    {
        // Leaves the card untouched when the partner has no love skill.
        if (!_parameter.ContainsKey("lvName"))
            return;
        string skillName = (string)_parameter["lvName"];
        int skillValue = (int)_parameter["lvCount"];
        int unlockLevel = (int)_parameter["lvIsUnlockLv"];
        bool isUnlock = (bool)_parameter["lvIsUnlock"];
        
        labels["Label - SkillName"].Text = ZZLocalizationManager.Instance.Get(skillName);
        labels["Label - SkillDesc"].Text = ZZLocalizationManager.Instance.Get(skillName + "_desc");
        labels["Label - Count"].Text = skillValue.ToString();
        labels["Label - Level"].Text = unlockLevel.ToString();
        guiObjects["Panel - Lock"].SetActive(!isUnlock);
        guiObjects["Panel - Disable"].SetActive(false);
    }
}
