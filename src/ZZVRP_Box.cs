using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Drives a box effect by looking up sprites, alpha handles and effect objects by string key in
/// collections inherited from the base panel, so each key used here must exist there.
/// </summary>
public class ZZVRP_Box : solvoLix.View.ZZViewReceiverPanel
{
    public ZZVRP_Box ()
        : base ()
    {
    }
    #region Animation Callbacks

    #region Box

    public void ShowFXBoxAppear (Hashtable _param)
    {
        // A missing "type" entry yields null, and unboxing null to the enum throws.
        GameDefine.BoxType type = (GameDefine.BoxType)_param ["type"];

        // Init. Box Result
        string colorName;

        // Only BxT_Rare picks the luxury art, e.g. "MST_Box_Luxury_Body"; every other type uses
        // the "Normal" names.
        if (type == GameDefine.BoxType.BxT_Rare)
            colorName = "Luxury";
        else
            colorName = "Normal";

        this.sprites ["Sprite - BoxBody"].SpriteName = "MST_Box_" + colorName + "_Body";
        this.sprites ["Sprite - BoxTopClosed"].SpriteName = "MST_Box_" + colorName + "_Cover_Close";
        this.sprites ["Sprite - BoxTopOpened"].SpriteName = "MST_Box_" + colorName + "_Cover_Open";

        // Box Appear
        HOTween.To (this.alphas ["Sprite - BoxBody"], 0.09F, new TweenParms ()
            .Prop ("Alpha", 1.0F)
            .Ease (EaseType.Linear));

        // The opened cover is not faded in here; it stays hidden until ShowFXBoxOpen.
        HOTween.To (this.alphas ["Sprite - BoxTopClosed"], 0.09F, new TweenParms ()
            .Prop ("Alpha", 1.0F)
            .Ease (EaseType.Linear));
    }

    public void ShowFXBoxOpen (Hashtable _param)
    {
        // The cover swap is instant rather than tweened.
        this.alphas ["Sprite - BoxTopClosed"].Alpha = 0.0F;
        this.alphas ["Sprite - BoxTopOpened"].Alpha = 1.0F;
    }

    public void ShowFXBoxDisappear (Hashtable _param)
    {
        // Both covers are faded because either one may be showing when this is called.
        HOTween.To (this.alphas ["Sprite - BoxTopClosed"], 0.6F, new TweenParms ()
            .Prop ("Alpha", 0.0F)
            .Ease (EaseType.Linear));

        HOTween.To (this.alphas ["Sprite - BoxTopOpened"], 0.6F, new TweenParms ()
            .Prop ("Alpha", 0.0F)
            .Ease (EaseType.Linear));

        HOTween.To (this.alphas ["Sprite - BoxBody"], 0.6F, new TweenParms ()
            .Prop ("Alpha", 0.0F)
            .Ease (EaseType.Linear));

        // The vanish effect starts together with the 0.6 second fades, not after them.
        this.guiObjects ["FX_Monster_Vanish"].SetActive (true);
    }

    public void ShowFXBoxMiss (Hashtable _param)
    {
        this.guiObjects ["FX_Box_Miss"].SetActive (true);
    }

    #endregion // Box

    #endregion // Animation Callbacks

}
