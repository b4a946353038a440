/*
 * Drives the partner level-up popup. ShowPartnerLevelUp uses the affection flags to pick the plain
 * panel or the skill panel, activates it and runs its staged reveal coroutine. It then makes the
 * OK button's function the game's popup cancel handler. The same component sits on the child
 * panels, so each reveal step fills that child's own widgets from one shared Hashtable of old and
 * new values. HidePartnerLevelUp turns every panel off and restores the cancel handler saved at
 * show time, so Show and Hide are meant to be called in pairs.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

public class ZZVRP_PartnerLevelUp : ZZViewReceiverPanel
{
    private void Start()
    {
        GGManager.Log("伙伴升级 ZZVRP_PartnerLevelUp");
        // Start runs on every instance of this component, the root and the child panels alike.
        // These two sprites are looked up without a key check, and only the optional Time sprite
        // below is guarded.
        sprites["Sprite - Status"].SpriteName = ZZLocalizationManager.Instance.Get("UI_TextMenu_PartnerStatus");
        sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Window_Title_LoveUp");
        if (sprites.ContainsKey("Sprite - Time"))
        {
            sprites["Sprite - Time"].SpriteName = ZZLocalizationManager.Instance.Get("UI_SkillNameIcon_Time");
        }
    }

    public void ShowPartnerLevelUp(Hashtable _parameter)
    {
        // Either flag selects the skill panel, which adds the skill and portrait-change steps;
        // with neither flag set the plain panel is used.
        bool displaySkill = (bool)_parameter["isAffectionUpLike"];
        bool displaySpecialSkill = (bool)_parameter["isAffectionUpLove"];

        if (displaySkill || displaySpecialSkill)
        {
            guiObjects["Panel - LevelUpWithSkill"].SetActive(true);
            // This object hosts the coroutine, but the enumerator comes from the child panel's
            // component, so every step writes into that child's guiObjects, labels and sprites.
            // Deactivating this object stops the reveal partway.
            StartCoroutine(guiObjects["Panel - LevelUpWithSkill"].GetComponent<ZZVRP_PartnerLevelUp>().UpdateLevelUpWithSkill(_parameter));
        }
        else
        {
            guiObjects["Panel - LevelUp"].SetActive(true);
            StartCoroutine(guiObjects["Panel - LevelUp"].GetComponent<ZZVRP_PartnerLevelUp>().UpdateLevelUp(_parameter));
        }

        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // Only one earlier cancel handler is kept for restoring on hide. A null handler is not
        // saved, so any older saved value stays in place.
        if (game.PopUpCancelFunc != null)
        {
            game.PrevPopUpCancelFunc = game.PopUpCancelFunc;
        }
        // From here, cancelling the popup runs the same function as the OK button's sender.
        game.PopUpCancelFunc = guiObjects["Button - OK"].GetComponent<ZZViewSender>().functionName;
    }

    public void HidePartnerLevelUp(Hashtable _parameter)
    {
        guiObjects["Panel - Desc"].SetActive(false);
        guiObjects["Panel - Status"].SetActive(false);
        // The skill panel may be missing from the hierarchy, unlike the other panels here, which
        // are switched off without a check.
        if (guiObjects.ContainsKey("Panel - PartnerSkill"))
        {
            guiObjects["Panel - PartnerSkill"].SetActive(false);
        }
        guiObjects["Panel - LevelUpWithSkill"].SetActive(false);
        guiObjects["Panel - LevelUp"].SetActive(false);

        ZZDP_Game game = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // Puts back the handler saved in ShowPartnerLevelUp, or clears both when none was saved,
        // so no reference to this popup's OK function is left behind.
        if (game.PrevPopUpCancelFunc != null)
        {
            game.PopUpCancelFunc = game.PrevPopUpCancelFunc;
            game.PrevPopUpCancelFunc = null;
        }
        else
        {
            game.PopUpCancelFunc = null;
            game.PrevPopUpCancelFunc = null;
        }
    }

    /// <summary>
    /// Reveals the portrait, the description and then the stat changes at 0.2 s intervals. OK stays
    /// hidden for the whole 0.6 s, so it cannot be pressed mid-reveal.
    /// </summary>
    public IEnumerator UpdateLevelUp(Hashtable _parameter)
    {
        guiObjects["Button - OK"].SetActive(false);
        UpdatePortrait(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateDesc(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateStatus(_parameter);
        yield return new WaitForSeconds(0.2f);

        guiObjects["Button - OK"].SetActive(true);
    }

    /// <summary>
    /// Uses the same staging as UpdateLevelUp plus two more steps, so OK appears after 5 × 0.2 =
    /// 1.0 s. UpdateChangePortrait runs after UpdatePortrait and overwrites the portrait sprite set
    /// first.
    /// </summary>
    public IEnumerator UpdateLevelUpWithSkill(Hashtable _parameter)
    {
        guiObjects["Button - OK"].SetActive(false);
        UpdatePortrait(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateDesc(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateStatus(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateSkill(_parameter);
        yield return new WaitForSeconds(0.2f);

        UpdateChangePortrait(_parameter);
        yield return new WaitForSeconds(0.2f);

        guiObjects["Button - OK"].SetActive(true);
    }

    private void UpdateDesc(Hashtable _parameter)
    {
        guiObjects["Panel - Desc"].SetActive(true);
        labels["Label - Desc"].Text = ZZLocalizationManager.Instance.Get("PartnerLevelUp_desc");
    }

    private void UpdateStatus(Hashtable _parameter)
    {
        // On a limit break the LB label replaces the level label and the level numbers are not
        // shown. HP and attack always read "old > new", e.g. prevHp 120 and hp 150 give "120 >
        // 150".
        bool isLimitBreak = (bool)_parameter["isLimitBreak"];

        guiObjects["Panel - Status"].SetActive(true);
        int prevLevel = (int)_parameter["prevLevel"];
        int level = (int)_parameter["level"];
        
        int prevHp = (int)_parameter["prevHp"];
        int hp = (int)_parameter["hp"];

        int prevAttack = (int)_parameter["prevAttack"];
        int attack = (int)_parameter["attack"];
        if (isLimitBreak)
        {
            guiObjects["Label - LB"].SetActive(true);
            guiObjects["Label - Level"].SetActive(false);
        }
        else
        {
            guiObjects["Label - LB"].SetActive(false);
            guiObjects["Label - Level"].SetActive(true);
            labels["Label - Level"].Text = prevLevel + " > " + level;
        }
        labels["Label - Hp"].Text = prevHp + " > " + hp;
        labels["Label - Attak"].Text = prevAttack + " > " + attack;

        // Every status step, in both variants, switches on the congratulation effect and plays its
        // sound.
        guiObjects["FX_Notice_Gratz"].SetActive(true);
        ZZSoundManager.Instance.PlayEffect("SE_UI_Gratz", false, false, 1f);
    }

    private void UpdatePortrait(Hashtable _parameter)
    {
        string affection = (string)_parameter["affection"];
        string resouce = (string)_parameter["resource"];

        // The two strings are joined with no separator before "_P"; e.g. resource "A" and
        // affection "B" give "AB_P".
        sprites["Sprite - Portrait"].SpriteName = resouce + affection + "_P";
    }

    /// <summary>
    /// The like and love branches write the same name and description labels. When both flags are
    /// true the love branch runs last, so its values, icon and counter visibility win. When neither
    /// is true, only the panel is shown.
    /// </summary>
    private void UpdateSkill(Hashtable _parameter)
    {
        guiObjects["Panel - PartnerSkill"].SetActive(true);

        bool hasLikeSkill = (bool)_parameter["hasLikeSkill"];
        bool hasLoveSkill = (bool)_parameter["hasLoveSkill"];

        if (hasLikeSkill)
        {
            string skillName = (string)_parameter["skillName"];
            int skillValue = (int)_parameter["skillValue"];

            labels["Label - SkillName"].Text = ZZLocalizationManager.Instance.Get(skillName);
            labels["Label - SkillDesc"].Text = ZZLocalizationManager.Instance.Get(skillName + "_desc");
            // Like skills show a percentage rate, e.g. skillValue 15 gives "15%", and the count
            // and time widgets are hidden.
            labels["Label - Rate"].Text = skillValue + "%";
            guiObjects["Label - Rate"].SetActive(true);

            sprites["Sprite - Icon"].SpriteName = "UI_SkillNameIcon_Like";

            guiObjects["Label - Count"].SetActive(false);
            guiObjects["Sprite - Time"].SetActive(false);
        }
        if (hasLoveSkill)
        {
            string skillName = (string)_parameter["skillName"];
            int skillValue = (int)_parameter["skillValue"];

            labels["Label - SkillName"].Text = ZZLocalizationManager.Instance.Get(skillName);
            labels["Label - SkillDesc"].Text = ZZLocalizationManager.Instance.Get(skillName + "_desc");
            // Love skills show a plain count beside the time sprite instead of a rate.
            labels["Label - Count"].Text = skillValue.ToString();
            guiObjects["Label - Count"].SetActive(true);

            sprites["Sprite - Icon"].SpriteName = "UI_SkillNameIcon_Love";

            guiObjects["Label - Rate"].SetActive(false);
            guiObjects["Sprite - Time"].SetActive(true);
        }
    }

    private void UpdateChangePortrait(Hashtable _parameter)
    {
        string resource = (string)_parameter["resource"];
        string partnerName = (string)_parameter["name"];
        bool isAffectionUpLike = (bool)_parameter["isAffectionUpLike"];
        bool isAffectionUpLove = (bool)_parameter["isAffectionUpLove"];

        guiObjects["Label - Message"].SetActive(true);

        // Like and love are checked separately, so if both are set the love portrait and message
        // overwrite the like ones. The partner name is localised before it fills the message's
        // format slot.
        if (isAffectionUpLike)
        {
            sprites["Sprite - Portrait"].SpriteName = resource + "_Like_P";

            string message = string.Format(ZZLocalizationManager.Instance.Get("PartnerLevelUp_Like_desc"), ZZLocalizationManager.Instance.Get(partnerName));
            labels["Label - Message"].Text = message;
        }
        if (isAffectionUpLove)
        {
            sprites["Sprite - Portrait"].SpriteName = resource + "_Love_P";

            string message = string.Format(ZZLocalizationManager.Instance.Get("PartnerLevelUp_Love_desc"), ZZLocalizationManager.Instance.Get(partnerName));
            labels["Label - Message"].Text = message;
        }

        // The face-change effect is switched on even when neither flag is set.
        guiObjects["FX_Partner_FaceChange"].SetActive(true);
    }
}
