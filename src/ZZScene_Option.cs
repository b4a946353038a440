/*
 * Drives the option screen: it fills the view with the sound manager's current volumes, sends
 * slider values to both the sound manager and the shared ZZDP_Game data, and handles data reset,
 * coupon entry and language choice. Every view update goes out as a named Hashtable message
 * through BroadCastViewMessage. The coupon InputField is hidden before each popup is shown, and
 * ShowInputField turns it back on after the popup is closed. Reset, coupon rewards, language
 * changes and leaving the screen all call SaveGameData, but volume changes alone wait for
 * OnClickBack.
 */
using UnityEngine;
using solvoLix;
using solvoLix.Scene;
using solvoLix.Manager;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZZScene_Option : ZZScene 
{
    /// <summary>
    /// Hidden whenever a popup opens so it is not shown over the popup, then re-enabled by the
    /// ShowInputField coroutine.
    /// </summary>
    public InputField couponInput;

    /// <summary>
    /// The same Hashtable holding both volumes is passed to UpdateOption and
    /// RefreshSelectedLanguage, so the view gets its starting slider and language state when the
    /// scene loads.
    /// </summary>
    void Start()
    {
        Hashtable msg = new Hashtable();
        msg.Add("seVolume", ZZSoundManager.Instance.currentEffectVolume);
        msg.Add("bgmVolume", ZZSoundManager.Instance.currentBGMVolume);
        BroadCastViewMessage("UpdateOption", msg);
        BroadCastViewMessage("RefreshSelectedLanguage", msg);
    }
    /// <summary>
    /// Runs as the OK handler of the reset popup, because OnClickDataReset passes this method's
    /// name as onClickOKEvent. The game data is reset before the scene change is scheduled.
    /// </summary>
    public void OnClickPopUpDataResetOK(GameObject _obj)
    {
        //Sound Part
        ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");

        ZZGlobalSingletonData<ZZDP_Game>.Instance.ResetGameData();

        //Hide Popup
        BroadCastViewMessage("HidePopUp", new Hashtable());
        StartCoroutine(ShowInputField());

        //Move New Scene
        StartCoroutine(LoadTitleSceneAfterDelay(0.3f));
    }

    /// <summary>
    /// Waits _delay seconds before loading TitleScene. The reset caller passes 0.3.
    /// </summary>
    IEnumerator LoadTitleSceneAfterDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        Application.LoadLevel("TitleScene");
    }
    /// <summary>
    /// Saves before leaving so that volumes changed through OnClickSE and OnClickBGM persist, since
    /// those handlers only set the values.
    /// </summary>
    public void OnClickBack(GameObject _obj)
    {
        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();

        ZZSoundManager.Instance.PlayEffect("SE_UI_Back");
        Application.LoadLevel("CampScene");
    }
    /// <summary>
    /// Applies the value to playback at once and records it in the game data. The value is written
    /// to disk only at the next SaveGameData call.
    /// </summary>
    public void OnClickSE(float _value)
    {
        ZZSoundManager.Instance.SetVolumeEffect(_value);
        ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentSE = _value;
    }

    public void OnClickBGM(float _value)
    {
        ZZSoundManager.Instance.SetVolumeBGM(_value);
        ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentBGM = _value;
    }
    /// <summary>
    /// The popup sent here has no isYesNo entry, unlike the coupon popups, and names
    /// OnClickPopUpOK-style routing through onClickOKEvent.
    /// </summary>
    public void OnClickDataReset(GameObject _obj)
    {
        Hashtable localUserData = new Hashtable();

        // activate PopUpAskNewData

        //Input Field disable
        couponInput.gameObject.SetActive(false);

        //Input Field End

        localUserData.Add("msg", ZZLocalizationManager.Instance.Get("SaveReset_desc"));
        localUserData.Add("onClickOKEvent", "OnClickPopUpDataResetOK");
        BroadCastViewMessage("ShowPopUp", localUserData);

    }

    /// <summary>
    /// There are two coupon paths. The fixed code grants 20 crystals once, guarded by
    /// IsPublicRewardClaimed. Any code listed in ReserveCodes grants P_Sabori and 40 crystals, and
    /// it can grant them only once per player, because a later try finds P_Sabori already in
    /// PartnerPool and shows the duplicate message.
    /// </summary>
    public void OnClickCoupon(GameObject _obj)
    {
        Hashtable localUserData = new Hashtable();

        string userMsg = "Coupon_Invalid_text";
        string fixedCode = "thankyouforpatience";
     
        ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        // string.Equals here is ordinal and case-sensitive, so the input must match the fixed code
        // exactly.
        if (couponInput.text.Equals(fixedCode) == true)
        {
            if (ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPublicRewardClaimed == true)
            {
                couponInput.gameObject.SetActive(false);

                localUserData.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("Coupon_DuplicateCode_text")));
                localUserData.Add("isYesNo", false);
                BroadCastViewMessage("ShowPopUp", localUserData);
            }
            else
            {
                player.Crystal += 20;
                // The flag is set before SaveGameData so that the claimed state is written with
                // the added crystals.
                ZZGlobalSingletonData<ZZDP_Game>.Instance.IsPublicRewardClaimed = true;

                couponInput.gameObject.SetActive(false);

                localUserData.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("_MinusCrystalBugReward_text")));
                localUserData.Add("isYesNo", false);
                BroadCastViewMessage("ShowPopUp", localUserData);

                ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
            }
        }
        else
        {
            if (IsCouponCodeAvailable(couponInput.text) == true)
            {
                // Ownership is checked by partner name, so every reserve code shares the same
                // one-time grant.
                ZZDP_Partner partner = player.PartnerPool.Find(item => string.Equals(item.Name, "P_Sabori"));

                if (partner == null)
                {
                    userMsg = "Coupon_Sabori_text";
                    // Adds the partner and 40 crystals and saves them at once.
                    player.PartnerPool.Add(new ZZDP_Partner("P_Sabori"));
                    player.Crystal += 40;
                    ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
                }
                else
                {
                    userMsg = "Coupon_DuplicateCode_text";
                }

            }
            else
            {
                userMsg = "Coupon_Invalid_text";
            }

            // Every outcome of the reserve-code branch ends here: the input is hidden and a popup
            // shows the localized text for userMsg.
            couponInput.gameObject.SetActive(false);

            //popup 
            localUserData.Add("msg", string.Format(ZZLocalizationManager.Instance.Get(userMsg)));
            localUserData.Add("isYesNo", false);
            BroadCastViewMessage("ShowPopUp", localUserData);
        }
    }

    /// <summary>
    /// Closes any popup through the scene instance and shows the coupon input again after the delay
    /// in ShowInputField.
    /// </summary>
    public void OnClickPopUpOK(GameObject _obj)
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm");
        ZZScene.Instance.BroadCastViewMessage("HidePopUp", new Hashtable());
        StartCoroutine(ShowInputField());
    }

    public void OnClickPopUpNo(GameObject _obj)
    {
        StartCoroutine(ShowInputField());
    }

    /// <summary>
    /// The input returns 0.45 s after the call.
    /// </summary>
    IEnumerator ShowInputField()
    {
        yield return new WaitForSeconds(0.45f);
        couponInput.gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the ReserveCodes text asset on every call and splits it on '\n' only. Each line of a
    /// CRLF file therefore keeps its trailing '\r', which is why the input is matched with '\r'
    /// appended. For example, "AAA\r\nBBB\r\n" splits into "AAA\r", "BBB\r" and "", so "AAA"
    /// matches. A line with no trailing '\r' never matches.
    /// </summary>
    bool IsCouponCodeAvailable(string _inputText)
    {
        TextAsset resource = (TextAsset)Resources.Load("ReserveCodes");
        string[] splitText = resource.text.Split('\n');
        List<string> code = new List<string>(splitText);

        if (code.Contains(_inputText + '\r'))
            return true;

        return false;
    }

    /// <summary>
    /// Only opens or closes the language list. The choice itself is made by the
    /// OnClick&lt;Language&gt; handlers below.
    /// </summary>
    public void OnClickLanguageSelected()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        BroadCastViewMessage("ToggleLanguageList", new Hashtable());
    }

    /// <summary>
    /// Each language handler plays the same sound and passes a name that must equal a
    /// GameDefine.LanguageName member.
    /// </summary>
    public void OnClickEnglish()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("English");
    }

    public void OnClickKorean()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("Korean");
    }

    public void OnClickJapanese()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("Japanese");
    }

    public void OnClickChinese()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("Chinese");
    }

    public void OnClickChineseSimplified()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("ChineseSimplified");
    }

    public void OnClickFrench()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("French");
    }

    public void OnClickGerman()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("German");
    }

    public void OnClickPortuguese()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("Portuguese");
    }

    public void OnClickRussian()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect");

        ProcessLanguageSelect("Russian");
    }

    public void OnClickSpanish()
    {
        ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect"); 

        ProcessLanguageSelect("Spanish");
    }

    /// <summary>
    /// System.Enum.Parse throws ArgumentException if the name is not an exact member name. The
    /// chosen enum is stored in the game data, and its string form is copied to the localization
    /// manager. After saving, the method reloads OptionScene, so the screen is rebuilt in the new
    /// language and Start sends RefreshSelectedLanguage again.
    /// </summary>
    void ProcessLanguageSelect(string _languageName)
    {
        ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentLanguage = 
            (GameDefine.LanguageName)System.Enum.Parse(typeof(GameDefine.LanguageName), _languageName);
        ZZLocalizationManager.Instance.currentLanguage = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentLanguage.ToString();

        Hashtable msg = new Hashtable();
        BroadCastViewMessage("RefreshSelectedLanguage", msg);
        BroadCastViewMessage("HideLanguageList", msg);

        ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();

        Application.LoadLevel("OptionScene");
       
    }
}
