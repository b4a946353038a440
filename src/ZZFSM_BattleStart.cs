/*
 * Prepares the view at the start of a battle according to the enemy type, then turns touch on. In
 * a challenge dungeon, a normal battle first plays a start effect with the partner for 1.17
 * seconds, and normal battles then show a banner ad. Boss battles set the HP bar textures, disable
 * touch, switch camera and music, show an interstitial, may start a tutorial, and wait 2 seconds
 * before the boss dialog.
 */
using UnityEngine;
using System.Collections;

using solvoLix.Camera;
using solvoLix.FSM;
using solvoLix.Scene;
using solvoLix.UI;
using solvoLix.Manager;

public partial class ZZFSM_BattleStart : ZZFSMState {

	/// <summary>
	/// HP bar and divider textures sent to the view only in boss battles.
	/// </summary>
	public Texture2D bossHpBar1x4;
	public Texture2D bossHpBetween1x1;

	// Use this for initialization
	void Start () 
	{
		base.StartCoroutine(ProcessBattleStart());	
	}
	
	#region COROUTINE

	private IEnumerator ProcessBattleStart()
	{
		GameDefine.MonsterType _currentMonsterType = ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Type;

		Hashtable _data;

		if (_currentMonsterType == GameDefine.MonsterType.MT_Normal) {

			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.Type == DungeonType.DT_Challenge) {
				_data = new Hashtable ();
				_data.Add ("characterBase",
				          ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.ResourceName);
				_data.Add ("chargeCount",
				          ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.LoveSkillCount);
				ZZScene.Instance.BroadCastViewMessage ("ShowFXBattleStartChallenge", _data);
				yield return new WaitForSeconds (1.17f);
			}

			ZZGlobalSingletonData<ZZDP_Game>.Instance.admob.ShowBanner ();
		} else if (_currentMonsterType == GameDefine.MonsterType.MT_Boss) {
			_data = new Hashtable ();
			_data.Add ("texture", bossHpBetween1x1);
			ZZScene.Instance.BroadCastViewMessage ("ChangeBossHpBetween", _data);

			_data = new Hashtable ();
			_data.Add ("texture", bossHpBar1x4);
			_data.Add ("maxHp", ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.Enemy.MaxHP);
			ZZScene.Instance.BroadCastViewMessage ("ChangeBossHpBar", _data);

			// Touch stays off through the camera change and the 2-second wait, until the last line
			// of the coroutine turns it back on.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable (false);
			ZZCameraManager.Instance.Activate ("HeadHavyCheckCamera");

			AudioClip _clip = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner.SoundBG;
			// Unity's bool check on the clip falls back to BGM_Normal when the partner has no
			// background clip.
			if (_clip)
				ZZSoundManager.Instance.PlayClip (_clip, true, true);
			else
				ZZSoundManager.Instance.PlayClip ("BGM_Normal", true, true);

			ZZGlobalSingletonData<ZZDP_Game>.Instance.admob.ShowInterstitial ();

			if (ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CurrentDistance == 3000
			    && !ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CheckForGameFlag ("FirstBossDie")) {
				_data = new Hashtable();
				_data.Add ("script", GameDefine.TutorialKind.FirstBossDie);
				ZZScene.Instance.BroadCastViewMessage("ProcessTutorial", _data);
			}

			yield return new WaitForSeconds (2f);

			ZZScene.Instance.BroadCastViewMessage ("ShowBossInsertDialog");
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so the BattleTalk script runs only when
		// FirstBattle has been stored as 2.
		if (PlayerPrefs.GetInt ("FirstBattle") == 2) {
			_data = new Hashtable();
			_data.Add("script", "BattleTalk");
			ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", _data);
		}

		// Runs for every monster type, including types neither branch above matches.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.SetTouchEnable(true);
	}

	#endregion
}
