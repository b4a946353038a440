/*
 * Runs the character screen, where the player browses jobs, switches to one or unlocks it for 50
 * crystals. Start picks the job to show (the camp's TargetJob, or else the current job) and sends
 * its details and the job table to the views. Each tap on a job updates selectedJobIndex and
 * TargetJob. The confirm and unlock handlers act on that index and then save the game. The unlock
 * path shows a popup whose OK button calls OnClickUnlockOK. If crystals run short, that handler
 * shows a second popup offering the crystal shop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Scene;
using solvoLix.Manager;

public class ZZScene_PlayerStatus : ZZScene
{
	/// <summary>
	/// Index into dpPlayer.JobPool of the job on display (set in Start, then by each tap), used by
	/// confirm and unlock.
	/// </summary>
	private int selectedJobIndex = 0;

	public ZZScene_PlayerStatus(){}

	private void Start(){
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		ZZDP_Camp dpCamp = ZZGlobalSingletonData<ZZDP_Game>.Instance.camp;

		ZZDP_Job selected_job = null;
		// A TargetJob left over from an earlier visit takes priority, so returning from the deck
		// or skill scenes shows the same job again.
		if (dpCamp.TargetJob == null){
			selected_job = dpPlayer.CurrentJob;
		}else {
			selected_job = dpCamp.TargetJob;
		}

		ZZGlobalSingletonData<ZZDP_Game>.Instance.HasBackButton = true;

		// Writing the choice back means TargetJob is never null after Start, even on the first
		// visit.
		dpCamp.TargetJob = selected_job;
		// Matching is by name; FindIndex gives -1 if no job in JobPool has that name.
		selectedJobIndex = dpPlayer.JobPool.FindIndex(job => job.Name == selected_job.Name);
		
		Hashtable job_info_view_param = GetJobInfoViewParameter(selected_job);
		List<Hashtable> job_view_list = GetJobTableViewParameter (selected_job);
		// The job rows travel inside the same hashtable, so CreateJobTable receives both the info
		// fields and "jobTableViews".
		job_info_view_param.Add ("jobTableViews", job_view_list);
		
		BroadCastViewMessage("UpdateJobInfo", job_info_view_param);
		BroadCastViewMessage ("CreateJobTable", job_info_view_param);
		
		Hashtable param = new Hashtable();
		// The highlight marks the player's current job, which can differ from the job whose
		// details are displayed.
		param.Add("selectIndex", dpPlayer.GetCurrentJobIndex());
		BroadCastViewMessage ("ShowSelectJobTable", param);
		
		if (dpPlayer.CheckForGameFlag("TutorialCharacterMenu")) {
			Hashtable h = new Hashtable();
			h.Add("script", "TutorialCharacterMenu_1");
			
			ZZScene.Instance.BroadCastViewMessage("ProcessNewScript", h);
		}
	}

	/// <summary>
	/// Builds one row per job in JobPool, skipping the job named ElementalMaster, and flags only
	/// the row whose object is _dpJob as selected.
	/// </summary>
	private List<Hashtable> GetJobTableViewParameter(ZZDP_Job _dpJob){
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		List<Hashtable> job_view_list = new List<Hashtable> ();
		
		foreach(ZZDP_Job job in dpPlayer.JobPool){
			if (job.Name == "ElementalMaster") continue;
			Hashtable job_info_view_param = new Hashtable();
			job_info_view_param.Add ("jobRes", job.ResourceName);
			job_info_view_param.Add ("isAvailable", job.IsAvailable);
			job_info_view_param.Add ("isDisable", job.Name == "ElementalMaster");
			job_info_view_param.Add ("isSelect", job == _dpJob);
			job_view_list.Add(job_info_view_param);
		}
		
		return job_view_list;
	}

	/// <summary>
	/// Gathers the detail-panel fields for one job, for Start, job taps and unlocks.
	/// </summary>
	private Hashtable GetJobInfoViewParameter(ZZDP_Job _dpJob){
		ZZDP_Skills dpSkills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		
		Hashtable job_info_view_param = new Hashtable();
		job_info_view_param.Add ("hp", _dpJob.BaseHP);
		job_info_view_param.Add ("attack", _dpJob.BaseAttack);
		
		job_info_view_param.Add ("hpBonus", dpSkills.GetPartnerHPBonus());
		job_info_view_param.Add ("attackBonus", dpSkills.GetPartnerAttackBonus());

		// Only the active job shows the player's level; any other job shows level 1.
		job_info_view_param.Add("level", (dpPlayer.CurrentJob != _dpJob)?1:dpPlayer.Level);

		job_info_view_param.Add("jobName", ZZLocalizationManager.Instance.Get(_dpJob.Name));
		job_info_view_param.Add("jobRes", _dpJob.ResourceName);
		
		job_info_view_param.Add("jobIsAvailable", _dpJob.IsAvailable);
		// True only when the job is unlocked and is not already the current job (compared by
		// name).
		job_info_view_param.Add("jobIsAvailableToChange", ((_dpJob.IsAvailable) && (_dpJob.Name != dpPlayer.CurrentJob.Name)));
		job_info_view_param.Add("skillName", ZZLocalizationManager.Instance.Get(_dpJob.BaseSkill.Name));
		job_info_view_param.Add("skillDesc", ZZLocalizationManager.Instance.Get(_dpJob.BaseSkill.Name + "_desc"));
		job_info_view_param.Add("skillRes", _dpJob.BaseSkill.ResourceName);
		

		// Stays -1 unless the base skill's name contains "AS_"; then a fresh ZZDP_Skill is built
		// from that name and its MaxCoolTime is sent.
		int skillTurn = -1;
		if(_dpJob.BaseSkill.Name.Contains("AS_"))
		{
			ZZDP_Skill skill = new ZZDP_Skill(_dpJob.BaseSkill.Name);
			skillTurn = skill.MaxCoolTime;
		}
		
		job_info_view_param.Add("skillTurn", skillTurn);
		return job_info_view_param;
	}
	
	/// <summary>
	/// _index is used directly as an index into JobPool.
	/// </summary>
	public void OnClickJobSelect(int _index){
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		selectedJobIndex = _index;
		
		BroadCastViewMessage("UpdateJobInfo", GetJobInfoViewParameter(dpPlayer.JobPool[selectedJobIndex]));
		ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetJob = dpPlayer.JobPool[selectedJobIndex];
		
		ZZSoundManager.Instance.PlayEffect("SE_UI_ItemSelect", false, false, 1f);
	}
	
	public void OnClickJobDeck(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
		
		// Recording this scene lets OnClickBack in the deck scene return here.
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("DeckScene");
	}
	
	public void OnClickJobSkill(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("SkillListScene");
	}
	
	public void OnClickJobConfirm(GameObject _obj){
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

		// The switch is saved at once, and the highlight then moves to the newly active job.
		dpPlayer.SetCurrentJobByIndex(selectedJobIndex);

		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);

		ZZGlobalSingletonData<ZZGameManager>.Instance.SaveGameData(ZZGlobalSingletonData<ZZDP_Game>.Instance);

		BroadCastViewMessage("DisableJobSelect", new Hashtable());

		Hashtable param = new Hashtable();
		param.Add("selectIndex", selectedJobIndex);
		BroadCastViewMessage ("ShowSelectJobTable", param);
	}
	
	public void OnClickBack(GameObject _obj) {
		ZZSoundManager.Instance.PlayEffect("SE_UI_Back", false, false, 1f);
		
		string scene_name = ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName;
		// If the stored scene is this one, going back would reload the same screen, so the camp is
		// used instead.
		if (scene_name.Equals(Application.loadedLevelName))
			scene_name = "CampScene";
		
		Application.LoadLevel(scene_name);
	}

	public void OnClickJobUnlock(GameObject _obj){
		Hashtable param = new Hashtable();
		// The fixed cost of 50 is filled into the localized text; the popup's OK calls
		// OnClickUnlockOK.
		param.Add("msg", string.Format(ZZLocalizationManager.Instance.Get("JobUnlock_text"), 50));
		param.Add("onClickOKEvent", "OnClickUnlockOK");
		BroadCastViewMessage("ShowPopUp", param);
	}

	public void OnClickUnlockOK(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
		
		ZZDP_Player dpPlayer = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
		// Crystals below 50: the unlock popup is closed and a shortfall popup follows. For
		// example, with 30 crystals the message shows 20, and its OK opens the crystal shop.
		if (dpPlayer.Crystal < 50) {
			BroadCastViewMessage("HidePopUp", new Hashtable());
			
			Hashtable h = new Hashtable ();
			h.Add ("msg", string.Format (ZZLocalizationManager.Instance.Get ("GachaCrystalBuy_text"), 50 - dpPlayer.Crystal));
			h.Add ("onClickOKEvent", "OnClickPopUpCrystalOK");
			StartCoroutine (ShowPopUpAfterDelay (h));
		} else {
			BroadCastViewMessage("HidePopUp", new Hashtable());

			// The 50 crystals are deducted and the job at selectedJobIndex is flagged available
			// before saving, so the saved data holds both changes.
			dpPlayer.Crystal -= 50;
			dpPlayer.JobPool[selectedJobIndex].IsAvailable = true;
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("jobUnlock", dpPlayer.JobPool[selectedJobIndex].Name);
			ZZGlobalSingletonData<ZZDP_Game>.Instance.SaveGameData();
			
			BroadCastViewMessage("UpdateJobInfo", GetJobInfoViewParameter(dpPlayer.JobPool[selectedJobIndex]));
			ZZGlobalSingletonData<ZZDP_Game>.Instance.camp.TargetJob = dpPlayer.JobPool[selectedJobIndex];
			BroadCastViewMessage("DisableButtonUnlock", new Hashtable());

			Hashtable param = new Hashtable();
			param.Add ("selectIndex", selectedJobIndex);
			BroadCastViewMessage("ShowSelectJobUnlock", param);
		}
	}

	/// <summary>
	/// Waits half a second before showing the next popup, so it appears after the HidePopUp sent
	/// just before.
	/// </summary>
	IEnumerator ShowPopUpAfterDelay(Hashtable _param){
		yield return new WaitForSeconds (0.5f);
		BroadCastViewMessage ("ShowPopUp", _param);
	}

	public void OnClickPopUpCrystalOK(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_Confirm", false, false, 1f);
		
		ZZGlobalSingletonData<ZZDP_Game>.Instance.PrevSceneName = Application.loadedLevelName;
		Application.LoadLevel("ShopCrystalScene");
	}

	public void OnClickTutorialOK(GameObject _obj){
		ZZSoundManager.Instance.PlayEffect("SE_UI_ButtonCamp", false, false, 1f);
		ZZScene.Instance.BroadCastViewMessage("ProcessNextScript", new Hashtable());
	}
}
