/*
 * Fades the buttons panel in when ShowCampButtons is received.
 */
using System.Collections;
using Holoville.HOTween;
using solvoLix.View;

public class ZZVRP_CampButtons : ZZViewReceiverPanel
{
    public void ShowCampButtons(Hashtable _parameter)
    {
        ZZTweener.AlphaTo(alphas["Panel - Buttons"], 0.2f, 1f, 0f);
    }
}
