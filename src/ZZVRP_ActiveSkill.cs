/*
 * Draws one active-skill slot: the skill's icon and, only inside a dungeon, either a cooldown
 * count or a ready or ready-disabled marker.
 */
using UnityEngine;
using System.Collections;

using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZVRP_ActiveSkill : ZZViewReceiverPanel {
    public void UpdateActiveSkill(Hashtable _param) {
        
        ZZDP_Skill skill = (ZZDP_Skill)_param["activeSkill"];
        
        guiObjects["Panel - Icons"].SetActive(true);
        guiObjects["Sprite - Skill"].SetActive(true);
        sprites["Sprite - Skill"].SpriteName = skill.ResourceName;
        
        // Outside a dungeon only the icon is shown, and all three indicators are hidden.
        if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon) {
            guiObjects["Sprite - Ready"].SetActive(false);
            guiObjects["Sprite - ReadyDisabled"].SetActive(false);
            guiObjects["TextMesh - SkillCount"].SetActive(false);
            
            return;
        }
        
        // The remaining count is MaxCoolTime - CurrentCoolTime, so a maximum of 5 with a current
        // value of 2 shows "3".
        if(skill.CurrentCoolTime < skill.MaxCoolTime) {
            guiObjects["Sprite - Ready"].SetActive(false);
            guiObjects["Sprite - ReadyDisabled"].SetActive(false);
            guiObjects["TextMesh - SkillCount"].SetActive(true);
            labels["TextMesh - SkillCount"].Text = (skill.MaxCoolTime - skill.CurrentCoolTime).ToString();
        } else {
            guiObjects["TextMesh - SkillCount"].SetActive(false);
            // A skill whose cooldown is complete can still be unavailable, in which case the
            // disabled marker is shown instead.
            if(ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.IsSkillAvailable(skill)) {
                guiObjects["Sprite - Ready"].SetActive(true);
                guiObjects["Sprite - ReadyDisabled"].SetActive(false);
            } else {
                guiObjects["Sprite - Ready"].SetActive(false);
                guiObjects["Sprite - ReadyDisabled"].SetActive(true);
            }
        }
    }
    
    public void ShowEmptyPanel() {
        guiObjects["Panel - Icons"].SetActive(false);
    }
    
    public void SetIndex(int _index) {
        // Forwards the slot index to the button object by SendMessage.
        guiObjects["Button - ActiveSkill"].SendMessage("SetButtonIndex", _index);
    }
}
