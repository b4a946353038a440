/*
 * Describes a player job by name, backed by the shared job table. BaseHP, BaseAttack and
 * AttackType are copied into fields when the job is constructed and again on ResetJobData.
 * ResourceName, IDNumber and BaseSkill read the table on every access, so those three always show
 * the table's current entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZZDP_Job
{
	private string name;
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	// 리소스 이름
	public string ResourceName
	{
		get
		{
			Dictionary<string, object> jobDic = ZZDataContainer_DNG.Instance.Jobs[ Name ] as Dictionary<string, object>;
			
			string str = jobDic[ "ResourceName" ] as string;
			
			return str;
		}
	}

	public int IDNumber
	{
		get
		{
			Dictionary<string, object> jobDic = ZZDataContainer_DNG.Instance.Jobs[ Name ] as Dictionary<string, object>;
			
			string str = jobDic[ "ID" ] as string;
			
			return int.Parse( str );
		}
	}
	
	// HP기본치
	private int baseHP;
	public int BaseHP
	{
		get { return baseHP; }
		set { baseHP = value; }
	}
	
	// 공격력 기본치
	private int baseAttack;
	public int BaseAttack
	{
		get { return baseAttack; }
		set { baseAttack = value; }
	}
	
	// 공격 속성
	private string attackType;
	public string AttackType
	{
		get { return attackType; }
		set { attackType = value; }
	}
	
	// 기본 스킬
	private ZZDP_Skill baseSkill;
	public ZZDP_Skill BaseSkill
	{
		get
		{
			Dictionary<string, object> jobDic = ZZDataContainer_DNG.Instance.Jobs[ Name ] as Dictionary<string, object>;
			
			string str = jobDic[ "BaseSkill" ] as string;

			// Each read builds a new ZZDP_Skill from the table entry, so changes made to a
			// returned skill do not persist between reads.
			return new ZZDP_Skill( str, Name );
		}
		set { baseSkill = value; }
	}
	
	// 이 직업이 사용 가능한지
	private bool isAvailable;
	public bool IsAvailable
	{
		get { return isAvailable; }
		set { isAvailable = value; }
	}
	
	// 선택된 상태인지
	private bool isSelected;
	public bool IsSelected
	{
		get { return isSelected; }
		set { isSelected = value; }
	}
	
	// Constructor
	public ZZDP_Job( string _name )
	{
		name = _name;
		isAvailable = false;
		isSelected = false;
		LoadJobData();
	}
	
	/// <summary>
	/// Overwrites BaseHP, BaseAttack and AttackType with the table values and discards anything
	/// assigned since. The availability and selection flags are left as they are.
	/// </summary>
	public void ResetJobData()
	{
		LoadJobData();
	}
	
	private void LoadJobData()
	{
		Dictionary<string, object> jobDic = ZZDataContainer_DNG.Instance.Jobs[ Name ] as Dictionary<string, object>;
		
		string str = jobDic[ "BaseHP" ] as string;
		BaseHP = int.Parse( str );
		
		str = jobDic[ "BaseAttack" ] as string;
		BaseAttack = int.Parse( str );

		AttackType = jobDic[ "AttackType" ] as string;

		str = jobDic[ "BaseSkill" ] as string;
		string[] tokens = str.Split( '_' );
	}
}
