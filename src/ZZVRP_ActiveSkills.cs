/*
 * Fills the active-skill slot panels from a skill list. Each child panel is named "Panel -
 * ActiveSkill" plus its index and receives messages that match the methods of ZZVRP_ActiveSkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using solvoLix.GUI;
using solvoLix.View;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZVRP_ActiveSkills : ZZViewReceiverPanel {
    public void UpdateActiveSkills(Hashtable _param) {
        
        List<ZZDP_Skill> skillList = (List<ZZDP_Skill>)_param["activeSkills"];
        
        // The list needs at least ActiveSkillSlotNumber entries, and a null entry marks an empty
        // slot.
        for(int i=0; i<ZZDP_Skills.ActiveSkillSlotNumber; i++) {
            if(skillList[i] == null) {
                guiObjects["Panel - ActiveSkill"+i].SendMessage("ShowEmptyPanel");
            } else {
                Hashtable hash = new Hashtable();
                hash.Add("activeSkill", skillList[i]);
                
                guiObjects["Panel - ActiveSkill"+i].SendMessage("UpdateActiveSkill", hash);
                guiObjects["Panel - ActiveSkill"+i].SendMessage("SetIndex", i);
            }
        }
    }
}
