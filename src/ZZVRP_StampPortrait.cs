/*
 * Sets a stamp portrait sprite to the resource name plus "_Normal_P", so resource "A" gives
 * "A_Normal_P". The New variant also plays Scale_StampPortraitNew on this object's Animation.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_StampPortrait : ZZViewReceiverPanel
{
    public void UpdateStampPortrait(Hashtable _parameter)
    {
        string stampPortraitName = (string)_parameter["resource"] + "_Normal_P";
        sprites["Sprite - Portrait"].SpriteName = stampPortraitName;
    }

    public void UpdateStampPortraitNew(Hashtable _parameter)
    {
		string stampPortraitName = (string)_parameter["resource"] + "_Normal_P";
		sprites["Sprite - Portrait"].SpriteName = stampPortraitName;
        this.GetComponent<Animation>().Play("Scale_StampPortraitNew");
    }
}
