/*
 * Updates a character portrait panel. Refresh picks the portrait sprite from the job resource name
 * and shows the level. Stun calls toggle a stun sprite, a counter and an FX object, and
 * ShowFXFlash fades a flash sprite in and out.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Scene;
using solvoLix.View;
using Holoville.HOTween;

public class ZZVRP_PlayerPortrait : ZZViewReceiverPanel
{
    public void Refresh (Hashtable _param)
    {
        string jobResourceName = (string)_param ["jobResourceName"];

        int playerLevel = (int)_param ["playerLevel"];

        // The sprite name is built as Character_<job>_P, e.g. job Knight gives Character_Knight_P.
        sprites ["Sprite - Portrait"].SpriteName = "Character_" + jobResourceName + "_P";
        labels ["TextMesh - Level"].Text = playerLevel.ToString ();
    }

    public void ShowFXStunPlayer (Hashtable _param)
    {
        int stunCount = (int)_param ["stunCount"];

        // A count of 0 hides the stun visuals. Otherwise an active counter means they are already
        // shown, so only the number changes.
        if (stunCount == 0) {
            HideFXStunPlayer ();
        } else {
            if (labels ["TextMesh - StunCount"].gameObject.activeSelf) {
                labels ["TextMesh - StunCount"].Text = stunCount.ToString ();
            } else {
                sprites ["Sprite - Stun"].gameObject.SetActive (true);
                labels ["TextMesh - StunCount"].Text = stunCount.ToString ();
                labels ["TextMesh - StunCount"].gameObject.SetActive (true);

                guiObjects ["FX_Stun"].SetActive (true);
            }
        }
    }

    public void HideFXStunPlayer ()
    {
        sprites ["Sprite - Stun"].gameObject.SetActive (false);
        labels ["TextMesh - StunCount"].gameObject.SetActive (false);

        guiObjects ["FX_Stun"].SetActive (false);
    }

    public void ShowFXFlash ()
    {
        var flashIn = HOTween.To (alphas ["Sprite - Flash"], 0.51f, new TweenParms ()
            .Prop ("Alpha", 1)
            .Ease (EaseType.Linear));
        var flashOut = HOTween.To (alphas ["Sprite - Flash"], 0.51f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear));


        // The sequence fades in over 0.51 s, holds 0.51 s and fades out over 0.51 s, about 1.53 s
        // in all.
        Sequence seq = new Sequence ();
        seq.Append (flashIn);
        seq.AppendInterval (0.51f);
        seq.Append (flashOut);


        seq.Play ();
    }
}
