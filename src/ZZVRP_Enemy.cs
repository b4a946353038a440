/*
 * Plays the enemy side of the battle screen: each public ShowFX or Process method runs one short
 * visual or sound effect on the enemy sprite and its overlays, using HOTween tweens and sequences,
 * Invoke delays or coroutines. Methods that take a Hashtable read one expected key from it
 * ("ResourceName", "Damage", "stunCount" or "type"). LoadEnemySprite stores resourceName, which
 * ShowFXAttackFade later reuses for its afterimage, so an encounter or restore call should come
 * before the attack effects. Sprites, alphas, labels and guiObjects are name-keyed lookups
 * inherited from ZZViewReceiverPanel, and every spawned clone is parented under this panel or its
 * parent and destroyed on a timer.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

using solvoLix.View;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.GUI;

public class ZZVRP_Enemy : ZZViewReceiverPanel {
	/// <summary>
	/// Prefabs cloned per effect: the slash for hits, damageLabel and missLabel for the floating
	/// text, spriteEnemy for the attack afterimage, and dialogPanel for enemy speech.
	/// </summary>
	public GameObject slashParticle = null;
	public GameObject damageLabel = null;
	public GameObject missLabel = null;
	public GameObject spriteEnemy = null;
	public GameObject dialogPanel = null;

	/// <summary>
	/// Base sprite name set by LoadEnemySprite. While it is still null, concatenation in C# yields
	/// just "_Normal".
	/// </summary>
	private string resourceName = null;

	void Start() {
		// Sets the localized win banner art once, so the banner revealed by ProcessEnemyDead is
		// already correct.
		this.sprites["Sprite - MessageWin"].SpriteName = ZZLocalizationManager.Instance.Get("BMSG_JP_Win");
	}

	void LoadEnemySprite(Hashtable _param) {
		this.resourceName = (string)_param["ResourceName"];
		
		ZZGUIModifierSprite sprite = this.sprites["Sprite - Enemy"];
		// For a ResourceName of "Slime" this selects "Slime_Normal". A missing key casts to null
		// and selects "_Normal".
		sprite.SpriteName = this.resourceName + "_Normal";
	}
	
	public void ShowFXNormalEncount_Enemy(Hashtable _param) {
        LoadEnemySprite(_param);
		ZZGUIModifierSprite sprite   = this.sprites["Sprite - Enemy"];
		ZZGUIModifierAlpha  spriteAlpha = this.alphas["Sprite - Enemy"];

		// A zero-duration tween snaps the sprite to black, alpha rises over 0.03s, it waits 0.39s,
		// then it brightens to white over 0.15s, for a silhouette reveal of about 0.57s.
		Tweener toBlack = HOTween.To(sprite, 0, new TweenParms().Prop("Color", Color.black).Ease(EaseType.Linear));
        Tweener fadeIn = HOTween.To(spriteAlpha, .03f, new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));
        Tweener toWhite = HOTween.To(sprite, 0.15f, new TweenParms().Prop("Color", Color.white).Ease(EaseType.Linear));
		
		Sequence sequence = new Sequence();
		sequence.Append(toBlack);
		sequence.Append(fadeIn);

		sequence.AppendInterval(0.39f);

		sequence.Append(toWhite);

		sequence.Play();
	}

	public void ShowFXSurpriseEncount_Enemy(Hashtable _param) {
        LoadEnemySprite(_param);
		ZZGUIModifierSprite sprite   = this.sprites["Sprite - Enemy"];
		ZZGUIModifierAlpha  spriteAlpha = this.alphas["Sprite - Enemy"];

		// These two tweens run outside the sequence: the relative move (true flag) lifts the
		// sprite 200 units, while alpha fades in alongside.
		HOTween.To(sprite.transform, 0,    new TweenParms().Prop("localPosition", new Vector3(0, 200, 0), true).Ease(EaseType.Linear));
        HOTween.To(spriteAlpha, .03f, new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));

		// The target is computed when this line runs: x is set to 160, y is the current y plus
		// 120, and z is kept.
		Tweener drop = HOTween.To(sprite.transform, 0.09f, new TweenParms().Prop("localPosition", new Vector3(160, sprite.transform.localPosition.y + 120, sprite.transform.localPosition.z)).Ease(EaseType.Linear));
		
		// Appended after the drop, so the vertical jolt begins only when the sprite lands.
		Tweener shake = HOTween.Shake(sprite.transform, 0.09f, "localPosition", new Vector3(0, 20, 0), 0.1f, 0.12f); 
		
		Sequence sequence = new Sequence();
		sequence.Append(drop);
		sequence.Append(shake);
		sequence.Play();
	}

	public void ShowFXRestoreBattle(Hashtable _param) {
        LoadEnemySprite(_param);
		ZZGUIModifierSprite sprite   = this.sprites["Sprite - Enemy"];
		ZZGUIModifierAlpha  spriteAlpha = this.alphas["Sprite - Enemy"];

        // Resetting alpha first makes the fade start from invisible even if the sprite was
        // showing.
        spriteAlpha.Alpha = 0;
		HOTween.To(spriteAlpha, 0.15f, new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));
	}

	public void ShowFXEnemyHit(Hashtable _param) {
		// Other views get a screen flash, then the slash spawns, then the sprite shakes for 0.3s
		// with up to 100 units of travel.
		ZZScene.Instance.BroadCastViewMessage("ShowFXFlash", new Hashtable());
		this.ShowFXHitPlayer();

		ZZGUIModifierSprite sprite = this.sprites["Sprite - Enemy"];
		HOTween.Shake(sprite.transform, 0.3f, "localPosition", new Vector3(100, 100, 0), 0.1f, 0.12f); 

		// "Damage" must hold a boxed int. Any other boxed numeric type throws
		// InvalidCastException, and a missing key throws NullReferenceException on unboxing.
		int damage = (int)_param["Damage"];

		StartCoroutine(this.ShowFXDamage(damage));
	}

	/// <summary>
	/// Timeline: the label fades in and rises for 0.15s, fades out and rises again at 0.6s, and is
	/// destroyed at 1.5s. It also plays the player attack sound, so partner hits hear it too.
	/// </summary>
	IEnumerator ShowFXDamage(int damage) {
		GameObject objDamageLabel = (GameObject)Instantiate(this.damageLabel);
		objDamageLabel.transform.parent = this.transform;
		objDamageLabel.transform.localPosition = new Vector3(0, -10, -1);

		ZZGUIModifierLabel label = objDamageLabel.GetComponent<ZZGUIModifierLabel>();
		label.Text = damage.ToString();

		label.Alpha = 0;
		ZZSoundManager.Instance.PlayEffect("SE_BT_PlayerAttack");
		HOTween.To(label, 0.15f, new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));
		// A relative move. Together with the second one it takes the label from y -10 to y 10.
		HOTween.To(objDamageLabel.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 10, 0), true).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.6f);

		HOTween.To(label, 0.15f, new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear));
		HOTween.To(objDamageLabel.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 10, 0), true).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.9f);

		Destroy(objDamageLabel);
	}

	public void ShowFXEnemyHitPartner(Hashtable _param) {
		ZZScene.Instance.BroadCastViewMessage("ShowFXFlash", new Hashtable());
		this.ShowFXHitPartner();

		ZZGUIModifierSprite sprite = this.sprites["Sprite - Enemy"];
		HOTween.Shake(sprite.transform, 0.3f, "localPosition", new Vector3(100, 100, 0), 0.1f, 0.12f); 
		
		int damage = (int)_param["Damage"];
		
		StartCoroutine(this.ShowFXDamage(damage));

		// StartCoroutine runs ShowFXDamage up to its first yield right away, so the player attack
		// sound starts before this partner sound.
		ZZSoundManager.Instance.PlayEffect("SE_BT_PartnerAttack");
	}

	public void ShowFXHitPlayer() {
		// The slash sits at z -1, in front of the enemy, and removes itself after 2 seconds.
		GameObject slash = (GameObject)Instantiate(this.slashParticle);
		slash.transform.parent = this.transform;
		slash.transform.localPosition = new Vector3(0, 0, -1);

		Destroy(slash, 2f);	
	}

	public void ShowFXHitPartner() {
		// Same slash as ShowFXHitPlayer. The only difference is the caller, which plays its own
		// sound.
		GameObject slash = (GameObject)Instantiate(this.slashParticle);
		slash.transform.parent = this.transform;
		slash.transform.localPosition = new Vector3(0, 0, -1);

		Destroy(slash, 2f);
	}

	public void ShowFXHitPartnerSkill(Hashtable _param) {
		ZZSoundManager.Instance.PlayEffect("SE_BT_PartnerSkillAttack", true);
		
		// These effect objects are only switched on here. SetActive(true) on an already active
		// object changes nothing.
		this.guiObjects["FX_Attack_Partner"].SetActive(true);
		this.guiObjects["FX_Activate_Partner"].SetActive(true);

		GameObject slash = (GameObject)Instantiate(this.slashParticle);
		slash.transform.parent = this.transform;
		slash.transform.localPosition = new Vector3(0, 0, -1);
		
		Destroy(slash, 2f);

		ZZSoundManager.Instance.PlayEffect("SE_BT_PartnerSkillAttack");
	}
	
	public void ShowFXPartnerMiss() {
		StartCoroutine(this.ShowMissLabel());
		ZZSoundManager.Instance.PlayEffect("SE_BT_PartnerMiss", true);
	}

	/// <summary>
	/// Uses the same timing as ShowFXDamage, but starts at x -45 and shows localized sprite art
	/// instead of a number.
	/// </summary>
	IEnumerator ShowMissLabel() {
		GameObject objMissLabel = (GameObject)Instantiate(this.missLabel);
		objMissLabel.transform.parent = this.transform;
		objMissLabel.transform.localPosition = new Vector3(-45, -10, -1);

		ZZGUIModifierAlpha label = objMissLabel.GetComponent<ZZGUIModifierAlpha>();
		label.Alpha = 0;

		ZZGUIModifierSprite sprite = objMissLabel.GetComponent<ZZGUIModifierSprite>();
		sprite.SpriteName = ZZLocalizationManager.Instance.Get("BMSG_JP_Miss");
		
		HOTween.To(label, 0.15f, new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));
		HOTween.To(objMissLabel.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 10, 0), true).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.6f);

		HOTween.To(label, 0.15f, new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear));
		HOTween.To(objMissLabel.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, 10, 0), true).Ease(EaseType.Linear));

		yield return new WaitForSeconds(0.9f);

		Destroy(objMissLabel);
	}

	public void ShowFXEnemyAttack() {
		// The afterimage appears 0.05s into the shrink. The sprite shrinks to 0.7 over 0.06s,
		// holds for 0.3s, then snaps back to full scale.
		this.Invoke("ShowFXAttackFade", 0.05f);

		ZZGUIModifierSprite sprite   = this.sprites["Sprite - Enemy"];
		Tweener shrink = HOTween.To(sprite.transform, 0.06f, new TweenParms().Prop("localScale", new Vector3(0.7f, 0.7f, 1)).Ease(EaseType.Linear));
		Tweener restore = HOTween.To(sprite.transform, 0, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.Linear));

		Sequence sequence = new Sequence();
		sequence.Append(shrink);
		sequence.AppendInterval(0.3f);
		sequence.Append(restore);
		sequence.Play();
	}

	void ShowFXAttackFade() {
		// Parented to this panel's parent, so the copy is a sibling and unaffected by tweens on
		// the enemy. Placed 3 units lower in z, it fades out while growing to double scale over
		// 0.3s and is destroyed at 0.99s.
		GameObject enemy = (GameObject)Instantiate(this.spriteEnemy);
		enemy.transform.parent = this.transform.parent.transform;
		enemy.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z - 3);

		ZZGUIModifierSprite sprite = enemy.GetComponent<ZZGUIModifierSprite>();
		sprite.SpriteName = this.resourceName + "_Normal";
		
		ZZGUIModifierAlpha spriteAlpha = enemy.GetComponent<ZZGUIModifierAlpha>();
		spriteAlpha.Alpha = 1;
		HOTween.To(spriteAlpha, 0.3f, new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear));
		HOTween.To(enemy.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(2, 2, 1)).Ease(EaseType.Linear));

		Destroy(enemy, 0.99f);
	}
	
	public void ShowFXEnemyAngryBegin() {
		// The afterimage plays at once, and the looping red tint starts 0.3s later.
		this.ShowFXAttackFade();
		this.Invoke("ShowFXAngry", 0.3f);
	}

	void ShowFXAngry() {
		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyAngry");
		ZZGUIModifierSprite sprite = this.sprites["Sprite - Enemy"];

		Tweener tintRed = HOTween.To(sprite, 0.4f, new TweenParms().Prop("Color", new Color(1, 0.5f, 0.5f, 1)).Ease(EaseType.Linear));
		Tweener tintBack = HOTween.To(sprite, 0.4f, new TweenParms().Prop("Color", new Color(1, 1, 1, 1)  ).Ease(EaseType.Linear));

		Sequence sequence = new Sequence();
		// A loop count of -1 repeats forever. Each cycle lasts 0.4 + 0.5 + 0.4 + 0.3 = 1.6s.
		sequence.loops = -1;

		sequence.Append(tintRed);
		sequence.AppendInterval(0.5f);
		sequence.Append(tintBack);
		sequence.AppendInterval(0.3f);

		sequence.Play();
	}
	
	public void ShowFXEnemyDialog(Hashtable _param) {
		GameObject obj = (GameObject)Instantiate(this.dialogPanel);
		obj.transform.parent = this.transform;
		// The dialog sits 60 units below the enemy, and ZZVRP_Dialog reads its content from the
		// same Hashtable.
		obj.transform.localPosition = new Vector3(0, -60, this.transform.localPosition.z - 4);
		
		ZZVRP_Dialog _dialog = obj.GetComponent<ZZVRP_Dialog>();
		_dialog.LoadDialog(_param);
	}
	
	public void ShowFXStunEnemy(Hashtable _param) {
		int stunCount = (int)_param["stunCount"];
		
		// A count of zero or less hides the stun indicator instead of showing "0".
		if(stunCount <= 0) {
			this.HideFXStunEnemy();
			return;
		}
		
		this.labels["TextMesh - StunCount"].Text = stunCount.ToString();
		this.labels["TextMesh - StunCount"].gameObject.SetActive(true);
		this.sprites["Sprite - Stun"].gameObject.SetActive(true);
	}
	
	public void HideFXStunEnemy() {
		this.labels["TextMesh - StunCount"].gameObject.SetActive(false);
		this.sprites["Sprite - Stun"].gameObject.SetActive(false);
	}
	
	public void ShowFXEnemyFlee(Hashtable _param) {
		// Fleeing hides the sprite at once, with no fade, before the vanish effect.
		this.sprites["Sprite - Enemy"].gameObject.SetActive(false);
		this.ShowFXEnemyVanish();
	}

	public void ShowFXEnemyDead() {
		// Stops the sprite's tweens, including the looping rage tint started by ShowFXAngry;
		// without it that endless loop would keep recolouring the dying sprite.
		HOTween.Kill(this.sprites["Sprite - Enemy"]);

		ZZGUIModifierSprite sprite = this.sprites["Sprite - Enemy"];

		// The relative moves of -10, +20 and -10 sum to zero, so the sprite ends where it began.
		// Shake 0.18s, pause 0.15s and fade 0.25s total 0.58s.
		Tweener shakeLeft = HOTween.To(sprite.transform, 0.06f, new TweenParms().Prop("localPosition", new Vector3(-10, 0, 0), true).Ease(EaseType.Linear));
		Tweener shakeRight = HOTween.To(sprite.transform, 0.06f, new TweenParms().Prop("localPosition", new Vector3( 20, 0, 0), true).Ease(EaseType.Linear));
		Tweener shakeBack = HOTween.To(sprite.transform, 0.06f, new TweenParms().Prop("localPosition", new Vector3(-10, 0, 0), true).Ease(EaseType.Linear));
		Tweener fadeOut = HOTween.To(this.alphas["Sprite - Enemy"], 0.25f, new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear));

		Sequence sequence = new Sequence();
		sequence.Append(shakeLeft);
		sequence.Append(shakeRight);
		sequence.Append(shakeBack);

		sequence.AppendInterval(0.15f);

		sequence.Append(fadeOut);

		sequence.Play();
	}

	public void ProcessEnemyDead(Hashtable _param) {
		// 보스전 여부에 따라 분기.
		GameDefine.MonsterType monType = (GameDefine.MonsterType)_param["type"];

		ZZSoundManager.Instance.PlayEffect("SE_BT_EnemyDie");

		ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;

		this.ShowFXEnemyDead();

		ZZScene.Instance.BroadCastViewMessage("ShowFXFlash", new Hashtable());

		// A boss only adds the clear sound. A normal enemy gets a shock flash held 0.15s then
		// faded over 0.15s, and the vanish effect at 0.3s.
		if(monType == GameDefine.MonsterType.MT_Boss) {
			ZZSoundManager.Instance.PlayEffect("SE_BT_BossClear", true);
		}
		else {
			// 일반몹 죽을 때 처리~
			this.alphas["Sprite - Shock"].Alpha = 1.0f;
			HOTween.To(this.alphas["Sprite - Shock"], 0.15f, new TweenParms().Prop("Alpha", 0.0f).Ease(EaseType.Linear).Delay(0.15f));
			this.Invoke("ShowFXEnemyVanish", 0.3f);
		}

        // Alpha is zeroed first so the banner stays hidden through the 0.3s lead-in. It then snaps
        // visible, holds for 0.39s, and collapses its y scale to 0 over 0.21s, ending at 0.9s.
        this.alphas["Sprite - MessageWin"].Alpha = 0.0f;
		Tweener showBanner = HOTween.To(this.alphas["Sprite - MessageWin"],    0,    new TweenParms().Prop("Alpha", 1.0f).Ease(EaseType.Linear));
		Tweener closeBanner = HOTween.To(this.sprites["Sprite - MessageWin"].transform, 0.21f, new TweenParms().Prop("localScale", new Vector3(1, 0, 1)).Ease(EaseType.Linear));

		Sequence sequence = new Sequence();
		sequence.AppendInterval(0.3f);

		sequence.Append(showBanner);
		
		sequence.AppendInterval(0.39f);

		sequence.Append(closeBanner);

		sequence.Play();
	}

	public void ShowFXEnemyVanish() {
		// Also triggered by ShowFXEnemyFlee and, after a 0.3s delay, by ProcessEnemyDead for
		// non-boss enemies.
		this.guiObjects["FX_Monster_Vanish"].SetActive(true);
	}

	public void ShowFXSkillReady(Hashtable _param) {
		// Effects whose animation lives on the child object itself and only needs switching on.
		this.guiObjects["FX_SkillReady"].SetActive(true);
	}
	
	public void ShowFXSkillBurst(Hashtable _param) {
		this.guiObjects["FX_SkillBurst"].SetActive(true);
	}
}
