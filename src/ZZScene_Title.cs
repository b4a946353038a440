/*
 * Runs the title screen: on load it restores saved game data, applies its sound volumes and
 * language, and tries a silent Google Play Games sign-in that, on success, logs into PlayFab with
 * the server auth code. Awake sets up analytics and the sign-in platform and starts the login
 * coroutine, which waits past Start so it reads the player restored there. The language buttons
 * play a select sound, store the chosen language and drive the view through broadcast messages.
 * The start button fades to black, then loads a scene chosen from the player's GameStart flag or
 * the saved game mode.
 */
using UnityEngine;
using System.Collections;
using solvoLix.Manager;
using System;

using PlayFab;
using PlayFab.ClientModels;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ZZScene_Title : solvoLix.Scene.ZZScene {
 
	/// <summary>
	/// Set by the first start click and never cleared here, so every later click on this title
	/// screen is ignored.
	/// </summary>
	private bool isStarting = false;

	// Use this for initialization
	void Start () {
		// LoadGameData gets the current instance and its result replaces it. The cast gives null
		// for a result that isn't a ZZDP_Game, so the calls below need LoadGameData to return that
		// type.
		ZZGlobalSingletonData<ZZDP_Game>.Instance = ZZGameManager.Instance.LoadGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance) as ZZDP_Game;

		ZZDP_Game gameData = ZZGlobalSingletonData<ZZDP_Game>.Instance;
		gameData.Init();
		gameData.LoadCurrentSoundVolumes();
		
		// A fresh title screen starts with no back button and no cancel handler for pop-ups.
		gameData.HasBackButton = false;
		gameData.PopUpCancelFunc = null;
		
		//Fill in the PlayFab titleId so you can execute API calls					
		PlayFab.PlayFabSettings.TitleId = "YOUR_TITLE_ID";		//Fill in your TitleID here
		
		// The language restored by LoadGameData (a new game's is the first LanguageName member) sets
		// the localization manager from the enum name so both stay the same.
		solvoLix.Manager.ZZLocalizationManager.Instance.currentLanguage = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentLanguage.ToString();	
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("LoadMainLogo");
	}
	
	private void OnPlayFabLoginSuccess(PlayFab.ClientModels.LoginResult result) {
	    Debug.Log("PlayFab Login Successful");
	}
	
	private void OnPlayFabLoginFailure(PlayFab.PlayFabError error) {
	    Debug.LogWarning("PlayFab Login Failed");
	    // The error report adds the details that the warning line above lacks.
	    Debug.LogError(error.GenerateErrorReport());
	}
	
	void Awake()
	{
		// Plugin setup and the application-start event run in Awake, before Start and before the
		// login coroutine sends its own event.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
		
	
	
	    //Initlialize PlayGamesClientConfiguration
	    PlayGamesClientConfiguration pgcc = new PlayGamesClientConfiguration.Builder().
		AddOauthScope("profile").
		RequestServerAuthCode(false).
		Build();
		
		//Initializing GPG
		PlayGamesPlatform.InitializeInstance(pgcc);

		// Recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		
		StartCoroutine(TryGoogleLogin());
		

	}
	
	IEnumerator TryGoogleLogin() {

		// delay for ad brix log
		yield return new WaitForSeconds(0.5f);

		
		// Read after the wait. The coroutine's first step ran in Awake, but by now Start has
		// replaced the game data instance, so this is the restored player.
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		// Sign-in is tried only when no user is authenticated yet and the saved player allows
		// automatic login; otherwise the coroutine ends without doing anything.
		if (!Social.Active.localUser.authenticated && player.AutoLogIn) {
			Social.Active.localUser.Authenticate((bool success) => {
				if(success) {
						Debug.Log("Google Login Successful");
						player.AutoLogIn = success;
						IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("GoogleLoginSuccess");
						
					    //Get the Google Play Serer auth code
					    string serverAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();
			
					    //Request to log in with google account with the Google Play auth code
						PlayFab.ClientModels.LoginWithGoogleAccountRequest request = new LoginWithGoogleAccountRequest();
						request.TitleId = PlayFab.PlayFabSettings.TitleId;
						request.ServerAuthCode = serverAuthCode;
						// CreateAccount lets PlayFab make a new account when none is linked to
						// this Google account yet.
						request.CreateAccount = true;
						
						PlayFabClientAPI.LoginWithGoogleAccount (request,
						    (LoginResult successLoginResult) => {
						        Debug.Log( "PlayFab Login With Google Success: " + successLoginResult.PlayFabId);
						},
						    (PlayFabError errorResult) => {
						        Debug.Log( "PlayFab Login With Google Failed");
						        Debug.Log(errorResult.GenerateErrorReport());
						});

				}     	
				else{
					// A failed sign-in leaves AutoLogIn unchanged and skips the PlayFab login.
					Debug.Log("Google Login failed");
				}

			});
						
		} 

	}
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The coroutine waits 1.1 seconds, 0.1 more than the 1.0 fade duration, so the fade completes
	/// before the scene load starts.
	/// </summary>
	public IEnumerator TransitionToGame()
	{
		Hashtable args = new Hashtable();
		args.Add("color", Color.black);
		args.Add("duration", 1.0f);
		args.Add("isDeactive", false);
		BroadCastViewMessage("ShowFadeIn", args);
		
		yield return new WaitForSeconds(1.1f);
	
		ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player; 
		
		// With the GameStart flag set, the player goes straight into a freshly prepared dungeon;
		// otherwise the saved game mode picks the scene.
		if(player.CheckForGameFlag("GameStart"))
		{
				ZZDP_Dungeon dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

				// The distance is reset to zero before ProcessWaypoint runs, and the dungeon is
				// prepared before its scene is requested.
				dungeon.WayPointDistance = 0;
				dungeon.ProcessWaypoint();

				dungeon.PrepareDungeon();
				Application.LoadLevel("DungeonScene");

				// This still runs after the load request, because that call returns and the method
				// goes on.
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("GameStart");
		}
		else
		{

				GameMode mode = ZZGlobalSingletonData<ZZDP_Game>.Instance.Mode;
			
				// The Battle, Dungeon, Box and DungeonResult modes each map to their own scene;
				// any other mode loads CampScene.
				if(mode == GameMode.GM_Battle)
					Application.LoadLevel("BattleScene");
				else if(mode == GameMode.GM_Dungeon)
					Application.LoadLevel("DungeonScene");
				else if(mode == GameMode.GM_Box)
					Application.LoadLevel("BoxScene");
				else if(mode == GameMode.GM_DungeonResult)
					Application.LoadLevel("DungeonResultScene");
				else
					Application.LoadLevel("CampScene");
		}
	}
	
	public void OnClickStart()
	{
		// Only the first click starts the transition, so repeated clicks run one fade and scene
		// load.
		if(isStarting)
			return;
		isStarting = true;
		StartCoroutine(TransitionToGame());
	}
	
	#region OnGUI
	public void OnGUI()
	{
		// OnGUI runs for each GUI event, so HideLogo is broadcast again and again while this scene
		// is active.
		BroadCastViewMessage("HideLogo", new Hashtable());
	}

	public void OnClickLanguageOK()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		// Hides the language selection view. The language itself was already stored by
		// ProcessLanguageSelect when its button was clicked.
		BroadCastViewMessage("HideLanguageStart", new Hashtable());
	}
	
	
	public void OnClickEnglish()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("English");
	}
	
	public void OnClickKorean()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Korean");
	}
	
	public void OnClickJapanese()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Japanese");
	}
		 
	public void OnClickChinese()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Chinese");
	}
	 
	public void OnClickChineseSimplified()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("ChineseSimplified");
	}
	
	public void OnClickFrench()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("French");
	}
	
	public void OnClickGerman()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("German");
	}
	
	public void OnClickPortuguese()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Portuguese");
	}
	
	public void OnClickRussian()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Russian");
	}
	
	public void OnClickSpanish()
	{
		solvoLix.Manager.ZZSoundManager.Instance.PlayEffect("SE_UI_MenuSelect", false, false, 1.0f);

		ProcessLanguageSelect("Spanish");
	}
	
	/// <summary>
	/// Every language button calls this. The name must match a GameDefine.LanguageName member
	/// exactly, or Enum.Parse throws ArgumentException before anything changes. For example,
	/// "Korean" becomes LanguageName.Korean, the Korean panel is selected, the OK button is shown,
	/// and the localization manager gets "Korean" back from ToString.
	/// </summary>
	private void ProcessLanguageSelect(string _languageName)
	{
		ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentLanguage = (GameDefine.LanguageName)Enum.Parse(typeof(GameDefine.LanguageName), _languageName);
		
		Hashtable args = new Hashtable();
		args.Add("panelName", _languageName);
		BroadCastViewMessage("SelectPanel", args);
		BroadCastViewMessage("ShowOKButton", new Hashtable());
	
		solvoLix.Manager.ZZLocalizationManager.Instance.currentLanguage = ZZGlobalSingletonData<ZZDP_Game>.Instance.CurrentLanguage.ToString();
	}
	#endregion
}
