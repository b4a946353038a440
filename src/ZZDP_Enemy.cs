/*
 * Builds one enemy's battle stats from its named entry in the shared enemy data table and scales
 * them by level. The constructor stores the name and clears the angry and ambush flags.
 * LoadEnemyData then parses each table field from text into base and increment values, and finally
 * calls ProcessCurrentLevel, which turns those pairs into the current attack, HP, defence, gold
 * and capture rate. CurrentHP is the only setter that enforces a range, so MaxHP must be set
 * before it is written.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZZDP_Enemy
{
	// 이름
	private string name;
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	
	// 인덱스
	private int iDNumber;
	public int IDNumber
	{
		get { return iDNumber; }
		set { iDNumber = value; }
	}
	
	// 리소스 이름
	private string resourceName;
	public string ResourceName
	{
		get { return resourceName; }
		set { resourceName = value; }
	}
	
	// 드랍 파트너 이름
	private string dropPartner;
	public string DropPartner
	{
		get { return dropPartner; }
		set { dropPartner = value; }
	}
	
	// 현재 레벨
	private int currentLevel;
	public int CurrentLevel
	{
		get { return currentLevel; }
		set { currentLevel = value; }
	}
	
	// 현재 HP
	private int currentHP;
	public int CurrentHP
	{
		get { return currentHP; }
		// Clamps the value into the range 0 to maxHP using the backing field, so it depends on
		// MaxHP being set first: with maxHP 50, writing 70 stores 50, writing -5 stores 0 and
		// writing 20 stores 20.
		set 
		{ 
			if( value > maxHP )
			{
				currentHP = maxHP;
			}
			else if( value <= 0 )
			{
				currentHP = 0;
			}
			else
			{
				currentHP = value;
			}
			
		}
	}
	
	// 최대 HP
	private int maxHP;
	public int MaxHP
	{
		get { return maxHP; }
		set 
		{
			maxHP = value; 
		}
	}
	
	// HP 기본치
	private int hPBase;
	public int HPBase
	{
		get { return hPBase; }
		set { hPBase = value; }
	}
	
	// HP 증가치
	private int hPInc;
	public int HPInc
	{
		get { return hPInc; }
		set { hPInc = value; }
	}
	
	// 현재 방어력
	private int defence;
	public int Defence
	{
		get { return defence; }
		set { defence = value; }
	}
	
	// 방어력 기본치
	private int defenceBase;
	public int DefenceBase
	{
		get { return defenceBase; }
		set { defenceBase = value; }
	}
	
	// 방어력 증가치
	private int defenceInc;
	public int DefenceInc
	{
		get { return defenceInc; }
		set { defenceInc = value; }
	}
	
	// 현재 공격력
	private int attack;
	public int Attack
	{
		get { return attack; }
		set { attack = value; }
	}
	
	// 공격력 기본치
	private int attackBase;
	public int AttackBase
	{
		get { return attackBase; }
		set { attackBase = value; }
	}
	
	// 공격력 증가치
	private int attackInc;
	public int AttackInc
	{
		get { return attackInc; }
		set { attackInc = value; }
	}
	
	// 현재 포획시 성공확률
	private int captureRate;
	public int CaptureRate
	{
		get { return captureRate; }
		set { captureRate = value; }
	}
	
	// 포획시 성공률 기본치
	private int captureBase;
	public int CaptureBase
	{
		get { return captureBase; }
		set { captureBase = value; }
	}
	
	// 포획시 성공률 증가치
	private int captureInc;
	public int CaptureInc
	{
		get { return captureInc; }
		set { captureInc = value; }
	}
	
	// 골드 소지 개수
	private uint gold;
	public uint Gold
	{
		get { return gold; }
		set { gold = value; }
	}
	
	// 골드 소지 개수 기본치
	private int goldBase;
	public int GoldBase
	{
		get { return goldBase; }
		set { goldBase = value; }
	}
	
	// 골드 소지 개수 증가치
	private int goldInc;
	public int GoldInc
	{
		get { return goldInc; }
		set { goldInc = value; }
	}
	
	// 경험치
	private uint exp;
	public uint Exp
	{
		get { return exp; }
		set { exp = value; }
	}
	
	// 드랍 테이블
	private string drop;
	public string Drop
	{
		get { return drop; }
		set { drop = value; }
	}
	
	// 부스터 드랍 테이블
	private string boosterDrop;
	public string BoosterDrop
	{
		get { return boosterDrop; }
		set { boosterDrop = value; }
	}
	
	// 화낼때 HP
	private int angryHP;
	public int AngryHP
	{
		get { return angryHP; }
		set { angryHP = value; }
	}
	
	// 몹 의 공격 카운터
	private int attackCount;
	public int AttackCount
	{
		get { return attackCount; }
		set { attackCount = value; }
	}
	
	// 공격패턴
	private string actions;
	public string Actions
	{
		get { return actions; }
		set { actions = value; }
	}
	
	// 화났을 때 공격패턴
	private string actionsAngry;
	public string ActionsAngry
	{
		get { return actionsAngry; }
		set { actionsAngry = value; }
	}
	
	// 화났을 때 적에게 걸릴 버프
	private string angryBuff;
	public string AngryBuff
	{
		get { return angryBuff; }
		set { angryBuff = value; }
	}
	
	private string currentDialog;
	public string CurrentDialog
	{
		get { return currentDialog; }
		set { currentDialog = value; }
	}
	
	// 화났는지 체크
	private bool isAngry;
	public bool IsAngry
	{
		get { return isAngry; }
		set { isAngry = value; }
	}
	
	// 매복해있는지 체크
	private bool isAmbush;
	public bool IsAmbush
	{
		get { return isAmbush; }
		set { isAmbush = value; }
	}
	
	// Constructor
	public ZZDP_Enemy(string _name)
	{
		name = _name;
		isAngry = false;
		// The flags are cleared before loading because LoadEnemyData may turn isAmbush on, and
		// clearing them afterwards would wipe that result.
		isAmbush = false;
		
		LoadEnemyData();
		
	}
	
	private void LoadEnemyData()
	{
		// Name must match an entry in the enemy table. The entry is used as a string-keyed
		// dictionary whose numeric fields are held as text and parsed below.
		Dictionary<string, object> enemyDic = ZZDataContainer_DNG.Instance.Enemies[Name] as Dictionary<string, object>;
		
		// 기본 레벨은 1
		CurrentLevel = 1;

		// 인덱스
		string iDStr = enemyDic["ID"] as string;
		// int.Parse throws when a field is missing, blank or not a number, so every field read
		// this way must be filled in the table.
		IDNumber = int.Parse(iDStr);
		
		string resNameStr = enemyDic["ResourceName"] as string;
		ResourceName = resNameStr;

		dropPartner = enemyDic["DropPartner"] as string;
		
		string hpBaseStr = enemyDic["HPBase"] as string;
		hPBase = int.Parse(hpBaseStr);
		
		string hpIncStr = enemyDic["HPInc"] as string;
		// HPInc and AtkInc may be left empty in the table, and then mean no growth per level. The
		// other numeric fields have no such fallback.
		if( string.IsNullOrEmpty( hpIncStr ) )
		{
			hPInc = 0;
		}
		else
		{
			hPInc = int.Parse( hpIncStr );
		}
		
		string defBaseStr = enemyDic["DefBase"] as string;
		defenceBase = int.Parse(defBaseStr);
		
		string defIncStr = enemyDic["DefInc"] as string;
		defenceInc = int.Parse(defIncStr);
		
		string atkBaseStr = enemyDic["AtkBase"] as string;
		attackBase = int.Parse(atkBaseStr);
		
		string atkIncStr = enemyDic["AtkInc"] as string;
		if( string.IsNullOrEmpty( atkIncStr ) )
		{
			attackInc = 0;
		}
		else
		{
			attackInc = int.Parse( atkIncStr );
		}
		
		string captureBaseStr = enemyDic["CaptureBase"] as string;
		captureBase = int.Parse(captureBaseStr);
		
		string captureIncStr = enemyDic["CaptureInc"] as string;
		captureInc = int.Parse(captureIncStr);
		
		string goldBaseStr = enemyDic["GoldBase"] as string;
		goldBase = int.Parse(goldBaseStr);
		
		string goldIncStr = enemyDic["GoldInc"] as string;
		goldInc = int.Parse(goldIncStr);
		
		string drop = enemyDic["DropTable"] as string;
		Drop = drop;

		string boosterDrop = enemyDic["BoosterDrop"] as string;
		BoosterDrop = boosterDrop;
		
		string angryHPStr = enemyDic["AngryHP"] as string;
		angryHP = int.Parse(angryHPStr);
		
		string atkPatternStr = enemyDic["AttackPattern"] as string;
		actions = atkPatternStr;
		
		string atkangryPatternStr = enemyDic["AngryPattern"] as string;
		actionsAngry = atkangryPatternStr;
		
		AngryBuff = enemyDic["AngryBuff"] as string;
		
		string exp = enemyDic[ "EXP" ] as string;
		// EXP is parsed as unsigned, so a negative value in the table throws instead of loading.
		Exp = uint.Parse( exp );
		
		string atkStart = enemyDic[ "AttackStart" ] as string;
		int startCount = int.Parse( atkStart );
		
		// An AttackStart of -1 marks the enemy as waiting in ambush and starts its attack counter
		// at 0.
		if( startCount == -1 )
		{
			isAmbush = true;
			AttackCount = 0;
		}
		else
		{
			// Random.Range with int arguments excludes the upper bound, so the +1 makes startCount
			// itself reachable: a startCount of 3 gives a counter of 0, 1, 2 or 3.
			AttackCount = UnityEngine.Random.Range( 0, startCount + 1 );
		}
		
		// Runs last because it reads every base and increment value loaded above. CurrentLevel was
		// set to 1 at the start, so a freshly built enemy gets its level-1 stats.
		ProcessCurrentLevel();
	}
	
	/// <summary>
	/// Recomputes the level-scaled stats from the base and increment pairs. Attack and max HP
	/// multiply by CurrentLevel - 1, so level 1 gives exactly the base: with AttackBase 20 and
	/// AttackInc 5, level 3 gives 2*5+20 = 30. Defence, gold and capture rate multiply by
	/// CurrentLevel itself, so DefenceBase 10 with DefenceInc 2 gives 12 at level 1. Setting
	/// CurrentLevel does not trigger this method, so callers change the level and then call it.
	/// </summary>
	public void ProcessCurrentLevel()
	{
		// 공격력
		attack = (CurrentLevel - 1) * AttackInc + AttackBase;
		
		// HP
		maxHP = (CurrentLevel - 1) * HPInc + HPBase;
		// Writes the field directly and skips the CurrentHP clamp, so every recalculation refills
		// HP to the new maximum.
		currentHP = maxHP;
		
		// 방어력
		defence = CurrentLevel * DefenceInc + DefenceBase;
		
		// 보유 골드
		gold = (uint)(CurrentLevel * GoldInc + GoldBase);
		
		// 포획시 성공률
		captureRate = CurrentLevel * CaptureInc + CaptureBase;
		
	}
	
}
