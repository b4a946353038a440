/*
 * Runs the after-battle sequence as a chain of coroutines. Each step either shows one reward or
 * notice and stops, or starts the next step at once. The order is cleanup, enemy death or flee,
 * loot, player level-up, partner level-up or limit break, partner drop, distance unlock, phoenix,
 * waypoint, first-clear crystals, ending, and finally the scene change in ProcessBattleEnd. When a
 * step shows a panel it turns touch on; the matching OnClick handler hides the panel and resumes
 * the chain 0.6 seconds later at the next step. Game state is read from and written to the shared
 * ZZDP_Game singleton, and view changes go out as named broadcasts through ZZScene.
 */
using UnityEngine;
using System.Collections;
using IgaworksUnityAOS;

using solvoLix.FSM;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZFSM_BattleEnd : ZZFSMState {

	/// <summary>
	/// Progress flags for the reward chain. bPartnerObtain is set when a dropped partner is shown
	/// and cleared in ProcessUnlock. bPhoenixObtain is set when the phoenix is granted and cleared
	/// in ProcessReview. bEndingScene is set when the ending is shown. bSeraphObtain and
	/// bSaboriObtain are only ever cleared in this class.
	/// </summary>
	private bool bPartnerObtain;
	private bool bSeraphObtain;
	private bool bSaboriObtain;
	private bool bPhoenixObtain;
	private bool bEndingScene;
	/// <summary>
	/// Index of the skill panel the player last clicked. OnClickSkillPanel sets it and
	/// OnClickPlayerLevelUpOK reads it; it starts at -1 before any click.
	/// </summary>
	private int playerSkillIndex = -1;

	/// <summary>
	/// Entry point of the state: starts the chain at ProcessBattleCleanup, which reaches every
	/// later step through nested coroutines.
	/// </summary>
	public override void StateStart ()
	{
		Debug.Log ("battle end");
		GGManager.Log ("战斗结束");
		base.StartCoroutine (ProcessBattleCleanup ());
	}

	public override void StateEnd ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	#region COROUTINE
	/// <summary>
	/// Fades the screen to black over 1 second, then waits 1.1 seconds, a little longer than the
	/// fade, so the result scene loads only after the screen is dark.
	/// </summary>
	private IEnumerator TransitionToDungeonResultScene()
	{
		Hashtable _data;
		_data = new Hashtable ();
		_data.Add ("color", Color.black);
		_data.Add ("duration", 1.0f);
		_data.Add ("isDeactive", false);
		ZZScene.Instance.BroadCastViewMessage ("ShowFadeIn", _data);

		yield return new WaitForSeconds(1.1f);

		Application.LoadLevel("DungeonResultScene");
	}

	private void TransitionToDungeonScene()
	{
		Application.LoadLevel ("DungeonScene");
	}

	private void TransitionToCampScene()
	{
		Application.LoadLevel ("CampScene");
	}

	#endregion

	#region INTERACTIONS
	/// <summary>
	/// Records the chosen level-up skill and highlights its panel. The choice is applied only when
	/// OnClickPlayerLevelUpOK runs, so the player can click other panels before confirming.
	/// </summary>
	public void OnClickSkillPanel(int _index)
	{
		// Each popup handler with this check returns early while the component is disabled, so
		// clicks are ignored when this state is not active.
		if (!base.enabled) {
			return;
		}

		Debug.Log ("OnClickSkillPanel: " + _index);

		playerSkillIndex = _index;

		Hashtable _data = new Hashtable ();
		_data.Add ("index", _index);
		ZZScene.Instance.BroadCastViewMessage ("SelectPlayerLevelUpPanel", _data);
	}

	public void OnClickPlayerLevelUpOK()
	{
		if (!base.enabled) {
			return;
		}

		// Adds the skill at playerSkillIndex from the level-up pool, then refreshes HP and the
		// active skill list so the view shows the new stats.
		ZZDP_Skill _skill = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.GetLevelUpSkillAtIndex (playerSkillIndex);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.AddLevelUpSkillWithIndex (playerSkillIndex);

		Hashtable _data = new Hashtable ();
		ZZScene.Instance.BroadCastViewMessage ("HidePlayerLevelUpPanel", _data);

		_data = new Hashtable ();
		_data.Add ("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.MaxHP);
		_data.Add ("currentHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentHP);
		_data.Add ("activeSkills", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ActiveSkills);
		ZZScene.Instance.BroadCastViewMessage ("RefreshPlayerStatus", _data);

		// Resumes the chain at the partner level-up step after the panel has had 0.6 seconds to
		// hide.
		base.StartCoroutine (ProcessPartnerLevelUp (0.6f));
	}

	/// <summary>
	/// The level-up path and the limit-break path show the same popup, so this one handler resumes
	/// at the partner drop step for either.
	/// </summary>
	public void OnClickPopUpOKLevelUp(GameObject _obj)
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HidePartnerLevelUp", new Hashtable ());
		base.StartCoroutine (ProcessPartnerObtain (0.6f));
	}

	/// <summary>
	/// OK on the distance-unlock popup from ProcessUnlock continues with the phoenix check.
	/// </summary>
	public void OnClickPopUpUnlock()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
		base.StartCoroutine (ProcessPhoenixObtain (0.6f));
	}

	/// <summary>
	/// OK on the phoenix popup continues through ProcessReview to the waypoint step.
	/// </summary>
	public void OnClickPopUpPhoenixUnlock()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
		base.StartCoroutine (ProcessReview (0.6f));
	}

	/// <summary>
	/// OK on the popup from ProcessChallengeObtain skips every other step and goes straight to
	/// ProcessBattleEnd.
	/// </summary>
	public void OnClickPopUpChallengeUnlock()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
		base.StartCoroutine (ProcessBattleEnd (0.6f));
	}

	/// <summary>
	/// Closes the waypoint confirmation and moves on to the first-clear crystal check.
	/// </summary>
	public void OnClickPopUpWaypoint()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HideWaypointPopUp", new Hashtable ());
		base.StartCoroutine (ProcessCrystalObtain (0.6f));
	}

	/// <summary>
	/// Closes the crystal popup and moves on to the ending check.
	/// </summary>
	public void OnClickPopUpCrystal()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HideCrystalPopUp", new Hashtable ());
		base.StartCoroutine (ProcessEndingScene (0.6f));
	}

	/// <summary>
	/// Opens the app's store listing before closing the popup. Both review handlers continue at the
	/// waypoint step, so the chain goes on whichever button is pressed.
	/// </summary>
	public void OnClickPopUpReviewOK()
	{
		if (!base.enabled) {
			return;
		}

		Application.OpenURL ("market://details?id=com.example.dungeonandgirlsunity");
		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
		base.StartCoroutine (ProcessWaypointObtain (0.6f));
	}

	public void OnClickPopUpReviewCancel()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
		base.StartCoroutine (ProcessWaypointObtain (0.6f));
	}

	/// <summary>
	/// Closing the ending screen leads to ProcessBattleEnd and the scene change.
	/// </summary>
	public void OnClickEnding()
	{
		if (!base.enabled) {
			return;
		}

		ZZScene.Instance.BroadCastViewMessage ("HideEnding", new Hashtable ());
		base.StartCoroutine (ProcessBattleEnd (0.6f));
	}

	/// <summary>
	/// OK and Back both close the partner view shown by ProcessPartnerObtain and continue at the
	/// unlock step.
	/// </summary>
	public void OnClickOK()
	{
		ZZScene.Instance.BroadCastViewMessage ("HidePartnerGetScene", new Hashtable ());
		base.StartCoroutine (ProcessUnlock (0.6f));
	}

	public void OnClickBack()
	{
		ZZScene.Instance.BroadCastViewMessage ("HidePartnerStatus", new Hashtable ());
		base.StartCoroutine (ProcessUnlock (0.6f));
	}
	#endregion

	/// <summary>
	/// Runs when a boss in a challenge dungeon is cleared. It cleans up battle and dungeon data,
	/// saves, then loads the camp scene; the save comes before the load so the stored data already
	/// includes the exit.
	/// </summary>
	private void ProcessDungeonExit()
	{
		ZZDP_Game _game = ZZGlobalSingletonData<ZZDP_Game>.Instance;

		_game.battle.ProcessBattleCleanup ();
		_game.dungeon.ProcessDungeonExit ();

		_game.SaveGameData ();

		TransitionToCampScene ();
	}

	/// <summary>
	/// First step of the chain. A fleeing enemy gets no death effect and no loot: after 0.9 seconds
	/// the chain jumps to ProcessBattleEnd. Otherwise the death effect for the battle type plays,
	/// and loot starts 1.2 seconds later.
	/// </summary>
	private IEnumerator ProcessBattleCleanup()
	{
		ZZDP_Skills _skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		ZZDP_Battle _battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;

		// Cleanup runs before the flee check, so it happens on both paths.
		_battle.ProcessBattleCleanup ();

		if (_skills.EnemySkill == EnemySkillType.kEnemySkillType_Flee) {
			yield return new WaitForSeconds (0.9f);

			base.StartCoroutine (ProcessBattleEnd (0f));
			yield break;
		}

		Hashtable _data = new Hashtable ();
		_data.Add ("type", _battle.Type);
		ZZScene.Instance.BroadCastViewMessage ("ProcessEnemyDead", _data);

		yield return new WaitForSeconds (1.2f);

		base.StartCoroutine (ProcessLoot (0f));
	}

	/// <summary>
	/// Builds the partner level-up popup from the partner's current stats and the values battle
	/// stored before the fight, so the view can show before and after.
	/// </summary>
	private void ShowPartnerLevelUp()
	{
		ZZDP_Player _player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Battle _battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Partner _partner = _player.CurrentPartner;

		// Limit break is reported whenever the partner has any limit-break level, not only one
		// gained in this battle.
		bool _isLimitBreak = _partner.LimitBreakLevel > 0;
		// An affection rank counts as gained only if this battle crossed its threshold. With
		// LikeLevel 10, a previous level of 9 and a current level of 11, the Like flag is true; a
		// previous level of 10 would make it false.
		bool _isAffectionUpLike = _partner.Level >= _partner.LikeLevel && _battle.PrevPartnerLevel < _partner.LikeLevel;
		bool _isAffectionUpLove = _partner.Level >= _partner.LoveLevel && _battle.PrevPartnerLevel < _partner.LoveLevel;
		// When one battle crosses both thresholds, only Love is reported. This also keeps the Like
		// and Love blocks below from both adding skillName, which Hashtable.Add would reject as a
		// duplicate key.
		if (_isAffectionUpLove)
			_isAffectionUpLike = false;

		Debug.Log (_isAffectionUpLove + " " + _isAffectionUpLike);

		Hashtable _data = new Hashtable ();
		_data.Add ("isLimitBreak", _isLimitBreak);
		_data.Add ("isAffectionUpLike", _isAffectionUpLike);
		_data.Add ("isAffectionUpLove", _isAffectionUpLove);
		_data.Add ("level", _partner.Level);
		_data.Add ("attack", _partner.Attack);
		_data.Add ("hp", _partner.HP);
		_data.Add ("prevLevel", _battle.PrevPartnerLevel);
		_data.Add ("prevAttack", _battle.PrevPartnerAttack);
		_data.Add ("prevHp", _battle.PrevPartnerHP);
		_data.Add ("resource", _partner.ResourceName);
		_data.Add ("name", _partner.Name);

		// The affection suffix depends on the current level alone, with Love overriding Like. With
		// LikeLevel 10, LoveLevel 20 and level 15 it is _Like.
		string _affection = "_Normal";
		if (_partner.Level >= _partner.LikeLevel) {
			_affection = "_Like";
		}
		if (_partner.Level >= _partner.LoveLevel) {
			_affection = "_Love";
		}
		_data.Add ("affection", _affection);

		if (_isAffectionUpLike) {
			_data.Add ("skillName", _partner.LikeSkill);
			_data.Add ("skillValue", _partner.LikeSkillRate);
			_data.Add ("hasLikeSkill", true);
			_data.Add ("hasLoveSkill", false);
		}

		if (_isAffectionUpLove) {
			// A partner whose LoveSkill is "None" shows its Like skill when it reaches Love.
			if (_partner.LoveSkill == "None") {
				_data.Add ("skillName", _partner.LikeSkill);
				_data.Add ("skillValue", _partner.LikeSkillRate);
				_data.Add ("hasLoveSkill", false);
				_data.Add ("hasLikeSkill", true);
			} else {
				_data.Add ("skillName", _partner.LoveSkill);
				// The Love skill's value comes from LoveSkillCountBase, while the Like skill uses
				// its rate.
				_data.Add ("skillValue", _partner.LoveSkillCountBase);
				_data.Add ("hasLikeSkill", false);
				_data.Add ("hasLoveSkill", true);
			}
		}

		ZZScene.Instance.BroadCastViewMessage ("ShowPartnerLevelUp", _data);
		// Touch is turned on so the popup's OK, handled by OnClickPopUpOKLevelUp, can be pressed.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);
	}

	private IEnumerator ProcessPartnerLevelUp(float _delay)
	{
		Debug.Log ("ProcessPartnerLevelUp");

		yield return new WaitForSeconds (_delay);

		// The level-up popup appears only if the partner's level rose during this battle;
		// otherwise the limit-break check runs.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.PrevPartnerLevel < ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.Level) {
			ShowPartnerLevelUp ();
		} else {
			base.StartCoroutine (ProcessPartnerLimitBreak (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessPartnerLimitBreak(float _delay)
	{
		Debug.Log ("ProcessPartnerLimitBreak");

		yield return new WaitForSeconds (_delay);

		// battle.ProcessPartnerLimitBreak decides whether a limit break happened; when it did, the
		// same popup as for a level-up is shown.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.ProcessPartnerLimitBreak ()) {
			ShowPartnerLevelUp ();
		} else {
			base.StartCoroutine (ProcessPartnerObtain (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessPartnerObtain(float _delay)
	{
		Debug.Log ("ProcessPartnerObtain");

		yield return new WaitForSeconds (_delay);

		ZZDP_Partner _partner = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.DropPartner;
		// A partner dropped by the enemy first gets a title effect, then the summon view 0.99
		// seconds later. Without a drop, the chain goes straight to the unlock step.
		if (_partner != null) {
			ZZSoundManager.Instance.PlayEffect ("SE_BT_MessagePartnerGet", false, false, 1f);

			bPartnerObtain = true;

			Hashtable _data = new Hashtable ();
			_data.Add ("name", "PartnerGet");
			_data.Add ("delay", 0f);
			_data.Add ("titleTime", 0.69f);
			_data.Add ("moveTime", 0.15f);
			ZZScene.Instance.BroadCastViewMessage ("ShowFXTitle", _data);

			yield return new WaitForSeconds (0.99f);

			// The title table is reused, so the summon message receives the partner along with the
			// title fields already in it.
			_data.Add ("partner", _partner);
			ZZScene.Instance.BroadCastViewMessage ("ShowSummonHeartNormal", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);
		} else {
			base.StartCoroutine (ProcessUnlock (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessUnlock(float _delay)
	{
		Debug.Log ("ProcessUnlock");

		yield return new WaitForSeconds (_delay);

		bPartnerObtain = false;

		// The returned key is passed to localization. Only a non-empty key shows a popup, and that
		// popup's OK calls OnClickPopUpUnlock.
		string _unlock = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CheckForDistanceUnlock ();
		if (!string.IsNullOrEmpty (_unlock)) {
			Hashtable _data = new Hashtable ();
			_data.Add ("msg", ZZLocalizationManager.Instance.Get (_unlock));
			_data.Add ("isYesNo", false);
			_data.Add ("onClickOKEvent", "OnClickPopUpUnlock");
			_data.Add ("isTitleOn", true);
			_data.Add ("titleName", "UI_Window_Title_Unlock");
			ZZScene.Instance.BroadCastViewMessage ("ShowPopUp", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);
		} else {
			base.StartCoroutine (ProcessPhoenixObtain (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessPhoenixObtain(float _delay)
	{
		Debug.Log ("ProcessPhoenixObtain");

		yield return new WaitForSeconds (_delay);

		bSeraphObtain = false;

		// When CheckForPhoenix passes, a new P_Phoenix partner joins the pool before the popup is
		// shown, and the obtainPhoenix achievement value is set and checked.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CheckForPhoenix ()) {
			bPhoenixObtain = true;

			ZZDP_Partner _phoenix = new ZZDP_Partner ("P_Phoenix");
			ZZGlobalSingletonData<ZZDP_Game>.Instance.player.PartnerPool.Add (_phoenix);

			Hashtable _data = new Hashtable ();
			_data.Add ("msg", ZZLocalizationManager.Instance.Get ("Unlock_Phoenix_desc"));
			_data.Add ("isYesNo", false);
			_data.Add ("onClickOKEvent", "OnClickPopUpPhoenixUnlock");
			_data.Add ("isTitleOn", true);
			_data.Add ("titleName", "UI_Window_Title_Unlock");
			ZZScene.Instance.BroadCastViewMessage ("ShowPopUp", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);

			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.UpdateCustomValue ("obtainPhoenix", 1);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements ();
		} else {
			base.StartCoroutine (ProcessReview (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessReview(float _delay)
	{
		Debug.Log ("ProcessReview");

		yield return new WaitForSeconds (_delay);

		// Clears bPhoenixObtain and goes straight on to the waypoint step; nothing is shown in
		// between.
		bPhoenixObtain = false;

		base.StartCoroutine (ProcessWaypointObtain (0f));

		yield return null;
	}

	private IEnumerator ProcessWaypointObtain(float _delay)
	{
		Debug.Log ("ProcessWaypointObtain");

		yield return new WaitForSeconds (_delay);

		bSaboriObtain = false;

		// The popup sound plays before the check, so it is heard even when no waypoint popup
		// follows.
		ZZSoundManager.Instance.PlayEffect ("SE_UI_PopUp", false, false, 1f);

		// Asks for confirmation only when the player's waypoint has moved past the one battle
		// stored before the fight and the current distance is not 6000.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentWaypoint > ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.PrevWaypoint
		    && ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CurrentDistance != 6000) {
			Hashtable _data = new Hashtable ();
			_data.Add ("msg", ZZLocalizationManager.Instance.Get ("WaypointConfirm_desc"));
			ZZScene.Instance.BroadCastViewMessage ("ShowWaypointPopUp", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);
		} else {
			base.StartCoroutine (ProcessCrystalObtain (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessCrystalObtain(float _delay)
	{
		Debug.Log ("ProcessCrystalObtain");

		yield return new WaitForSeconds (_delay);

		// The crystal popup appears only for a boss win while the dungeon's clear count is still 0
		// or less. It always shows 10 crystals, and the cash display is refreshed from
		// player.Crystal.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Type == GameDefine.MonsterType.MT_Boss
		    && ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.GetCurrentDungeonClearCount () <= 0) {
			ZZSoundManager.Instance.PlayEffect ("SE_UI_Gratz", false, false, 1f);

			Hashtable _data = new Hashtable ();
			_data.Add ("msg", ZZLocalizationManager.Instance.Get ("CrystalConfirm_desc"));
			_data.Add ("crystals", 10);
			ZZScene.Instance.BroadCastViewMessage ("ShowCrystalPopUp", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);

			_data = new Hashtable ();
			_data.Add ("cash", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Crystal);
			ZZScene.Instance.BroadCastViewMessage ("UpdateCash", _data);
		} else {
			base.StartCoroutine (ProcessEndingScene (0f));
		}

		yield return null;
	}

	/// <summary>
	/// Shows the challenge-unlock popup with no condition; its OK leads to ProcessBattleEnd through
	/// OnClickPopUpChallengeUnlock.
	/// </summary>
	private IEnumerator ProcessChallengeObtain(float _delay)
	{
		Debug.Log ("ProcessChallengeObtain");

		yield return new WaitForSeconds (_delay);

		bSeraphObtain = false;

		Hashtable _data = new Hashtable ();
		_data.Add ("msg", ZZLocalizationManager.Instance.Get ("Unlock_Challenge_desc"));
		_data.Add ("isYesNo", false);
		_data.Add ("onClickOKEvent", "OnClickPopUpChallengeUnlock");
		_data.Add ("isTitleOn", true);
		_data.Add ("titleName", ZZLocalizationManager.Instance.Get ("UI_Window_Title_Unlock"));
		ZZScene.Instance.BroadCastViewMessage ("ShowPopUp", _data);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);

		yield return null;
	}

	private IEnumerator ProcessEndingScene(float _delay)
	{
		Debug.Log ("ProcessEndingScene");

		yield return new WaitForSeconds (_delay);

		// The ending is shown only at distance 5000 when the 5000mClear flag check passes;
		// OnClickEnding then finishes the battle.
		if (ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CurrentDistance == 5000
		    && ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CheckForGameFlag ("5000mClear")) {
			ZZSoundManager.Instance.PlayEffect ("SE_UI_PartnerGet", false, false, 1f);

			bEndingScene = true;

			ZZScene.Instance.BroadCastViewMessage ("ShowEnding", new Hashtable ());
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);
		} else {
			base.StartCoroutine (ProcessBattleEnd (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessPlayerLevelUp(float _delay)
	{
		Debug.Log ("ProcessPlayerLevelUp");

		yield return new WaitForSeconds (_delay);

		ZZDP_Battle _battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		// ProcessLevelUp reports whether the player gained a level. A boss win never shows the
		// skill panel, even on a level-up.
		bool _isLevelUp = _battle.ProcessLevelUp ();

		if (_isLevelUp && _battle.Type != GameDefine.MonsterType.MT_Boss) {
			ZZSoundManager.Instance.PlayEffect ("SE_UI_PopUp", false, false, 1f);

			ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.ProcessPlayerLevelUp ();
			// The select pool is rebuilt before the panel is shown, so the panel lists this
			// level's choices.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.ProcessLevelUpSelectPool ();

			Hashtable _data = new Hashtable ();
			_data.Add ("skillList", ZZGlobalSingletonData<ZZDP_Game>.Instance.skills.LevelUpSelectPool);
			ZZScene.Instance.BroadCastViewMessage ("ShowPlayerLevelUpPanel", _data);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);

			ZZDP_Player _player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
			// When the TutorialBattleLevelUp flag check passes, the first tutorial script also
			// runs over the panel.
			if (_player.CheckForGameFlag ("TutorialBattleLevelUp")) {
				_data = new Hashtable ();
				_data.Add ("script", "TutorialBattleLevelUp_1");
				ZZScene.Instance.BroadCastViewMessage ("ProcessNewScript", _data);
			}
		} else {
			base.StartCoroutine (ProcessPartnerLevelUp (0f));
		}

		yield return null;
	}

	private IEnumerator ProcessLoot(float _delay)
	{
		Debug.Log ("ProcessLoot");

		yield return new WaitForSeconds (_delay);

		ZZDP_Battle _battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;
		ZZDP_Dungeon _dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

		// Enemy loot is processed for every kind of battle, before the branches below.
		_battle.processEnemyLoot ();

		float _time = 0f;

		// Challenge dungeons heal the player by 30% of MaxHP, cut to an integer (MaxHP 105 heals
		// 31), instead of showing drops. The chain then waits for the heal effect.
		if (_dungeon.Type == DungeonType.DT_Challenge) {
			ZZDP_Player _player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
			_player.CurrentHP += (int)(_player.MaxHP * 0.3f);

			_time += 0.27f;
			yield return new WaitForSeconds (0.27f);

			Hashtable _healData = new Hashtable ();
			_healData.Add ("maxHp", _player.MaxHP);
			_healData.Add ("currentHp", _player.CurrentHP);
			ZZScene.Instance.BroadCastViewMessage ("ShowFXNormalPlayerHeal", _healData);

			yield return new WaitForSeconds (1.14f);

			base.StartCoroutine (ProcessPlayerLevelUp (0f));
			yield break;
		}

		// Normal monsters skip item and booster drops. _time is still 0 here, so the wait is 0.48
		// seconds.
		if (_battle.Type == GameDefine.MonsterType.MT_Normal) {
			yield return new WaitForSeconds (_time + 0.48f);

			base.StartCoroutine (ProcessPlayerLevelUp (0f));
			yield break;
		}

		// Other battle types roll for an item and a booster; either may be null.
		ZZDP_Item _item = _battle.ProcessItemDrops ();
		ZZDP_CardPack _booster = _battle.ProcessBoosterDrop ();

		Hashtable _data = new Hashtable ();

		if (_item != null) {
			// Each wait is added to the time already spent, because _time grows by 1.62 seconds
			// for every drop shown. With both drops the waits are 0.27, 1.89 and 3.72 seconds;
			// with only a booster they are 0.27 and 2.1.
			yield return new WaitForSeconds (_time + 0.27f);

			_data.Add ("item", _item);
			_data.Add ("category", _item.Category);
			_data.Add ("resource", _item.ResourceName);
			_data.Add ("grade", _item.Grade);
			_data.Add ("titleName", "Get");
			ZZScene.Instance.BroadCastViewMessage ("ShowFXDropItem", _data);

			_time += 1.62f;
		}

		if (_booster != null) {
			yield return new WaitForSeconds (_time + 0.27f);

			_data = new Hashtable ();
			_data.Add ("booster", _booster);
			_data.Add ("titleName", "Get");
			ZZScene.Instance.BroadCastViewMessage ("ShowFXDropBooster", _data);

			_time += 1.62f;
		}

		yield return new WaitForSeconds (_time + 0.48f);

		base.StartCoroutine (ProcessPlayerLevelUp (0f));
	}

	/// <summary>
	/// Last step of the chain. Boss wins record achievements and leave the battle: a challenge
	/// dungeon counts the clear and returns to camp, while other dungeons fade to the result scene.
	/// The lines after the transition call still run in this coroutine.
	/// </summary>
	private IEnumerator ProcessBattleEnd(float _delay)
	{
		Debug.Log ("ProcessBattleEnd");

		yield return new WaitForSeconds (_delay);

		ZZDP_Battle _battle = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle;

		if (_battle.Type == GameDefine.MonsterType.MT_Boss) {
			ZZDP_Dungeon _dungeon = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

			// A first-time-experience analytics event is sent on each boss clear.
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("FirstBossClear");

			if (_dungeon.Type == DungeonType.DT_Challenge) {
				_dungeon.IncrementCurrentDungeonClearCount ();
				ProcessDungeonExit ();
			} else {
				base.StartCoroutine (TransitionToDungeonResultScene ());
			}

			string _jobName = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentJob.Name;
			// Only these four job names have clear counters; any other job adds none.
			switch (_jobName) {
			case "DungeonExplorer":
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue ("dungeonExplorerClear", 1);
				break;
			case "TreasureHunter":
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue ("treasureHunterClear", 1);
				break;
			case "HolyGuardian":
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue ("holyGuardianClear", 1);
				break;
			case "SwordDancer":
				ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.IncrementCustomValue ("swordDancerClear", 1);
				break;
			}

			// The farthest boss cleared counts for the Distance achievements.
			ZZDP_Achievements _achievements = ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements;
			// Mathf.Max keeps the stored best: with 4000 stored and 3000 current, the value stays
			// 4000.
			_achievements.UpdateCustomValue ("distance", Mathf.Max (_achievements.CustomValues ["distance"], _dungeon.CurrentDistance));

			ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements ();
		} else {
			// Non-boss wins run the FirstBattle flag check and return to the dungeon scene.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CheckForGameFlag ("FirstBattle");
			TransitionToDungeonScene ();
		}

		yield return null;
	}

	/// <summary>
	/// Ad reward callback. It does nothing while the player's HP is 0 or below; otherwise it adds
	/// 10 crystals, updates the reward and ad button views, shows a popup closed by
	/// OnClickPopUpOKAdvertisementBonus, and refreshes the cash display.
	/// </summary>
	public void OnAdvertisementSuccess()
	{
		ZZDP_Player _player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		if (_player.CurrentHP <= 0) {
			return;
		}

		_player.Crystal += 10;

		Hashtable _data = new Hashtable ();
		// The same table is sent to both the reward update and the button hide.
		_data.Add ("crystals", 20);
		ZZScene.Instance.BroadCastViewMessage ("UpdateRewardCrystals", _data);
		ZZScene.Instance.BroadCastViewMessage ("HideAdvertisementButton", _data);

		_data = new Hashtable ();
		// The localized text is formatted with 10 in its first placeholder.
		_data.Add ("msg", string.Format (ZZLocalizationManager.Instance.Get ("Reward_Crystal_text"), 10));
		_data.Add ("isYesNo", false);
		_data.Add ("onClickOKEvent", "OnClickPopUpOKAdvertisementBonus");
		ZZScene.Instance.BroadCastViewMessage ("ShowPopUp", _data);
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (true);

		_data = new Hashtable ();
		_data.Add ("cash", ZZGlobalSingletonData<ZZDP_Game>.Instance.player.Crystal);
		ZZScene.Instance.BroadCastViewMessage ("UpdateCash", _data);
	}

	public void OnAdvertisementFailure()
	{
		ZZDP_Player _player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// Returns early on HP of 0 or below, like the success handler; nothing else happens on
		// failure.
		if (_player.CurrentHP <= 0) {
			return;
		}
	}

	public void OnClickPopUpOKAdvertisementBonus(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect ("SE_UI_Confirm", false, false, 1f);
		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
	}

	/// <summary>
	/// Generic popup OK: plays the confirm sound and hides the popup without moving the chain on.
	/// </summary>
	public void OnClickPopUpOK(GameObject _obj)
	{
		ZZSoundManager.Instance.PlayEffect ("SE_UI_Confirm", false, false, 1f);
		ZZScene.Instance.BroadCastViewMessage ("HidePopUp", new Hashtable ());
	}
}
