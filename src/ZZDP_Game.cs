/*
 * Holds the global game session: the player, battle, dungeon, skills, camp and achievements
 * objects, plus flags for UI modes, sound volumes, ad availability and scene routing. Init creates
 * whichever of those objects are still null, sets up achievements and the sound list, re-equips
 * the current partner, resets per-launch flags and fills in defaults for missing player data.
 * SaveGameData and LoadGameData pass the whole instance to the game manager. LoadGameData and
 * ResetGameData replace the singleton instance itself, so references held to the old instance no
 * longer point at the live one.
 */
using UnityEngine;
using System.Collections.Generic;
using solvoLix.Manager;

public class ZZDP_Game : ZZGlobalSingletonData<ZZDP_Game>
{
	public ZZDP_Player player;
	public ZZDP_Battle battle;
	public ZZDP_Dungeon dungeon;
	public ZZDP_Skills skills;
	public ZZDP_Camp camp;
	public ZZDP_Achievements achievements;
	public ZZAdMob admob = new ZZAdMob();

	private GameMode mode;
	public GameMode Mode 
	{
		get { return mode; }
		set { mode = value; }
	}
	
	private GameMode prevMode;
	public GameMode PrevMode 
	{
		get { return prevMode; }
		set { prevMode = value; }
	}

	// Inventory - Enhance & Sell Mode Flag
	private InventoryMode invMode;
	public InventoryMode InvMode 
	{
		get { return invMode; }
		set { invMode = value; }
	}
	
	// Inventory - Sort Method
	private int sortMethod;
	public int SortMethod
	{
		get { return sortMethod; }
		set { sortMethod = value; }
	}

	// Partner - Sort Method
	private int sortMethodPartner;
	public int SortMethodPartner
	{
		get { return sortMethodPartner; }
		set { sortMethodPartner = value; }
	}
	
	// 이전 씬 / 배틀 이후에 어디로 갈건지 체크용도.
	private string prevSceneName = "CampScene";
	public string PrevSceneName
	{
		get { return prevSceneName; }
		set { prevSceneName = value; }
	}
	
	// 배틀 이후 캠핑씬 이동시 "프리젠트 도착" UI 실행용도 체크용
	private bool isPresentMode;
	public bool IsPresentMode
	{
		get { return isPresentMode; }
		set { isPresentMode = value; }
	}
	
	// 인벤 & 파트너 화면에서 올/선택해제 용도
	private bool isAllClick;
	public bool IsAllClick
	{
		get { return isAllClick; }
		set { isAllClick = value; }
	}
	
	// BGM 볼륨
	private float currentBGM = 0.7f;
	public float CurrentBGM
	{
		get { return currentBGM; }
		set { currentBGM = value; }
	}
	
	// SE 볼륨
	private float currentSE = 0.7f;
	public float CurrentSE
	{
		get { return currentSE; }
		set { currentSE = value; }
	}
	
	// 안드로이드 폰의 백버튼 사용 가능 체크
	private bool hasBackButton;
	public bool HasBackButton
	{
		get { return hasBackButton; }
		set { hasBackButton = value; }
	}
	
	// 팝업 체크
	private string popUpCancelFunc;
	public string PopUpCancelFunc
	{
		get { return popUpCancelFunc; }
		set { popUpCancelFunc = value; }
	}
	
	private string prevPopUpCancelFunc;
	public string PrevPopUpCancelFunc
	{
		get { return prevPopUpCancelFunc; }
		set { prevPopUpCancelFunc = value; }
	}
	
	private AdColony.InterstitialAd adColonyAd;
	public AdColony.InterstitialAd AdColonyAd
	{
		get { return adColonyAd; }
		set { adColonyAd = value; }
	}
	
	private string facebookAccessToken;
	public string FacebookAccessToken
	{
		get { return facebookAccessToken; }
		set { facebookAccessToken = value; }
	}

	private GameDefine.LanguageName currentLanguage;
	public GameDefine.LanguageName CurrentLanguage
	{
		get { return currentLanguage; }
		set { currentLanguage = value; }
	}

	/// <summary>
	/// 터치 활성/ 비활성 셋.
	/// </summary>
	/// <param name="_yesno">If set to <c>true</c> yes.</param>
	public void SetTouchEnable( bool _yesno )
	{
		// Toggles the enabled state of the shared tk2d UI manager component. IsTouchEnabled reads
		// the same flag back, so the two always agree.
		tk2dUIManager.Instance.enabled = _yesno;
	}

	public bool IsTouchEnabled()
	{
		return tk2dUIManager.Instance.enabled;
	}

	private bool isTutorialOn;
	public bool IsTutorialOn 
	{
		get { return isTutorialOn; }
		set { isTutorialOn = value; }
	}

	private bool isPublicRewardClaimed;
	public bool IsPublicRewardClaimed
	{
		get { return isPublicRewardClaimed; }
		set { isPublicRewardClaimed = value; }
	}

	private bool isAdColonyAvailable;
	public bool IsAdColonyAvailable
	{
		get { return isAdColonyAvailable; }
		set { isAdColonyAvailable = value; }
	}

	private bool isAdMobAvailable;
	public bool IsAdMobAvailable
	{
		get { return isAdMobAvailable; }
		set { isAdMobAvailable = value; }
	}
	
	private bool isAdColonyConfigured;
	public bool IsAdColonyConfigured
	{
		get { return isAdColonyConfigured; }
		set { isAdColonyConfigured = value; }
	}
	
	private bool isMobvistaAvailable;
	public bool IsMobvistaAvailable
	{
		get { return isMobvistaAvailable; }
		set { isMobvistaAvailable = value; }
	}
	
	/// <summary>
	/// Can be called more than once. Each subsystem is built only when it is null, so loaded
	/// objects survive, but achievements.Init and the flag resets below run on every call.
	/// </summary>
	public void Init()
	{

		// Construct Data
		if( skills == null )
		{
			skills = new ZZDP_Skills();
		}
		
		if( player == null )
		{
			player = new ZZDP_Player();
		}
		
		if( dungeon == null )
		{
			dungeon = new ZZDP_Dungeon();
		}
		
		if( battle == null )
		{
			battle = new ZZDP_Battle();
		}
		
		if( camp == null )
		{
			camp = new ZZDP_Camp();
		}
		
		if(  achievements == null )
		{
			achievements = new ZZDP_Achievements();
		}
		// Runs on every Init, including for a loaded achievements object. The lines after it
		// re-equip the current partner by its own name, which needs player.CurrentPartner to be
		// non-null. They then reset the auto login, tutorial and ad flags to fixed values.
		achievements.Init();

		// Set From Data
		// SoundManager - Sound List Set
		ZZSoundManager.Instance.LoadSoundList(ZZDataContainer_DNG.Instance.Soundlist);
		
		// 기본 파트너 항상 장착
		player.SetCurrentPartnerByName( player.CurrentPartner.Name );
		
		
		// Auto Login Default
		player.AutoLogIn = true;
		
		//Tutorial On Off
		IsTutorialOn = false;
		
		// AdColony Available Init
		IsAdColonyAvailable = false;
		IsAdMobAvailable = false;
		
		
		// A negative crystal count is treated as unset and replaced with 100.
		if( player.Crystal < 0 )
		{
			player.Crystal = 100;
		}
		
		// Saved data may lack this list, so it is created here and later code does not read null.
		if( null == player.InvitedFriends )
		{
			player.InvitedFriends = new List<string> ();
		}
		
		// A null or empty claim list is rebuilt with five false entries. A list that already holds
		// entries is kept as it is, whatever its length.
		if( null == player.InviteRewardClaimed || player.InviteRewardClaimed.Count <= 0 )
		{
			player.InviteRewardClaimed = new List<bool> ();
			player.InviteRewardClaimed.Add (false);
			player.InviteRewardClaimed.Add (false);
			player.InviteRewardClaimed.Add (false);
			player.InviteRewardClaimed.Add (false);
			player.InviteRewardClaimed.Add (false);
		}
	}

	/// <summary>
	/// Pushes the stored volumes into the sound manager. Changing CurrentBGM or CurrentSE alone
	/// does not affect playback until this runs.
	/// </summary>
	public void LoadCurrentSoundVolumes()
	{
		ZZSoundManager.Instance.SetVolumeBGM(CurrentBGM);
		ZZSoundManager.Instance.SetVolumeEffect(CurrentSE);
	}
	
	public void SaveGameData()
	{
		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData( this );
	}
	
	public void LoadGameData()
	{
		// Replaces the singleton with the object the game manager returns. The as cast yields null
		// if that object is not a ZZDP_Game.
		ZZGlobalSingletonData<ZZDP_Game>.Instance = ZZGlobalSingletonData<ZZGameManager>.Instance.LoadGameData( ZZGlobalSingletonData<ZZDP_Game>.Instance ) as ZZDP_Game;
	}
	
	public void ResetGameData()
	{
		// Clears all PlayerPrefs keys, then installs a fresh instance whose subsystem fields stay
		// null until Init is called on it.
		PlayerPrefs.DeleteAll();
		ZZGlobalSingletonData<ZZDP_Game>.Instance = new ZZDP_Game();
	}
}
