/*
 * Turns on the boss background effect and its sprite when ShowBGBoss is received.
 */
using UnityEngine;
using System.Collections;

using solvoLix.EventClass;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_BattleBG : ZZViewReceiverPanel {
    public void ShowBGBoss(Hashtable _param) {
        guiObjects["FX_BG_Boss"].SetActive(true);
        guiObjects["Sprite - BossBG"].SetActive(true);
    }
}
