/*
 * Holds the battle tuning values and the data objects that read them. BattleVariables keeps its
 * numbers in static fields, and UpdateBattleParameter fills most of them from a "key=value,"
 * string; Reset feeds it a built-in default string. It also holds the skill table that
 * GetSkillData searches by id. pMotion turns either a table Skill or a skill type plus an element
 * into a probability, an effect value and a display code, and reads the static fields at
 * construction, so parameters must be loaded before motions are built. CharacterData and FairyData
 * store sensitive counters twice, as a plain int and as a Custom_Coding string, and their getters
 * read only the string copy.
 */
using UnityEngine;
using System;
using System.Globalization;

[Serializable]
public class pMotion
{
    /// <summary>
    /// No constructor here sets combine_Type, so it stays combine.none unless a caller assigns it;
    /// actionProb and actionEffect keep 1 and show keeps 0 under the parameterless constructor.
    /// </summary>
    public combine combine_Type= combine.none;
    public skillType action = skillType.none;
    public elements actionElement = elements.none;
    public float actionProb = 1;
    public float actionEffect = 1;
    public int show;

    public pMotion()
    {
    }

    /// <summary>
    /// Builds the motion from a table skill. effectType is cast straight to skillType, so the table
    /// must hold one of the skillType values of Enum.cs.
    /// </summary>
    public pMotion(elements _element, Skill _skill)
    {

        // The table's probability, effect and show are copied as they stand, with no call to
        // getEffect. The element comes from the caller, not the skill. Only a none type is changed
        // afterwards, to normalAtk.
        action = (skillType)_skill.effectType;
        
        actionElement = _element;
        actionProb = _skill.probability;
        actionEffect = _skill.effect;

        show = _skill.show;
        if(action == skillType.none)action = skillType.normalAtk;
    }

    /// <summary>
    /// Builds the _twins variant: getEffect is called with true, which picks the _M tuning values
    /// (el_Atk_S or n_Atk_S for attacks) and display codes in the 2000 range. Example: Atk_Up with
    /// any element gives prob 1, effect p_AtkUp_M and show 2010.
    /// </summary>
    public pMotion(skillType _skType, elements _element)
    {
        action = _skType;
        actionElement = _element;
        float[] getEffect = this.getEffect(_skType, _element, true);
        actionProb = getEffect[0];
        actionEffect = getEffect[1];
        // The display code travels through the float array and is cast back to int; the codes are
        // small whole numbers, which a float holds exactly, so the cast returns the same number.
        show = (int)getEffect[2];

    }

    /// <summary>
    /// Builds the non-_twins variant: getEffect with false picks the _L values (el_Atk_M or n_Atk_M
    /// for attacks) and codes in the 3000 range. Example: Death gives prob e_DeathPercent, effect 1
    /// and show 3014, while the two-argument constructor gives Death a probability of 0.
    /// </summary>
    public pMotion(skillType _skType, elements _element, bool _sameElement)
    {
        action = _skType;
        actionElement = _element;
        float[] getEffect = this.getEffect(_skType, _element, false);
        actionProb = getEffect[0];
        actionEffect = getEffect[1];
        show = (int)getEffect[2];

        // A same-element combo replaces the effect with el_Atk_L and shifts the display code by
        // 14, whatever the skill type. Example: 3002 becomes 3016.
        if (_sameElement)
        {
            actionEffect = BattleVariables.el_Atk_L;
            show = (int)(getEffect[2] + 14);
        }
    }

    /// <summary>
    /// Returns { probability, effect, display code } for a skill type, using whatever
    /// BattleVariables holds at the time of the call. Skill types with no case below, including
    /// none, fall through with { 1, 1, 1 }. The method is virtual and the constructors call it, so
    /// a subclass override changes what those constructors build.
    /// </summary>
    public virtual float[] getEffect(skillType _skType, elements _element, bool _twins)
    {
        //prob.effects.show.
        float prob = 1;
        float e = 1;
        float s = 1;
        switch(_skType)
        {
            // normalAtk is the only case that reads _element; every other case gives the same
            // effect and code whatever the element is.
            case skillType.normalAtk:
                e = _twins ?
                    _element != elements.none ?BattleVariables.el_Atk_S : BattleVariables.n_Atk_S
                    : _element != elements.none ? BattleVariables.el_Atk_M : BattleVariables.n_Atk_M;
                // An elemental attack adds the element's value to the base code. Example:
                // water (2) gives 2002 when _twins is true and 3002 otherwise. With no element the
                // code is 2007 or 3007.
                s =_twins?_element!=elements.none? 2000+(int)_element: 2007: _element != elements.none ? 3000 + (int)_element : 3007;

                break;
            case skillType.HpRevert:
                e = _twins ? BattleVariables.p_HpRevert_M : BattleVariables.p_HpRevert_L;
                s = _twins ? 2008 : 3008;
                break;
            case skillType.Atk_Up:
                e = _twins ? BattleVariables.p_AtkUp_M : BattleVariables.p_AtkUp_L;
                s = _twins ? 2010 : 3010;
                break;
            case skillType.Def_Up:
                e = _twins ? BattleVariables.p_DefUp_M : BattleVariables.p_DefUp_L;
                s = _twins ? 2009 : 3009;
                break;
            // The status cases fill both slots: prob holds the chance and e holds the turn count,
            // with the int turn fields widened to float. Example: Stone with _twins false gives {
            // e_StoneProb_L, e_StoneTurn_L, 3011 }.
            case skillType.Stone:
                prob = _twins ? BattleVariables.e_StoneProb_M : BattleVariables.e_StoneProb_L;
                e = _twins ? BattleVariables.e_StoneTurn_M : BattleVariables.e_StoneTurn_L;
                s = _twins ? 2011 : 3011;
                break;
            case skillType.Poison:
                prob = _twins ? BattleVariables. e_PoisonProb_M : BattleVariables. e_PoisonProb_L;
                e = _twins ? BattleVariables. e_PoisonTurn_M : BattleVariables. e_PoisonTurn_L;
                s = _twins ? 2012 : 3012;
                break;
            case skillType.Blindness:
                prob = _twins ? BattleVariables. e_BlindnessProb_M : BattleVariables. e_BlindnessProb_L;
                e = _twins ? BattleVariables. e_BlindnessTurn_M : BattleVariables. e_BlindnessTurn_L;
                s = _twins ? 2013 : 3013;
                break;
            // Death leaves e at 1 and uses code 3014 in both variants; with _twins true its
            // probability is 0, so only the non-_twins path carries e_DeathPercent.
            case skillType.Death:
                prob = _twins ? 0 : BattleVariables. e_DeathPercent;
                s = 3014;
                break;
        }

        return new[] { prob, e, s };
    }
}

/// <summary>
/// The values are sequential numbers under [Flags]. As bits, 3 equals courage|allParty and 5 equals
/// courage|defense, so a HasFlag(courage) test is also true for noConditions and eScape.
/// </summary>
[Flags]
public enum useType
{
    none        = 0,
    courage     = 1,
    allParty    = 2,
    noConditions= 3,
    defense     = 4,
    eScape      = 5
}

public enum targetType
{
    none        = 0,
    self        = 1,
    single      = 2,
    group       = 3,
    twins       = 4,
    triplets    = 5
}

/// <summary>
/// Every member is static, so all callers share one set of values, whatever instance of the
/// component exists. Field initializers hold only until UpdateBattleParameter or Reset runs. Reset
/// writes different numbers for several fields: p_BeHitAngerAdd goes from 5 to 0, e_StoneTurn_L
/// from 3 to 6, and element_Weak from 4 to 0.8.
/// </summary>
public class BattleVariables : MonoBehaviour
{
    /// <summary>
    /// p2eLevel is read only by GetPlayerEscapeProb, which clamps it to plus or minus
    /// p_EscapeLimitLevel; nothing in this class writes it.
    /// </summary>
    [NonSerialized]
    public static int p2eLevel;
    /// <summary>
    /// Starts empty, so GetSkillData returns a default Skill for every id until a filled array is
    /// assigned. Matching is by Skill.id, and when ids repeat the first entry wins.
    /// </summary>
    [NonSerialized]
    public static Skill[] SkillTable = new Skill[] { };

    //TextMessage  散去特效所需時間
    [NonSerialized]
    public static float PlayTime_BuffDisapper = 0.5f;
    //TextMessage  漂浮特效所需時間
    [NonSerialized]
    public static float PlayTime_MessageUpwords = 0.8f;
    //TextMessage  Finish特效所需時間
    [NonSerialized]
    public static float PlayTime_FinishFadeIn = 0.8f;
    //受傷增加怒氣
    [NonSerialized]
    public static int p_BeHitAngerAdd = 5;
    //中毒傷害比例
    [NonSerialized]
    public static float p_PoisonDamage = 0.05f;
    //逃跑基
    [NonSerialized]
    public static float p_EscapeBase = 0.3f;
    //逃跑提升
    [NonSerialized]
    public static float p_EscapeIncrease = 0.02f;
    //逃跑最高等級(-10 ~ +10)
    [NonSerialized]
    public static int p_EscapeLimitLevel = 10;
    //攻擊浮動
    [NonSerialized]
    public static float p_AttackFloating = 0.2f;
    //致命一擊傷害
    [NonSerialized]
    public static float p_CriticalRate = 1.25f;
    //防禦係數
    [NonSerialized]
    public static int p_DefBase = 40;
    //異常狀態持續回合
    [NonSerialized]
    public static int p_AnomalyTurns = 3;
    //失明狀態作用時效
    [NonSerialized]
    public static float p_BlindnessEffect = 0.4f;
    //聚怒需求 雙塔
    [NonSerialized]
    public static int p_ComboAngerCost_Twins=100;
    //聚怒需求 三塔
    [NonSerialized]
    public static int p_ComboAngerCost_Triplets=200;
    //紫晶恢復
    [NonSerialized]
    public static int f_MpRevert=5;
    //紫晶消耗 雙塔
    [NonSerialized]
    public static int f_MpCost_Twins = 10;
    //紫晶消耗 三塔
    [NonSerialized]
    public static int f_MpCost_Triplets = 15;
    //反應無作用
    [NonSerialized]
    public static float element_NoAffect = 1.0f;
    //反應反射傷害
    [NonSerialized]
    public static float element_NoAffect2 = 2.0f;
    //相同反應
    [NonSerialized]
    public static float element_Same = 3.0f;
    //反應弱
    [NonSerialized]
    public static float element_Weak = 4.0f;
    //反應弱弱點
    [NonSerialized]
    public static float element_Weak2 = 5.0f;
    //反應弱強點
    [NonSerialized]
    public static float element_Weak3 = 6.0f;
    //反應強
    [NonSerialized]
    public static float element_Forced = 7.0f;
    //反應強弱點
    [NonSerialized]
    public static float element_Forced2 = 8.0f;
    //反應強強點
    [NonSerialized]
    public static float element_Forced3 = 9.0f;
    //小精靈 攻打效果
    //有屬性 小塔
    [NonSerialized]
    public static float el_Atk_S = 1.2f;
    //有屬性 中塔
    [NonSerialized]
    public static float el_Atk_M = 1.5f;
    //有屬性 大塔
    [NonSerialized]
    public static float el_Atk_L = 2.0f;
    //無屬性 中塔
    [NonSerialized]
    public static float n_Atk_S = 1.2f;
    //無屬性 大塔
    [NonSerialized]
    public static float n_Atk_M = 1.5f;
    //Hp瞬回
    [NonSerialized]
    public static float p_HpRevert_M = 0.5f;
    //Hp瞬回
    [NonSerialized]
    public static float p_HpRevert_L = 1f;
    //Atk提升
    [NonSerialized]
    public static float p_AtkUp_M = 1.5f;
    //Atk提升
    [NonSerialized]
    public static float p_AtkUp_L = 2f;
    //Def提升
    [NonSerialized]
    public static float p_DefUp_M = 1.5f;
    //Def提升
    [NonSerialized]
    public static float p_DefUp_L = 2f;
    //敵方攻擊變化
    [NonSerialized]
    public static float e_AttackFloating = 0.2f;
    //敵方致命一擊變化
    [NonSerialized]
    public static float e_CriticalRate = 1.25f;
    //敵方防禦係數
    [NonSerialized]
    public static int e_DefBase = 400;
    //硬化機率小
    [NonSerialized]
    public static float e_StoneProb_S = 0.35f;
    //硬化機率中
    [NonSerialized]
    public static float e_StoneProb_M = 0.7f;
    //硬化機率大
    [NonSerialized]
    public static float e_StoneProb_L = 1f;
    //硬化持續回合小
    [NonSerialized]
    public static int e_StoneTurn_S = 2;
    //硬化持續回合中
    [NonSerialized]
    public static int e_StoneTurn_M = 3;
    //硬化持續回合大
    [NonSerialized]
    public static int e_StoneTurn_L = 3;
    //敵方攻擊消除硬化
    [NonSerialized]
    public static float e_BossStoneRemove = 0.3f;
    //中毒機率小
    [NonSerialized]
    public static float e_PoisonProb_S = 0.6f;
    //中毒機率中
    [NonSerialized]
    public static float e_PoisonProb_M = 0.8f;
    //中毒機率大
    [NonSerialized]
    public static float e_PoisonProb_L = 1f;
    //中毒傷害持續小
    [NonSerialized]
    public static int e_PoisonTurn_S = 5;
    //中毒傷害持續中
    [NonSerialized]
    public static int e_PoisonTurn_M = 5;
    //中毒傷害持續大
    [NonSerialized]
    public static int e_PoisonTurn_L = 5;
    //中毒傷害小
    [NonSerialized]
    public static float e_PoisonDamage_S = 0.02f;
    //中毒傷害中
    [NonSerialized]
    public static float e_PoisonDamage_M = 0.04f;
    //中毒傷害大
    [NonSerialized]
    public static float e_PoisonDamage_L = 0.06f;
    //失名機率小
    [NonSerialized]
    public static float e_BlindnessProb_S = 0.35f;
    //失名機率中
    [NonSerialized]
    public static float e_BlindnessProb_M = 0.7f;
    //失名機率大
    [NonSerialized]
    public static float e_BlindnessProb_L = 1f;
    //失名持續回和小
    [NonSerialized]
    public static int e_BlindnessTurn_S = 2;
    //失名持續回和中
    [NonSerialized]
    public static int e_BlindnessTurn_M = 3;
    //失名持續回和大
    [NonSerialized]
    public static int e_BlindnessTurn_L = 3;
    //失名作用時效
    [NonSerialized]
    public static float e_BlindnessEffect = 0.4f;
    //死亡機率
    [NonSerialized]
    public static float e_DeathPercent = 1f;
    //死亡傷害
    [NonSerialized]
    public static int e_DeathDamage = 9999;

    //技能(ID值)
    public static Skill GetSkillData(int _skIndex)
    {
        // A null SkillTable throws here; an empty one goes straight to the default. A match
        // returns new Skill(sk), a new object rather than the array element itself.
        if (SkillTable.Length != 0)
            foreach (Skill sk in SkillTable)
                if (_skIndex == sk.id) return new Skill(sk);

        // No match gives a new default Skill instead of null, so FairyData.AddSkill always
        // receives an object.
        return new Skill();
    }

    /// <summary>
    /// Restores the defaults by passing a complete parameter string through UpdateBattleParameter
    /// instead of assigning fields directly. The string must therefore contain every key that
    /// method reads, end each value except the last with a comma, and end e_DeathDamage with a
    /// semicolon.
    /// </summary>
    public static void Reset()
    {
        // The string is non-empty, so UpdateBattleParameter takes its parsing branch and does not
        // call Reset again.
        UpdateBattleParameter(
            "p_BeHitAngerAdd=0," +//受傷增加怒氣
            "p_PoisonDamage=0.05," +//中毒傷害比例
            "p_EscapeBase=0.3," +//逃跑基
            "p_EscapeIncrease=0.02," +//逃跑提升
            "p_EscapeLimitLevel=10," +//逃跑最高等級(-10 ~ +10)
            "p_AttackFloating=0.2," +//攻擊浮動
            "p_CriticalRate=1.25," +//致命一擊傷害
            "p_DefBase=40," +//防禦係數
            "p_AnomalyTurns=3," +//異常狀態持續回合
            "p_BlindnessEffect=0.4," +//失明狀態作用時效
            "p_ComboAngerCost_Twins=100," +//聚怒需求 雙塔
            "p_ComboAngerCost_Triplets=200," +//聚怒需求 三塔
            "f_MpRevert=5," +//紫晶恢復
            "f_MpCost_Twins=10," +//紫晶消耗 雙塔
            "f_MpCost_Triplets=15," +//紫晶消耗 三塔
            //elements
            "element_NoAffect=1," +//反應無作用
            "element_NoAffect2=1," +//反應反射傷害
            "element_Same=1," +//相同反應
            "element_Weak=0.8," +//反應弱
            "element_Weak2=0.9," +//反應弱弱點
            "element_Weak3=0.7," +//反應弱強點
            "element_Forced=1.2," +//反應強
            "element_Forced2=1.1," +//反應強弱點
            "element_Forced3=1.2," +//反應強強點
            "same_Element_ComboAtk=0.75," +
            "weak_Element_ComboAtk=1.25," +
            //pMotion
            "el_Atk_S=1.2," +//小精靈 攻打效果 //有屬性 小塔
            "el_Atk_M=1.5," +//小精靈 攻打效果 //有屬性 中塔
            "el_Atk_L=2," +//小精靈 攻打效果 //有屬性 大塔
            "n_Atk_S=1.205," +//小精靈 攻打效果 //無屬性 中塔
            "n_Atk_M=1.505," +//小精靈 攻打效果 //無屬性 大塔
            "p_HpRevert_M=0.5," +//Hp瞬回
            "p_HpRevert_L=1," +//Hp瞬回
            "p_AtkUp_M=1.501," +//Atk提升
            "p_AtkUp_L=2.01," +//Atk提升
            "p_DefUp_M=1.502," +//Def提升
            "p_DefUp_L=2.02," +//Def提升
            //enemy_atk
            "e_AttackFloating=0.2," +//敵方攻擊變化
            "e_CriticalRate=1.25," +//敵方致命一擊變化
            "e_DefBase=400," +//敵方防禦係數
            //enemy_buff
            "e_StoneProb_S=0.35," +//硬化機率小
            "e_StoneProb_M=0.7," +//硬化機率中
            "e_StoneProb_L=1," +//硬化機率大
            "e_StoneTurn_S=2," +//硬化持續回合小
            "e_StoneTurn_M=4," +//硬化持續回合中
            "e_StoneTurn_L=6," +//硬化持續回合大
            "e_BossStoneRemove=0.5," +//敵方攻擊消除硬化
            "e_PoisonProb_S=0.6," +//中毒機率小
            "e_PoisonProb_M=0.8," +//中毒機率中
            "e_PoisonProb_L=1," +//中毒機率大
            "e_PoisonTurn_S=5," +//中毒傷害持續小
            "e_PoisonTurn_M=5," +//中毒傷害持續中
            "e_PoisonTurn_L=5," +//中毒傷害持續大
            "e_PoisonDamage_S=0.02," +//中毒傷害小
            "e_PoisonDamage_M=0.04," +//中毒傷害中
            "e_PoisonDamage_L=0.06," +//中毒傷害大
            "e_BlindnessProb_S=0.35," +//失名機率小
            "e_BlindnessProb_M=0.7," +//失名機率中
            "e_BlindnessProb_L=1," +//失名機率大
            "e_BlindnessTurn_S=2," +//失名持續回和小
            "e_BlindnessTurn_M=3," +//失名持續回和中
            "e_BlindnessTurn_L=3," +//失名持續回和大
            "e_BlindnessEffect=0.8," +//失名作用時效
            "e_DeathPercent=1," +//死亡機率
            "e_DeathDamage=9999;"//死亡傷害
        );
    }

    /// <summary>
    /// Reads each parameter from a flat string of key=value pairs. Each key is found by substring
    /// search wherever it sits, so their order is free. A value runs to the next comma, except
    /// e_DeathDamage, which runs to the next semicolon. Example: in
    /// "p_DefBase=40,p_AnomalyTurns=3," the p_DefBase lookup yields "40" and int.Parse stores 40.
    /// Fields are assigned one at a time, so a bad or missing value throws partway through, leaving
    /// earlier fields updated and later ones unchanged.
    /// </summary>
    public static void UpdateBattleParameter(string _data)
    {
        // Null or empty input falls back to Reset, which calls this method again with the built-in
        // string.
        if (string.IsNullOrEmpty(_data)) Reset();
        else
        {
            // Integer fields go through int.Parse, so a value written as "5.0" for one of them
            // throws FormatException; the float fields accept "5" and "5.0" alike.
            p_BeHitAngerAdd =           int.Parse(getStringData(_data, "p_BeHitAngerAdd=",          ","), CultureInfo.InvariantCulture);
            // float.Parse and int.Parse use the invariant culture. The values are therefore expected
            // with '.' as the decimal separator, such as "0.05".
            p_PoisonDamage =            float.Parse(getStringData(_data, "p_PoisonDamage=",         ","), CultureInfo.InvariantCulture);
            p_EscapeBase =              float.Parse(getStringData(_data, "p_EscapeBase=",           ","), CultureInfo.InvariantCulture);
            p_EscapeIncrease =          float.Parse(getStringData(_data, "p_EscapeIncrease=",       ","), CultureInfo.InvariantCulture);
            p_EscapeLimitLevel =        int.Parse(getStringData(_data, "p_EscapeLimitLevel=",         ","), CultureInfo.InvariantCulture);
            p_AttackFloating =          float.Parse(getStringData(_data, "p_AttackFloating=",       ","), CultureInfo.InvariantCulture);
            p_CriticalRate =            float.Parse(getStringData(_data, "p_CriticalRate=",         ","), CultureInfo.InvariantCulture);
            p_DefBase =                 int.Parse(getStringData(_data, "p_DefBase=",                ","), CultureInfo.InvariantCulture);
            p_AnomalyTurns =            int.Parse(getStringData(_data, "p_AnomalyTurns=",           ","), CultureInfo.InvariantCulture);
            p_BlindnessEffect =         float.Parse(getStringData(_data, "p_BlindnessEffect=",      ","), CultureInfo.InvariantCulture);
            p_ComboAngerCost_Twins =    int.Parse(getStringData(_data, "p_ComboAngerCost_Twins=",   ","), CultureInfo.InvariantCulture);
            p_ComboAngerCost_Triplets = int.Parse(getStringData(_data, "p_ComboAngerCost_Triplets=",","), CultureInfo.InvariantCulture);
            f_MpRevert =                int.Parse(getStringData(_data, "f_MpRevert=",               ","), CultureInfo.InvariantCulture);
            f_MpCost_Twins =            int.Parse(getStringData(_data, "f_MpCost_Twins=",           ","), CultureInfo.InvariantCulture);
            f_MpCost_Triplets =         int.Parse(getStringData(_data, "f_MpCost_Triplets=",        ","), CultureInfo.InvariantCulture);

            element_NoAffect =          float.Parse(getStringData(_data, "element_NoAffect=",   ","), CultureInfo.InvariantCulture);
            element_NoAffect2 =         float.Parse(getStringData(_data, "element_NoAffect2=",  ","), CultureInfo.InvariantCulture);
            element_Same =              float.Parse(getStringData(_data, "element_Same=",       ","), CultureInfo.InvariantCulture);
            element_Weak =              float.Parse(getStringData(_data, "element_Weak=",       ","), CultureInfo.InvariantCulture);
            element_Weak2 =             float.Parse(getStringData(_data, "element_Weak2=",      ","), CultureInfo.InvariantCulture);
            element_Weak3 =             float.Parse(getStringData(_data, "element_Weak3=",      ","), CultureInfo.InvariantCulture);
            element_Forced =            float.Parse(getStringData(_data, "element_Forced=",     ","), CultureInfo.InvariantCulture);
            element_Forced2 =           float.Parse(getStringData(_data, "element_Forced2=",    ","), CultureInfo.InvariantCulture);
            element_Forced3 =           float.Parse(getStringData(_data, "element_Forced3=",    ","), CultureInfo.InvariantCulture);

            // pMotion.getEffect copies these attack values into actionEffect when a motion is
            // built, so motions built before this call keep the old numbers.
            el_Atk_S =                  float.Parse(getStringData(_data, "el_Atk_S=",           ","), CultureInfo.InvariantCulture);
            el_Atk_M =                  float.Parse(getStringData(_data, "el_Atk_M=",           ","), CultureInfo.InvariantCulture);
            el_Atk_L =                  float.Parse(getStringData(_data, "el_Atk_L=",           ","), CultureInfo.InvariantCulture);
            n_Atk_S =                   float.Parse(getStringData(_data, "n_Atk_S=",            ","), CultureInfo.InvariantCulture);
            n_Atk_M =                   float.Parse(getStringData(_data, "n_Atk_M=",            ","), CultureInfo.InvariantCulture);

            p_HpRevert_M =              float.Parse(getStringData(_data, "p_HpRevert_M=",       ","), CultureInfo.InvariantCulture);
            p_HpRevert_L =              float.Parse(getStringData(_data, "p_HpRevert_L=",       ","), CultureInfo.InvariantCulture);
            p_AtkUp_M =                 float.Parse(getStringData(_data, "p_AtkUp_M=",          ","), CultureInfo.InvariantCulture);
            p_AtkUp_L =                 float.Parse(getStringData(_data, "p_AtkUp_L=",          ","), CultureInfo.InvariantCulture);
            p_DefUp_M =                 float.Parse(getStringData(_data, "p_DefUp_M=",          ","), CultureInfo.InvariantCulture);
            p_DefUp_L =                 float.Parse(getStringData(_data, "p_DefUp_L=",          ","), CultureInfo.InvariantCulture);

            e_AttackFloating =          float.Parse(getStringData(_data, "e_AttackFloating=",    ","), CultureInfo.InvariantCulture);
            e_CriticalRate =            float.Parse(getStringData(_data, "e_CriticalRate=",      ","), CultureInfo.InvariantCulture);
            e_DefBase =                 int.Parse  (getStringData(_data, "e_DefBase=",           ","), CultureInfo.InvariantCulture);

            e_StoneProb_S =             float.Parse(getStringData(_data, "e_StoneProb_S=",      ","), CultureInfo.InvariantCulture);
            e_StoneProb_M =             float.Parse(getStringData(_data, "e_StoneProb_M=",      ","), CultureInfo.InvariantCulture);
            e_StoneProb_L =             float.Parse(getStringData(_data, "e_StoneProb_L=",      ","), CultureInfo.InvariantCulture);
            e_StoneTurn_S =             int.Parse  (getStringData(_data, "e_StoneTurn_S=",      ","), CultureInfo.InvariantCulture);
            e_StoneTurn_M =             int.Parse  (getStringData(_data, "e_StoneTurn_M=",      ","), CultureInfo.InvariantCulture);
            e_StoneTurn_L =             int.Parse  (getStringData(_data, "e_StoneTurn_L=",      ","), CultureInfo.InvariantCulture);
            e_BossStoneRemove =         float.Parse(getStringData(_data, "e_BossStoneRemove=",  ","), CultureInfo.InvariantCulture);

            e_PoisonProb_S =            float.Parse(getStringData(_data, "e_PoisonProb_S=",     ","), CultureInfo.InvariantCulture);
            e_PoisonProb_M =            float.Parse(getStringData(_data, "e_PoisonProb_M=",     ","), CultureInfo.InvariantCulture);
            e_PoisonProb_L =            float.Parse(getStringData(_data, "e_PoisonProb_L=",     ","), CultureInfo.InvariantCulture);
            e_PoisonTurn_S =            int.Parse  (getStringData(_data, "e_PoisonTurn_S=",     ","), CultureInfo.InvariantCulture);
            e_PoisonTurn_M =            int.Parse  (getStringData(_data, "e_PoisonTurn_M=",     ","), CultureInfo.InvariantCulture);
            e_PoisonTurn_L =            int.Parse  (getStringData(_data, "e_PoisonTurn_L=",     ","), CultureInfo.InvariantCulture);
            e_PoisonDamage_S =          float.Parse(getStringData(_data, "e_PoisonDamage_S=",   ","), CultureInfo.InvariantCulture);
            e_PoisonDamage_M =          float.Parse(getStringData(_data, "e_PoisonDamage_M=",   ","), CultureInfo.InvariantCulture);
            e_PoisonDamage_L =          float.Parse(getStringData(_data, "e_PoisonDamage_L=",   ","), CultureInfo.InvariantCulture);

            e_BlindnessProb_S =         float.Parse(getStringData(_data, "e_BlindnessProb_S=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessProb_M =         float.Parse(getStringData(_data, "e_BlindnessProb_M=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessProb_L =         float.Parse(getStringData(_data, "e_BlindnessProb_L=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessTurn_S =         int.Parse  (getStringData(_data, "e_BlindnessTurn_S=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessTurn_M =         int.Parse  (getStringData(_data, "e_BlindnessTurn_M=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessTurn_L =         int.Parse  (getStringData(_data, "e_BlindnessTurn_L=",  ","), CultureInfo.InvariantCulture);
            e_BlindnessEffect =         float.Parse(getStringData(_data, "e_BlindnessEffect=",  ","), CultureInfo.InvariantCulture);

            e_DeathPercent =            float.Parse(getStringData(_data, "e_DeathPercent=",   ","), CultureInfo.InvariantCulture);
            // This is the only value closed by ';'. If a comma follows it instead, the span runs
            // on to a later ';' and fails to parse; with no ';' after it, Substring throws.
            e_DeathDamage =             int.Parse(getStringData(_data, "e_DeathDamage=",    ";"), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Returns the text between the first occurrence of indexStr and the next separator after it.
    /// Example: with data "a=1,b=22,", indexStr "b=" and separator ",", start is 4+2=6, end is 8,
    /// and the result is "22".
    /// </summary>
    public static string getStringData(string data, string indexStr, string separator)
    {
        string result = string.Empty;
        int indexOfStart;
        int indexOfEnd;

        // The key can match anywhere in data, so a key must not be the tail of another key; a key
        // "Atk_S=" would match inside "el_Atk_S=" and return that value.
        indexOfStart = data.IndexOf(indexStr);
        // A missing key logs a warning with the key and the whole string, then returns
        // string.Empty; the int.Parse or float.Parse that receives it throws FormatException.
        if (indexOfStart == (-1))
        {
            Debug.LogWarning((indexStr + "字串有變更：" + data));
        }
        else
        {
            indexOfStart += indexStr.Length;
            // The separator search starts after the key, so earlier separators are skipped. If no
            // separator follows, indexOfEnd is -1 and Substring throws
            // ArgumentOutOfRangeException; "key=," yields an empty value.
            indexOfEnd = data.IndexOf(separator, indexOfStart);
            result = data.Substring(indexOfStart, indexOfEnd - indexOfStart);
        }
        return result;
    }

    /// <summary>
    /// The escape chance grows linearly with p2eLevel, limited to p_EscapeLimitLevel steps either
    /// way. With base 0.3, step 0.02 and limit 10: level 4 gives 0.38, level 15 is clamped to 10
    /// and gives 0.5, and level -20 gives 0.1. The sum itself is not clamped, so other parameters
    /// can push it below 0 or above 1.
    /// </summary>
    public static float GetPlayerEscapeProb()
    {
        float _escapeProb;
        _escapeProb = p_EscapeBase + p_EscapeIncrease * Mathf.Clamp(p2eLevel, -p_EscapeLimitLevel, p_EscapeLimitLevel);
        return _escapeProb;
    }
}

/// <summary>
/// Each Set method stores a value twice, in the public int and as a Custom_Coding string, and each
/// Get method decodes only the string. Writing a public int directly therefore leaves its Get
/// method returning the older value. level, defense, agi, luck, nextLevelExp and the buff
/// multipliers have no encoded copy.
/// </summary>
[Serializable]
public class CharacterData                                   //角色數值************************************************
//人物資料
{
    public string name;     //名字
    public Sex sex;       //性別  0=女性 1=男性 (Enum.cs Sex)
    public int level;       //等級
    public int levelMax;    //等級上限
    public int hp;          //血量
    public int hpMax;       //血量上限
    public string rHp;   //血量(經編碼)
    public string rHpMax; //血量上限(經編碼)
    public int defense;     //防禦值
    public int anger;       //惡魔力(怒氣)
    public string rAnger;   //怒氣
    public int agi;         //敏捷
    public int luck;        //幸運
    public int totalExp;    //總經驗
    public string tExp; //總經驗
    public int nextLevelExp;    //下一級所需經驗
    public int money;           //角色貨幣
    public string realMoney;  //角色貨幣
    public FairyData[] Fairy;    //仙女內文            
    public Armor eq_Armor;                 //防具
    public Ring eq_Ring;                   //戒指

    /// <summary>
    /// Both constructors start the nine buff multipliers at 1; the copy constructor does not take
    /// them from the source character.
    /// </summary>
    public float atkBuff_Item;      //攻擊力BUFF:道具
    public float atkBuff_Fairy;     //攻擊力BUFF:仙女
    public float atkBuff_Combo;     //攻擊力BUFF:combo
    public float defBuff_Item;      //防禦力BUFF:道具
    public float defBuff_Fairy;     //防禦力BUFF:仙女
    public float defBuff_Combo;     //防禦力BUFF:combo
    public float criBuff_Item;      //致命一擊:道具
    public float criBuff_Fairy;     //致命一擊:仙女
    public float criBuff_Combo;     //致命一擊:combo

    /// <summary>
    /// The state counters start at 0, but their encoded strings stay unset until SetStoneTurn,
    /// SetPoisonTurn or SetBlindnessTurn runs; the copy constructor copies neither the counters nor
    /// the strings.
    /// </summary>
    public int stateStone=0;   //石化狀態
    public int statePoison=0;  //中毒狀態
    public int stateBlindness=0;//失名狀態
    public string sStone;
    public string sPoison;
    public string sBlindness;

    /// <summary>
    /// Assigns plain fields only, so rHp, rHpMax, rAnger, tExp, realMoney and the state strings
    /// stay null until a setter runs. Three default fairies fill the three slots the copy
    /// constructor reads.
    /// </summary>
    public CharacterData()
    {
        name = "NoName";
        sex = Sex.female;
        hp = 10;
        hpMax = 10;
        defense = 10;
        Fairy = new FairyData[] { new FairyData(), new FairyData(), new FairyData() };

        eq_Armor = new Armor();
        eq_Ring = new Ring();

        atkBuff_Item = 1;
        atkBuff_Fairy = 1;
        atkBuff_Combo = 1;

        defBuff_Item = 1;
        defBuff_Fairy = 1;
        defBuff_Combo = 1;

        criBuff_Item = 1;
        criBuff_Fairy = 1;
        criBuff_Combo = 1;
    }

    /// <summary>
    /// Starts from the same defaults as the parameterless constructor, then copies from _player.
    /// Counters go through their setters, so the encoded strings are rebuilt from _player's plain
    /// fields, not from its encoded ones. _player.Fairy must hold at least three non-null entries,
    /// because slots 0 to 2 are read without checks.
    /// </summary>
    public CharacterData(CharacterData _player)               //主角資料內容   確認可使用
    {
        name = "NoName";
        sex = Sex.female;
        hp = 10;
        hpMax = 10;
        defense = 10;
        Fairy = new FairyData[] { new FairyData(), new FairyData(), new FairyData() };

        eq_Armor = new Armor();
        eq_Ring = new Ring();

        atkBuff_Item = 1;
        atkBuff_Fairy = 1;
        atkBuff_Combo = 1;

        defBuff_Item = 1;
        defBuff_Fairy = 1;
        defBuff_Combo = 1;

        criBuff_Item = 1;
        criBuff_Fairy = 1;
        criBuff_Combo = 1;
        
        name = _player.name;             //名稱
        sex = _player.sex;               //性別
        level = _player.level;           //等級
        levelMax = _player.levelMax;     //等級上限
        // hp is clamped into [0, hpMax] before storing: hp 120 with hpMax 100 becomes 100, and -5
        // becomes 0. The clamp uses _player.hpMax, so it does not matter that SetHp runs before
        // SetHpMax.
        SetHp(Mathf.Clamp(_player.hp, 0, _player.hpMax)); //血量
        SetHpMax(_player.hpMax);   //血量上限
        defense = _player.defense;       //防禦力
        SetAnger(_player.anger);       //惡魔力
        agi = _player.agi;               //敏捷
        luck = _player.luck;             //幸運
        SetTExp(_player.totalExp);     //總經驗
        nextLevelExp = _player.nextLevelExp;    //升級經驗
        SetMoney(_player.money);       //角色貨幣
        // Each fairy is rebuilt through the FairyData copy constructor, which also fetches its
        // skill again from BattleVariables.SkillTable by skillIndex.
        Fairy[0] =new FairyData( _player.Fairy[0]);           //仙女員額
        Fairy[1] =new FairyData( _player.Fairy[1]);
        Fairy[2] =new FairyData( _player.Fairy[2]);
        // The armor and the ring are assigned as they are, not rebuilt the way the fairies are.
        eq_Armor = _player.eq_Armor;               //防具
        eq_Ring = _player.eq_Ring;                 //戒指
    }

    /// <summary>
    /// Every Set/Get pair below works the same way: the setter writes the int and its encoded
    /// string together, and the getter runs int.Parse on the decoded string, so decoding must
    /// produce integer text.
    /// </summary>
    public virtual void SetHp(int _value)
    {
        hp = _value;
        rHp = Custom_Coding.encoding(_value);
    }
    public virtual int GetHp()
    {
        return int.Parse(Custom_Coding.decoding(rHp));
    }
    public virtual void SetHpMax(int _value)
    {
        hpMax = _value;
        rHpMax = Custom_Coding.encoding(_value);
    }
    public virtual int GetHpMax()
    {
        return int.Parse(Custom_Coding.decoding(rHpMax));
    }
    public virtual void SetAnger(int _anger)
    {
        anger = _anger;
        rAnger = Custom_Coding.encoding(_anger);
    }
    public virtual int GetAnger()
    {
        return int.Parse(Custom_Coding.decoding(rAnger));
    }
    public virtual void SetTExp(int _exp)
    {
        totalExp = _exp;
        tExp = Custom_Coding.encoding(_exp);
    }
    public virtual int GetTExp()
    {
        return int.Parse(Custom_Coding.decoding(tExp));
    }
    public virtual void SetMoney(int _money)
    {
        money = _money;
        realMoney = Custom_Coding.encoding(_money);
    }
    public virtual int GetMoney()
    {
        return int.Parse(Custom_Coding.decoding(realMoney));
    }
    /// <summary>
    /// The status turn pairs follow the same pattern; neither constructor calls them.
    /// </summary>
    public virtual void SetStoneTurn(int _turn)
    {
        stateStone = _turn;
        sStone = Custom_Coding.encoding(_turn);
    }
    public virtual int GetStoneTurn()
    {
        return int.Parse(Custom_Coding.decoding(sStone));
    }
    public virtual void SetPoisonTurn(int _turn)
    {
        statePoison = _turn;
        sPoison = Custom_Coding.encoding(_turn);
    }
    public virtual int GetPoisonTurn()
    {
        return int.Parse(Custom_Coding.decoding(sPoison));
    }
    public virtual void SetBlindnessTurn(int _turn)
    {
        stateBlindness = _turn;
        sBlindness = Custom_Coding.encoding(_turn);
    }
    public virtual int GetBlindnessTurn()
    {
        return int.Parse(Custom_Coding.decoding(sBlindness));
    }

}

/// <summary>
/// mp and mpMax are stored both plainly and encoded, as in CharacterData, and GetMp and GetMpMax
/// read only the encoded strings. skillIndex holds the id that AddSkill looks up, and skill holds
/// the result.
/// </summary>
[Serializable]
public class FairyData
{
    public int index;
    public int id;           //ID，用途為新增道、庫存道具識別(與 itemList 比較 取得對象)
    public string name;     //名稱
    public int level;       //等級
    public int matureLevel;       //等級
    public int mp;        //魔力   func_Attack & skill_HPrevert,Atkup,Deup,ComboAtk
    public int mpMax;     //魔力上限
    public string rMp;  //魔力
    public string rMpMax;//魔力上限
    public int atk;                 //攻擊力
    public elements atkElement;
    public float upgradeExpRate;
    public int totalExp;    //總經驗
    public int nextLevelExp;    //升級經驗
    public int skillIndex;  //技能編號
    public Skill skill; //技能內文

    /// <summary>
    /// Assigns plain fields only, leaving rMp and rMpMax null, index, id and level at 0, and skill
    /// as a default Skill.
    /// </summary>
    public  FairyData()
    {

        name = "NoName";

        //魔力100

        mp = 100;

        mpMax = 100;

        //攻擊10

        atk = 10;

        

        //基本經驗500

        totalExp = 500;

        nextLevelExp = 500000;

        //技能
        skill = new Skill();
    }

    /// <summary>
    /// Overwrites the defaults with the arguments and routes mp and mpMax through their setters.
    /// Unlike the copy constructor, it neither clamps _mp to _mpMax nor looks up the skill, so
    /// skill stays a default Skill until AddSkill is called; index is not set.
    /// </summary>
    public  FairyData(int _id, string _name, int _level, int _matureLevel, int _mp, int _mpMax, int _atk, elements _atkElement, int _exp, int _next, float _upgradeExpRate, int _skillIndex)
    {

            name = "NoName";

            //魔力100

            mp = 100;

            mpMax = 100;

            //攻擊10

            atk = 10;


            //基本經驗500

            totalExp = 500;

            nextLevelExp = 500000;

            //技能
            skill = new Skill();
        
            id = _id;

            name = _name;

            level = _level;

            matureLevel = _matureLevel;

            SetMp(_mp);

            SetMpMax(_mpMax);

            atk = _atk;

            atkElement = _atkElement;

            upgradeExpRate = _upgradeExpRate;

            totalExp = _exp;

            nextLevelExp = _next;

            skillIndex = _skillIndex;
    }

    /// <summary>
    /// Copies _fairy's plain fields, not its encoded strings, and rebuilds the encoded ones through
    /// the setters.
    /// </summary>
    public  FairyData(FairyData _fairy)
    {

            name = "NoName";

            //魔力100

            mp = 100;

            mpMax = 100;

            //攻擊10

            atk = 10;


            //基本經驗500

            totalExp = 500;

            nextLevelExp = 500000;

            //技能
            skill = new Skill();
        
        index = _fairy.index;
        id = _fairy.id;

        name = _fairy.name;

        level = _fairy.level;

        matureLevel = _fairy.matureLevel;

        // mp is clamped into [0, mpMax] first: mp 150 with mpMax 120 stores 120.
        SetMp(Mathf.Clamp(_fairy.mp, 0, _fairy.mpMax));

        SetMpMax(_fairy.mpMax);

        atk = _fairy.atk;

        atkElement = _fairy.atkElement;

        upgradeExpRate = _fairy.upgradeExpRate;

        totalExp = _fairy.totalExp;

        nextLevelExp = _fairy.nextLevelExp;

        skillIndex = _fairy.skillIndex;

        // The skill is looked up again instead of copied from _fairy.skill. If SkillTable is still
        // empty or lacks skillIndex, the copy gets a default Skill, so the table must be loaded
        // before fairies, or characters holding them, are copied.
        AddSkill(skillIndex);
    }

    /// <summary>
    /// Replaces skill with the table entry whose id equals _sk, or with a default Skill when none
    /// matches; skillIndex is left unchanged.
    /// </summary>
    public virtual void AddSkill(int _sk)//重新取得技能資料
    {
            skill = BattleVariables.GetSkillData(_sk);

    }

    public virtual void SetMp(int _value)
    {
        mp = _value;
        rMp = Custom_Coding.encoding(_value);
    }
    public virtual int GetMp()
    {
        return int.Parse(Custom_Coding.decoding(rMp));
    }
    public virtual void SetMpMax(int _value)
    {
        mpMax = _value;
        rMpMax = Custom_Coding.encoding(_value);
    }
    public virtual int GetMpMax()
    {
        return int.Parse(Custom_Coding.decoding(rMpMax));
    }
}
