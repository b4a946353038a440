/*
 * Sets the back button sprite to the localised return-button image when the panel starts.
 */
using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

public class ZZVRP_PartnerListSceneBG : ZZViewReceiverPanel
{
    private void Start()
    {
        sprites["Sprite - BackButton"].SpriteName = ZZLocalizationManager.Instance.Get("UI_Button_Return");
    }
}
