/*
 * Plays the heart effects of a summon. ShowSummonHeartGacha turns on the collider, the summon
 * effect and the scaling heart, with a looping rolling sound plus one heart sound.
 * ShowSummonHeartNormal runs a timed coroutine that drops the heart in, settles it and beats it,
 * then broadcasts ShowPartnerGetScene with the same parameters.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;

public class ZZVRP_SummonHeart : ZZViewReceiverPanel
{
    public void ShowSummonHeartGacha(Hashtable _parameter)
    {
        this.GetComponent<Collider>().enabled = true;

        guiObjects["Effect - Summon"].SetActive(true);
        guiObjects["Sprite - Heart"].SetActive(true);
        guiObjects["Sprite - Heart"].GetComponent<Animation>().Play("Scale_GachaHeart");
        ZZSoundManager.Instance.PlayEffect("SE_UI_GachaRolling", isLoop:true);

        StartCoroutine(HeartbeatSound());
    }

    IEnumerator HeartbeatSound()
    {
        float fakeDelay = 0;

        yield return new WaitForSeconds(fakeDelay);
        ZZSoundManager.Instance.PlayEffect("SE_UI_GachaHeart");
    }

    public void ShowSummonHeartNormal(Hashtable _parameter)
    {
        StartCoroutine(ShowFXSummonHeartNormal(_parameter));
    }

    IEnumerator ShowFXSummonHeartNormal(Hashtable _parameter)
    {
        // Each run resets the heart to (160, 680), keeping its z, and to full alpha. Relative
        // moves follow: down 400 over 0.3 s, a wait until 0.54 s, then up 5 over 0.3 s. The beat
        // starts at 0.84 s and the broadcast follows at 1.44 s.
        guiObjects["Sprite - Heart"].transform.localPosition = new Vector3(160, 680, guiObjects["Sprite - Heart"].transform.localPosition.z);
        alphas["Sprite - Heart"].Alpha = 1;
        guiObjects["Sprite - Heart"].SetActive(true);
		HOTween.To(guiObjects["Sprite - Heart"].transform, 0.30f, new TweenParms().Prop("localPosition", new Vector3(0, -400, 0), true)
                                                                                               .Ease(EaseType.EaseOutQuad));
        yield return new WaitForSeconds(0.54f);

        HOTween.To(guiObjects["Sprite - Heart"].transform, 0.30f, new TweenParms().Prop("localPosition", new Vector3(0, 5, 0), true)
                                                     .Ease(EaseType.EaseOutQuad));
 
        yield return new WaitForSeconds(0.3f);
        guiObjects["Sprite - Heart"].GetComponent<Animation>().Play("Scale_GachaHeart");
        StartCoroutine(HeartbeatSound());

        yield return new WaitForSeconds(0.6f);

        ZZScene.Instance.BroadCastViewMessage("ShowPartnerGetScene", _parameter);
    }
}
