/*
 * Sets up the camp or dungeon background. Start fills the menu button sprites with localized
 * names. ShowCampBG either fades in and animates the Tys panel over the camp screen, or switches
 * to the dungeon panels and runs a short reveal for Tys. Both paths end with Tys bobbing in an
 * endless yoyo and an eye blink that keeps rescheduling itself.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.View;
using UnityEngine;

public class ZZVRP_CampBG : ZZViewReceiverPanel
{
    private void Start()
    {
        // Each sprite name is looked up through ZZLocalizationManager by key rather than written
        // here directly.
        const string TextPrefix = "UI_CampMenu_";
        ZZGUIModifierSprite sprite;
        sprite = sprites["Sprite - CardsButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Card");
        sprite = sprites["Sprite - CharactersButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Character");
        sprite = sprites["Sprite - ItemsButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Item");
        sprite = sprites["Sprite - PartnersButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Partner");
        sprite = sprites["Sprite - ShopButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Shop");
        sprite = sprites["Sprite - SummonButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Gacha");
        sprite = sprites["Sprite - DungeonButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get(TextPrefix + "Dungeon");
        sprite = sprites["Sprite - EscapeButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get("UI_Menu_Escape");
        sprite = sprites["Sprite - Facebook"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get("button-facebook_rank_jp");
        sprite = sprites["Sprite - AdvertisementButton"];
        sprite.SpriteName = ZZLocalizationManager.Instance.Get("DnG_icon_freecrystal_JP");
    }

    public void ShowCampBG(Hashtable _parameter)
    {
        if (!ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.IsInDungeon)
        {
            ZZTweener.AlphaTo(alphas["Panel - Tys"], 0.2f, 1f, 0f);
            // Loops of -1 with Yoyo bob the panel by the (0, 4, 0) offset and back, with no end.
            ZZTweener.MoveTo(guiObjects["Panel - Tys"].transform, 1.5f, new Vector3(0f, 4f, 0f), 0f, true, EaseType.Linear, -1, LoopType.Yoyo);
            // UnityEngine.Random is spelled out because System is also imported and has its own
            // Random class.
            Invoke("ShowTysEyeBlink", UnityEngine.Random.Range(2f, 5f));
        }
        else
        {
            guiObjects["Panel - CampBG"].SetActive(false);
            guiObjects["Panel - DungeonBG"].SetActive(true);
            guiObjects["Panel - Stamina"].SetActive(false);
            guiObjects["Panel - TopUI"].SetActive(true);
            StartCoroutine(ShowDungeonTysAnim());
        }
    }

    private IEnumerator ShowDungeonTysAnim()
    {
        // Tys is shown at one spot and faded out over the waits. It is then moved to its dungeon
        // position at normal scale and faded back in before the bob starts.
        guiObjects["Panel - Tys"].transform.localPosition = new Vector3(189, 378, -2);
        ZZTweener.AlphaTo(alphas["Panel - Tys"], 0f, 1f, 0f);
        yield return new WaitForSeconds(0.5f);
        ZZTweener.AlphaTo(alphas["Panel - Tys"], 0.2f, 0f, 0f);
        yield return new WaitForSeconds(0.3f);
        guiObjects["Panel - Tys"].transform.localPosition = new Vector3(154, 422, -2);
        guiObjects["Panel - Tys"].transform.localScale = Vector3.one;
        ZZTweener.AlphaTo(alphas["Panel - Tys"], 0.1f, 1f, 0f);
        yield return new WaitForSeconds(0.1f);
        ZZTweener.MoveTo(guiObjects["Panel - Tys"].transform, 1.5f, new Vector3(0f, 4f, 0f), 0f, true, EaseType.Linear, -1, LoopType.Yoyo);
        Invoke("ShowTysEyeBlink", UnityEngine.Random.Range(2f, 5f));
    }

    private void ShowTysEyeBlink()
    {
        spriteAnimators["Sprite - Eye"].Play("EyeBlink");
        // The blink reschedules itself every 5 to 8 seconds, so one call keeps it going. Each
        // further call to ShowCampBG starts another chain.
        Invoke("ShowTysEyeBlink", UnityEngine.Random.Range(5f, 8f));
    }
}
