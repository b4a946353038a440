/*
 * Runs a modal pop-up panel. ShowPopUp fills in the message, picks the title and footer buttons,
 * and sets each button's handler name. It also records the cancel handler in shared ZZDP_Game
 * data, then tweens the pop-up in and plays a sound. ShowMoreGames swaps in the quit layout.
 * HidePopUp restores the earlier cancel handler and slides the window down, and CompleteHidePopUp
 * then parks the pop-up off screen at a spot that depends on the loaded scene.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using solvoLix.Manager;

public class ZZVRP_PopUp : solvoLix.View.ZZViewReceiverPanel
{
    #region init pop up functions

    #region show pop up

    #region show pop up

    public void ShowPopUp(Hashtable _parameter)
    {
        // prepare labelDesc
        string lDesc = _parameter["msg"] as string;
        // A missing or non-string "msg" becomes null through the as cast, so the label text is set
        // to null.
        labels["Label - Text"].Text = lDesc;

        // prepare data
        var gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        // The standard layout is set again on every show, which undoes any quit layout left by
        // ShowMoreGames.
        guiObjects["Sprite - Body"].SetActive(true);
        guiObjects["Sprite - Footer"].SetActive(true);
        guiObjects["Sprite - BodyQuit"].SetActive(false);
        guiObjects["Sprite - FooterQuit"].SetActive(false);
        guiObjects["Button - MoreGames"].SetActive(false);

        // choose OK/YES/NO button
        if (_parameter.ContainsKey("isYesNo"))
        {
            // This cast throws if "isYesNo" holds a non-bool value. Leaving the key out acts like
            // true, so both buttons show.
            bool isYesNo = (bool)_parameter["isYesNo"];
            if (!isYesNo)
            {
                guiObjects["Button - No"].SetActive(false);
                guiObjects["Button - OK"].SetActive(true);

                // When OK is the only button it moves to x 120. When No is also shown, OK sits at
                // x 180.
                guiObjects["Button - OK"].transform.localPosition = new Vector3(120f, 254f, 0f);
            }
            else
            {
                guiObjects["Button - No"].SetActive(true);
                guiObjects["Button - OK"].SetActive(true);

                guiObjects["Button - OK"].transform.localPosition = new Vector3(180f, 254f, 0f);
            }
        }
        else
        {
            guiObjects["Button - No"].SetActive(true);
            guiObjects["Button - OK"].SetActive(true);

            guiObjects["Button - OK"].transform.localPosition = new Vector3(180f, 254f, 0f);
        }

        // show pop up title
        if (_parameter.ContainsKey("isTitleOn"))
        {
            // Only the key's presence is checked, so isTitleOn set to false still shows the title.
            guiObjects["Sprite - BGTitle"].SetActive(true);
            guiObjects["Sprite - Title"].SetActive(true);

            // titleName is used as a localization key, and the localized string is used as the
            // sprite name.
            sprites["Sprite - Title"].SpriteName = ZZLocalizationManager.Instance.Get((string)_parameter["titleName"]);
        }
        else
        {
            guiObjects["Sprite - BGTitle"].SetActive(false);
            guiObjects["Sprite - Title"].SetActive(false);
        }

        if (_parameter.ContainsKey("onClickOKEvent"))
        {
            guiObjects["Button - OK"].GetComponent<solvoLix.View.ZZViewSender>().functionName = (string)_parameter["onClickOKEvent"];
        }
        else
        {
            // Without a handler name in the parameters, the buttons fall back to OnClickPopUpOK
            // and OnClickPopUpNo.
            guiObjects["Button - OK"].GetComponent<solvoLix.View.ZZViewSender>().functionName = "OnClickPopUpOK";
        }

        if (_parameter.ContainsKey("onClickCancelEvent"))
        {
            guiObjects["Button - No"].GetComponent<solvoLix.View.ZZViewSender>().functionName = (string)_parameter["onClickCancelEvent"];
        }
        else
        {
            guiObjects["Button - No"].GetComponent<solvoLix.View.ZZViewSender>().functionName = "OnClickPopUpNo";
        }

        if (gameData.PopUpCancelFunc != null)
        {
            // The current cancel handler is saved so that HidePopUp on a pop-up opened over
            // another can restore it. Only one earlier level is kept, so a third nested pop-up
            // overwrites it.
            gameData.PrevPopUpCancelFunc = gameData.PopUpCancelFunc;
        }

        // Cancel maps to No when No is visible, else to OK. For example, an OK-only pop-up runs
        // its OK handler on cancel.
        if (guiObjects["Button - No"].activeSelf)
        {
            gameData.PopUpCancelFunc = guiObjects["Button - No"].GetComponent<solvoLix.View.ZZViewSender>().functionName;
        }
        else
        {
            gameData.PopUpCancelFunc = guiObjects["Button - OK"].GetComponent<solvoLix.View.ZZViewSender>().functionName;
        }
			
		// moving anim
		ZZTweener.MoveTo(transform,
		                 .12f,
		                 new Vector3(0, -700, 0),
                         0,
                         true,
		                 EaseType.Linear,
		                 0,
		                 LoopType.Yoyo);

        // sfx
        ZZSoundManager.Instance.PlayEffect("SE_UI_PopUp", false, false, 1f);
    }

    public void ShowMoreGames(Hashtable _parameter)
    {
        guiObjects["Sprite - Body"].SetActive(false);
        guiObjects["Sprite - Footer"].SetActive(false);
        guiObjects["Sprite - BodyQuit"].SetActive(true);
        guiObjects["Sprite - FooterQuit"].SetActive(true);
        guiObjects["Button - MoreGames"].SetActive(true);
    }
    #endregion

    #region hide pop up
    public void HidePopUp(Hashtable _parameter)
    {
        // prepare data
        var gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        // If a saved handler exists, it becomes current again and the saved slot is cleared.
        // Otherwise both are cleared.
        if (gameData.PrevPopUpCancelFunc != null)
        {
            gameData.PopUpCancelFunc = gameData.PrevPopUpCancelFunc;
            gameData.PrevPopUpCancelFunc = null;
        }
        else
        {
            gameData.PopUpCancelFunc = null;
            gameData.PrevPopUpCancelFunc = null;
        }

        // The window eases down to y -700 over 0.45 s, and CompleteHidePopUp runs once the tween
        // finishes.
        HOTween.To(guiObjects["Panel - Window"].transform,
                   0.45f,
                   new TweenParms().
                   Prop("localPosition", new Vector3(0.0f, -700.0f, -2.0f)).
                   Ease(EaseType.EaseInBack).
                   OnComplete(CompleteHidePopUp));
    }

    public void CompleteHidePopUp()
    {
        // The window goes back to its resting position, so the next show starts from the centered
        // layout.
        guiObjects["Panel - Window"].transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);

        // A zero-length tween moves the pop-up at once, keeping its z. In TitleScene it parks at
        // (-160, 460), and in other scenes at (0, 700).
        if (Application.loadedLevelName == "TitleScene")
        {
            ZZTweener.MoveTo(transform,
                             0.0f,
                             new Vector3(-160, 460, transform.localPosition.z),
                             0,
                             false,
                             EaseType.Linear,
                             0,
                             LoopType.Yoyo);
        }
        else
        {
            ZZTweener.MoveTo(transform,
                             0.0f,
                             new Vector3(0, 700, transform.localPosition.z),
                             0,
                             false,
                             EaseType.Linear,
                             0,
                             LoopType.Yoyo);
        }

    }
    #endregion
    #endregion

    #endregion
}
