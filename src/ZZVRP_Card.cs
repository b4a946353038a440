/*
 * Drives a single card panel. It serves both as a battle card with distance and value labels and
 * as a box card that shows only a face sprite. Other views steer it through SendMessage calls by
 * method name, such as SetIndex, ShowBoxCard, FlipCardBack, ShowFXBlink and ShowFXFlash. Start
 * caches and hides the flash sprite, so ShowFXFlash depends on Start having run.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_Card : ZZViewReceiverPanel
{
    // Share
    public GameObject cardAnimation;

    private const string battleCardPrefix = "Card_Battle_";
    private const string boxCardPrefix = "Card_Box_";

    private ZZGUIModifierSprite spriteFlash;

    // For Card Battle
    private int index;
    public ZZDP_Card.CardBattleType cardType;
    public ZZDP_Card.CardPackType packType;
    public string framePrefix = "Card_Frame_";
    public int cardDistance;
    public int cardValue;

    // For Box Card
    public Tweener actBlink;

    // Methods
    public int Index
    {
        get { return index; }
        set
        {
            // The button index is forwarded to the other components on this GameObject before the
            // field is stored.
            SendMessage("SetButtonIndex", value);
            index = value;
        }
    }

    public void ShowCard(Hashtable _param)
    {
        // The table must hold "Card_Type", "Pack_Type", "Distance" and "Value", each boxed as the
        // exact type it is unboxed to here.
        cardType = (ZZDP_Card.CardBattleType)_param["Card_Type"];
        packType = (ZZDP_Card.CardPackType)_param["Pack_Type"];
        cardDistance = (int)_param["Distance"];

        float enhance = 1f;
        ZZDP_Battle battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
        switch (cardType)
        {
            case ZZDP_Card.CardBattleType.Attack:
                enhance = battle.AttackEnhance;
                break;
            case ZZDP_Card.CardBattleType.Counter:
                enhance = battle.CounterEnhance;
                break;
            case ZZDP_Card.CardBattleType.Heal:
                enhance = battle.HealEnhance;
                break;
            case ZZDP_Card.CardBattleType.Charge:
                enhance = battle.ChargeEnhance;
                break;
        }

        // Example: Value 10, enhance 1.5, SkillRate 1 and ChargeValue 2 give 10 * 1.5 * 1 + 2 =
        // 17, and the int cast cuts off any fraction. Card types outside the switch keep enhance
        // 1.
        cardValue = (int)((int)_param["Value"] * enhance * battle.SkillRate + battle.ChargeValue);

        ZZGUIModifierSprite sprite = sprites["Sprite - BG"];
        sprite.SpriteName = battleCardPrefix + cardType.ToString();
        sprite = sprites["Sprite - Frame"];
        sprite.SpriteName = framePrefix + packType.ToString();

        ZZGUIModifierLabel label = labels["TextMesh - Distance"];
        label.Text = cardDistance.ToString();
        label = labels["TextMesh - Value"];
        label.Text = cardValue.ToString();

        // label now points at the value text, which turns gold whenever SkillRate, enhance or
        // ChargeValue raised the number.
        if (battle.SkillRate > 1f || enhance > 1f || battle.ChargeValue > 0)
        {
            label.Color = new Color32(255, 219, 112, 255);
        }
        else
        {
            label.Color = Color.white;
        }
    }

    public void ShowBoxCard(Hashtable _param)
    {
        ZZDP_Card.CardBoxType type = (ZZDP_Card.CardBoxType)_param["Card_Type"];
        ZZGUIModifierSprite sprite = sprites["Sprite - BG"];
        sprite.SpriteName = boxCardPrefix + type.ToString();
        // Box cards have no frame, distance or value, so those battle-card parts are hidden.
        guiObjects["Sprite - Frame"].SetActive(false);
        guiObjects["TextMesh - Distance"].SetActive(false);
        guiObjects["TextMesh - Value"].SetActive(false);
    }

    public void FlipCardBack(Hashtable _param)
    {
        ZZSoundManager.Instance.PlayEffect("SE_BX_CardFlash");
        // The card is squashed to zero width, swaps to its back at the midpoint through
        // OnComplete, and then widens again. The Sequence runs the second half only after the
        // first.
        Tweener actPart1 = HOTween.To(transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(0, 1, 1), false).Ease(EaseType.Linear).OnComplete(ShowCardBack));
        Tweener actPart2 = HOTween.To(transform, 0.03f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1), false).Ease(EaseType.Linear));
        Sequence act = new Sequence();
        act.Append(actPart1);
        act.Append(actPart2);
        act.Play();
    }

    public void ShowCardBack()
    {
        guiObjects["Sprite - Back"].SetActive(true);
    }

    public void HideCardBack()
    {
        guiObjects["Sprite - Back"].SetActive(false);
    }

    public void FlipBoxCardFront(Hashtable _param)
    {
        // The face sprite is set first while the back still covers it, and the back is hidden once
        // the card is edge-on.
        ShowBoxCard(_param);
        float delay = (float)_param["delay"];
        ZZSoundManager.Instance.PlayEffect("SE_BX_CardFlip");
        Tweener actPart1 = HOTween.To(transform, delay, new TweenParms().Prop("localScale", new Vector3(0, 1, 1), false).Ease(EaseType.Linear).OnComplete(HideCardBack));
        Tweener actPart2 = HOTween.To(transform, delay, new TweenParms().Prop("localScale", new Vector3(1, 1, 1), false).Ease(EaseType.Linear));
        Sequence act = new Sequence();
        act.Append(actPart1);
        act.Append(actPart2);
        act.Play();
    }

    public void SetIndex(int _index)
    {
        Index = _index;
    }

    private void DisableFlashObject()
    {
        spriteFlash.gameObject.SetActive(false);
    }

    public void ShowFXFlash()
    {
        spriteFlash.gameObject.SetActive(true);
        Animation anim = spriteFlash.GetComponent<Animation>();
        // DisableFlashObject is passed as the callback of the FX_Flash animation call.
        StartCoroutine(anim.Play("FX_Flash", true, DisableFlashObject));
    }

    public void RemoveSelf()
    {
        Destroy(gameObject);
    }

    public void ShowFXDiscardCard()
    {
        cardAnimation.GetComponent<Animation>().Play("FX_HandCardDisappear");
    }

    public void DisappearCard()
    {
        // Plays the same disappear animation as ShowFXDiscardCard, but passes RemoveSelf as the
        // callback, and that destroys the card.
        StartCoroutine(cardAnimation.GetComponent<Animation>().Play("FX_HandCardDisappear", true, RemoveSelf));
    }

    public void ShowFxCardAttack()
    {
        StartCoroutine(cardAnimation.GetComponent<Animation>().Play("FX_HandCardDisappear", true, RemoveSelf));
    }

    public void ShowFXDisabled()
    {
        ZZGUIModifierAlpha alpha = alphas["AniAnchor - CardPanel"];
        // The card is dimmed to 0.1 and its collider turned off, so it cannot be touched while
        // disabled.
        alpha.Alpha = 0.1f;
        BoxCollider collider = GetComponent<BoxCollider>();
        collider.enabled = false;
    }

    public void ShowFXEnabled()
    {
        ZZGUIModifierAlpha alpha = alphas["AniAnchor - CardPanel"];
        alpha.Alpha = 1f;
        BoxCollider collider = GetComponent<BoxCollider>();
        collider.enabled = true;
    }

    public void ShowMask()
    {
        guiObjects["Sprite - Mask"].SetActive(true);
    }

    public void HideMask()
    {
        guiObjects["Sprite - Mask"].SetActive(false);
    }

    public void ShowFXBlink()
    {
        guiObjects["Sprite - Blink"].SetActive(true);
        alphas["Sprite - Blink"].Alpha = 0.25f;
        // The blink alpha runs from 0.25 to 0.5 and back, 0.99 seconds each way, with no end.
        actBlink = HOTween.To(alphas["Sprite - Blink"], 0.99f, new TweenParms().Prop("Alpha", 0.5f, false).Ease(EaseType.Linear).Loops(-1, LoopType.Yoyo));
        ZZSoundManager.Instance.PlayEffect("SE_BX_CardFlash");
    }

    public void HideFXBlink()
    {
        guiObjects["Sprite - Blink"].SetActive(false);
        // The alpha is reset to 1 and the looping tween is killed. actBlink must already have been
        // set by ShowFXBlink.
        alphas["Sprite - Blink"].Alpha = 1f;
        actBlink.Kill();
    }

    // Unity Callbacks
    private void Start()
    {
        spriteFlash = sprites["Sprite - Flash"];
        DisableFlashObject();
    }
}
