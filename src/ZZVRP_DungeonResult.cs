/*
 * Plays the end-of-run result screen as a timed sequence. ShowDungeonResult starts a coroutine
 * that slides the window in, then fills each stat label from the parameter table and slides its
 * panel to the origin, pausing between steps. CheckObtainBooster spawns the booster cards and
 * returns their count, which lengthens the wait so the staggered cards finish. Partner affection
 * and level-up run in a separate coroutine while the main sequence continues. An advertisement
 * button is offered when any ad source is ready, and the buttons panel appears last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.View;
using solvoLix.Scene;
using solvoLix.Manager;
using solvoLix.GUI;

using Holoville.HOTween;

public class ZZVRP_DungeonResult : ZZViewReceiverPanel {

	public void ShowDungeonResult(Hashtable _parameter) {
		StartCoroutine(ShowDungeonResultAnimation(_parameter));
	}
	
	/// <summary>
	/// Every value read here and in CheckPartnerLvUp must be present and of the cast type; unboxing
	/// a missing key throws and stops the coroutine partway through the sequence.
	/// </summary>
	private IEnumerator ShowDungeonResultAnimation(Hashtable _parameter) {
		ZZTweener.MoveTo(this.transform, 0.15f, new Vector3(0f, 0f, 0f));

		// This wait matches the 0.15s slide-in, so the stat panels start only after the window
		// arrives.
		yield return new WaitForSeconds(0.15f);

		// 전적 게시
		int recordDist = (int)_parameter["recordDist"];
		labels["Label - RecDistanceValue"].Text = recordDist.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - RecDistance"].transform, 0.12f, new Vector3(0f, 0f, 0f));

		// The 0.1s gap is shorter than the 0.12s slide, so consecutive panels overlap slightly.
		yield return new WaitForSeconds(0.1f);

		// 현재 전적 게시
		int currentDist = (int)_parameter["currentDist"];
		labels["Label - CurDistanceValue"].Text = currentDist.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - CurrentDistance"].transform, 0.12f, new Vector3(0f, 0f, 0f));

		yield return new WaitForSeconds(0.1f);

		// 진행 거리 게시
		int traveledDist = (int)_parameter["traveledDist"];
		labels["Label - TravDistanceValue"].Text = traveledDist.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - TravDistance"].transform, 0.12f, new Vector3(0f, 0f, 0f));

		yield return new WaitForSeconds(0.3f);
		
		// 신기록 게시
		bool isNewRecord = (bool)_parameter["isNewRecord"];
		guiObjects["Sprite - NewRecord"].SetActive(isNewRecord);
		if(isNewRecord) {
			// The stored record comes from the dungeon's CurrentDistance in the game singleton,
			// not from the currentDist parameter shown above.
			ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentRecordDistance = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon.CurrentDistance;
			ZZSoundManager.Instance.PlayEffect("SE_UI_Gratz");
		}

		// 획득한 골드 게시
		int gold = (int)_parameter["gold"];
		labels["Label - GoldValue"].Text = gold.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - Gold"].transform, 0.12f, new Vector3(0f, 0f, 0f));
		
		yield return new WaitForSeconds(0.3f);

		// 획득한 부스터 게시
		ZZTweener.MoveTo(guiObjects["Panel - Booster"].transform, 0.12f, new Vector3(0f, 0f, 0f));
		int obtainedBooster = CheckObtainBooster(_parameter);
		// This matches the 0.2*i delays in CheckObtainBooster: 3 boosters wait 0.6s before the
		// extra 0.3s.
		yield return new WaitForSeconds(0.2f * obtainedBooster);

		yield return new WaitForSeconds(0.3f);
		
		// 몬스터 처치 게시
		int monDefeated = (int)_parameter["monDefeated"];
		labels["Label - MonsterSlayedValue"].Text = monDefeated.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - MonsterSlayed"].transform, 0.12f, new Vector3(0f, 0f, 0f));

		yield return new WaitForSeconds(0.3f);

		// 구간 돌파 게시
		int clearCount = (int)_parameter["clearCount"];
		labels["Label - AreaClearValue"].Text = clearCount.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - AreaClear"].transform, 0.12f, new Vector3(0f, 0f, 0f));
		
		yield return new WaitForSeconds(0.3f);

		// 파트너 친밀도 및 레벨 상승 검사
		StartCoroutine(CheckPartnerLvUp(_parameter));
		
		if(ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdColonyAvailable == true ||
				ZZGlobalSingletonData<ZZDP_Game>.Instance.IsAdMobAvailable == true ||
				UnityEngine.Advertisements.Advertisement.IsReady()) {
			
			Hashtable adParam = new Hashtable();
			adParam.Add("advertisementText", ZZLocalizationManager.Instance.Get("Advertisement_DungeonClear_text"));
			ZZScene.Instance.BroadCastViewMessage("ShowAdvertisementButton", adParam);
			// The button image name comes from the localization table, so it can differ by
			// language.
			sprites[ "Sprite - AdvertisementButton" ].SpriteName = ZZLocalizationManager.Instance.Get("DnG_icon_goldx2_JP");
		}
		
		// 기본 버튼 활성
		yield return new WaitForSeconds(0.5f);
		// The buttons become usable only after the whole sequence ends, 0.5s after the last step.
		guiObjects["Panel - Buttons"].SetActive(true);
	}

	/// <summary>
	/// Rewrites only the gold label text, with no slide animation.
	/// </summary>
	public void UpdateRewardGold(Hashtable _parameter) {
		int gold = (int)_parameter["gold"];
		labels["Label - GoldValue"].Text = gold.ToString();
	}

	// 파트너 친밀도 및 레벨 상승 검사
	private IEnumerator CheckPartnerLvUp(Hashtable _parameter) {
		int affectionValue = (int)_parameter["affectionValue"];
		bool isPartnerLvUp = (bool)_parameter["isPartnerLvUp"];

		labels["Label - AffectionValue"].Text = "+" + affectionValue.ToString();
		ZZTweener.MoveTo(guiObjects["Panel - AffectionBonus"].transform, 0.12f, new Vector3(0f, 0f, 0f));
		
		// The tutorial script is broadcast only when there is no level-up; otherwise the full
		// table goes to the level-up panel after its own 0.12s delay.
		if(isPartnerLvUp == false) {
			ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
			if (player.CheckForGameFlag ("TutorialDungeonClear") == true) {
				Hashtable parameter = new Hashtable ();
				parameter.Add ("script", "TutorialDungeonClear_1");

				ZZScene.Instance.BroadCastViewMessage ("ProcessNewScript", parameter);
			}
		}
		else {
			yield return new WaitForSeconds(0.12f);
			guiObjects[ "Panel - PartnerLevelUp" ].SendMessage("ShowPartnerLevelUp", _parameter);
		}
	}

	// 획득한 부스터 검사
	private int CheckObtainBooster(Hashtable _parameter) {
		// Without a booster list, nothing is spawned and the caller adds no extra wait.
		if(_parameter.Contains("boosterViewList") == false)
			return 0;
		
		List<Hashtable> obtainBoosterList = (List<Hashtable>)_parameter["boosterViewList"];
		
		GameObject boosterObj = Resources.Load<GameObject>("Panel - Booster");
		
		// Cards sit 56 units apart starting at posX, so the row stays centred on x = 129: 2 cards
		// land at 101 and 157, 4 cards at 45 through 213.
		float posX = 45 + (4 - obtainBoosterList.Count) * 28;
		
		for(int i = 0; i < obtainBoosterList.Count; i++) {
			GameObject obj = GameObject.Instantiate(boosterObj) as GameObject;
			obj.transform.parent = this.transform;
			// Each card starts 500 units left of its slot and slides in with a 0.2s stagger per
			// index.
			obj.transform.localPosition = new Vector3(posX - 500, 275, -1);
			obj.SendMessage("UpdateBooster", obtainBoosterList[i]);
			ZZTweener.MoveTo(obj.transform, 0.12f, new Vector3(posX + (i * 56), 275, -1), 0.2f * i);
		}
		
		return obtainBoosterList.Count;
	}

}
