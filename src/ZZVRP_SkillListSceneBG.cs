/*
 * On Start, sets the back button's sprite to the localized entry for UI_Button_Return.
 */
using UnityEngine;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_SkillListSceneBG : ZZViewReceiverPanel
{
    void Start()
    {
        sprites["Sprite - BackButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");
    }
}
