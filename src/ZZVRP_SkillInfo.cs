/*
 * Fills one skill-info row from a Hashtable holding skillName, skillDesc, skillTurn and skillRes,
 * which ZZVRP_SkillTable sends through SendMessage. It then rewrites every "Turn(s)" label text
 * found anywhere in the scene.
 */
using UnityEngine;
using System.Collections;
using solvoLix.GUI;
using solvoLix.View;

public class ZZVRP_SkillInfo : ZZViewReceiverPanel
{
    public void UpdateSkillInfo(Hashtable _parameter)
    {
        GGManager.Log("UpdateSkillInfo");
        labels["Label - SkillName"].Text = (string)_parameter["skillName"]; 
        labels["Label - SkillDesc"].Text = (string)_parameter["skillDesc"];

        int skillTurn = (int)_parameter["skillTurn"];
        // A value of -1 hides both turn labels, and a later call with any other value only sets
        // the text without reactivating them.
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

        // Scans every active scene object, and GetComponentsInChildren(true) also reaches inactive
        // children. Only the first matching label per object is replaced, so nested labels are
        // visited again through each ancestor.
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
}
