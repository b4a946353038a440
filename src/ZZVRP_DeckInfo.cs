/*
 * Fills the job info panel from a Hashtable; "jobCardCount" must be a boxed int, and a
 * resourceName of "X" selects the portrait sprite "Character_X_P".
 */
using UnityEngine;
using System.Collections;

using solvoLix.GUI;
using solvoLix.Manager;

public class ZZVRP_DeckInfo : solvoLix.View.ZZViewReceiverPanel {
	public void ShowDeckInfo(Hashtable _parameter) {
		labels["Label - Name"].Text = _parameter["jobName"] as string;
		labels["Label - Desc"].Text = _parameter["jobDesc"] as string;
		labels["Label - Count"].Text = _parameter["jobCard"] as string;
		labels["Label - CountValue"].Text = ((int)_parameter["jobCardCount"]) + "";
		
		string resourceName = _parameter["resourceName"] as string;
		sprites["Sprite - Portrait"].SpriteName = "Character_"+resourceName+"_P";
		
	}
}
