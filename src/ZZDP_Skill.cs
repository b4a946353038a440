/*
 * Holds one skill's settings and cooldown counter, loaded from a skill table chosen by the prefix
 * of the skill name. Both constructors set Name before calling InitData, because InitData uses
 * Name as the lookup key. If the selector entry is empty or "None", the skill is disabled and
 * later fields keep their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZZDP_Skill {

	private string name = null;						// スキル名
	private string resourceName = null;				// 出力されるリソース名（Resourceフォルダ以下）

	private bool isEnabled = false;						// 有効/無効フラグ
	private string selectorSkill = null;				// スキル判定名
	private SkillTarget target = SkillTarget.None;		// スキルターゲット
	private string arg1 = null;							// 引数１（SkillSelectorにて意味を持つ）
	private string arg2 = null;							// 引数２（SkillSelectorにて意味を持つ）
	
	private string prereq = null;						// 発動条件
	private int count = -1;								// スキルの出現回数

	private SkillPhase phase = SkillPhase.None;			// 使用ステートのアタッチ

	private int obtainRate = 100;						// 出現確率（%）

	/// <summary>
	/// Stays 1 when the table entry has no CoolTime key.
	/// </summary>
	private int maxCoolTime = 1;						// クールタイム - MAX
	private int currentCoolTime = 0;					// クールタイム - Current

	private string jobName = null;						// ジョブ名(ジョブ指定が必要なスキル用)
	private int rate = 0;								// 乱数

	public ZZDP_Skill (string _name, string _jobName)
	{
		Name = _name;
		JobName = _jobName;
		InitData ();
	}

	public ZZDP_Skill (string _name)
	{
		Name = _name;
		InitData ();
	}

	//--------
	// プロパティ定義部 Start
	public string Name {
		get { return this.name; }
		set { this.name = value; }
	}

	public string ResourceName {
		get { return this.resourceName; }
		set { this.resourceName = value; }
	}

	public bool IsEnabled {
		get { return this.isEnabled; }
		set { this.isEnabled = value; }
	}

	public string SelectorSkill {
		get { return this.selectorSkill; }
		set { this.selectorSkill = value; }
	}

	public SkillTarget Target {
		get { return this.target; }
		set { this.target = value; }
	}

	public string Arg1 {
		get { return this.arg1; }
		set { this.arg1 = value; }
	}

	public string Arg2 {
		get { return this.arg2; }
		set { this.arg2 = value; }
	}

	public string Prereq {
		get { return this.prereq; }
		set { this.prereq = value; }
	}

	public int Count {
		get { return this.count; }
		set { this.count = value; }
	}

	public SkillPhase Phase {
		get { return this.phase; }
		set { this.phase = value; }
	}

	public int ObtainRate {
		get { return this.obtainRate; }
		set { this.obtainRate = value; }
	}

	public int MaxCoolTime {
		get { return this.maxCoolTime; }
		set { this.maxCoolTime = value; }
	}

	public int CurrentCoolTime {
		get { return this.currentCoolTime; }
		set { 
			// The value is clamped against MaxCoolTime as it is at the moment of setting. With
			// MaxCoolTime 3, setting 5 stores 3 and setting -2 stores 0. Lowering MaxCoolTime
			// afterwards does not re-clamp a stored value.
			if(value < 0){
				// ゼロより下の値はセットできない
				this.currentCoolTime = 0;
			}else if(value > this.MaxCoolTime){
				// MaxCoolTimeより上の値はセットできない
				this.currentCoolTime = this.MaxCoolTime;
			}else{
				// それ以外なら設定する
				this.currentCoolTime = value;
			}
		}
	}

	public string JobName {
		get { return this.jobName; }
		set { this.jobName = value; }
	}

	public int Rate {
		get { return this.rate; }
		set { this.rate = value; }
	}
	// プロパティ定義部 End
	//--------

	private void InitData()
	{
		IsEnabled = true;
		
		Dictionary<string, object> skillData;
		// The text before the first underscore picks the table. For example, "PS_Guard" gives
		// "PS", which selects Passiveskills. Any other prefix, including a name with no
		// underscore, falls through to Enemyskills.
		string[] split = this.Name.Split( '_' );
		if( string.Equals( split[ 0 ], "AS" ) == true ) {
			// If the entry is not a Dictionary<string, object>, the as cast yields null and the
			// indexing below throws.
			skillData = ZZDataContainer_DNG.Instance.Activeskills[ this.Name ] as Dictionary<string, object>;
		} else if( string.Equals( split[ 0 ], "PS" ) == true ) {
			skillData = ZZDataContainer_DNG.Instance.Passiveskills[ this.Name ] as Dictionary<string, object>;
		} else if ( string.Equals( split[ 0 ], "PA" ) == true ) {
			skillData = ZZDataContainer_DNG.Instance.Partnerskills[ this.Name ] as Dictionary<string, object>;
		} else {
			skillData = ZZDataContainer_DNG.Instance.Enemyskills[ this.Name ] as Dictionary<string, object>;
		}
		
		string wk = skillData[ "SkillSelector" ] as string;
		// Returning here leaves Target, Phase, cooldowns, Arg1, Arg2, ResourceName and Prereq at
		// their field defaults.
		if(string.Equals(wk, "None") == true || string.IsNullOrEmpty(wk) == true){
			IsEnabled = false;
			return;
		}
		this.SelectorSkill = wk;
		
		wk = skillData[ "Target" ] as string;
		// Target is required. Enum.Parse throws if the text is null or does not name a SkillTarget
		// member.
		this.target = (SkillTarget)Enum.Parse(typeof(SkillTarget), wk);
		if(skillData.ContainsKey("Phase") == true){
			wk = skillData[ "Phase" ] as string;
			this.phase = (SkillPhase)Enum.Parse(typeof(SkillPhase), wk);
		}

		if(skillData.ContainsKey("CoolTime") == true){
			wk = skillData[ "CoolTime" ] as string;
			// int.Parse throws on non-numeric text.
			this.MaxCoolTime = int.Parse(wk);
		}
		
		this.CurrentCoolTime = 0;
		
		// Unlike the keys checked with ContainsKey, Arg1 and Arg2 are read unconditionally, so
		// every entry must contain them.
		this.Arg1 = skillData[ "Arg1" ] as string;
		this.Arg2 = skillData[ "Arg2" ] as string;
		
		if(skillData.ContainsKey("ResourceName") == true){
			this.ResourceName = skillData[ "ResourceName" ] as string;
		}

		if(skillData.ContainsKey("Prerequisites") == true){
			this.Prereq = skillData[ "Prerequisites" ] as string;
		}
		
		this.Rate = 0;
	}
}
