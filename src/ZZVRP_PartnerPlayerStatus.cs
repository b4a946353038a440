/*
 * Fills the partner-and-player status panel. The whole table goes to the portrait panel's Refresh
 * through SendMessage, so it must also carry the partner keys that Refresh reads. The player
 * sprite and the stat labels are set from the rest of the table.
 */
using System.Collections;

using UnityEngine;

using solvoLix.Scene;
using solvoLix.View;
using solvoLix.Logic;
using solvoLix.Manager;

using ZZUtils;

public class ZZVRP_PartnerPlayerStatus : ZZViewReceiverPanel
{
    public void UpdatePartnerPlayerStatus(Hashtable _parameter)
    {
        // Partner
        guiObjects["Panel - PartnerPortrait"].SendMessage("Refresh", _parameter);

        // Player
        string jobResourceName = (string)_parameter["jobResourceName"];
        sprites["Sprite - Player"].SpriteName = "Character_" + jobResourceName + "_P";

        // Status
        labels["Label - Attack"].Text = ((int)_parameter["attack"]).ToString();
        labels["Label - Hp"].Text = ((int)_parameter["hp"]).ToString();
        labels["Label - AttackRate"].Text = ((int)_parameter["atkRate"]).ToString() + "%";
    }
}
