/*
 * Shows a skill-activation popup. Start localizes the title and buttons, and ShowSkillUsePopUp
 * sets up the buttons and their click events, builds a SkillPanel for the given ZZDP_Skill and
 * moves the popup forward. HideSkillUsePopUp slides the window away; when that finishes, positions
 * are reset and the panel is destroyed, and skillPanel carries that instance from show to hide.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_SkillUsePopUp : ZZViewReceiverPanel
{
    /// <summary>
    /// Only the latest instance is kept, so each show needs its hide before the next show.
    /// </summary>
    private GameObject skillPanel;

    void Start()
    {
        sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_WindowTitle_UseSkill");
        sprites["Sprite - OKButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Activate");
        sprites["Sprite - CancelButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");
    }

    public void ShowSkillUsePopUp(Hashtable _parameter)
    {
        // This key is optional. False leaves a single OK button at x 120, and true shows No plus
        // OK at x 180; without the key, both buttons keep their previous state.
        if(_parameter.ContainsKey("isYesNo"))
        {
            bool isYesNo = (bool)_parameter["isYesNo"];
            if (!isYesNo)
            {
                guiObjects["Button - No"].SetActive(false);
                guiObjects["Button - OK"].SetActive(true);
                guiObjects["Button - OK"].transform.localPosition = new Vector3(120.0f, 209.0f, -3.0f);
            }
            else
            {
                guiObjects["Button - No"].SetActive(true);
                guiObjects["Button - OK"].SetActive(true);
                guiObjects["Button - OK"].transform.localPosition = new Vector3(180.0f, 209.0f, -3.0f);
            }
	    }

	    // Replaces the method name each ZZViewSender sends on click; a missing key leaves the
	    // earlier name in place.
	    if(_parameter.ContainsKey("onClickOKEvent"))
	    {
	        guiObjects["Button - OK"].GetComponent<ZZViewSender>().functionName = (string)_parameter["onClickOKEvent"];
	    }

	    if(_parameter.ContainsKey ("onClickCancelEvent"))
	    {
	        guiObjects["Button - No"].GetComponent<ZZViewSender>().functionName = (string)_parameter["onClickCancelEvent"];
	    }


        ZZDP_Skill skill = (ZZDP_Skill)_parameter["skill"];
        // The keys match what ZZVRP_SkillPanel.UpdateSkillPanel reads. The description is the
        // localized Name plus "_desc", and a MaxCoolTime of -1 hides the turn labels.
        Hashtable parameter = new Hashtable();
        parameter.Add("skillName", ZZLocalizationManager.Instance.Get(skill.Name));
        parameter.Add("skillDesc", ZZLocalizationManager.Instance.Get(skill.Name + "_desc"));
        parameter.Add("skillTurn", skill.MaxCoolTime);
        parameter.Add("skillRes", skill.ResourceName);


        GameObject skillPanelPrefab = Resources.Load<GameObject>("Panel - SkillPanel");
        GameObject skillPanelObjects = Instantiate(skillPanelPrefab) as GameObject;
        skillPanelObjects.transform.parent = guiObjects["Panel - Window"].transform;
        skillPanelObjects.transform.localPosition = new Vector3(33, 290, -2);
        skillPanelObjects.SendMessage("UpdateSkillPanel", parameter);
        skillPanel = skillPanelObjects;


        ZZTweener.MoveTo(this.transform, 0.12f, new Vector3(0, 0, -100), 0, false, EaseType.Linear, 0, LoopType.Yoyo);  
        ZZSoundManager.Instance.PlayEffect("SE_UI_SkillSelect");
	}

    public void HideSkillUsePopUp(Hashtable _parameter)
    {
        // After 0.45 s of EaseInBack the window reaches y -700, and then CompleteHideSkillUsePopUp
        // runs.
        HOTween.To(guiObjects["Panel - Window"].transform,
            0.45f,
            new TweenParms().Prop("localPosition", new Vector3(0, -700, -2)).Ease(EaseType.EaseInBack).OnComplete(CompleteHideSkillUsePopUp)
            );
    }

    /// <summary>
    /// Puts the window back at the popup's origin and parks the popup at y 700, ready for the next
    /// show. The skill panel, parented to the window, is destroyed.
    /// </summary>
    public void CompleteHideSkillUsePopUp()
    {
        guiObjects["Panel - Window"].transform.localPosition = new Vector3(0, 0, -2);
        this.transform.localPosition = new Vector3(0, 700, -100);
        Destroy(skillPanel);
    }
}
