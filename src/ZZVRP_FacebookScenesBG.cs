/*
 * Sets the localized art and titles of a shared tab bar when its scene starts. Each tab button
 * gets its "on" sprite key if the loaded scene is that tab's scene and its "off" key otherwise, so
 * at most one tab appears selected.
 */
using UnityEngine;
using solvoLix.Manager;
using solvoLix.View;
using solvoLix.Define;
using solvoLix.Data;

public class ZZVRP_FacebookScenesBG : solvoLix.View.ZZViewReceiverPanel 
{
    // Use this for initialization
    void Start () 
    {
        // The localization lookup returns a sprite name, so each language can supply its own
        // button art.
        sprites["Sprite - BackButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("UI_Button_Return");
        // The four comparisons below are exact, case-sensitive matches against the active scene's
        // name, so a scene with any other name shows every tab off.
        string SceneName = Application.loadedLevelName;
        if (SceneName == "FacebookWorldRankingScene")
        {
            sprites["Sprite - WorldRankingButton"].SpriteName  = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_ranking_jp_on");
        }
        else
        {
            sprites["Sprite - WorldRankingButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_ranking_jp_off");
        }
        
        if (SceneName == "FacebookRankingScene")
        {
            sprites["Sprite - RankingButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get ("facebook_tab_friend_jp_on");
        }
        else
        {
            sprites["Sprite - RankingButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_friend_jp_off");
        }
        
        if (SceneName == "FacebookInviteScene")
        {
            sprites["Sprite - InviteButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_invite_jp_on");
        }
        else
        {
            sprites["Sprite - InviteButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_invite_jp_off");
        }
        
        if (SceneName == "FacebookRewardScene")
        {
            sprites["Sprite - RewardButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_reward_jp_on");
        }
        else
        {
            sprites["Sprite - RewardButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get("facebook_tab_reward_jp_off");
        }


        // Each title label is filled only if the panel has it, while the four tab sprites are read
        // without that check.
        if (labels.ContainsKey("Label - PlayerTitle"))
        {
            labels["Label - PlayerTitle"].Text = solvoLix.Manager.ZZLocalizationManager.Instance.Get("Facebook_PlayerTitle");
        }

        if (labels.ContainsKey("Label - DistanceTitle"))
        {
            labels["Label - DistanceTitle"].Text = solvoLix.Manager.ZZLocalizationManager.Instance.Get("Facebook_DistanceTitle");
        }

        if (labels.ContainsKey("Label - RankTitle"))
        {
            labels["Label - RankTitle"].Text = solvoLix.Manager.ZZLocalizationManager.Instance.Get("Facebook_RankTitle");
        }
    }
}
