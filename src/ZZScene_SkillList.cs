/*
 * Shows a skill list for the camp's target job. Start marks the back button as present and
 * broadcasts one table built by GetSkillTableViewParameter. Outside a dungeon the table holds only
 * the job's base skill. Inside a dungeon it holds the non-null active skills followed by the
 * non-null passive skills. GetSkillInfoParameter turns each skill into a row of localized name and
 * description, resource name and turn value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZScene_SkillList : ZZScene {

    // Use this for initialization
    void Start ()
    {
        ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Camp dpCamp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;
        ZZDP_Job dpJob = dpCamp.TargetJob;

        ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;
        
        BroadCastViewMessage("CreateSkillTable", GetSkillTableViewParameter(dpJob));
    }

    private Hashtable GetSkillTableViewParameter(ZZDP_Job _dpJob)
    {
        ZZDP_Skills dpSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;

        Hashtable paramHash = new Hashtable();

        List<Hashtable> paramSkillHash = new List<Hashtable>();
        paramHash.Add("skillTable", paramSkillHash);

        // The dungeon flag picks the source: in town the job passed in is used, while in a dungeon
        // the shared skill slots are used and the job is ignored.
        if(!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon)
        {
            // in town

            paramSkillHash.Add(GetSkillInfoParameter(_dpJob.BaseSkill));
        }
        else
        {
            // in dungeon

            foreach (ZZDP_Skill dpSkill in dpSkills.ActiveSkills)
            {
                // Empty slots are skipped, so the table can have fewer rows than there are slots.
                if (dpSkill == null)
                {
                    continue;
                }

                paramSkillHash.Add(GetSkillInfoParameter(dpSkill));
            }

            foreach (ZZDP_Skill dpSkill in dpSkills.PassiveSkills)
            {
                if (dpSkill == null)
                {
                    continue;
                }

                paramSkillHash.Add(GetSkillInfoParameter(dpSkill));
            }
        }
        

        return paramHash;
    }

    private Hashtable GetSkillInfoParameter(ZZDP_Skill _dpSkill)
    {
        Hashtable hash = new Hashtable();

        hash.Add("skillName", ZZLocalizationManager.Instance.Get(_dpSkill.Name));
        // The description key is the skill name plus _desc, looked up the same way as the name.
        hash.Add("skillDesc", ZZLocalizationManager.Instance.Get(_dpSkill.Name + "_desc"));
        hash.Add("skillRes", _dpSkill.ResourceName);

        // Skills whose name contains AS_ report MaxCoolTime as their turn value; all others report
        // -1.
        int cooltime = -1;
        if(_dpSkill.Name.Contains("AS_"))
        {
            cooltime = _dpSkill.MaxCoolTime;
        }
        hash.Add("skillTurn", cooltime);

        return hash;
    }

    public void OnClickBack(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Back", false, false, 1f);
        // Unlike the shop's back handler, there is no fallback scene if PrevSceneName is the
        // current scene.
        Application.LoadLevel(ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName);
    }

    /// <summary>
    /// Empty, so an OK on a popup in this scene does nothing here.
    /// </summary>
    public void OnClickPopUpOK(GameObject _obj)
    {

    }
}
