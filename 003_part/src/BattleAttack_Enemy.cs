/*
 * Works out one enemy turn per EAction call and hands the outcome to a BattleGUI_Controller
 * coroutine that plays it out. The turn first stops on death or stone. It then applies the
 * HpRevert skill and poison to a local HP copy and lets two specific enemy ids run scripted
 * specials. Otherwise it picks, in fixed priority, a daze skill, cure, escape, steal or a normal
 * attack. Cure, escape and steal odds come from getAverageValue, which blends both sides' HP, how
 * many max hits the enemy could survive and the player's statuses, while specialCount carries
 * scripted progress from turn to turn.
 */
using UnityEngine;

/// <summary>
/// 敌人的行动逻辑
/// </summary>
[System.Serializable]
public class BattleAttack_Enemy : MonoBehaviour
{
    public BattleData_Player playerScript;
    public BattleData_Enemy enemyScript;
    public BattleGUI_Controller gui_Control;
    /// <summary>
    /// Set at the start of EAction and cleared only by Reset, so UnExecuted reports whether this
    /// turn's action has been launched.
    /// </summary>
    public bool executed;
    /// <summary>
    /// Turn counter for the scripted specials of enemy ids 135 and 136; it survives Reset and is
    /// zeroed only in Start.
    /// </summary>
    public int specialCount;

    public void Start()
    {
        enemyScript = gameObject.GetComponent<BattleData_Enemy>();
        // The player data is found by the scene object name Data_Player, so that object must exist
        // when this component starts.
        playerScript = GameObject.Find("Data_Player").GetComponent<BattleData_Player>();
        specialCount = 0;
    }

    public void Reset()
    {
        executed = false;
    }

    public bool UnExecuted()
    {
        return !executed;
    }

    public void EAction()
    {
        executed = true;
        if (gui_Control == null)
        {
            // Looked up by object name on first use and cached for later turns.
            gui_Control = GameObject.Find("BattleGUIController").GetComponent<BattleGUI_Controller>();
        }

        // Working copy of the enemy's HP; this method never writes it back and instead passes the
        // regen and poison amounts to the GUI coroutines.
        int dummyHp = enemyScript.GetEnemy_Hp();
        if (dummyHp <= 0)
        {
            StartCoroutine(gui_Control.EnemyDeath());
            return;
        }
        if (enemyScript.CehckEnemy_isStone())
        {
            StartCoroutine(gui_Control.EnemyPass());
            return;
        }

        // For every SkillCheck result this file reads index 0 and index 1 as equals-1 flags and
        // index 2 as the amount or multiplier; here index 2 is the HP regained this turn.
        float[] revertSkill = enemyScript.SkillCheck(skillType.HpRevert, dummyHp);
        int hpRevert = (int)Mathf.Round(revertSkill[2]);
        dummyHp += hpRevert;
        int poisonDamage = enemyScript.CehckEnemy_isPoison() ? enemyScript.GetEnemy_PoisionDamage() : 0;
        // Poison takes at most e_DeathDamage per turn, and a negative value counts as zero.
        poisonDamage = Mathf.Clamp(poisonDamage, 0, BattleVariables.e_DeathDamage);
        dummyHp -= poisonDamage;
        // Regen is applied before poison, so the enemy only dies here if poison exceeds its HP
        // plus regen; for example 10 HP, 5 regen and 20 poison leaves -5 and plays the death
        // sequence.
        if (dummyHp <= 0)
        {
            StartCoroutine(gui_Control.EnemyAction_Death(hpRevert, poisonDamage));
            return;
        }

        // A scripted special replaces the whole normal action choice for this turn.
        if (isSpecialAction(dummyHp, hpRevert, poisonDamage))
        {
            return;
        }

        // Example: player at 0.8 HP and enemy at 0.4 give weights 1.4; 200 HP against a max hit of
        // 50 is 4 hits, so turns is 0.6; a poisoned player subtracts 0.4; the average is (1.4 +
        // 0.6 - 0.4) / 3, about 0.53.
        float averageValue = getAverageValue(dummyHp);

        float[] cureSkill = enemyScript.SkillCheck(skillType.Cure, dummyHp);
        bool doCure = false;
        if (Mathf.Approximately(cureSkill[0], 1f))
        {
            // Cure and escape happen when the roll is at or below the average, so a higher average
            // makes them likelier, while steal uses the opposite test and becomes rarer.
            doCure = Random.value <= averageValue;
        }

        float[] escapeSkill = enemyScript.SkillCheck(skillType.Escape, dummyHp);
        bool doEscape = false;
        if (Mathf.Approximately(escapeSkill[0], 1f))
        {
            doEscape = Random.value <= averageValue;
        }

        float[] stealSkill = enemyScript.SkillCheck(skillType.StealGold, dummyHp);
        bool doSteal = false;
        if (Mathf.Approximately(stealSkill[0], 1f))
        {
            doSteal = Random.value >= averageValue;
        }

        float[] daze1Skill = enemyScript.SkillCheck(skillType.Daze1, dummyHp);
        float[] daze2Skill = enemyScript.SkillCheck(skillType.Daze2, dummyHp);
        float[] daze3Skill = enemyScript.SkillCheck(skillType.Daze3, dummyHp);

        // This chain sets the priority: any daze skill whose index 2 equals 1 beats cure, cure
        // beats escape, escape beats steal, and a normal attack runs only when none applies; all
        // three rolls above are drawn even when an earlier branch wins.
        if (Mathf.Approximately(daze1Skill[2], 1f))
        {
            StartCoroutine(gui_Control.EnemyAction_Daze(hpRevert, poisonDamage, enemyScript.GetSkillName(skillType.Daze1)));
        }
        else if (Mathf.Approximately(daze2Skill[2], 1f))
        {
            StartCoroutine(gui_Control.EnemyAction_Daze(hpRevert, poisonDamage, enemyScript.GetSkillName(skillType.Daze2)));
        }
        else if (Mathf.Approximately(daze3Skill[2], 1f))
        {
            StartCoroutine(gui_Control.EnemyAction_Daze(hpRevert, poisonDamage, enemyScript.GetSkillName(skillType.Daze3)));
        }
        else if (doCure)
        {
            StartCoroutine(gui_Control.EnemyAction_Cure(hpRevert, poisonDamage, Mathf.Approximately(cureSkill[1], 1f), (int)cureSkill[2]));
        }
        else if (doEscape)
        {
            StartCoroutine(gui_Control.EnemyAction_Escape(hpRevert, poisonDamage, Mathf.Approximately(escapeSkill[1], 1f)));
        }
        else if (doSteal)
        {
            // The steal amount is held between 1 and the player's current money before rounding.
            int stealMoney = Mathf.RoundToInt(Mathf.Clamp(stealSkill[2], 1f, (float)playerScript.GetPlayer_Money()));
            StartCoroutine(gui_Control.EnemyAction_Steal_G(hpRevert, poisonDamage, Mathf.Approximately(stealSkill[1], 1f), stealMoney));
            Skill steal = enemyScript.getSkill(skillType.StealGold);
            steal.mpCost = steal.mpCost - 1;
        }
        else
        {
            // A miss ends the turn before any damage, absorb or status rolls are made.
            bool isHit = hitCheck();
            int attackShow = enemyScript.GetSkillShow(skillType.Attack);
            if (!isHit)
            {
                StartCoroutine(gui_Control.EnemyAction_Atk_Miss(hpRevert, poisonDamage, attackShow));
                return;
            }

            float[] doubleSkill = enemyScript.SkillCheck(skillType.DoubleAttack, dummyHp);
            float[] absorbSkill = enemyScript.SkillCheck(skillType.Absorb, dummyHp);
            float[] powerSkill = enemyScript.SkillCheck(skillType.PowerAttack, dummyHp);
            int[] hitInfo;
            float damage = getDamage();
            bool isCritical = criticalCheck();
            damage *= isCritical ? BattleVariables.e_CriticalRate : 1f;
            // A PowerAttack result above zero multiplies the damage; zero leaves it unchanged.
            damage *= powerSkill[2] > 0 ? powerSkill[2] : 1f;
            // Absorb is taken from the first hit before the double-attack multiplier below, and is
            // added to the working HP so later skill checks see the healed value.
            int absorb = (int)Mathf.Round(damage * absorbSkill[2]);
            dummyHp += absorb;

            bool isDoubleAttack = doubleSkill[2] > 0;
            float secondDamage = 0;
            if (isDoubleAttack)
            {
                float[] secondAbsorbSkill = enemyScript.SkillCheck(skillType.Absorb, dummyHp);
                float[] secondPowerSkill = enemyScript.SkillCheck(skillType.PowerAttack, dummyHp);
                // Both hits are scaled by the DoubleAttack multiplier; the second hit rolls its
                // own damage, critical, power and absorb, and its absorb and power checks use HP
                // that already includes the first absorb.
                damage *= doubleSkill[2];
                secondDamage = getDamage() * doubleSkill[2];
                bool isSecondCritical = criticalCheck();
                secondDamage *= isSecondCritical ? BattleVariables.e_CriticalRate : 1f;
                secondDamage *= secondPowerSkill[2] > 0 ? secondPowerSkill[2] : 1f;
                int secondAbsorb = (int)Mathf.Round(secondDamage * secondAbsorbSkill[2]);
                dummyHp += secondAbsorb;
                // hitInfo holds a critical flag, a power flag, the first hit's absorb and the
                // second hit's absorb; for two hits a flag is set if either hit had it.
                hitInfo = new int[]
                {
                    (isCritical || isSecondCritical) ? 1 : 0,
                    (powerSkill[2] > 0 || secondPowerSkill[2] > 0) ? 1 : 0,
                    absorb > 0 ? absorb : 0,
                    secondAbsorb > 0 ? secondAbsorb : 0
                };
            }
            else
            {
                hitInfo = new int[]
                {
                    isCritical ? 1 : 0,
                    powerSkill[2] > 0 ? 1 : 0,
                    absorb > 0 ? absorb : 0,
                    0
                };
            }

            float[] anomaly;
            float[] stoneSkill = enemyScript.SkillCheck(skillType.AnomalyStone, dummyHp);
            float[] poisonSkill = enemyScript.SkillCheck(skillType.AnomalyPoison, dummyHp);
            float[] blindnessSkill = enemyScript.SkillCheck(skillType.AnomalyBlindness, dummyHp);
            if (isDoubleAttack)
            {
                float[] secondStoneSkill = enemyScript.SkillCheck(skillType.AnomalyStone, dummyHp);
                float[] secondPoisonSkill = enemyScript.SkillCheck(skillType.AnomalyPoison, dummyHp);
                float[] secondBlindnessSkill = enemyScript.SkillCheck(skillType.AnomalyBlindness, dummyHp);
                // With two hits each status keeps the larger of the two rolled values.
                anomaly = new float[]
                {
                    Mathf.Max(stoneSkill[2], secondStoneSkill[2]),
                    Mathf.Max(poisonSkill[2], secondPoisonSkill[2]),
                    Mathf.Max(blindnessSkill[2], secondBlindnessSkill[2])
                };
            }
            else
            {
                anomaly = new float[] { stoneSkill[2], poisonSkill[2], blindnessSkill[2] };
            }
            // A status the player already has is zeroed so it is not applied again.
            if (playerScript.CehckPlayer_isStone()) anomaly[0] = 0;
            if (playerScript.CehckPlayer_isPoison()) anomaly[1] = 0;
            if (playerScript.CehckPlayer_isBlindness()) anomaly[2] = 0;

            if (isDoubleAttack)
            {
                // Damage at or below zero is raised to 1 before rounding.
                if (damage <= 0) damage = 1;
                if (secondDamage <= 0) secondDamage = 1;
                StartCoroutine(gui_Control.EnemyAction_Atk_2Hit(hpRevert, poisonDamage, attackShow, hitInfo, (int)Mathf.Round(damage), (int)Mathf.Round(secondDamage), anomaly));
            }
            else
            {
                if (damage <= 0) damage = 1;
                StartCoroutine(gui_Control.EnemyAction_Atk_Hit(hpRevert, poisonDamage, attackShow, hitInfo, (int)Mathf.Round(damage), anomaly));
            }
        }
    }

    public float getDamage()
    {
        float attack = calcAttack();
        float floating = attackFloating();
        float mitigate = playerMitigate();
        float bonus = elementBonus();
        // Product of the enemy's attack, a random spread around 1, the player's defence mitigation
        // and the armour element reduction.
        return attack * floating * mitigate * bonus;
    }

    public bool hitCheck()
    {
        // Agility maps onto 0 to 1 evasion, clamped at 100; blindness adds e_BlindnessEffect,
        // halved for bosses. Example: agility 20 with an effect of 0.3 gives evasion 0.5 and a 50
        // percent hit chance, or 0.35 and 65 percent for a boss.
        float evade = Mathf.InverseLerp(0f, 100f, (float)playerScript.GetPlayer_Agi());
        if (enemyScript.CehckEnemy_isBlindness())
        {
            evade += enemyScript.CehckEnemy_isBoss() ? BattleVariables.e_BlindnessEffect * 0.5f : BattleVariables.e_BlindnessEffect;
        }
        return Random.value > evade;
    }

    public bool criticalCheck()
    {
        // Critical chance is luck over 100, clamped to 0..1, so luck 15 crits about 15 percent of
        // the time.
        return Random.value < Mathf.InverseLerp(0f, 100f, (float)enemyScript.GetEnemy_Luck());
    }

    public float calcAttack()
    {
        float attack = enemyScript.GetEnemy_Atk();
        float weakRate = DeathPenaltyVariables.weak_DefRate;
        attack *= weakRate;
        return attack;
    }

    public float attackFloating()
    {
        return Random.Range(1 - BattleVariables.e_AttackFloating, 1 + BattleVariables.e_AttackFloating);
    }

    public float playerMitigate()
    {
        int defense = playerScript.GetPlayer_Defense();
        float defBuffRate = playerScript.GetPlayer_DefBuffRate();
        float halfDefense = defense * defBuffRate * 0.5f;
        // This InverseLerp works out to p_DefBase / (p_DefBase + halfDefense): with a base of 50
        // and an effective half defence of 50 the factor is 0.5, and zero defence gives 1.
        return Mathf.InverseLerp(halfDefense + BattleVariables.p_DefBase, 0f, halfDefense);
    }

    public float elementBonus()
    {
        elements atkElement = (elements)enemyScript.GetEnemy_AtkElement();
        Armor armor = playerScript.GetPlayer_EqArmorData();
        float bonus = 1;
        // Only an elemental attack matching the armour's element is reduced, by elementDefense
        // percent: 30 gives a factor of 0.7, and 100 or more gives 0.
        if (atkElement != elements.none && atkElement == armor.element)
        {
            bonus *= Mathf.InverseLerp(100f, 0f, (float)armor.elementDefense);
        }
        return bonus;
    }

    public float turn_of_MaxDameage(float _hp)
    {
        float turns = 0;
        int maxDamage = enemyScript.GetMaxDameage();
        if (maxDamage != 0)
        {
            // hp / maxDamage counts how many max-damage hits the enemy could survive;
            // InverseLerp(10, 0, x) turns that into 1 - x / 10 clamped, so 4 hits give 0.6 and 10
            // or more give 0. A max damage of 0 gives 0.
            turns = Mathf.InverseLerp(10f, 0f, _hp / maxDamage);
        }
        return turns;
    }

    public float playerStateCheck()
    {
        // Stone adds 0.5 and poison and blindness 0.4 each, up to 1.3, which lowers the average
        // value.
        return (playerScript.CehckPlayer_isStone() ? 0.5f : 0)
            + (playerScript.CehckPlayer_isPoison() ? 0.4f : 0)
            + (playerScript.CehckPlayer_isBlindness() ? 0.4f : 0);
    }

    public float getHpWeights(float _hp)
    {
        float playerHpPercent = playerScript.GetPlayer_HpPercent();
        float enemyHpPercent = enemyScript.GetDummy_HpPercent((int)_hp);
        // Player HP percent plus the fraction of HP the enemy has lost at the given HP.
        return playerHpPercent + (1f - enemyHpPercent);
    }

    public float getAverageValue(float _hp)
    {
        float hpWeights = getHpWeights(_hp);
        float turns = turn_of_MaxDameage(_hp);
        float playerState = playerStateCheck();
        return (hpWeights + turns - playerState) / 3;
    }

    public bool isSpecialAction(int _dummyHp, int _hpRevet, int _poisonDamage)
    {
        bool isSpecial = false;
        // Only enemy id 135 uses the XmasType rolls and only id 136 the Nian sequence; every other
        // enemy returns false.
        if (enemyScript.GetEnemy_Id() == 135)
        {
            XmasType xmasType = isXmasSkillAction();
            if (xmasType != XmasType.none)
            {
                StartCoroutine(gui_Control.EnemyAction_Xmas(_hpRevet, _poisonDamage, xmasType));
                isSpecial = true;
            }
        }
        else if (enemyScript.GetEnemy_Id() == 136)
        {
            isSpecial = isNianSkillAction(_dummyHp);
            if (isSpecial)
            {
                // specialCount is passed after isNianSkillAction has advanced it, so the GUI
                // receives the stage just reached.
                StartCoroutine(gui_Control.EnemyAction_Nian(_hpRevet, _poisonDamage, specialCount));
            }
        }
        return isSpecial;
    }

    public XmasType isXmasSkillAction()
    {
        XmasType xmasType = XmasType.none;
        int interval = 2;
        // Rolls only on even counts. A successful special makes the count odd, so the next turn
        // just increments it back to even and stays normal; a failed roll leaves it even, so the
        // next turn rolls again.
        if (specialCount % interval == 0)
        {
            // Rolls below 30 give Xmas, 30 to 59 give MerryChristmas, and 60 to 89 give
            // JingleBells only while player anger is above 100; anything else means no special.
            int roll = (int)(Random.value * 100);
            if (roll < 15 * interval)
            {
                xmasType = XmasType.Xmas;
                specialCount++;
            }
            else if (roll < 30 * interval)
            {
                xmasType = XmasType.MerryChristmas;
                specialCount++;
            }
            else if (roll < 45 * interval && playerScript.GetPlayer_Anger() > 100)
            {
                xmasType = XmasType.JingleBells;
                specialCount++;
            }
        }
        else
        {
            specialCount++;
        }
        return xmasType;
    }

    public bool isNianSkillAction(int _hp)
    {
        bool isAction = false;
        int count = specialCount;
        // Counts 0, 2 and 4 act at once; count 1 waits for HP below 50 percent and count 3 for
        // below 30 percent, so a full run hands the GUI stages 1 to 5 in order. From count 5 on,
        // sleep sets the count to 7 and always acts; otherwise HP below 5 percent sets it to 6 and
        // acts 70 percent of the time.
        if (count == 0 || count == 2 || count == 4)
        {
            specialCount++;
            isAction = true;
        }
        else if (count == 1)
        {
            if (enemyScript.GetDummy_HpPercent(_hp) < 0.5f)
            {
                specialCount++;
                isAction = true;
            }
        }
        else if (count == 3)
        {
            if (enemyScript.GetDummy_HpPercent(_hp) < 0.3f)
            {
                specialCount++;
                isAction = true;
            }
        }
        else if (enemyScript.isSleep())
        {
            specialCount = 7;
            isAction = true;
        }
        else if (enemyScript.GetDummy_HpPercent(_hp) < 0.05f)
        {
            specialCount = 6;
            isAction = Random.value < 0.7f;
        }
        return isAction;
    }
}
