/*
 * Draws one partner portrait tile and its overlays. Refresh sets the empty marker, ID, selection,
 * portrait, level, affection bar and heart background from a Hashtable, and may show love-skill
 * counters. UpdateLoveSkillCount redraws just the counters. The stun and flash methods drive
 * battle effects on the same tile apart from Refresh; the flash uses an HOTween sequence on the
 * flash sprite's alpha.
 */
using System.Collections;

using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ZZVRP_PartnerPortrait : ZZViewReceiverPanel
{
    public void Refresh(Hashtable _param)
    {
        // Without the isEmpty key the empty marker is left as it was.
        if (_param.ContainsKey("isEmpty"))
        {
            bool isEmpty = (bool)_param["isEmpty"];

            guiObjects["Sprite - Empty"].SetActive(isEmpty);

            // isEmptyがtrueだった場合、他の処理は全部無視する
            if (isEmpty) return;
        }

        // ID
        if (_param.ContainsKey("id"))
        {
            int id = (int)_param["id"];

            guiObjects["Sprite - ID"].SetActive(true);
            guiObjects["TextMesh - ID"].SetActive(true);
            // Padded with zeros to three digits, e.g. 7 shows as "007".
            labels["TextMesh - ID"].Text = id.ToString("000");
        }

        // 選択
        if (_param.ContainsKey("isSelected"))
        {
            bool isSelected = (bool)_param["isSelected"];
            guiObjects["Sprite - Select"].SetActive(isSelected);
        }

        // These partner keys have no presence check, so any table that gets this far must supply
        // all of them, boxed as exactly these types for the casts to succeed.
        string resourceName = (string)_param["partnerResourceName"];
        int level = (int)_param["partnerLevel"];
        AffectionState state = (AffectionState)_param["partnerState"];
        // AS_Love maps to "Love", AS_Like to "Like" and any other state to "Normal"; e.g. resource
        // "A" in love gives "A_Love_P".
        string stateResource = "Normal";
        float affection = (float)_param["partnerAffectionPercent"];
        int skillCount = (int)_param["partnerLoveSkillCount"];
        int limitBreak = (int)_param["partnerLimitBreak"];

        if (state == AffectionState.AS_Love)
        {
            stateResource = "Love";
        }
        else if (state == AffectionState.AS_Like)
        {
            stateResource = "Like";
        }

        sprites["Sprite - Portrait"].SpriteName = resourceName + "_" + stateResource + "_P";
        labels["TextMesh - Level"].Text = level.ToString();
        progressBars["ProgressBar - Affection"].Value = affection;


        // The limit-break override comes after the portrait name is built, so only the heart
        // background uses "LB". A loved partner with limitBreak 1 keeps the "_Love_P" portrait but
        // gets "Portrait_Heart_LB".
        if (limitBreak > 0)
        {
            stateResource = "LB";
        }

        sprites["Sprite - ProgressBarBG"].SpriteName = "Portrait_Heart_" + stateResource;

        bool isEnabled = false;

        // Counters appear only when the key is present, the partner is loved and the count is at
        // least one. Otherwise the counter panel's state is left unchanged.
        if (_param.ContainsKey("isLoveCountersEnabled") && state == AffectionState.AS_Love && skillCount > 0)
        {
            isEnabled = (bool)_param["isLoveCountersEnabled"];
            guiObjects["Panel - LoveSkillCounters"].SetActive(true);
            ShowLoveSkillCounters(skillCount, isEnabled);
        }
    }
    
    /// <summary>
    /// Redraws the counters as enabled, without checking the state again or activating the counter
    /// panel.
    /// </summary>
    public void UpdateLoveSkillCount(Hashtable _parameter)
    {
        int skillCount = (int)_parameter["partnerLoveSkillCount"];
        
        ShowLoveSkillCounters(skillCount, true);
    }

    /// <summary>
    /// There are six fixed slots. Slots up to _count show the active or the disabled sprite
    /// depending on _enabled, and the rest show neither. E.g. count 3 disabled shows disabled
    /// sprites 1 to 3 and hides 4 to 6; counts above 6 fill all six.
    /// </summary>
    private void ShowLoveSkillCounters(int _count, bool _enabled)
    {
        for (int i = 1; i <= 6; i++)
        {
            if (i <= _count)
            {
                if (_enabled)
                {
                    guiObjects["Sprite - LoveSkill" + i].SetActive(true);
                    guiObjects["Sprite - LoveSkillDisabled" + i].SetActive(false);
                }
                else
                {
                    guiObjects["Sprite - LoveSkill" + i].SetActive(false);
                    guiObjects["Sprite - LoveSkillDisabled" + i].SetActive(true);
                }
            }
            else
            {
                guiObjects["Sprite - LoveSkill" + i].SetActive(false);
                guiObjects["Sprite - LoveSkillDisabled" + i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// A count of 0 clears the stun display. If the number label is already visible, only the
    /// number changes, and it is hidden from 10 upward while the icon stays. Otherwise the icon and
    /// the effect are switched on, and the number is shown only for counts under 10.
    /// </summary>
    public void ShowFXEnemyDisablePartner(Hashtable _param)
    {
        int stunCount = (int)_param["stunCount"];
        if (stunCount == 0)
        {
            HideFXStunPartner();
            return;
        }
        if (labels["TextMesh - StunCount"].gameObject.activeSelf)
        {
            if (stunCount >= 10)
            {
                labels["TextMesh - StunCount"].gameObject.SetActive(false);
            }
            else
            {
                labels["TextMesh - StunCount"].Text = stunCount.ToString();
            }
            return;
        }

        sprites["Sprite - Stun"].gameObject.SetActive(true);
        if (stunCount < 10)
        {
            labels["TextMesh - StunCount"].Text = stunCount.ToString();
            labels["TextMesh - StunCount"].gameObject.SetActive(true);
        }
        guiObjects["FX_Stun"].SetActive(true);
    }

    public void HideFXStunPartner()
    {
        sprites["Sprite - Stun"].gameObject.SetActive(false);
        labels["TextMesh - StunCount"].gameObject.SetActive(false);
        guiObjects["FX_Stun"].SetActive(false);
    }

    public void ShowFXFlash()
    {
        // Fades in over 0.51 s, holds for 0.51 s and fades out over 0.51 s, 1.53 s in total. Both
        // tweens target the same alpha component and run in order inside the sequence.
        TweenParms parms1 = new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear);
        TweenParms parms2 = new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear);

        Tweener tweener1;
        Tweener tweener2;

        tweener1 = HOTween.To(alphas["Sprite - Flash"], 0.51f, parms1);
        tweener2 = HOTween.To(alphas["Sprite - Flash"], 0.51f, parms2);
        
        Sequence mySequence = new Sequence();
        mySequence.Append(tweener1).AppendInterval(0.51f).Append(tweener2);
        mySequence.Play();
    }
}
