/*
 * Runs the level-up skill choice window. Showing it dims the scene with a gray layer, opens the
 * anchor, pulses the message forever and spawns one skill panel per non-null skill. Selecting
 * highlights the panel whose stored index matches and reveals OK. Hiding removes the gray layer,
 * the pulse tween and every panel. skillPanels carries the spawned panels from show through select
 * to hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using Holoville.HOTween;
using System;

public class ZZVRP_PlayerLevelUp : ZZViewReceiverPanel
{
    private static Action<ZZDP_Skill> OnLevelUpConfirm;

    private List<GameObject> skillPanels = new List<GameObject> ();

    void Start ()
    {
        sprites ["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get ("UI_Window_Title_LevelUp");
        labels ["Label - Message"].Text = ZZLocalizationManager.Instance.Get ("PlayerLevelUp_text");
    }

    public void ShowPlayerLevelUpPanel (Hashtable _param)
    {
        Hashtable param = new Hashtable ();

        // Zero delay and fade time make the gray layer appear at once.
        param.Add ("delay", 0f);
        param.Add ("fadeTime", 0f);

        ZZScene.Instance.BroadCastViewMessage ("ShowGrayLayer", param);

        guiObjects ["AnchorPoint - PlayerLevelUp"].SetActive (true);

        HOTween.To (labels ["Label - Message"], 1.2f, new TweenParms ()
            .Prop ("Alpha", 0.4f)
            .Ease (EaseType.Linear)
            .Loops (-1, LoopType.Yoyo)
        );

        var skillList = (List<ZZDP_Skill>)_param ["skillList"];

        // slotIndex counts every list entry, nulls included, so a null leaves a gap: with [A,
        // null, C], C gets index 2 and y 342 - 168 = 174.
        int slotIndex = 0;

        skillList.ForEach (delegate(ZZDP_Skill item) {
            Debug.Log (item);
        });
        
        Debug.Log ("SkillList: " + skillList.Count);
        
        tk2dUIManager.Instance.InputEnabled = true;

        foreach (var skill in skillList) {
            if (skill == null) {
                slotIndex++;
                continue; // Is NOT validate index
            }

            param = new Hashtable ();

            param.Add ("skillName", ZZLocalizationManager.Instance.Get (skill.Name));
            param.Add ("skillDesc", ZZLocalizationManager.Instance.Get (skill.Name + "_desc"));
            param.Add ("skillTurn", skill.MaxCoolTime);
            param.Add ("skillRes", skill.ResourceName);

            GameObject panelPrefab = Resources.Load<GameObject> ("Panel - SkillPanel");
            GameObject selectPanel = GameObject.Instantiate (panelPrefab);

            selectPanel.transform.parent = guiObjects ["AnchorPoint - PlayerLevelUp"].transform;
            selectPanel.transform.localPosition = new Vector3 (33, 342 - (slotIndex * 84), -2);

            // The panel receives its texts, cooldown and resource name, then its slot index, which
            // SelectPlayerLevelUpPanel compares through ZZVRP_SkillPanel.Index.
            selectPanel.SendMessage ("UpdateSkillPanel", param);
            selectPanel.SendMessage ("SetIndex", slotIndex);

            skillPanels.Add (selectPanel);
            slotIndex++;
        }
    }

    public void SelectPlayerLevelUpPanel (Hashtable _param)
    {
        // index must be an int slot index. If no panel matches, all are unhighlighted but OK is
        // still shown.
        var selectedIndex = (int)_param ["index"];

        // Null entries have no panel, so each panel is matched by the index it was given.
        for (int i = 0; i < skillPanels.Count; i++) {
            if (skillPanels [i].GetComponent<ZZVRP_SkillPanel> ().Index == selectedIndex) {
                skillPanels [i].SendMessage ("ShowBGSelected");
            } else {
                skillPanels [i].SendMessage ("HideBGSelected");
            }
        }

        guiObjects ["Button - OK"].gameObject.SetActive (true);

        ZZSoundManager.Instance.PlayEffect ("SE_UI_PopUpSkillSelect", false, false, 1);
    }

    public void HidePlayerLevelUpPanel (Hashtable _param)
    {
        Hashtable param = new Hashtable ();

        param.Add ("delay", 0f);
        param.Add ("fadeTime", 0f);

        ZZScene.Instance.BroadCastViewMessage ("HideGrayLayer", param);

        // The panels and the message's endless fade go, so the next level-up starts afresh.
        HOTween.Kill (labels ["Label - Message"]);
        skillPanels.ForEach (delegate(GameObject panel) {
            Destroy (panel);
        });
        skillPanels.Clear ();

        guiObjects ["AnchorPoint - PlayerLevelUp"].SetActive (false);
    }
}
