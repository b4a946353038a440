using UnityEngine;
using System;
using System.Collections.Generic;

//###############################################################################
// ZZDP_Partner : 파트너
//###############################################################################
public class ZZDP_Partner
{
	// 이름
	public string Name
	{
		get; set;
	}
	
	// 인덱스
	public int IDNumber
	{
		get
		{
			// Read from the partner table on each access, so Name must stay a valid key.
			Dictionary<string, object> partnerDic = ZZDataContainer_DNG.Instance.Partners[ Name ] as Dictionary<string, object>;
			
			string str = partnerDic[ "ID" ] as string;
			
			return int.Parse( str );
		}
	}
	
	// 리소스 이름
	public string ResourceName
	{
		get
		{
			Dictionary<string, object> partnerDic = ZZDataContainer_DNG.Instance.Partners[ Name ] as Dictionary<string, object>;
			
			string str = partnerDic[ "ResourceName" ] as string;
			
			return str;
		}
	}

	// The partner's own battle music clip
	public AudioClip SoundBG
	{
		get { return Resources.Load<AudioClip>( "Sound/BGM_" + ResourceName ); }
	}
	
	// 이 파트너의 등급
	public PartnerRarity Rarity
	{
		get
		{
			Dictionary<string, object> partnerDic = ZZDataContainer_DNG.Instance.Partners[ Name ] as Dictionary<string, object>;
			
			string str = partnerDic[ "Rarity" ] as string;
			
			// The table text must match a PartnerRarity member name exactly, or Enum.Parse throws.
			PartnerRarity rarityType = (PartnerRarity)Enum.Parse(typeof(PartnerRarity), str);
			
			return rarityType;
		}
	}
	
	// 파트너의 현재 레벨
	private int level = 1;
	public int Level
	{
		get { return level; }
		set
		{
			// Relies on MaxLevel being set first; while it is still 0 every value clamps to 0.
			if( value >= MaxLevel )
			{
				level = MaxLevel;
			}
			else if( value <= 0 )
			{
				level = 1;
			}
			else
			{
				level = value;
			}
		}
	}
	
	// 최대 레벨
	public int MaxLevel
	{
		get; set;
	}
	
	// 좋아하는 상태 레벨
	public int LikeLevel
	{
		get; set;
	}
	
	// 사랑하는 상태 레벨
	public int LoveLevel
	{
		get; set;
	}
	
	// Limit Break Level
	private int limitBreakLevel;
	public int LimitBreakLevel
	{
		get { return limitBreakLevel; }
		set
		{
			// Limit break runs from 0 to 10.
			if( value >= 10 )
			{
				limitBreakLevel = 10;
			}
			else if( value <= 0 )
			{
				limitBreakLevel = 0;
			}
			else
			{
				limitBreakLevel = value;
			}
		}
	}
	
	// 파트너의 현재 애정도
	private int currentAffection;
	public int CurrentAffection
	{
		get { return currentAffection; }
		set
		{
			// Reaching the band's upper limit triggers a level recompute, which may raise several
			// levels at once.
			if( value >= NextAffection )
			{
				currentAffection = value;
				ProcessCurrentLevel();
			}
			else if( value < 0 )
			{
				currentAffection = 0;
			}
			else
			{
				currentAffection = value;
			}
		}
	}
	
	// 현재 애정도 구간의 하한선
	public int PrevAffection
	{
		get; set;
	}
	
	// 현재 애정도 구간의 상한선
	public int NextAffection
	{
		get; set;
	}
	
	// 현재 애정도 상태
	public AffectionState CurrentState
	{
		get; set;
	}
	
	// 공격력
	private int attack;
	public int Attack
	{
		get { return attack; }
		set { attack = value; }
	}
	
	// 공격확률
	public int AttackRate
	{
		get; set;
	}
	
	// 공격확률 보너스
	public int AttackRateBonus
	{
		get; set;
	}
	
	// 공격력 보너스
	public int AttackBonus
	{
		get; set;
	}
	
	// 공격 속성
	public string AttackType
	{
		get; set;
	}
	
	// HP
	public int HP
	{
		get; set;
	}
	
	// 강화 레벨
	private int upgradeLevel;
	public int UpgradeLevel
	{
		get { return upgradeLevel; }
		set { upgradeLevel = value; }
	}
	
	// 좋아하는 스킬 이름
	public string LikeSkill
	{
		get; set;
	}
	
	// 좋아하는 스킬 발동 조건치
	public int LikeSkillRate
	{
		get; set;
	}
	
	// 사랑하는 스킬 이름
	public string LoveSkill
	{
		get; set;
	}
	
	// 사랑하는 스킬 발동 기본 횟수
	private int loveSkillCountBase;
	public int LoveSkillCountBase
	{
		get { return loveSkillCountBase; }
		set { loveSkillCountBase = value; }
	}
	
	// 사랑하는 스킬의 현재 발동 가능 횟수
	private int loveSkillCount;
	public int LoveSkillCount
	{
		get { return loveSkillCount; }
		set { loveSkillCount = value; }
	}
	
	// 새로 획득한 파트너인지
	private bool isNew;
	public bool IsNew
	{
		get { return isNew; }
		set { isNew = value; }
	}
	
	// 사용불가능 상태인지 (일부 파트너 소지 막기용)
	private bool isEnabled;
	public bool IsEnabled
	{
		get { return isEnabled; }
		set { isEnabled = value; }
	}
	
	// 표정 위치정보
	private Vector3 facePosition;
	public Vector3 FacePosition
	{
		get { return facePosition; }
		set { facePosition = value; }
	}
	
	// 좋아하는 아이템 종류
	public string FavoriteCategory
	{
		get; set;
	}
	
	// 좋아하는 아이템 이름
	public string FavoriteItem
	{
		get; set;
	}
	
	public float AffectionPercent
	{
		get
		{
			// Progress within the current band.
			return ((float)CurrentAffection - (float)PrevAffection) / ((float)NextAffection - (float)PrevAffection);
		}
	}
	
	
	// Constructor
	public ZZDP_Partner( string _name )
	{
		Name = _name;
		IsNew = true;
		IsEnabled = true;
		LoadPartnerData();
	}
	
	// Load
	private void LoadPartnerData()
	{
		Dictionary<string, object> partnerDic = ZZDataContainer_DNG.Instance.Partners[ Name ] as Dictionary<string, object>;

		// upgrade
		upgradeLevel = 0;
		
		// Exp Data
		string str = ZZDataContainer_DNG.Instance.Partnerexp[ "Item 1" ] as string;
		
		// Prev 는 0 에서 시작
		PrevAffection = 0;
		NextAffection = int.Parse( str );
		
		// Current 는 0에서 시작
		CurrentAffection = 0;
		
		// 정의된 레벨을 가져와서 레벨    계산의 기준으로 삼는다.
		str = partnerDic[ "LikeLevel" ] as string;
		LikeLevel = int.Parse( str );
		
		str = partnerDic[ "LoveLevel" ] as string;
		LoveLevel = int.Parse( str );
			
		// 공격 속성
		AttackType = partnerDic[ "AttackType" ] as string;
		
		// Partner Rarity Type - max level
		PartnerRarity rarity = Rarity;
		
		// Rarities not listed leave MaxLevel at 0, and Level then clamps to 0.
		switch( rarity )
		{
			case PartnerRarity.Common:
				MaxLevel = 50;
				break;
			case PartnerRarity.CommonPlus:
				MaxLevel = 60;
				break;
			case PartnerRarity.Rare:
				MaxLevel = 70;
				break;
			case PartnerRarity.RarePlus:
				MaxLevel = 80;
				break;
			case PartnerRarity.SuperRare:
				MaxLevel = 90;
				break;
		}
		
		// 레벨은 1
		Level = 1;
		
		str = partnerDic[ "LikeSkill" ] as string;
		
		string[] tokens;
		
		if( ! string.IsNullOrEmpty( str ) )
		{
			// Skill cells have the form name=number; a value without '=' throws on index 1.
			tokens = str.Split( '=' );
		
			LikeSkill = tokens[ 0 ];
			LikeSkillRate = int.Parse( tokens[ 1 ] );
		}
		else
		{
			LikeSkill = "None";
			LikeSkillRate = 0;
		}
		
		str = partnerDic[ "LoveSkill" ] as string;
		
		if( ! string.IsNullOrEmpty( str ) )
		{
			tokens = str.Split( '=' );
			
			LoveSkill = tokens[ 0 ];
			LoveSkillCountBase = int.Parse( tokens[ 1 ] );
			LoveSkillCount = int.Parse( tokens[ 1 ] );
		}
		else
		{
			LoveSkill = "None";
			LoveSkillCountBase = 0;
			LoveSkillCount = 0;
		}
		
		AttackRateBonus = 0;
		AttackBonus = 0;
			
		// 표정 위치
		str = partnerDic[ "FacePosition" ] as string;
		// Needs at least two comma-separated numbers; a blank cell throws here.
		tokens = str.Split( ',' );
		
		FacePosition = new Vector3( float.Parse( tokens[ 0 ] ), float.Parse( tokens[ 1 ] ), 0 );
		
		// 좋아하는 아이템 카테고리
		FavoriteCategory = partnerDic[ "FavoriteCategory" ] as string;
		FavoriteItem = partnerDic[ "FavoriteItem" ] as string;
		
		// 레벨에 따른 설정값들 처리
		ProcessCurrentLevel();
	}

	// 1. 레벨에 따른 애정도 한계치 설정 (현재는 minLevel + 1, maxLevel까지 레벨업)
	// 2. 한계치에 따른 애정도 구간 설정
	// 3. 현재 애정도에 따른 레벨 설정
	public void ProcessCurrentLevel()
	{
		Dictionary<string, object> partnerDic = ZZDataContainer_DNG.Instance.Partners[ Name ] as Dictionary<string, object>;

		// 다음 레벨로 레벨에 소요되는 경험치
		string str = ZZDataContainer_DNG.Instance.Partnerexp[ "Item " + Level ] as string;
		
		// Prev 는 이전 레벨의 Next로
		if( Level > 1 )
			PrevAffection = int.Parse( ZZDataContainer_DNG.Instance.Partnerexp[ "Item " + ( Level - 1 ) ] as string );
		
		if( Level == 1 )
			PrevAffection = 0;
			
		NextAffection = int.Parse( str );
		
		// 현재 경험치로부터 레벨을 구하자.
		while( CurrentAffection >= NextAffection && Level < MaxLevel )
		{
			// 다음 레벨로 레벨을 올리자.
			Level++;
			
			// 다음 레벨로 레벨에 소요되는 경험치를 구해보자.
			str = ZZDataContainer_DNG.Instance.Partnerexp[ "Item " + Level ] as string;
			
			// Prev 는 현재 Next로
			PrevAffection = NextAffection;
			
			if( Level == 1 )
				PrevAffection = 0;
				
			// 다음 경험치 해당 레벨까지 경험치.
			NextAffection = int.Parse( str );
		}
		
		// 현재레벨을 가지고 현재 상태가 어떤상태인지 판단하자. 그에 따라서 상태 변경에 따른 셋팅을 하자.
		int minLevel = 0;
		
		// Checked highest first so a partner past LoveLevel is not put in the Like state.
		if( Level >= LoveLevel )
		{
			CurrentState = AffectionState.AS_Love;
			minLevel = LoveLevel;
		}
		else if( Level >= LikeLevel )
		{
			CurrentState = AffectionState.AS_Like;
			minLevel = LikeLevel;
		}
		else
		{
			CurrentState = AffectionState.AS_Normal;
		}
		
		// 레벨에 따른 증감치 값으로 계산하자.
		string affectionStateStr = "Normal";
		
		switch( CurrentState )
		{
			case AffectionState.AS_Normal:
			affectionStateStr = "Normal";
			break;
		
			case AffectionState.AS_Like:
			affectionStateStr = "Like";
			break;
		
			case AffectionState.AS_Love:
			affectionStateStr = "Love";
			break;
		}
		
		// Attack
		int atkInc = int.Parse( partnerDic[ "AtkInc" + affectionStateStr ] as string );
		int atkBase = int.Parse( partnerDic[ "AtkBase" + affectionStateStr ] as string );
		
		Attack = ((Level-minLevel) * atkInc) + atkBase;
		AttackRate = int.Parse( partnerDic[ "AtkRate" + affectionStateStr ] as string );
		
		// HP
		int hpInc = int.Parse( partnerDic[ "HPInc" + affectionStateStr ] as string );
		int hpBase = int.Parse( partnerDic[ "HPBase" + affectionStateStr ] as string );
		
		HP = ((Level-minLevel) * hpInc) + hpBase;
		
		// 리밋 브레이크 레벨에 따른 능력치 상승량
		float limitBreakPercent = 1.0f;
		// Each limit break adds 1 percent and level 10 adds a further 10 percent: level 10 gives
		// 1.2, so HP 100 becomes 120.
		limitBreakPercent += 0.01f * LimitBreakLevel;
		if( LimitBreakLevel >= 10 )
		{
			limitBreakPercent += 0.1f;
		}
		
		// The cast truncates toward zero.
		HP = (int)( HP * limitBreakPercent);
		Attack = (int)( Attack * limitBreakPercent);
	}
}
