/*
 * Animates the title screen. ShowTitle slides the characters, logo and background with relative
 * HOTween moves. HideLogo fades one logo out and, on a coroutine, starts the camp BGM and then
 * reveals the start button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_Title : ZZViewReceiverPanel
{
    private float fadeOutDuration = 0.7f;
    private float logoStayDuration = 2.0f;

    void Start()
    {
        sprites["Sprite - Title"].SpriteName = "Title_Logo";
    }

    public void ShowTitle(Hashtable _parameter)
    {
        HOTween.To(guiObjects["Sprite - Characters"].transform, 0.4f,
            new TweenParms().Prop("localPosition", new Vector3(0, 400, 0), true).Ease(EaseType.EaseInBack, 2.0f)
                                                                                .Delay(0.1f));
        HOTween.To(guiObjects["Sprite - Title"].transform, 0.7f,
            new TweenParms().Prop("localPosition", new Vector3(0, 500, 0), true).Ease(EaseType.EaseOutBack, 2.0f)
                                                                                .Delay(0.15f));

        HOTween.To(guiObjects["Sprite - BG"].transform, 0.30f,
            new TweenParms().Prop("localPosition", new Vector3(0, -300, 0), true).Ease(EaseType.Linear)
                                                                                  .Delay(0.7f));
        // A relative scale adds 3 to each axis, so a unit scale ends at 4. This runs alongside the
        // 0.3 s background drop after the same 0.7 s delay.
        HOTween.To(guiObjects["Sprite - BG"].transform, 0.30f,
            new TweenParms().Prop("localScale", Vector3.one * 3, true).Ease(EaseType.Linear)
                                                                                  .Delay(0.7f));
    }

    public void HideLogo(Hashtable _param)
    {
        HOTween.To(alphas["Sprite - Logo_evneVel"], fadeOutDuration, new TweenParms().Prop("Alpha", 0f).Ease(EaseType.Linear).Delay(logoStayDuration));
        // The coroutine delay is 2.0 + 0.7 = 2.7 s, the moment the fade ends.
        StartCoroutine(EnableButtonAfterDelay(logoStayDuration + fadeOutDuration));
    }

    IEnumerator EnableButtonAfterDelay(float _delay)
    {
        // Waits 2.7 - 1.4 = 1.3 s before the BGM, then 0.7 s more, so the button appears at 2.0 s,
        // just as the fade starts.
        yield return new WaitForSeconds(_delay - fadeOutDuration * 2);
        ZZSoundManager.Instance.PlayBGM("BGM_Camp", true);
        yield return new WaitForSeconds(fadeOutDuration);
        guiObjects["Button - Start"].SetActive(true);
    }

}
