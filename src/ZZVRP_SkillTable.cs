/*
 * Builds the scrollable skill list. Each Hashtable in skillTable gets its own Panel - SkillInfo
 * instance, filled via UpdateSkillInfo, named with a two-digit position suffix (the third skill
 * gets "_02") and appended to ScrollableArea.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using solvoLix.View;

public class ZZVRP_SkillTable : ZZViewReceiverPanel
{
    public void CreateSkillTable(Hashtable _parameter)
    {
        List<Hashtable> skillTable = _parameter["skillTable"] as List<Hashtable>;

        GameObject skillInfo = Resources.Load<GameObject>("Panel - SkillInfo");

		int idx = 0;
        foreach (var skill in skillTable)
        {
            GameObject go = Instantiate(skillInfo) as GameObject;
            go.SendMessage("UpdateSkillInfo", skill); 
            go.name += "_" + idx.ToString("00");
            scrollLists["ScrollableArea"].AddItem(go); 
			idx++; 
        }
    }
}
