/*
 * Runs a tutorial dialog driven by localization entries. A script key such as "Intro_3" is parsed
 * into title, text, window position, speaker sprite and pointer. These are shown by
 * LoadBeforeAnimationResources followed by LoadAfterAnimationResources. The key's number plus one
 * names the next step, which ProcessNextScript either shows or uses to close the tutorial, and
 * IsTutorialOn tracks whether a dialog is up.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using solvoLix.Manager;
using solvoLix.View;

public class ZZVRP_TutorialDialog : ZZViewReceiverPanel
{
    private int index = -1;
    private string title;
    private string text;
    private string characterResource;
    private Vector2 windowPosition = Vector2.zero;
    private Vector2 pointerPosition = Vector2.zero;
    private string nextScript;
    private bool pointerFlip;

    /// <summary>
    /// Key "Intro_3" gives nextScript "Intro_4", and the part after the first underscore must parse
    /// as an int. The localized value is split on '_' into title, text, an "x,y" window position,
    /// the speaker and the pointer, so title and text cannot contain underscores.
    /// </summary>
    private void ParseScript(string _script)
    {
        string[] parser = _script.Split('_');

        nextScript = parser[0] + "_" + (int.Parse(parser[1]) + 1);
        index = int.Parse(parser[1]);
        
        string scriptDetail = ZZLocalizationManager.Instance.Get(_script);
        parser = scriptDetail.Split('_');

        title = parser[0];
        text = parser[1];
        string[] windowxy = parser[2].Split(',');
        windowPosition = new Vector2(int.Parse(windowxy[0]), int.Parse(windowxy[1]));

        // "Tys" uses a fixed sprite and "Partner" the current partner's resource; any other value
        // leaves characterResource null, which hides the character.
        if (parser[3].Equals("Tys"))
        {
            characterResource = "UI_Tys_Tutorial";
        }
        else if (parser[3].Equals("Partner"))
        {
            ZZDP_Partner partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
            characterResource = partner.ResourceName;
        }
        else
        {
            characterResource = null;
        }

        // The pointer field is "x,y,YES" for flipped, with any other third value meaning
        // unflipped. "None" stores the (-255, -255) marker that LoadAfterAnimationResources reads
        // as hidden, so a real pointer cannot be placed at that point.
        if (!parser[4].Equals("None"))
        {
            string[] pointerxyf = parser[4].Split(',');
            pointerPosition = new Vector2(int.Parse(pointerxyf[0]), int.Parse(pointerxyf[1]));
            if (pointerxyf[2].Equals("YES"))
            {
                pointerFlip = true;
            }
            else
            {
                pointerFlip = false;
            }
        }
        else
        {
            pointerPosition = new Vector2(-255, -255);
        }
    }

    public void ProcessNewScript(Hashtable _param)
    {
        string script = (string)_param["script"];
        ParseScript(script);
        ShowNewDialog();
    
        ZZGlobalSingletonData<ZZDP_Game>.Instance.IsTutorialOn = true;
    }

    IEnumerator ShowNewDialogWithDelay()
    {
        LoadBeforeAnimationResources();

        float delay = 0.0f;

        this.transform.localPosition = new Vector3(0, 0, -130);
        ZZTweener.MoveTo(this.transform, delay, new Vector3(0, 0, -130), 0, false, EaseType.Linear, 0, LoopType.Yoyo);

        yield return new WaitForSeconds(delay);

        LoadAfterAnimationResources();
    }

    void ShowNewDialog()
    {
        LoadBeforeAnimationResources();

        this.transform.localPosition = new Vector3(0, 0, -130);

        LoadAfterAnimationResources();
    }

    /// <summary>
    /// Needs an earlier ProcessNewScript or UpdateTutorialDialog, since nextScript starts null. The
    /// tutorial ends when looking up nextScript returns the key string itself; then the character,
    /// background and pointer are hidden and the window moves to y 877.
    /// </summary>
    public void ProcessNextScript(Hashtable _param)
    {
        if (nextScript.Equals(ZZLocalizationManager.Instance.Get(nextScript)))
        {
            guiObjects["Sprite - Character"].SetActive(false);
            guiObjects["Sprite - BG"].SetActive(false);
            guiObjects["Sprite - Pointer"].SetActive(false);

            guiObjects["Panel - Window"].transform.localPosition = new Vector3(0, 877, -2);        

            ZZGlobalSingletonData<ZZDP_Game>.Instance.IsTutorialOn = false;
        }
        else
        {
            Hashtable param = new Hashtable();
            param.Add("script", nextScript);

            UpdateTutorialDialog(param);
            ZZGlobalSingletonData<ZZDP_Game>.Instance.IsTutorialOn = true;
        }
    }

    /// <summary>
    /// Same parse and display as ProcessNewScript, but IsTutorialOn is left unchanged.
    /// </summary>
    public void UpdateTutorialDialog(Hashtable _param)
    {
        string script = (string)_param["script"];
        ParseScript(script);

        LoadBeforeAnimationResources();
        LoadAfterAnimationResources();
    }

    /// <summary>
    /// The texts are set while their labels are hidden, so LoadAfterAnimationResources must follow
    /// to make them visible again.
    /// </summary>
    private void LoadBeforeAnimationResources()
    {
        labels["Label - Title"].Text = title;
        labels["Label - Text"].Text = text;

        guiObjects["Label - Title"].SetActive(false);
        guiObjects["Label - Text"].SetActive(false);

        guiObjects["Panel - Window"].transform.localPosition = new Vector3(windowPosition.x, windowPosition.y, -2);
    }

    private void LoadAfterAnimationResources()
    {
        guiObjects["Label - Title"].SetActive(true);
        guiObjects["Label - Text"].SetActive(true);

        if (pointerPosition == new Vector2(-255, -255))
        {
            guiObjects["Sprite - Pointer"].SetActive(false);
        }
        else
        {
            guiObjects["Sprite - Pointer"].SetActive(true);

            if (pointerFlip)
            {
                // A scale of (-1, -1) mirrors the pointer on both axes, turning it half a turn.
                guiObjects["Sprite - Pointer"].transform.localScale = new Vector3(-1, -1, 1);
            }
            else
            {
                guiObjects["Sprite - Pointer"].transform.localScale = Vector3.one;
            }

            guiObjects["Sprite - Pointer"].transform.localPosition = new Vector3(pointerPosition.x, pointerPosition.y, -2);
        }

        if (characterResource != null)
        {
            guiObjects["Sprite - Character"].SetActive(true);
            sprites["Sprite - Character"].SpriteName = characterResource;
        }
        else
        {
            guiObjects["Sprite - Character"].SetActive(false);
        }

        guiObjects["Sprite - BG"].SetActive(true);
    }
}
