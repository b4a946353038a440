/*
 * Plays timed overlay effects when a skill fires: dimming, a flash, a sliding character and label,
 * a speech bubble and enemy skill banners. Public entry points receive a Hashtable of parameters.
 * Some copy its values into fields first, and they then start several coroutines or HOTween
 * sequences at once, which run in parallel on shared screen elements. Each effect's timing lives
 * in the hard-coded waits and tween durations. The enemy skill effects end by sending the
 * ShowFXSkillReady view message through ZZScene.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;
using solvoLix.View;
using System;
using System.Collections;
using UnityEngine;

public class ZZVRP_SkillActivate : ZZViewReceiverPanel
{
	/// <summary>
	/// Builds sprite names: "Character_" + resourceName for Player, resourceName + "_Normal"
	/// otherwise, resourceName + "_" + state for the face, and resourceName + "_Normal_P" for the
	/// enemy portrait.
	/// </summary>
	private string resourceName;

	/// <summary>
	/// Only the exact string "Player" picks Spark1, Label1 and DialogSay; any other value, null
	/// included, picks Spark2, Label2 and DialogShout.
	/// </summary>
	private string type;

	private string text;

	/// <summary>
	/// The value "None" hides the face sprite; any other value, a missing one included, shows it.
	/// </summary>
	private string state;

	/// <summary>
	/// An offset from (-160, 160) with y inverted, so (20, 30) places the face at (-140, 130).
	/// </summary>
	private Vector3 facePosition;

	/// <summary>
	/// The two label sprite names come from localization keys, so the label artwork can differ per
	/// language.
	/// </summary>
	private void Start()
	{
		this.sprites["Sprite - Label1"].SpriteName = ZZLocalizationManager.Instance.Get("FX_Skill_SkillActivated_Green");
		this.sprites["Sprite - Label2"].SpriteName = ZZLocalizationManager.Instance.Get("FX_Skill_SkillActivated_Violet");
	}

	/// <summary>
	/// Hashtable returns null for missing keys. The string casts accept that, but unboxing null
	/// into the Vector3 throws, so "facePosition" must be present.
	/// </summary>
	public void ShowFXSkillActivate(Hashtable _param)
	{
		this.resourceName = (string)_param["resourceName"];
		this.type = (string)_param["type"];
		this.text = (string)_param["text"];
		this.state = (string)_param["state"];
		this.facePosition = (Vector3)_param["facePosition"];
		// StartCoroutine runs each coroutine up to its first yield at once, and all five read the
		// fields before yielding. A later call that overwrites the fields does not change effects
		// already running. The five run in parallel, and together they last about 1.33 s.
		base.StartCoroutine(this.ShowFXPASEColorLayer());
		base.StartCoroutine(this.ShowFXPASECenterBar());
		base.StartCoroutine(this.ShowFXPASEPlayer());
		base.StartCoroutine(this.ShowFXPASEBubble());
		base.StartCoroutine(this.ShowFXPASELabel());
	}

	/// <summary>
	/// _param needs "delay" and "fadeTime" stored as boxed floats. A boxed double or int would fail
	/// the unboxing cast.
	/// </summary>
	public void ShowGrayLayer(Hashtable _param)
	{
		base.StartCoroutine(this.ShowFXGrayLayer(_param));
	}

	public void HideGrayLayer(Hashtable _param)
	{
		base.StartCoroutine(this.HideFXGrayLayer(_param));
	}

	private IEnumerator ShowFXGrayLayer(Hashtable _param)
	{
		float delay = (float)_param["delay"];
		float fadeTime = (float)_param["fadeTime"];
		yield return new WaitForSeconds(delay);
		HOTween.To(this.alphas["Sprite - ColorLayer"], fadeTime, new TweenParms().Prop("Alpha", 0.8f, false).Ease(EaseType.Linear));
	}

	private IEnumerator HideFXGrayLayer(Hashtable _param)
	{
		float delay = (float)_param["delay"];
		float fadeTime = (float)_param["fadeTime"];
		yield return new WaitForSeconds(delay);
		HOTween.To(this.alphas["Sprite - ColorLayer"], fadeTime, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// Alpha is reset first so the fade always starts from transparent. Timeline: 0 to 0.12 s fade
	/// up to 0.8, hold, then 1.08 to 1.20 s fade back to 0.
	/// </summary>
	private IEnumerator ShowFXPASEColorLayer()
	{
		this.alphas["Sprite - ColorLayer"].Alpha = 0f;
		HOTween.To(this.alphas["Sprite - ColorLayer"], 0.12f, new TweenParms().Prop("Alpha", 0.8f, false).Ease(EaseType.Linear));
		yield return new WaitForSeconds(1.08f);
		HOTween.To(this.alphas["Sprite - ColorLayer"], 0.12f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// Both tweens have zero duration, so the layer jumps to 0.8 at once and back to 0 after
	/// _delay, with no fade.
	/// </summary>
	private IEnumerator ShowFXPASEColorLayerWithDelay(float _delay)
	{
		this.alphas["Sprite - ColorLayer"].Alpha = 0f;
		HOTween.To(this.alphas["Sprite - ColorLayer"], 0f, new TweenParms().Prop("Alpha", 0.8f, false).Ease(EaseType.Linear));
		yield return new WaitForSeconds(_delay);
		HOTween.To(this.alphas["Sprite - ColorLayer"], 0f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	private IEnumerator ShowFXPASECenterBar()
	{
		ZZGUIModifierSprite spark;
		if (string.Equals(this.type, "Player"))
		{
			spark = this.sprites["Sprite - Spark1"];
		}
		else
		{
			spark = this.sprites["Sprite - Spark2"];
		}
		// The y scale is zeroed before activation, so the bar's first visible frame is collapsed.
		// It then opens over 0.09 s and closes from 0.99 to 1.08 s. The object stays active
		// afterwards with a y scale of 0.
		spark.transform.localScale = new Vector3(1f, 0f, 1f);
		spark.gameObject.SetActive(true);
		HOTween.To(spark.transform, 0.09f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f), false).Ease(EaseType.Linear));
		ZZSoundManager.Instance.PlayEffect("SE_UI_SkillAppear", false, false, 1f);
		yield return new WaitForSeconds(0.99f);
		HOTween.To(spark.transform, 0.09f, new TweenParms().Prop("localScale", new Vector3(1f, 0f, 1f), false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// The character is placed at x 500, y 250. Its three relative tweens add -350, -20 and -400 to
	/// x, so it moves 500 → 150 → 130 → -270 over 0.09 s, 1 s and 0.12 s.
	/// </summary>
	private IEnumerator ShowFXPASEPlayer()
	{
		string spriteName;
		if (string.Equals(this.type, "Player"))
		{
			spriteName = "Character_" + this.resourceName;
		}
		else
		{
			spriteName = this.resourceName + "_Normal";
		}
		this.sprites["Sprite - Character"].SpriteName = spriteName;
		this.sprites["Sprite - Character"].transform.localPosition = new Vector3(500f, 250f, this.sprites["Sprite - Character"].transform.localPosition.z);
		this.sprites["Sprite - Face"].gameObject.SetActive(false);
		if (!string.Equals(this.state, "None"))
		{
			spriteName = this.resourceName + "_" + this.state;
			this.sprites["Sprite - Face"].gameObject.SetActive(true);
			this.sprites["Sprite - Face"].SpriteName = spriteName;
			this.sprites["Sprite - Face"].transform.localPosition = new Vector3(-160f + this.facePosition.x, 160f - this.facePosition.y, this.sprites["Sprite - Face"].transform.localPosition.z);
		}
		Tweener slideIn = HOTween.To(this.sprites["Sprite - Character"].transform, 0.09f, new TweenParms().Prop("localPosition", new Vector3(-350f, 0f, 0f), true).Ease(EaseType.Linear));
		Tweener drift = HOTween.To(this.sprites["Sprite - Character"].transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-20f, 0f, 0f), true).Ease(EaseType.Linear));
		Tweener slideOut = HOTween.To(this.sprites["Sprite - Character"].transform, 0.12f, new TweenParms().Prop("localPosition", new Vector3(-400f, 0f, 0f), true).Ease(EaseType.Linear));
		Sequence sequence = new Sequence();
		sequence.Append(slideIn);
		sequence.Append(drift);
		sequence.Append(slideOut);
		sequence.Play();
		// The sequence plays on its own, so the coroutine only needs to finish after one frame.
		yield return null;
	}

	/// <summary>
	/// The bubble text is the localized value of the "text" key. It is written to the first
	/// ZZGUIModifierLabel found on the bubble or its children.
	/// </summary>
	private IEnumerator ShowFXPASEBubble()
	{
		ZZGUIModifierSprite bubble;
		ZZGUIModifierAlpha bubbleAlpha;
		if (string.Equals(this.type, "Player"))
		{
			bubble = this.sprites["Sprite - DialogSay"];
			bubbleAlpha = this.alphas["Sprite - DialogSay"];
		}
		else
		{
			bubble = this.sprites["Sprite - DialogShout"];
			bubbleAlpha = this.alphas["Sprite - DialogShout"];
		}
		bubble.gameObject.GetComponentInChildren<ZZGUIModifierLabel>().Text = ZZLocalizationManager.Instance.Get(this.text);
		bubble.transform.localPosition = new Vector3(80f, 160f, bubble.transform.localPosition.z);
		bubbleAlpha.Alpha = 0f;
		// Timeline: hidden for 0.06 s, fade in until 0.12 s, hold until 1.20 s, then fade out by
		// 1.23 s.
		yield return new WaitForSeconds(0.06f);
		HOTween.To(bubbleAlpha, 0.06f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
		yield return new WaitForSeconds(1.14f);
		HOTween.To(bubbleAlpha, 0.03f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// The first tween is absolute (relative false) and the next two are relative. So x goes -300 →
	/// 220 (0.09 s) → 225 (1.12 s) → 425 (0.12 s), while y stays at 160.
	/// </summary>
	private IEnumerator ShowFXPASELabel()
	{
		ZZGUIModifierSprite label;
		if (string.Equals(this.type, "Player"))
		{
			label = this.sprites["Sprite - Label1"];
		}
		else
		{
			label = this.sprites["Sprite - Label2"];
		}
		label.transform.localPosition = new Vector3(-300f, 160f, label.transform.localPosition.z);
		Tweener slideIn = HOTween.To(label.transform, 0.09f, new TweenParms().Prop("localPosition", new Vector3(220f, 160f, label.transform.localPosition.z), false).Ease(EaseType.Linear));
		Tweener drift = HOTween.To(label.transform, 1.12f, new TweenParms().Prop("localPosition", new Vector3(5f, 0f, 0f), true).Ease(EaseType.Linear));
		Tweener slideOut = HOTween.To(label.transform, 0.12f, new TweenParms().Prop("localPosition", new Vector3(200f, 0f, 0f), true).Ease(EaseType.Linear));
		Sequence sequence = new Sequence();
		sequence.Append(slideIn);
		sequence.Append(drift);
		sequence.Append(slideOut);
		sequence.Play();
		yield return null;
	}

	/// <summary>
	/// _param is ignored, and the flash starts with no delay.
	/// </summary>
	public void ShowFXFlash(Hashtable _param)
	{
		base.StartCoroutine(this.ShowFXFlashWithDelay(0f));
	}

	public void ShowFXFlashLong(Hashtable _param)
	{
		base.StartCoroutine(this.ShowFXFlashLongWithDelay(0f));
	}

	/// <summary>
	/// Zeroing the color layer removes any dimming before the flash. Flash alpha rises to 1 over
	/// 0.6 s, the fade-out starts at 0.9 s, and it ends at 1.5 s.
	/// </summary>
	private IEnumerator ShowFXFlashLongWithDelay(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		this.alphas["Sprite - ColorLayer"].Alpha = 0f;
		HOTween.To(this.alphas["Sprite - Flash"], 0.6f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.9f);
		HOTween.To(this.alphas["Sprite - Flash"], 0.6f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// No coroutine is needed because the sequence holds the timing. Alpha jumps to 1, holds 0.09
	/// s, then fades to 0 over 0.09 s, 0.18 s in all.
	/// </summary>
	public void ShowFXRedFlash(Hashtable _param)
	{
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(this.alphas["Sprite - RedFlash"], 0f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear)));
        sequence.AppendInterval(0.09f);
        sequence.Append(HOTween.To(this.alphas["Sprite - RedFlash"], 0.09f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear)));
        sequence.Play();
    }

	/// <summary>
	/// After _delay the color layer is cleared and the flash jumps to 0.5. At _delay + 0.07 s it
	/// starts fading to 0 over 0.09 s.
	/// </summary>
	private IEnumerator ShowFXFlashWithDelay(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		this.alphas["Sprite - ColorLayer"].Alpha = 0f;
		HOTween.To(this.alphas["Sprite - Flash"], 0f, new TweenParms().Prop("Alpha", 0.5f, false).Ease(EaseType.Linear));
		yield return new WaitForSeconds(0.07f);
		HOTween.To(this.alphas["Sprite - Flash"], 0.09f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
	}

	/// <summary>
	/// Being an iterator, calling this alone does nothing; it must be passed to StartCoroutine.
	/// </summary>
	public IEnumerator PlaySEAfterDelay(string _filename, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		ZZSoundManager.Instance.PlayEffect(_filename, false, false, 1f);
	}

	/// <summary>
	/// The parameter table sent with the message is always empty.
	/// </summary>
	private IEnumerator ShowFXSkillReadyWithDelay(float _delay)
	{
		yield return new WaitForSeconds(_delay);
		ZZScene.Instance.BroadCastViewMessage("ShowFXSkillReady", new Hashtable());
	}

	/// <summary>
	/// Only "resourceName" is read from _param. The delay of 0.69 s matches the end of the banner
	/// timeline. Left and right banners appear at 0.24 s, slide until 0.39 s, hold until 0.69 s and
	/// vanish. The portrait shows from 0.24 to 0.69 s. The glow starts fading at 0.39 s and ends at
	/// 0.69 s. So the flash, the clearing of the color layer and the ShowFXSkillReady message all
	/// land as the banners disappear.
	/// </summary>
	public void ShowFXEnemySkillCritical(Hashtable _param)
	{
        this.resourceName = (string)_param["resourceName"];
        ZZSoundManager.Instance.PlayEffect("SE_BT_MessageEnemySkill", false, false, 1f);
        base.StartCoroutine(this.PlaySEAfterDelay("SE_BT_EnemySkillParticle", 0.25f));
        float delay = 0.69f;
        // The color layer jumps to 0.8 at once and is cleared at 0.69 s. ShowFXFlashWithDelay also
        // zeroes it at that moment.
        base.StartCoroutine(this.ShowFXPASEColorLayerWithDelay(delay));
        base.StartCoroutine(this.ShowFXFlashWithDelay(delay));
        base.StartCoroutine(this.ShowFXSkillReadyWithDelay(delay));
        // The portrait alpha is zeroed so the portrait stays hidden until its sequence shows it at
        // 0.24 s.
        this.sprites["Sprite - Portrait"].SpriteName = this.resourceName + "_Normal_P";
        this.alphas["Sprite - Portrait"].Alpha = 0f;
        // Both banners start at (160, 320). The relative slides of -110 and +110 split them apart
        // to x 50 and x 270.
        this.sprites["Sprite - EnemySkillLeft"].transform.localPosition = new Vector3(160f, 320f, this.sprites["Sprite - EnemySkillLeft"].transform.localPosition.z);
        this.sprites["Sprite - EnemySkillRight"].transform.localPosition = new Vector3(160f, 320f, this.sprites["Sprite - EnemySkillRight"].transform.localPosition.z);
        Tweener tweenIn = HOTween.To(this.alphas["Sprite - EnemySkillLeft"], 0f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
        Tweener slide = HOTween.To(this.sprites["Sprite - EnemySkillLeft"].transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(-110f, 0f, 0f), true).Ease(EaseType.Linear));
        Tweener tweenOut = HOTween.To(this.alphas["Sprite - EnemySkillLeft"], 0f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
        Sequence sequence = new Sequence();
        sequence.AppendInterval(0.24f);
        sequence.Append(tweenIn);
        sequence.Append(slide);
        sequence.AppendInterval(0.3f);
        sequence.Append(tweenOut);
        sequence.Play();
        tweenIn = HOTween.To(this.alphas["Sprite - EnemySkillRight"], 0f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
        slide = HOTween.To(this.sprites["Sprite - EnemySkillRight"].transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(110f, 0f, 0f), true).Ease(EaseType.Linear));
        tweenOut = HOTween.To(this.alphas["Sprite - EnemySkillRight"], 0f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
        sequence = new Sequence();
        sequence.AppendInterval(0.24f);
        sequence.Append(tweenIn);
        sequence.Append(slide);
        sequence.AppendInterval(0.3f);
        sequence.Append(tweenOut);
        sequence.Play();
        tweenIn = HOTween.To(this.alphas["Sprite - Portrait"], 0f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
        tweenOut = HOTween.To(this.alphas["Sprite - Portrait"], 0f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
        sequence = new Sequence();
        sequence.AppendInterval(0.24f);
        sequence.Append(tweenIn);
        sequence.AppendInterval(0.45f);
        sequence.Append(tweenOut);
        sequence.Play();
        tweenIn = HOTween.To(this.alphas["Sprite - EnemySkillGlow"], 0f, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.Linear));
        tweenOut = HOTween.To(this.alphas["Sprite - EnemySkillGlow"], 0.3f, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.Linear));
        sequence = new Sequence();
        sequence.AppendInterval(0.24f);
        sequence.Append(tweenIn);
        sequence.AppendInterval(0.15f);
        sequence.Append(tweenOut);
        sequence.Play();
    }

	/// <summary>
	/// Only "skillName" is read from _param. It is a localization key for the bubble text.
	/// </summary>
	public void ShowFXEnemySkillUse(Hashtable _param)
	{
        string skillName = (string)_param["skillName"];
        float duration = 0.3f;
        float labelHoldTime = 0.6f;
        float bubbleFadeTime = 0.12f;
        float bubbleInterval = 0.5f;
        ZZSoundManager.Instance.PlayEffect("SE_UI_SkillAppear", false, false, 1f);
        ZZGUIModifierSprite label = this.sprites["Sprite - Label2"];
        // Both label tweens add +253 to x with EaseInBack, which pulls back slightly before
        // moving. Timeline: x -83 → 170 over 0.3 s, hold 0.6 s, then 170 → 423, ending at 1.2 s.
        label.transform.localPosition = new Vector3(-83f, 255f, label.transform.localPosition.z);
        Tweener tweenIn = HOTween.To(label.transform, duration, new TweenParms().Prop("localPosition", new Vector3(253f, 0f, 0f), true).Ease(EaseType.EaseInBack));
        Tweener tweenOut = HOTween.To(label.transform, duration, new TweenParms().Prop("localPosition", new Vector3(253f, 0f, 0f), true).Ease(EaseType.EaseInBack));
        Sequence sequence = new Sequence();
        sequence.Append(tweenIn);
        sequence.AppendInterval(labelHoldTime);
        sequence.Append(tweenOut);
        sequence.Play();
        // The bubble is found by the same key in alphas and guiObjects. Its timeline: wait 0.5 s,
        // fade in 0.12 s, hold 0.5 s, fade out 0.12 s, ending at 1.24 s.
        this.alphas["Panel - DialogShoutReverse"].Alpha = 0f;
        this.guiObjects["Panel - DialogShoutReverse"].GetComponentInChildren<ZZGUIModifierLabel>().Text = ZZLocalizationManager.Instance.Get(skillName);
        tweenIn = HOTween.To(this.alphas["Panel - DialogShoutReverse"], bubbleFadeTime, new TweenParms().Prop("Alpha", 1f, false).Ease(EaseType.EaseInBack));
        tweenOut = HOTween.To(this.alphas["Panel - DialogShoutReverse"], bubbleFadeTime, new TweenParms().Prop("Alpha", 0f, false).Ease(EaseType.EaseInBack));
        sequence = new Sequence();
        sequence.AppendInterval(bubbleInterval);
        sequence.Append(tweenIn);
        sequence.AppendInterval(bubbleInterval);
        sequence.Append(tweenOut);
        sequence.Play();
        // Both delays equal the label's slide-in time, so the flash and the ShowFXSkillReady
        // message fire just as the label settles at 0.3 s.
        base.StartCoroutine(this.ShowFXFlashWithDelay(duration));
        base.StartCoroutine(this.ShowFXSkillReadyWithDelay(duration));
    }
}
