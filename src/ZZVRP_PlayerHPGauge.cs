/*
 * Drives the player HP gauge, which has four stacked progress bars (Normal, White, Flash, Guard)
 * and an "hp/max" label, animated through HOTween and iTween. preHp holds the HP last shown. Each
 * damage or heal method animates from it to the new currentHp and then stores that value, while
 * RefreshPlayerHPGauge sets it with no animation. maxHp is re-read from every parameter table and
 * used by the iTween callbacks, which rewrite the label as the value moves. Guard hits add a
 * flash, an impact marker placed along the bar and a guard frame that ShowFXGuardOff fades out.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using solvoLix.GUI;
using Holoville.HOTween;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class ZZVRP_PlayerHPGauge : ZZViewReceiverPanel
{
    /// <summary>
    /// Prefab cloned for each floating damage number; it must carry a ZZGUIModifierLabel.
    /// </summary>
    public GameObject damageLabel;
    private int maxHp;
    /// <summary>
    /// HP the gauge last displayed and the start of the next animation. It is 0 until a method sets
    /// it, so damage before any refresh animates from an empty bar.
    /// </summary>
    private int preHp;
    /// <summary>
    /// Seconds for the main bar and number tweens; the guard timings are also built from it.
    /// </summary>
    private float duration = 0.4f;

    /// <summary>
    /// Snaps all four bars to one fraction with no tween, e.g. 30 of 120 HP gives 0.25 on each.
    /// Keys maxHp and currentHp must hold ints, and a maxHp of 0 gives non-finite fractions.
    /// </summary>
    public void RefreshPlayerHPGauge (Hashtable _param)
    {
        maxHp = (int)_param ["maxHp"];
        var currentHp = (int)_param ["currentHp"];
        progressBars ["ProgressBar - Normal"].Value = (float)currentHp / (float)maxHp;
        progressBars ["ProgressBar - White"].Value = (float)currentHp / (float)maxHp;
        progressBars ["ProgressBar - Flash"].Value = (float)currentHp / (float)maxHp;
        progressBars ["ProgressBar - Guard"].Value = (float)currentHp / (float)maxHp;
        labels ["TextMesh - HP"].Text = currentHp + "/" + maxHp;
        preHp = currentHp;
    }

    public void ShowFXNormalPlayerDamage (Hashtable _param)
    {
        maxHp = (int)_param ["maxHp"];
        var currentHp = (int)_param ["currentHp"];

        var prevPercent = (float)preHp / (float)maxHp;
        var currPercent = (float)currentHp / (float)maxHp;

        // The Normal bar goes back to the old fraction first, then slides to the new one over 0.4
        // s after a 0.2 s pause.
        progressBars ["ProgressBar - Normal"].Value = prevPercent;

        HOTween.To (progressBars ["ProgressBar - Normal"], duration, new TweenParms ()
            .Prop ("Value", currPercent)
            .Ease (EaseType.Linear)
            .Delay (0.2f)
        );

        // In parallel iTween runs the HP from preHp to currentHp and calls UpdatePlayerHealthValue
        // by name each step, moving the White bar and label with the same timing.
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", (float)preHp,
            "to", (float)currentHp,
            "time", duration,
            "delay", 0.2f,
            "onupdate", "UpdatePlayerHealthValue"));

        // Stored at once, before the tweens end, so a second hit starts from this target and not
        // from the value shown mid-animation.
        preHp = currentHp;
    }

    public void ShowFXGuardPlayerDamage (Hashtable _param)
    {
        maxHp = (int)_param ["maxHp"];
        var currentHp = (int)_param ["currentHp"];
        var guardValue = (int)_param ["guardValue"];

        var prevPercent = (float)preHp / (float)maxHp;
        // Example: maxHp 100, preHp 80, currentHp 60, guardValue 10 gives prev 0.8, curr 0.5 and
        // guard 0.6. Normal drops at once to 0.5, while Flash and White stay at 0.8 and the Guard
        // bar sits at 0.6.
        var currPercent = ((float)currentHp - (float)guardValue) / (float)maxHp;

        var guardPercent = (float)currentHp / (float)maxHp;

        progressBars ["ProgressBar - Normal"].Value = currPercent;
        progressBars ["ProgressBar - Flash"].Value = prevPercent;
        progressBars ["ProgressBar - White"].Value = prevPercent;
        progressBars ["ProgressBar - Guard"].Value = guardPercent;

        Debug.Log ("CurrentPercent " + currPercent + " PrevPercent " + prevPercent + " GuardPercent " + guardPercent);

        alphas ["ProgressBar - Flash"].Alpha = 1;

        // From 0 to 0.18 s the Flash bar dims from alpha 1 to 0.5; then Flash and White slide to
        // the guard fraction until 0.58 s.
        HOTween.To (alphas ["ProgressBar - Flash"], 0.18f, new TweenParms ()
            .Prop ("Alpha", 0.5f)
            .Ease (EaseType.Linear)
            .Delay (0)
        );

        HOTween.To (progressBars ["ProgressBar - Flash"], duration, new TweenParms ()
            .Prop ("Value", guardPercent)
            .Ease (EaseType.Linear)
            .Delay (0.18f)
        );

        // A zero-length tween with a delay works as a timed set: at 0.58 s Flash disappears.
        HOTween.To (alphas ["ProgressBar - Flash"], 0, new TweenParms ()
            .Prop ("Alpha", 0f)
            .Ease (EaseType.Linear)
            .Delay (0.18f + 0.4f)
        );

        // At the same moment Normal snaps up from the guard-reduced fraction to currentHp's
        // fraction, so all bars agree.
        HOTween.To (progressBars ["ProgressBar - Normal"], 0, new TweenParms ()
            .Prop ("Value", guardPercent)
            .Ease (EaseType.Linear)
            .Delay (0.18f + 0.4f)
        );

        HOTween.To (progressBars ["ProgressBar - White"], duration, new TweenParms ()
            .Prop ("Value", guardPercent)
            .Ease (EaseType.Linear)
            .Delay (0.18f)
        );

        // The label counts down only after the bars stop, at 0.58 s. UpdatePlayerLabel leaves the
        // bars alone because HOTween already drives them.
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", (float)preHp,
            "to", (float)currentHp,
            "time", duration,
            "delay", 0.18f + duration,
            "onupdate", "UpdatePlayerLabel"));

        // The Guard bar turns fully visible at 0.58 s and then fades over 0.72 s. The literal 0.4
        // here and duration in the fade delay line up only while duration stays 0.4.
        HOTween.To (alphas ["ProgressBar - Guard"], 0, new TweenParms ()
            .Prop ("Alpha", 1)
            .Ease (EaseType.Linear)
            .Delay (0.18f + 0.4f)
        );

        HOTween.To (alphas ["ProgressBar - Guard"], duration * 1.8f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
            .Delay (0.18f + duration)
        );

        StartCoroutine (ShowGuardSpritesWithPercent (guardPercent));

        preHp = currentHp;
    }

    /// <summary>
    /// Waits 0.49 s, which is 0.09 s before the bars stop, then plays the impact sound. It then
    /// puts the Guard and GuardFlash sprites and FX_HPBar_Guard at x = 4 + 158 * percent on the
    /// bar, so 0.6 gives 98.8. Guard vanishes after duration and GuardFlash fades over 0.21 s.
    /// ShowFXGuardOff is invoked by name after duration, so that method must keep its name.
    /// </summary>
    IEnumerator ShowGuardSpritesWithPercent (float percent)
    {
        yield return new WaitForSeconds (0.18f + duration - 0.09f);

        // SOUND
        ZZSoundManager.Instance.PlayEffect ("SE_BT_GuardImpact", false, false, 1);

        // GUARD_IMPACT
        float posX = 4 + (162 - 4) * percent;
        float posY = -11;
        alphas ["Sprite - Guard"].Alpha = 1;
        sprites ["Sprite - Guard"].transform.localPosition = new Vector3 (posX, posY, sprites ["Sprite - Guard"].transform.localPosition.z);
        HOTween.To (alphas ["Sprite - Guard"], 0, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
            .Delay (duration)
        );

        // GUARDFLASH
        alphas ["Sprite - GuardFlash"].Alpha = 1;
        sprites ["Sprite - GuardFlash"].transform.localPosition = new Vector3 (posX, posY, sprites ["Sprite - GuardFlash"].transform.localPosition.z);
        HOTween.To (alphas ["Sprite - GuardFlash"], 0.21f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
        );

        // SHIELD X 표시
        guiObjects ["FX_HPBar_Guard"].transform.localPosition = new Vector3 (posX, guiObjects ["FX_HPBar_Guard"].transform.localPosition.y, guiObjects ["FX_HPBar_Guard"].transform.localPosition.z);
        guiObjects ["FX_HPBar_Guard"].SetActive (true);

        Invoke ("ShowFXGuardOff", duration);
    }

    /// <summary>
    /// Runs the normal damage animation with the same table, which also advances preHp. It then
    /// fades the guard frame and turns on FX_BreakGuard.
    /// </summary>
    public void ShowFXGuardBreak (Hashtable _param)
    {
        Debug.Log ("Guard Break");

        ShowFXNormalPlayerDamage (_param);
        this.ShowFXGuardOff ();

        guiObjects ["FX_BreakGuard"].SetActive (true);
    }

    /// <summary>
    /// Only the number is tweened, over 0.4 s with no delay. UpdatePlayerHealthHealValue moves both
    /// Normal and White with it, so the bars rise together rather than in two steps.
    /// </summary>
    public void ShowFXNormalPlayerHeal (Hashtable _parameter)
    {
        maxHp = (int)_parameter ["maxHp"];
        int currentHp = (int)_parameter ["currentHp"];

        iTween.ValueTo (gameObject, iTween.Hash (
            "from", (float)preHp,
            "to", (float)currentHp,
            "time", 0.4f,
            "onupdate", "UpdatePlayerHealthHealValue"));

        preHp = currentHp;
    }

    /// <summary>
    /// Damage callback: the label truncates toward zero, so 71.6 shows 71. Only White follows,
    /// because Normal has its own HOTween.
    /// </summary>
    void UpdatePlayerHealthValue (float _value)
    {
        labels ["TextMesh - HP"].Text = (int)_value + "/" + maxHp;

        progressBars ["ProgressBar - White"].Value = _value / (float)maxHp;
    }

    void UpdatePlayerLabel (float _value)
    {
        labels ["TextMesh - HP"].Text = (int)_value + "/" + maxHp;
    }

    void UpdatePlayerHealthHealValue (float _value)
    {
        labels ["TextMesh - HP"].Text = (int)_value + "/" + maxHp;

        progressBars ["ProgressBar - Normal"].Value = _value / (float)maxHp;
        progressBars ["ProgressBar - White"].Value = _value / (float)maxHp;
    }

    /// <summary>
    /// Puts the Flash bar at the current HP, shows it at full alpha and fades it to 0 over 0.15 s
    /// after a 0.15 s wait, then shows the guard frame; preHp is left unchanged.
    /// </summary>
    public void ShowFXNormalPlayerGuard (Hashtable _param)
    {
        maxHp = (int)_param ["maxHp"];
        var currentHp = (int)_param ["currentHp"];

        var player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        progressBars ["ProgressBar - Flash"].Value = currentHp / (float)maxHp;

        var alphaOfflash = alphas ["ProgressBar - Flash"];
        alphaOfflash.Alpha = 1;

        HOTween.To (alphaOfflash, 0.15f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
            .Delay (0.15f)
        );

        ShowFXGuardFrame ();
    }

    /// <summary>
    /// A zero-length tween delayed 0.1 s makes the guard frame fully opaque then, and it stays
    /// until ShowFXGuardOff fades it.
    /// </summary>
    void ShowFXGuardFrame ()
    {
        var alphaOfSprite = alphas ["Sprite - GuardFrame"];
        HOTween.To (alphaOfSprite, 0f, new TweenParms ()
            .Prop ("Alpha", 1)
            .Ease (EaseType.Linear)
            .Delay (0.1f)
        );
    }

    public void ShowFXPlayerDamageLabel (Hashtable _param)
    {
        // Coroutines are started by name, so ShowFXDamageLabel and ShowFXMissLabel must keep their
        // names.
        StartCoroutine ("ShowFXDamageLabel", _param);
    }

    public void ShowFXEnemyMiss (Hashtable _param)
    {
        StartCoroutine ("ShowFXMissLabel", _param);
    }

    /// <summary>
    /// Clones damageLabel under this panel at (75, 53, -6) showing the Damage int. It fades in
    /// while rising 10 units in 0.15 s and holds until 0.6 s. It then fades out while rising
    /// another 10 and is destroyed 1.5 s after it starts. The true flag makes each move relative to
    /// the current position.
    /// </summary>
    IEnumerator ShowFXDamageLabel (Hashtable _param)
    {
        int damage = (int)_param ["Damage"];

        GameObject dmgLabel = GameObject.Instantiate (damageLabel);
        dmgLabel.transform.parent = this.transform;
        dmgLabel.transform.localPosition = new Vector3 (75, 53, -6);

        ZZGUIModifierLabel label = dmgLabel.GetComponent<ZZGUIModifierLabel> ();

        label.Text = damage.ToString ();
        label.Alpha = 0;

        HOTween.To (label, 0.15f, new TweenParms ()
            .Prop ("Alpha", 1)
            .Ease (EaseType.Linear)
        );

        HOTween.To (dmgLabel.transform, 0.15f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 10f, 0f), true)
            .Ease (EaseType.Linear)
        );

        yield return new WaitForSeconds (0.6f);

        HOTween.To (label, 0.15f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
        );

        HOTween.To (dmgLabel.transform, 0.15f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 10f, 0f), true)
            .Ease (EaseType.Linear)
        );

        yield return new WaitForSeconds (0.9f);
        
        GameObject.Destroy (dmgLabel);
    }

    /// <summary>
    /// Same timing and motion as the damage number, but it loads the "Sprite - Miss" prefab from
    /// Resources at (45, 53, -6), sets a localized sprite name and fades it through
    /// ZZGUIModifierAlpha.
    /// </summary>
    IEnumerator ShowFXMissLabel (Hashtable _param)
    {
        GameObject prefab = Resources.Load<GameObject> ("Sprite - Miss");

        GameObject msgLabel = GameObject.Instantiate (prefab);
        msgLabel.transform.parent = this.transform;
        msgLabel.transform.localPosition = new Vector3 (45, 53, -6);

        ZZGUIModifierAlpha label = msgLabel.GetComponent<ZZGUIModifierAlpha> ();

        label.Alpha = 0;

        msgLabel.GetComponent<ZZGUIModifierSprite> ().SpriteName = ZZLocalizationManager.Instance.Get ("BMSG_JP_Miss");

        HOTween.To (label, 0.15f, new TweenParms ()
            .Prop ("Alpha", 1)
            .Ease (EaseType.Linear)
        );

        HOTween.To (msgLabel.transform, 0.15f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 10f, 0f), true)
            .Ease (EaseType.Linear)
        );

        yield return new WaitForSeconds (0.6f);

        HOTween.To (label, 0.15f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
        );

        HOTween.To (msgLabel.transform, 0.15f, new TweenParms ()
            .Prop ("localPosition", new Vector3 (0, 10f, 0f), true)
            .Ease (EaseType.Linear)
        );

        yield return new WaitForSeconds (0.9f);

        GameObject.Destroy (msgLabel);
    }

    /// <summary>
    /// Fades the guard frame to 0 over 0.1 s; it is called directly on a guard break and by Invoke
    /// after a guard impact.
    /// </summary>
    public void ShowFXGuardOff ()
    {
        var alphaOfSprite = alphas ["Sprite - GuardFrame"];
        HOTween.To (alphaOfSprite, 0.1f, new TweenParms ()
            .Prop ("Alpha", 0)
            .Ease (EaseType.Linear)
        );
    }
}
