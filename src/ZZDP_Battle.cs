/*
 * Holds the state of one battle and turns card plays, partner actions and enemy attacks into HP
 * changes on the player, partner and enemy held by the shared game singleton. PrepareBattle resets
 * state and picks an enemy. A round then runs player cards, PlayerTurnCleanup (turn to partner),
 * partner attack and like skill, PartnerTurnCleanup (turn to enemy), enemy actions, and
 * EnemyTurnCleanup (back to player). Outgoing damage is a base value minus enemy defence, passed
 * through AdjustDamage for ±10% noise, then raised to at least 1. Stored charge is used up by the
 * next attack, counter or heal card, and the Process* reward methods apply exp, loot, limit break
 * and drops after a win.
 */
using UnityEngine;
using GameDefine;

public class ZZDP_Battle
{
    private ZZDP_Enemy      enemy;
    /// <summary>
    /// Set to 1 by a counter card to mark guarding; while above 0, enemy hits are halved and it is
    /// overwritten with the damage taken, so it stays positive until EnemyTurnCleanup clears it.
    /// </summary>
    private int             guardValue;
    /// <summary>
    /// Starts at the counter card's value and grows by each guarded enemy hit;
    /// ProcessPlayerCounterAttack deals this amount to the enemy unchanged.
    /// </summary>
    private int             counterValue;
    /// <summary>
    /// Built up by charge cards and added into the next attack, counter or heal formula, which then
    /// sets it back to 0.
    /// </summary>
    private int             chargeValue;
    private BattleTurn      currentTurn;
    private bool            isAmbush;
    /// <summary>
    /// Multiplies the card value in all four card formulas; PlayerTurnCleanup puts it back to 1, so
    /// a boost lasts one player turn.
    /// </summary>
    private float           skillRate;
    private MonsterType     type;
    /// <summary>
    /// This and the three multipliers below each scale one card type and are reset to 1 by
    /// PlayerTurnCleanup and ProcessBattleCleanup.
    /// </summary>
    private float           attackEnhance;
    private float           counterEnhance;
    private float           healEnhance;
    private float           chargeEnhance;
    /// <summary>
    /// Accumulates across ProcessLevelUp calls and is cleared only by ProcessBattleCleanup.
    /// </summary>
    private int             expObtained;
    private int             goldObtained;
    private bool            bPartnerLevelUp;
    private bool            isInBattle;
    private bool            isAdvertisementContinueAvailable = true;
    /// <summary>
    /// Values from before the battle; LoadBattleInfo captures level, attack, HP and waypoint.
    /// </summary>
    private int             prevPartnerLevel;
    private int             prevPartnerLimitBreakLevel;
    private int             prevPartnerAttack;
    private int             prevPartnerHP;
    private int             prevWaypoint;
    private ZZDP_Partner    dropPartner;
    private bool            isDoubleAttack;

    /// <summary>
    /// Sets only this object's own fields to neutral values (multipliers 1, pools 0, no turn,
    /// normal monster); unlike ProcessBattleCleanup it leaves the shared skill and partner state
    /// alone.
    /// </summary>
    public ZZDP_Battle()
    {
        GuardValue              = 0;
        CounterValue            = 0;
        ChargeValue             = 0;
        CurrentTurn             = BattleTurn.BT_None;
        SkillRate               = 1.0f;
        IsAmbush                = false;
        Type                    = GameDefine.MonsterType.MT_Normal;

        ExpObtained             = 0;
        GoldObtained            = 0;
        BPartnerLevelUp         = false;
        IsInBattle              = false;
        
        AttackEnhance           = 1.0f;
        CounterEnhance          = 1.0f;
        HealEnhance             = 1.0f;
        ChargeEnhance           = 1.0f;

        IsDoubleAttack          = false;
    }

    public ZZDP_Enemy Enemy
    {
        get { return enemy; }
        set { enemy = value; }
    }

    public int GuardValue
    {
        get { return guardValue; }
        set { guardValue = value; }
    }

    public int CounterValue
    {
        get { return counterValue; }
        set { counterValue = value; }
    }

    public int ChargeValue
    {
        get { return chargeValue; }
        set { chargeValue = value; }
    }

    public BattleTurn CurrentTurn
    {
        get { return currentTurn; }
        set { currentTurn = value; }
    }

    public bool IsAmbush
    {
        get { return isAmbush; }
        set { isAmbush = value; }
    }

    public float SkillRate
    {
        get { return skillRate; }
        set { skillRate = value; }
    }

    public MonsterType Type
    {
        get { return type; }
        set { type = value; }
    }

    public float AttackEnhance
    {
        get { return attackEnhance; }
        set { attackEnhance = value; }
    }

    public float CounterEnhance
    {
        get { return counterEnhance; }
        set { counterEnhance = value; }
    }

    public float HealEnhance
    {
        get { return healEnhance; }
        set { healEnhance = value; }
    }

    public float ChargeEnhance
    {
        get { return chargeEnhance; }
        set { chargeEnhance = value; }
    }

    public int ExpObtained
    {
        get { return expObtained; }
        set { expObtained = value; }
    }

    public int GoldObtained
    {
        get { return goldObtained; }
        set { goldObtained = value; }
    }

    public bool BPartnerLevelUp
    {
        get { return bPartnerLevelUp; }
        set { bPartnerLevelUp = value; }
    }

    public bool IsInBattle
    {
        get { return isInBattle; }
        set { isInBattle = value; }
    }

    public bool IsAdvertisementContinueAvailable
    {
        get { return isAdvertisementContinueAvailable; }
        set { isAdvertisementContinueAvailable = value; }
    }

    public int PrevPartnerLevel
    {
        get { return prevPartnerLevel; }
        set { prevPartnerLevel = value; }
    }

    public int PrevPartnerLimitBreakLevel
    {
        get { return prevPartnerLimitBreakLevel; }
        set { prevPartnerLimitBreakLevel = value; }
    }

    public int PrevPartnerAttack
    {
        get { return prevPartnerAttack; }
        set { prevPartnerAttack = value; }
    }

    public int PrevPartnerHP
    {
        get { return prevPartnerHP; }
        set { prevPartnerHP = value; }
    }

    public int PrevWaypoint
    {
        get { return prevWaypoint; }
        set { prevWaypoint = value; }
    }

    public ZZDP_Partner DropPartner
    {
        get { return dropPartner; }
        set { dropPartner = value; }
    }
    public bool IsDoubleAttack
    {
        get { return isDoubleAttack; }
        set { isDoubleAttack = value; }
    }

    /// <summary>
    /// Builds a test battle from the Debug_Battle component on the scene object named "Debug":
    /// enemy, ambush flag, job with its default deck, a level-1 partner and a player HP of
    /// 10,000,000. The partner is set before ProcessBattleCleanup and LoadBattleInfo because both
    /// read the current partner.
    /// </summary>
    public void LoadDebugData()
    {
        GameObject debugObject = GameObject.Find("Debug");
        Debug_Battle battleDebug = debugObject.GetComponent<Debug_Battle>();

        enemy               = new ZZDP_Enemy(battleDebug.enemy);
        isAmbush            = battleDebug.ambush;
        ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        player.CurrentJob   = new ZZDP_Job(battleDebug.job.ToString());

        player.UpdatePlayerData();
        player.SetupDefaultDeck(player.CurrentJob.Name);

        player.CurrentPartner           = new ZZDP_Partner(battleDebug.partner);
        player.CurrentPartner.Level     = 1;
        player.CurrentPartner.ProcessCurrentLevel();

        player.MaxHP        = 10000000;
        player.CurrentHP    = player.MaxHP;

        ProcessBattleCleanup();
        LoadBattleInfo();

        Enemy               = new ZZDP_Enemy(battleDebug.enemy);

        // The enemy is forced to level 1 and ProcessCurrentLevel recomputes its stats for that
        // level.
        Enemy.CurrentLevel  = 1;
        Enemy.ProcessCurrentLevel();
    }

    /// <summary>
    /// Damage = Attack × (CardValue × SkillRate × AttackEnhance + ChargeValue) / 1000, truncated.
    /// With Attack 200, card 500, both rates 1 and charge 100: 200 × 600 / 1000 = 120; a flat
    /// defence of 20 leaves 100, and AdjustDamage then gives 90 to 110.
    /// </summary>
    private int GetPlayerNormalDamageWithCard(ZZDP_Card _card)
    {
        ZZDP_Player player      = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        int damage              = (int)((player.Attack * (_card.CardValue * SkillRate * AttackEnhance + ChargeValue) / 1000.0f));
        // Charge is spent here, before defence, so it is used up even when the final damage is
        // clamped to 1.
        ChargeValue = 0;
        damage -= GetEnemyDefence(damage);
        damage = AdjustDamage(damage);
        if (damage <= 0) damage = 1;

        return damage;
    }   

    /// <summary>
    /// A negative rate is a percentage of enemy attack, a positive one a flat add: Attack 80 with
    /// rate −50 gives 40, with −100 gives 80, with 10 gives 90; 0 gives plain Attack. Guarding
    /// halves the result (integer division) after the random spread, and the floor of 1 applies
    /// last.
    /// </summary>
    private int GetEnemyDamageWithRate(float rate)
    {
        int damage;
        if (rate < 0) 
        {
            damage = Mathf.Abs((int)(Enemy.Attack * (rate / 100)));
        }
        else
        {
            damage = Enemy.Attack + (int)rate;
        }
        ZZDP_Skills skills = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        // Only the first matching entry on the battle skill stack is used; its Arg1 works like
        // rate: −70 keeps 70% of the damage, 15 subtracts 15.
        ZZDP_Skill reduceDamage = skills.BattleSkillStack.Find(item => string.Equals(item.SelectorSkill, "asReduceDamage:"));
        if (reduceDamage != null)
        {
            int damageRate = int.Parse(reduceDamage.Arg1);
            if (damageRate < 0)
            {
                damage = Mathf.Abs((int)(damage * (damageRate / 100.0f)));
            }
            else
            {
                damage -= damageRate;
            }
        }
        damage = AdjustDamage(damage);
        
        if (GuardValue > 0) damage /= 2;
        
        if (damage <= 0) damage = 1;
        // While guarding, the halved hit becomes the new GuardValue and is added to the counter
        // pool: a counter of 50 taking a 40 hit rises to 90.
        if (GuardValue > 0)
        {
            GuardValue   = damage;
            CounterValue += damage;
        }

        return damage;
    }

    /// <summary>
    /// A negative Defence is a percentage of the incoming damage: −25 against 200 gives 50. A
    /// positive one is subtracted as is, and may exceed the damage; callers raise the result to 1.
    /// </summary>
    public int GetEnemyDefence(int _damage)
    {
        int defence;
        if (Enemy.Defence < 0) 
        {
            defence = (int)(_damage * (Mathf.Abs(Enemy.Defence) / 100.0f));
        }
        else
        {
            defence = Enemy.Defence;
        }

        return defence;
    }

    /// <summary>
    /// AttackBonus below 0 scales attack by that percentage (−150 on 40 gives 60), above 0 adds it
    /// flat, and 0 leaves attack as is; defence, the random spread and the floor of 1 follow as for
    /// player damage.
    /// </summary>
    public int GetPartnerDamage()
    {
        ZZDP_Partner partner    = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        int damage              = partner.Attack;

        if(partner.AttackBonus < 0)
        {
            damage = (int)(damage * (Mathf.Abs(partner.AttackBonus) / 100.0f));
        }
        else if(partner.AttackBonus > 0)
        {
            damage += partner.AttackBonus;
        }

        damage -= GetEnemyDefence(damage);
        damage = AdjustDamage(damage);
        if (damage <= 0) damage = 1;

        return damage;
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the roll is 0 to 20000, shifted to
    /// −10000 to 10000 and divided by 100000 to get −10% to +10%. A roll of 15000 turns 100 into
    /// 105; the cast truncates the offset, and no floor is applied here.
    /// </summary>
    public int AdjustDamage(int _damage)
    {
        int randomRange     = UnityEngine.Random.Range(0, 20001);
        randomRange         -= 10000;
        return _damage + (int)(_damage * (randomRange / 100000.0f));
    }

    /// <summary>
    /// Ambush is set first; the passive skill's Arg1 is a percent chance to cancel it, so Arg1 30
    /// cancels on rolls 0–29 out of 0–99.
    /// </summary>
    public void ProcessAmbush()
    {
        IsAmbush                = true;
        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        ZZDP_Skill preventAmbush= skills.SearchPassiveSkill("psPreventAmbush:");
        if (preventAmbush != null)
        {
            int probability     = UnityEngine.Random.Range(0, 100);
            if (probability < int.Parse(preventAmbush.Arg1))
            {
                isAmbush = false;
            }
        }
    }

    /// <summary>
    /// "None" marks an enemy without a partner drop. CaptureRate is a percentage against a 0–99
    /// roll, so 100 always succeeds and 0 never does. A partner is added to PartnerPool only when
    /// no partner with the same name is there.
    /// </summary>
    public ZZDP_Partner ProcessPartnerObtain()
    {
        if (Enemy.DropPartner == "None") return null;

        int prob    = UnityEngine.Random.Range(0, 100);

        if (prob < Enemy.CaptureRate)
        {
            ZZDP_Partner newPartner = new ZZDP_Partner(Enemy.DropPartner);

            if (newPartner == null) return null;  // Data not found.

            // Partnerが二重取得されるバグ対応
            ZZDP_Partner existPartner = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.PartnerPool.Find(item => item.Name == newPartner.Name);
            if ( existPartner != null ) return null;  // 取得済みのPartner

            ZZGlobalSingletonData<ZZDP_Game>.Instance.player.PartnerPool.Add(newPartner);
            return newPartner;
        }

        return null;
    }

    /// <summary>
    /// HP is reduced without a lower bound; it can go below 0 here.
    /// </summary>
    public int ProcessPlayerAttackWithCard(ZZDP_Card _card)
    {
        int damage           = GetPlayerNormalDamageWithCard(_card);
        Enemy.CurrentHP     -= damage;

        return damage;
    }

    /// <summary>
    /// Uses the attack formula with CounterEnhance but no defence or random spread. It replaces any
    /// earlier counter pool, spends the charge, and sets GuardValue to 1 so the enemy's next hits
    /// are halved and feed the pool.
    /// </summary>
    public void ProcessPlayerCounterWithCard(ZZDP_Card _card)
    {
        ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        int counter         = (int)((player.Attack * (_card.CardValue * SkillRate * CounterEnhance + ChargeValue) / 1000.0f));
        ChargeValue = 0;
        GuardValue           = 1;
        CounterValue         = counter;
    }

    /// <summary>
    /// Unlike attack and counter, heal has no Attack factor and no division by 1000: card 300 with
    /// charge 50 heals 350. CurrentHP is not capped at MaxHP here.
    /// </summary>
    public int ProcessPlayerHealWithCard(ZZDP_Card _card)
    {
        ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        int heal            = (int)(_card.CardValue * SkillRate * HealEnhance + ChargeValue);
        player.CurrentHP    += heal;

        ChargeValue = 0;
        
        return heal;
    }

    /// <summary>
    /// A charge card does not spend the stored charge, so charges stack until an attack, counter or
    /// heal card uses them.
    /// </summary>
    public void ProcessPlayerChargeWithCard(ZZDP_Card _card)
    {
        // The new amount includes what is stored: 100 stored plus a 50 card gives 150.
        int charge      = (int)(_card.CardValue * SkillRate * ChargeEnhance + ChargeValue);
        ChargeValue     = charge;
    }

    /// <summary>
    /// Ends the player's turn: turn passes to the partner and every per-turn multiplier returns to
    /// 1, while stored charge, guard and counter carry over. The love skill is made available
    /// again.
    /// </summary>
    public void PlayerTurnCleanup()
    {
        CurrentTurn = BattleTurn.BT_Partner;
        SkillRate = 1.0f;

        AttackEnhance = 1.0f;
        CounterEnhance = 1.0f;
        HealEnhance = 1.0f;
        ChargeEnhance = 1.0f;

        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.IsLoveSkillAvailable = true;
    }

    /// <summary>
    /// Affection comes from Partnerexpdroptable by 100-distance band: distances 1–100 read "Item
    /// 1", 101–200 "Item 2". GoldObtained is set to 0 and nothing here raises it. Every path
    /// returns true.
    /// </summary>
    public bool processEnemyLoot()
    {
        ZZDP_Player player          = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Dungeon dungeon        = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        GoldObtained                = 0;

        int affectionObtain         = int.Parse(ZZDataContainer_DNG.Instance.Partnerexpdroptable["Item " + ((dungeon.CurrentDistance - 1) / 100 + 1)] as string);
        player.CurrentPartner.CurrentAffection    += affectionObtain;

        dungeon.MonsterDefeated++;
        dungeon.ChallengeEnemyLevel += 1;

        // A boss win marks the boss cleared, raises the player's waypoint only when this distance
        // is higher, and gives 10 crystals only when the dungeon's clear count is 0 or less.
        if (Type == GameDefine.MonsterType.MT_Boss)
        {
            dungeon.IsBossCleared = true;
            if (player.CurrentWaypoint < dungeon.CurrentDistance)
            {
                //is new highest waypoint
                player.CurrentWaypoint = dungeon.CurrentDistance;
            }
            if( dungeon.GetCurrentDungeonClearCount() <= 0 ) {
                    player.Crystal += 10;
            }
            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();
        }
        return true;
    }

    /// <summary>
    /// Happens only after a boss in a challenge dungeon, with the partner at MaxLevel and limit
    /// break below 10, so limit break never goes above 10; ProcessCurrentLevel then recomputes the
    /// partner for the new limit.
    /// </summary>
    public bool ProcessPartnerLimitBreak()
    {
        ZZDP_Player player      = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Dungeon dungeon    = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        if (dungeon.Type == DungeonType.DT_Challenge && Type == GameDefine.MonsterType.MT_Boss)
        {
            if (player.CurrentPartner.Level >= player.CurrentPartner.MaxLevel && player.CurrentPartner.LimitBreakLevel < 10)
            {
                player.CurrentPartner.LimitBreakLevel += 1;
                player.CurrentPartner.ProcessCurrentLevel();

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Players at level 20 or above gain nothing. When the total reaches NextExp, CurrentExp is set
    /// to NextExp and the excess becomes partner affection times the 500-distance band: 30 excess
    /// at distance 750 gives 30 × 2 = 60. The level itself is not raised here; true reports that
    /// the threshold was reached.
    /// </summary>
    public bool ProcessLevelUp()
    {
        ZZDP_Player player      = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        ZZDP_Dungeon dungeon    = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;

        // are you already high level?
        if (player.Level >= 20)
            return false;

        ExpObtained += (int)Enemy.Exp + skills.ExpBonus;

        if (player.CurrentExp + ExpObtained >= player.NextExp)
        {
            player.CurrentPartner.CurrentAffection  += (player.CurrentExp + ExpObtained - player.NextExp) * (dungeon.CurrentDistance / 500 + 1);
            player.CurrentExp                       = player.NextExp;

            skills.CalculateHP();                    

            // Check Max Affection Count
            ZZGlobalSingletonData<ZZDP_Game>.Instance.player.GetMaxAffectionCount();

            ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements.CheckAchievements();

            return true;
        }
        player.CurrentExp       += ExpObtained;

        return false;
    }

    /// <summary>
    /// Mimics drop nothing; bosses use the rare drop table and every other type, MT_MimicPlus
    /// included, uses the normal one.
    /// </summary>
    public ZZDP_Item ProcessItemDrops()
    {
        if (type == MonsterType.MT_Mimic) return null;      // No Item for Mimics

        ZZDP_Item newItem;
        ZZDP_Dungeon dungeon    = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        if (Type == GameDefine.MonsterType.MT_Boss)
        {
            newItem         = dungeon.ProcessItemDropRare();
        }
        else
        {
            newItem         = dungeon.ProcessItemDropNormal();
        }

        return newItem;
    }

    /// <summary>
    /// The key joins the monster kind with the top of the 500-distance band: distances 1–500 give
    /// "Normal_500", 501–1000 "Normal_1000". Mathf.Abs keeps distance 0 in the first band. Types
    /// other than normal, rare and boss are looked up as "Normal".
    /// </summary>
    public ZZDP_CardPack ProcessBoosterDrop()
    {
        ZZDP_Dungeon dungeon    = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;
        if (type == MonsterType.MT_Mimic) return null;      // No Booster for Mimics

        string monsterKind = string.Empty;
        switch (Type)
        {
        case MonsterType.MT_Normal:
            monsterKind = "Normal";
            break;
        case MonsterType.MT_Rare:
            monsterKind = "Rare";
            break;
        case MonsterType.MT_Boss:
            monsterKind = "Boss";
            break;
        default:
            monsterKind = "Normal";
            break;
        }

        string key                      = monsterKind + '_' + ((Mathf.Abs(dungeon.CurrentDistance - 1) / 500 + 1) * 500);

        ZZDP_CardPacks newCards         = new ZZDP_CardPacks();
        ZZDP_CardPack result            = newCards.ProcessBoosterDropWithString(ZZDataContainer_DNG.Instance.Enemyboosterdroptable[key] as string);

        return result;
    }

    /// <summary>
    /// Returns the turn to the player and resets the player's skill to a normal attack.
    /// </summary>
    public void DualCardCleanup()
    {
        CurrentTurn                             = BattleTurn.BT_Player;

        ZZDP_Skills skills  = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.PlayerSkill                      = PlayerSkillType.kPlayerSkillType_NormalAttack;
    }
    
    /// <summary>
    /// Deals the whole counter pool to the enemy with no defence, random spread or floor; a pool of
    /// 0 does nothing.
    /// </summary>
    public int ProcessPlayerCounterAttack()
    {
        int damage         = CounterValue;

        Enemy.CurrentHP   -= damage;

        return damage;
    }

    /// <summary>
    /// Hit chance in percent is AttackRate + AttackRateBonus, multiplied by the skills bonus only
    /// when that bonus is above 0: 40 with a bonus of 2 hits on 80 of 100 rolls. A miss leaves
    /// damage at 0, so enemy HP is unchanged and CurrentDamage records 0.
    /// </summary>
    public int ProcessPartnerAttack()
    {    
        ZZDP_Partner partner    = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        int randomRange         = UnityEngine.Random.Range(0, 100);
        int attackRate          = partner.AttackRate + partner.AttackRateBonus;
        if (skills.PartnerAttackRateBonus > 0)
        {
            attackRate *= skills.PartnerAttackRateBonus;
        }

        // Miss is set first so that a roll that fails leaves it in place; a hit clears it.
        skills.PartnerSkill     = PartnerSkillType.kPartnerSkillType_Miss;

        int damage          = 0;
        if (randomRange < attackRate)
        {
            damage              = GetPartnerDamage();
            skills.PartnerSkill = PartnerSkillType.kPartnerSkillType_NoAction;
        }
        Enemy.CurrentHP     -= damage;

        skills.CurrentDamage    = damage;

        return damage;
    }

    /// <summary>
    /// A partner below LikeLevel can still trigger when the skill rate bonus is above 1. Chance is
    /// LikeSkillRate × bonus percent, truncated: 20 × 1.5 gives 30%. The returned value is whatever
    /// ExecutePartnerSkillWithName left in PartnerSkill, or NoAction.
    /// </summary>
    public PartnerSkillType ProcessPartnerLikeSkill()
    {
        ZZDP_Partner partner    = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.PartnerSkill     = PartnerSkillType.kPartnerSkillType_NoAction;

        if (partner.Level < partner.LikeLevel && skills.PartnerSkillRateBonus <= 1.0f)
        {
            return skills.PartnerSkill;
        }

        int randomRange         = UnityEngine.Random.Range(0, 100);
        if (randomRange < (int)(partner.LikeSkillRate * skills.PartnerSkillRateBonus))
        {
            skills.ExecutePartnerSkillWithName(partner.LikeSkill);
        }

        return skills.PartnerSkill;
    }

    /// <summary>
    /// Passes the turn to the enemy and returns the partner's one-turn boosts to neutral:
    /// AttackBonus 0 means no change in GetPartnerDamage, AttackRateBonus 0 turns the rate
    /// multiplier off, and skill rate 1 leaves like-skill chance unscaled.
    /// </summary>
    public void PartnerTurnCleanup()
    {
        CurrentTurn                             = BattleTurn.BT_Enemy;

        ZZDP_Partner partner    = ZZGlobalSingletonData<ZZDP_Game>.Instance.player.CurrentPartner;
        partner.AttackBonus         = 0;

        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.PartnerAttackBonus   = 1;
        skills.PartnerAttackRateBonus = 0;
        skills.PartnerSkillRateBonus  = 1.0f;
    }

    public void ProcessEnemyAction()
    {
        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.ExecuteEnemySkill();
    }

    /// <summary>
    /// An empty or "None" angry buff means no buff; false tells the caller nothing ran.
    /// </summary>
    public bool ProcessEnemyAngryBuff()
    {
        if (string.IsNullOrEmpty(Enemy.AngryBuff) || string.Equals(Enemy.AngryBuff, ("None")))
        {
            return false;
        }

        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.ExecuteEnemyAngryBuff();

        return true;
    }

    /// <summary>
    /// The damage is applied to player HP without a lower bound and also stored in
    /// skills.CurrentDamage.
    /// </summary>
    public int ProcessEnemyAttackWithRate(float rate)
    {
        int damage          = GetEnemyDamageWithRate(rate);
        ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        player.CurrentHP    -= damage;

        ZZDP_Skills skills      = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.CurrentDamage    = damage;

        return damage;
    }

    /// <summary>
    /// Guard and the counter pool last one enemy turn; clearing them here ends the guard. Battle
    /// skill counts are then decremented.
    /// </summary>
    public void EnemyTurnCleanup()
    {
        GuardValue      = 0;
        CounterValue    = 0;

        CurrentTurn         = BattleTurn.BT_Player;

        ZZDP_Skills skills  = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.DecrementBattleSkillCount();         // guard skill stack down
    }

    /// <summary>
    /// Guard and counter are cleared before the extra hit, so this second attack is neither halved
    /// nor added to the counter pool. −100 means 100% of enemy attack. The flag is set on the
    /// battle held by the game singleton.
    /// </summary>
    public void DoubleAttackCleanup()
    {
        GuardValue                              = 0;
        CounterValue                            = 0;

        CurrentTurn                             = BattleTurn.BT_Enemy;

        this.ProcessEnemyAttackWithRate(-100.0f);

        ZZDP_Skills skills  = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.EnemySkill                       = EnemySkillType.kEnemySkillType_NormalAttack;
        ZZGlobalSingletonData<ZZDP_Game>.Instance.battle.IsDoubleAttack = true;
    }

    /// <summary>
    /// Triggers at most once per enemy: when HP falls to or below AngryHP percent of MaxHP (MaxHP
    /// 1000, AngryHP 30 gives 300 or less), the enemy turns angry and its attack count restarts at
    /// 0.
    /// </summary>
    public bool ProcessEnemyAngryMode()
    {
        if (Enemy.IsAngry) return false;
        
        if (Enemy.CurrentHP <= Enemy.MaxHP * (Enemy.AngryHP / 100.0f))
        {
            Enemy.IsAngry                   = true;
            Enemy.AttackCount               = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Type must be set first, since PrepareEnemy uses it to choose the table; the enemy comes
    /// after LoadBattleInfo, which reads only player and partner data.
    /// </summary>
    public void PrepareBattle()
    {
        ProcessBattleCleanup();
        LoadBattleInfo();
        PrepareEnemy();
    }

    /// <summary>
    /// Picks the enemy by Type and dungeon kind, then sets its level. Challenge bosses use "Item
    /// distance/100" (300 gives Item 3); challenge normal and rare pick a random key "Item 0" to
    /// "Item Count−1". Other dungeons use "Item distance/100" for bosses and "Item distance/100 +
    /// 1" otherwise.
    /// </summary>
    public void PrepareEnemy()
    {
        ZZDP_Dungeon dungeon    = ZZGlobalSingletonData<ZZDP_Game>.Instance.dungeon;

        if (Type == MonsterType.MT_Mimic)
        {
            Enemy = new ZZDP_Enemy("E_Mimic");
        }
        else if (Type == MonsterType.MT_MimicPlus)
        {
            Enemy = new ZZDP_Enemy("E_MimicPlus");
        }
        else if (dungeon.Type == DungeonType.DT_Challenge)
        {
            if (Type == GameDefine.MonsterType.MT_Boss)
            {
                string enemies      = ZZDataContainer_DNG.Instance.Bossmonsterschallenge["Item " + (dungeon.CurrentDistance / 100)] as string;
                LoadEnemyWithString(enemies);
            }
            else if (Type == GameDefine.MonsterType.MT_Normal)
            {
                int position        = UnityEngine.Random.Range(0, ZZDataContainer_DNG.Instance.Normalmonsterschallenge.Count);
                // "=100" gives the single chosen name a weight so it fits the "Name=weight" format
                // LoadEnemyWithString parses.
                string enemies      = (ZZDataContainer_DNG.Instance.Normalmonsterschallenge["Item " + position] as string) + "=100";
                LoadEnemyWithString(enemies);
            }
            else
            {
                int position        = UnityEngine.Random.Range(0, ZZDataContainer_DNG.Instance.Raremonsterschallenge.Count);
                string enemies      = (ZZDataContainer_DNG.Instance.Raremonsterschallenge["Item " + position] as string) + "=100";
                LoadEnemyWithString(enemies);
            }
        }
        else
        {
            if (Type == GameDefine.MonsterType.MT_Boss)
            {
                string enemies      = ZZDataContainer_DNG.Instance.Bossmonsters["Item " + (dungeon.CurrentDistance / 100)] as string;
                LoadEnemyWithString(enemies);
            }
            else if (Type == GameDefine.MonsterType.MT_Normal)
            {
                string enemies      = ZZDataContainer_DNG.Instance.Normalmonsters["Item " + (dungeon.CurrentDistance / 100 + 1)] as string;
                LoadEnemyWithString(enemies);
            }
            else
            {
                string enemies      = ZZDataContainer_DNG.Instance.Raremonsters["Item " + (dungeon.CurrentDistance / 100 + 1)] as string;
                LoadEnemyWithString(enemies);
            }
        }
        
        // Level is ChallengeEnemyLevel in challenge dungeons, else distance/100 + 1 (distance 250
        // gives 3); bosses are then set to level 1 regardless.
        if (dungeon.Type == DungeonType.DT_Challenge)
        {
            Enemy.CurrentLevel      = dungeon.ChallengeEnemyLevel;
        }
        else
        {
            Enemy.CurrentLevel      = dungeon.CurrentDistance / 100 + 1;
        }

        if (Type == GameDefine.MonsterType.MT_Boss)
        {
            Enemy.CurrentLevel = 1;
        }

        Enemy.ProcessCurrentLevel();
    }

    /// <summary>
    /// Parses "Name=weight,Name=weight" and picks by weight: for "E_A=30,E_B=70" the total is 100,
    /// rolls 0–29 give E_A and 30–99 give E_B. Entries with weight 0 are never picked. Weights are
    /// summed first so the roll covers the whole range.
    /// </summary>
    public void LoadEnemyWithString(string _str)
    {
        string[] enemiesRate    = _str.Split(',');
        int rateTotal           = 0;

        foreach (string set in enemiesRate)
        {
            string[] pair   = set.Split('=');
            rateTotal       += int.Parse(pair[1]);
        }

        int prob        = UnityEngine.Random.Range(0, rateTotal);
        int current     = 0;
        foreach (string set in enemiesRate)
        {
            string[] pair   = set.Split('=');
            current         += int.Parse(pair[1]);
            if (prob < current)
            {
                Enemy       = new ZZDP_Enemy(pair[0]);
                return;
            }
        }
    }

    /// <summary>
    /// Resets the card pools, gives the first turn to the player, and snapshots the partner's
    /// level, attack and HP and the player's waypoint before the fight. The player's advertisement
    /// flag is made available again.
    /// </summary>
    public void LoadBattleInfo()
    {
        GuardValue          = 0;
        CounterValue        = 0;
        ChargeValue         = 0;

        CurrentTurn         = BattleTurn.BT_Player;

        ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

        PrevPartnerLevel    = player.CurrentPartner.Level;
        PrevPartnerAttack   = player.CurrentPartner.Attack;
        PrevPartnerHP       = player.CurrentPartner.HP;

        PrevWaypoint        = player.CurrentWaypoint;

        ZZGlobalSingletonData<ZZDP_Game>.Instance.player.IsAdvertisementAvailable = true;
    }

    /// <summary>
    /// Resets everything a battle may have changed: stun counters, partner boosts, rewards, card
    /// pools and multipliers. Clearing the battle skill stack also stops effects found there, such
    /// as damage reduction, from carrying into the next battle. The partner is re-enabled and the
    /// double-attack and continue flags reset.
    /// </summary>
    public void ProcessBattleCleanup()
    {
        ZZDP_Skills skills              = ZZGlobalSingletonData<ZZDP_Game>.Instance.skills;
        skills.PartnerStunCounter       = 0;
        skills.PlayerStunCounter        = 0;
        skills.EnemyStunCounter         = 0;

        skills.PartnerAttackBonus       = 1;
        skills.PartnerAttackRateBonus   = 0;
        skills.PartnerSkillRateBonus    = 1;

        ExpObtained                     = 0;
        GoldObtained                    = 0;
        GuardValue                      = 0;
        CounterValue                    = 0;
        ChargeValue                     = 0;
        SkillRate                       = 1.0f;

        AttackEnhance                   = 1.0F;
        CounterEnhance                  = 1.0F;
        HealEnhance                     = 1.0F;
        ChargeEnhance                   = 1.0F;

        IsInBattle                      = false;

        skills.BattleSkillStack.Clear();

        ZZDP_Player player              = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
        player.CurrentPartner.IsEnabled = true;
        player.CurrentPartner.AttackBonus = 0;

        IsDoubleAttack                  = false;
        IsAdvertisementContinueAvailable = true;

    }
}
