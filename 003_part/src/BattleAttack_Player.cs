/*
 * Resolves one player command per PAction call and hands the result to a BattleGUI_Controller
 * coroutine. The command byte selects one of seven motions that GetAllFairyCombination prebuilds
 * from the three fairies' elements. getCombineString turns a set of elements into a digit code,
 * and the twin and triplet tables map that code to an action and element. The motion's action then
 * decides between an attack damage roll, an HP heal, a buff or a status attempt on the enemy,
 * after which fairy MP and anger are updated. GetAllFairyCombination must run before PAction for
 * the combined motions to match the current fairies.
 */
using UnityEngine;

/// <summary>
/// 玩家的行动逻辑
/// </summary>
[System.Serializable]
public class BattleAttack_Player : MonoBehaviour
{
    public BattleData_Player playerScript;
    public BattleData_Enemy enemyScript;
    public BattleGUI_Controller gui_Control;
    public bool executed;
    /// <summary>
    /// The motion being resolved; calcAttack and elementBonus read it, so PAction sets it before
    /// calling them.
    /// </summary>
    public pMotion nowMotion = new pMotion();
    /// <summary>
    /// Seven motions in the order A, B, C, AB, BC, AC, ABC, filled by GetAllFairyCombination.
    /// </summary>
    public pMotion[] allType_Motion = new pMotion[7];

    public void Start()
    {
        playerScript = gameObject.GetComponent<BattleData_Player>();
        enemyScript = GameObject.Find("Data_Enemy").GetComponent<BattleData_Enemy>();
    }

    public void Reset()
    {
        executed = false;
    }

    public bool UnExecuted()
    {
        return !executed;
    }

    public void PAction(byte _type)
    {
        executed = true;
        if (gui_Control == null)
        {
            gui_Control = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>();
        }

        // Byte 8 plays a failed escape and 16 a pass; both return before the fairy MP and anger
        // updates at the end.
        if (_type == 8)
        {
            StartCoroutine(gui_Control.Player_Action_EscapeFail());
            return;
        }
        if (_type == 16)
        {
            StartCoroutine(gui_Control.PlayerPass());
            return;
        }

        // Byte values 1 to 7 act as bit sets of the three fairies, 1 for A, 2 for B and 4 for C,
        // so 6 selects the BC motion.
        nowMotion = getAttackMotion(_type);
        float damage = 0;
        bool success = false;
        bool isHit = false;
        skillType action = nowMotion.action;
        if (action == skillType.Attack)
        {
            isHit = hitCheck();
            if (!isHit)
            {
                StartCoroutine(gui_Control.Player_Action_Atk_Miss(nowMotion));
            }
            else
            {
                bool isCritical = criticalCheck();
                float attack = calcAttack();
                float floating = attackFloating();
                float mitigate = enemyMitigate();
                float bonus = elementBonus();
                // Example with assumed inputs: attack 100, spread 1.05, mitigation 0.5 and element
                // bonus 1.2 give 63, which a critical multiplies by p_CriticalRate; the cast to
                // int then drops the fraction.
                damage = attack * floating * mitigate * bonus;
                damage *= isCritical ? BattleVariables.p_CriticalRate : 1f;
                StartCoroutine(gui_Control.Player_Action_Atk_Hit(nowMotion, isCritical, (int)damage));
            }
        }
        else if (action == skillType.HpRevert)
        {
            // Heals a fraction of max HP, truncated: 500 max HP with an actionEffect of 0.3
            // restores 150.
            int revert = (int)(playerScript.GetPlayer_HpMax() * nowMotion.actionEffect);
            StartCoroutine(gui_Control.Player_Action_HpRevert(nowMotion, revert));
        }
        else if (action == skillType.RemoveAnomaly)
        {
            StartCoroutine(gui_Control.Player_Action_RemoveAnomaly(nowMotion));
        }
        else if (action == skillType.AtkUp)
        {
            StartCoroutine(gui_Control.Player_Action_Atk_Up(nowMotion));
        }
        else if (action == skillType.DefUp)
        {
            StartCoroutine(gui_Control.Player_Action_Def_Up(nowMotion));
        }
        else if (action == skillType.CriticalUp)
        {
            StartCoroutine(gui_Control.Player_Action_Critical_Up(nowMotion));
        }
        else if (action == skillType.AnomalyStone)
        {
            // A status the enemy already has always fails; otherwise it lands with the motion's
            // actionProb.
            success = !enemyScript.CehckEnemy_isStone() && Random.value < nowMotion.actionProb;
            if (success)
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Stone(nowMotion));
            else
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Miss(nowMotion));
        }
        else if (action == skillType.AnomalyPoison)
        {
            success = !enemyScript.CehckEnemy_isPoison() && Random.value < nowMotion.actionProb;
            if (success)
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Poison(nowMotion));
            else
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Miss(nowMotion));
        }
        else if (action == skillType.AnomalyBlindness)
        {
            success = !enemyScript.CehckEnemy_isBlindness() && Random.value < nowMotion.actionProb;
            if (success)
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Blindness(nowMotion));
            else
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Miss(nowMotion));
        }
        else if (action == skillType.AnomalyDeath)
        {
            // Bosses fall to this only 1 percent of the time; others use actionProb shifted by a
            // random amount of up to 0.06 either way.
            success = enemyScript.CehckEnemy_isBoss()
                ? Random.value < 0.01f
                : Random.value < nowMotion.actionProb + Random.Range(-0.06f, 0.06f);
            if (success)
            {
                // Death damage equals the enemy's remaining HP, capped at e_DeathDamage.
                damage = Mathf.Clamp(enemyScript.GetEnemy_Hp(), 0, BattleVariables.e_DeathDamage);
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Death(nowMotion, (int)damage));
            }
            else
            {
                StartCoroutine(gui_Control.Player_Action_AnomalyAtk_Miss(nowMotion));
            }
        }
        // isHit stays false for every action other than a landed Attack, and that is what the
        // anger update receives.
        playerScript.SetFairyMp_Atk(_type);
        playerScript.SetPlayerAnger_Atk(_type, isHit);
        gui_Control.AngerCrystalManager();
    }

    public pMotion getAttackMotion(byte _command)
    {
        pMotion motion = new pMotion();
        // Any byte outside 1 to 7 returns a freshly constructed pMotion instead of a table entry.
        if (_command == 1) motion = allType_Motion[0];
        else if (_command == 2) motion = allType_Motion[1];
        else if (_command == 4) motion = allType_Motion[2];
        else if (_command == 3) motion = allType_Motion[3];
        else if (_command == 6) motion = allType_Motion[4];
        else if (_command == 5) motion = allType_Motion[5];
        else if (_command == 7) motion = allType_Motion[6];
        return motion;
    }

    public bool hitCheck()
    {
        bool isHit = true;
        if (playerScript.CehckPlayer_isBlindness())
        {
            // Without blindness every attack hits; when blinded, a hit needs a roll above
            // p_BlindnessEffect.
            isHit = Random.value > BattleVariables.p_BlindnessEffect;
        }
        return isHit;
    }

    public bool criticalCheck()
    {
        // Luck over 100 clamped to 0..1, then multiplied by the critical buff: luck 25 with a buff
        // of 2 gives a 50 percent chance.
        float rate = Mathf.InverseLerp(0f, 100f, (float)playerScript.GetPlayer_Luck());
        rate *= playerScript.GetPlayer_CriBuffRate();
        return Random.value < rate;
    }

    public float calcAttack()
    {
        float attack = 0;
        Ring ring = playerScript.GetPlayer_EqRingData();
        float atkBuffRate = playerScript.GetPlayer_AtkBuffRate();
        int[] fairyAtk = playerScript.GetFairy_Atk();
        combine combineType = nowMotion.combine_Type;
        // The combine type picks which fairies' attack values are summed, so a combined motion
        // adds the attack of every fairy in it.
        if (combineType == combine.A) attack = fairyAtk[0];
        else if (combineType == combine.B) attack = fairyAtk[1];
        else if (combineType == combine.C) attack = fairyAtk[2];
        else if (combineType == combine.AB) attack = fairyAtk[0] + fairyAtk[1];
        else if (combineType == combine.BC) attack = fairyAtk[1] + fairyAtk[2];
        else if (combineType == combine.AC) attack = fairyAtk[0] + fairyAtk[2];
        else if (combineType == combine.ABC) attack = fairyAtk[0] + fairyAtk[1] + fairyAtk[2];
        // Example: fairy attacks 20 and 30 under AB with actionEffect 1.5 give 75, ring attack 10
        // raises that to 85, and an attack buff of 1.2 gives 102 before weak_AtkRate.
        attack *= nowMotion.actionEffect;
        attack += ring.attack;
        attack *= atkBuffRate;
        float weakRate = DeathPenaltyVariables.weak_AtkRate;
        attack *= weakRate;
        return attack;
    }

    public float attackFloating()
    {
        return Random.Range(1 - BattleVariables.p_AttackFloating, 1 + BattleVariables.p_AttackFloating);
    }

    public float enemyMitigate()
    {
        float halfDefense = enemyScript.GetEnemy_Def() * 0.5f;
        // Works out to e_DefBase / (e_DefBase + defence / 2): with a base of 50 and defence 100
        // the factor is 0.5, and zero defence gives 1.
        return Mathf.InverseLerp(halfDefense + BattleVariables.e_DefBase, 0f, halfDefense);
    }

    public float elementBonus()
    {
        float bonus = 1;
        elements atkElement = nowMotion.actionElement;
        // Non-elemental motions keep a bonus of 1 and skip both the element table and the ring.
        if (atkElement != elements.none)
        {
            elements defElement = (elements)enemyScript.GetEnemy_AtkElement();
            if (enemyScript.CehckEnemy_isStone())
            {
                // A stoned enemy is treated as earth, whatever its own element.
                defElement = elements.earth;
            }
            bonus = rateOfElement(atkElement, defElement);
            Ring ring = playerScript.GetPlayer_EqRingData();
            if (atkElement == ring.element)
            {
                // A ring matching the attack element adds its elementAttack as a percent: 20 turns
                // a rate of 1.5 into 1.8.
                bonus *= 1 + ring.elementAttack / 100f;
            }
        }
        return bonus;
    }

    public float rateOfElement(elements _ele_atk, elements _ele_def)
    {
        float rate = 1f;
        float noAffect = BattleVariables.element_NoAffect;
        float noAffect2 = BattleVariables.element_NoAffect2;
        float same = BattleVariables.element_Same;
        float weak = BattleVariables.element_Weak;
        float weak2 = BattleVariables.element_Weak2;
        float weak3 = BattleVariables.element_Weak3;
        float forced = BattleVariables.element_Forced;
        float forced2 = BattleVariables.element_Forced2;
        float forced3 = BattleVariables.element_Forced3;
        // Each row belongs to one defending element and is indexed by the integer value of the
        // attacking element, with position 0 fixed at 1; a defending element with no row leaves
        // the rate at 1.
        float[] defFire = new float[] { 1f, same, forced, noAffect, weak, noAffect2, forced2 };
        float[] defWater = new float[] { 1f, weak, same, forced, noAffect, forced2, noAffect2 };
        float[] defEarth = new float[] { 1f, noAffect, weak, same, forced, forced2, noAffect2 };
        float[] defWind = new float[] { 1f, forced, noAffect, weak, same, noAffect2, forced2 };
        float[] defLight = new float[] { 1f, weak2, weak2, weak2, weak2, weak3, forced3 };
        float[] defDark = new float[] { 1f, weak2, weak2, weak2, weak2, forced3, weak3 };
        if (_ele_def == elements.fire) rate = defFire[(int)_ele_atk];
        else if (_ele_def == elements.water) rate = defWater[(int)_ele_atk];
        else if (_ele_def == elements.earth) rate = defEarth[(int)_ele_atk];
        else if (_ele_def == elements.wind) rate = defWind[(int)_ele_atk];
        else if (_ele_def == elements.light) rate = defLight[(int)_ele_atk];
        else if (_ele_def == elements.dark) rate = defDark[(int)_ele_atk];
        return rate;
    }

    public void GetAllFairyCombination()
    {
        elements[] fairyElement = playerScript.GetFairy_AtkElement();
        // The three single motions take each fairy's own element and skill, while the pairs and
        // the triplet are derived from elements alone.
        allType_Motion[0] = new pMotion(fairyElement[0], playerScript.GetFairy_Skill(0));
        allType_Motion[1] = new pMotion(fairyElement[1], playerScript.GetFairy_Skill(1));
        allType_Motion[2] = new pMotion(fairyElement[2], playerScript.GetFairy_Skill(2));
        allType_Motion[3] = motionCheck_Twins(new elements[] { fairyElement[0], fairyElement[1] });
        allType_Motion[4] = motionCheck_Twins(new elements[] { fairyElement[1], fairyElement[2] });
        allType_Motion[5] = motionCheck_Twins(new elements[] { fairyElement[0], fairyElement[2] });
        allType_Motion[6] = motionCheck_Triplets(fairyElement);
        // Tagging each slot with its combine type lets calcAttack sum the right fairies' attack.
        allType_Motion[0].combine_Type = combine.A;
        allType_Motion[1].combine_Type = combine.B;
        allType_Motion[2].combine_Type = combine.C;
        allType_Motion[3].combine_Type = combine.AB;
        allType_Motion[4].combine_Type = combine.BC;
        allType_Motion[5].combine_Type = combine.AC;
        allType_Motion[6].combine_Type = combine.ABC;
    }

    public pMotion motionCheck_Twins(elements[] _sourceElement)
    {
        pMotion motion;
        string combineStr = getCombineString(_sourceElement);
        // Two of the same element give an attack of that element, the listed mixed pairs give a
        // support or status skill, and every other pair is a non-elemental attack; for example
        // water with wind gives 010100 and an HpRevert.
        if (combineStr == "200000") motion = new pMotion(skillType.Attack, elements.fire);
        else if (combineStr == "020000") motion = new pMotion(skillType.Attack, elements.water);
        else if (combineStr == "002000") motion = new pMotion(skillType.Attack, elements.earth);
        else if (combineStr == "000200") motion = new pMotion(skillType.Attack, elements.wind);
        else if (combineStr == "000020") motion = new pMotion(skillType.Attack, elements.light);
        else if (combineStr == "000002") motion = new pMotion(skillType.Attack, elements.dark);
        else if (combineStr == "010100") motion = new pMotion(skillType.HpRevert, elements.none);
        else if (combineStr == "000101") motion = new pMotion(skillType.DefUp, elements.none);
        else if (combineStr == "101000") motion = new pMotion(skillType.AtkUp, elements.none);
        else if (combineStr == "001010") motion = new pMotion(skillType.AnomalyStone, elements.none);
        else if (combineStr == "010001") motion = new pMotion(skillType.AnomalyPoison, elements.none);
        else if (combineStr == "100010") motion = new pMotion(skillType.AnomalyBlindness, elements.none);
        else motion = new pMotion(skillType.Attack, elements.none);
        return motion;
    }

    public pMotion motionCheck_Triplets(elements[] _sourceElement)
    {
        pMotion motion;
        string s = getCombineString(_sourceElement);
        // The listed pair-plus-one strings give an attack of the doubled element with the last
        // argument false, and three of a kind give that element with true. The listed mixed sets
        // give support or status skills, including AnomalyDeath, and any unlisted string falls
        // back to a non-elemental attack.
        if (s == "201000" || s == "200100" || s == "200010" || s == "200001") motion = new pMotion(skillType.Attack, elements.fire, false);
        else if (s == "021000" || s == "020100" || s == "020010" || s == "020001") motion = new pMotion(skillType.Attack, elements.water, false);
        else if (s == "102000" || s == "012000" || s == "002010" || s == "002001") motion = new pMotion(skillType.Attack, elements.earth, false);
        else if (s == "100200" || s == "010200" || s == "000210" || s == "000201") motion = new pMotion(skillType.Attack, elements.wind, false);
        else if (s == "100020" || s == "010020" || s == "001020" || s == "000120") motion = new pMotion(skillType.Attack, elements.light, false);
        else if (s == "100002" || s == "010002" || s == "001002" || s == "000102") motion = new pMotion(skillType.Attack, elements.dark, false);
        else if (s == "300000") motion = new pMotion(skillType.Attack, elements.fire, true);
        else if (s == "030000") motion = new pMotion(skillType.Attack, elements.water, true);
        else if (s == "003000") motion = new pMotion(skillType.Attack, elements.earth, true);
        else if (s == "000300") motion = new pMotion(skillType.Attack, elements.wind, true);
        else if (s == "000030") motion = new pMotion(skillType.Attack, elements.light, true);
        else if (s == "000003") motion = new pMotion(skillType.Attack, elements.dark, true);
        else if (s == "001110") motion = new pMotion(skillType.HpRevert, elements.none, false);
        else if (s == "011001" || s == "010110" || s == "010101") motion = new pMotion(skillType.DefUp, elements.none, false);
        else if (s == "101010" || s == "101001" || s == "100110") motion = new pMotion(skillType.AtkUp, elements.none, false);
        else if (s == "111000" || s == "101100") motion = new pMotion(skillType.AnomalyStone, elements.none, false);
        else if (s == "110100" || s == "100101") motion = new pMotion(skillType.AnomalyPoison, elements.none, false);
        else if (s == "011100" || s == "011010") motion = new pMotion(skillType.AnomalyBlindness, elements.none, false);
        else if (s == "001101" || s == "110001") motion = new pMotion(skillType.AnomalyDeath, elements.none, false);
        else motion = new pMotion(skillType.Attack, elements.none, false);
        return motion;
    }

    public string getCombineString(elements[] _sourceElement)
    {
        // Each element adds 1 to its own decimal digit, from fire in the highest to dark in the
        // lowest, and D6 pads to six digits, so order never matters: fire, wind and fire give
        // 200100.
        int code = 0;
        foreach (elements element in _sourceElement)
        {
            if (element == elements.fire) code += 100000;
            else if (element == elements.water) code += 10000;
            else if (element == elements.earth) code += 1000;
            else if (element == elements.wind) code += 100;
            else if (element == elements.light) code += 10;
            else if (element == elements.dark) code += 1;
        }
        return code.ToString("D6");
    }
}
