/*
 * Displays one skill inside the use popup. ZZVRP_SkillUsePopUp instantiates it and sends
 * UpdateSkillPanel, which fills it the same way as ZZVRP_SkillInfo, including the scene-wide
 * "Turn(s)" rewrite. Index and the selection highlight are set separately from that fill.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Manager;
using solvoLix.GUI;
using solvoLix.View;

public class ZZVRP_SkillPanel : ZZViewReceiverPanel
{
    private int index;

    /// <summary>
    /// The setter forwards the new value to the skill button through SendMessage before storing it,
    /// which keeps button and panel in step; the getter never touches the button.
    /// </summary>
    public int Index
    {
        get
        {
            return this.index;
        }
        set
        {
            guiObjects["Button - SkillPanel"].SendMessage("SetButtonIndex", value);
            index = value;
        }
    }

    public void UpdateSkillPanel(Hashtable _parameter)
    {
        GGManager.Log("UpdateSkillPanel");
        labels["Label - SkillName"].Text = (string)_parameter["skillName"];
        labels["Label - SkillDesc"].Text = (string)_parameter["skillDesc"];

        int skillTurn = (int)_parameter["skillTurn"];
        // As in ZZVRP_SkillInfo, -1 (a skill whose MaxCoolTime is -1) hides the turn labels, and
        // no later call reactivates them.
        if(skillTurn == -1)
        {
            guiObjects["Label - TurnCount"].SetActive(false);
            guiObjects["Label - Turns"].SetActive(false);
        }
        else
        {
            labels["Label - TurnCount"].Text = skillTurn.ToString();
        }

        sprites["Sprite - Icon"].SpriteName = (string)_parameter["skillRes"];
        
        GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (var obj in objs)
        {
            ZZGUIModifierLabel[] labels = obj.GetComponentsInChildren<ZZGUIModifierLabel>(true);
            for (int i = 0; i < labels.Length; i++)
            {
                if (labels[i].Text == "Turn(s)")
                {
                    labels[i].Text = "回合"; 
                    break;
                }
            }
        }
	}
    
    /// <summary>
    /// These two methods toggle only the Sprite - BGSelected highlight and change no other state.
    /// </summary>
    public void ShowBGSelected()
    {
        guiObjects["Sprite - BGSelected"].SetActive(true);
    }

    public void HideBGSelected()
    {
        guiObjects["Sprite - BGSelected"].SetActive(false);
    }
    
    /// <summary>
    /// Method form of the Index setter, usable where a method name is needed, such as SendMessage;
    /// the button is notified as well.
    /// </summary>
    public void SetIndex(int _index)
    {
        Index = _index;
    }
}
