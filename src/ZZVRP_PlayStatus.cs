/*
 * Shows a localized status image on the play status panel. The select-card message also pulses the
 * image between alpha 1 and 0.35 in an endless linear yoyo tween. That tween is kept in
 * actionBlink, so either method can kill it before changing the message.
 */
using UnityEngine;
using solvoLix.Manager;
using solvoLix.View;
using Holoville.HOTween;

public class ZZVRP_PlayStatus : ZZViewReceiverPanel {

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private Tweener actionBlink;
    private string messagePrefix = "BottomUI_MSG_JP_";

    public void ShowStatusMessage(string _msg)
    {
        var playStatusSprite = sprites["Sprite - PlayStatus"];
        playStatusSprite.SpriteName = ZZLocalizationManager.Instance.Get(messagePrefix + _msg);

        // A running blink is stopped and the image restored to full alpha. If no blink was
        // started, the alpha is left as it is.
        if (actionBlink != null)
        {
            actionBlink.Kill();

            var alpha = alphas["Sprite - PlayStatus"];
            alpha.Alpha = 1;
        }

    }

    public void ShowStatusMessageSelectCard()
    {
        var playStatusSprite = sprites["Sprite - PlayStatus"];
        playStatusSprite.SpriteName = ZZLocalizationManager.Instance.Get(messagePrefix + "SelectCard");

        var alpha = alphas["Sprite - PlayStatus"];

        if (actionBlink != null)
            actionBlink.Kill();

        alpha.Alpha = 1;

        actionBlink = HOTween.To(alpha, 1.0f, new TweenParms()
            .Prop("Alpha", 0.35f)
            .Ease(EaseType.Linear)
            .Loops(-1, LoopType.Yoyo)
            );
    }
}
