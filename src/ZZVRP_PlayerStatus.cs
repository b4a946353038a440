/*
 * Builds and updates the player status bar. CreatePlayerStatus must run first: it spawns the
 * player and partner portraits from Resources and hands the same table to both portraits, the HP
 * gauge by scene broadcast and the active skills panel. It also writes gold and cash. Later calls
 * refresh only HP and skills, flash the partner portrait or rewrite one currency label.
 */
using UnityEngine;
using System.Collections;
using solvoLix.View;
using solvoLix.Scene;

public class ZZVRP_PlayerStatus : ZZViewReceiverPanel
{
    GameObject playerPortraitObj;
    GameObject partnerPortraitObj;

    public void CreatePlayerStatus (Hashtable _param)
    {
        GameObject portraitPrefab = Resources.Load<GameObject> ("Panel - PlayerPortrait");
        playerPortraitObj = GameObject.Instantiate (portraitPrefab);
        playerPortraitObj.transform.parent = transform;
        playerPortraitObj.transform.localPosition = new Vector3 (37, 62, -2);
        playerPortraitObj.SendMessage ("Refresh", _param);

        GameObject partnerPrefab = Resources.Load<GameObject> ("Panel - PartnerPortrait");
        partnerPortraitObj = GameObject.Instantiate (partnerPrefab);
        partnerPortraitObj.transform.parent = transform;
        partnerPortraitObj.transform.localPosition = new Vector3 (283, 62, -2);
        partnerPortraitObj.SendMessage ("Refresh", _param);

        ZZScene.Instance.BroadCastViewMessage ("RefreshPlayerHPGauge", _param);

        guiObjects ["Panel - ActiveSkills"].SendMessage ("UpdateActiveSkills", _param);

        int gold = (int)_param ["gold"];
        int cash = (int)_param ["cash"];

        // "#,##0" groups thousands and shows 0 for zero, e.g. 1234567 becomes 1,234,567 with the
        // current culture's separator.
        labels ["Label - Gold"].Text = gold.ToString ("#,##0");
        labels ["Label - Cash"].Text = cash.ToString ("#,##0");
    }

    public void RefreshPlayerStatus (Hashtable _param)
    {
        ZZScene.Instance.BroadCastViewMessage ("RefreshPlayerHPGauge", _param);

        guiObjects ["Panel - ActiveSkills"].SendMessage ("UpdateActiveSkills", _param);
    }

    public void FlashPartnerPanel (Hashtable _param)
    {
        // partnerPortraitObj is null until CreatePlayerStatus has run.
        partnerPortraitObj.SendMessage ("ShowFXFlash");
    }

    public void UpdateGold (Hashtable _parameter)
    {
        int gold = (int)_parameter ["gold"];
        labels ["Label - Gold"].Text = gold.ToString ("#,##0");
    }

    public void UpdateCash (Hashtable _parameter)
    {
        int cash = (int)_parameter ["cash"];
        labels ["Label - Cash"].Text = cash.ToString ("#,##0");
    }
}
