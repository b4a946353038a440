/*
 * Shows player stamina against a fixed maximum of 5; otherwise it also shows the remaining refill
 * time as minutes:seconds.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_Stamina : ZZViewReceiverPanel
{
    public void UpdateStamina(Hashtable _parameter)
    {
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        labels["Label - StaminaCount"].Text = player.CurrentStamina + "/" + 5;

        if (player.CurrentStamina == 5)
        {
            labels["Label - StaminaTime"].Text = "00:00";
        }
        else
        {
            System.TimeSpan time = player.GetRemainingStaminaRefillTime();

            // With 125 s left this gives "02" and "05", so "02:05"; 100 minutes or more prints
            // three minute digits.
            labels["Label - StaminaTime"].Text = ((int)time.TotalMinutes).ToString("00") + ":"
                                                 + ((int)(time.TotalSeconds % 60)).ToString("00");
        }

    }
}
