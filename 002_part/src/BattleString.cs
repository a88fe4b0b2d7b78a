/*
 * Holds the battle and battle-result text as pairs of strings and returns the right one for a
 * lookup key and language slot. Each string field is a two-entry array whose position is the
 * language. languageIndex picks the position used by default. GetString maps a key to its array
 * through a fixed switch. SetPlayerName overwrites one slot of the player-name array, so later
 * lookups of that key return the new value. Every member is static, so callers use it without a
 * component instance.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleString : MonoBehaviour
{
    [NonSerialized]
    public static int languageIndex = 1;

    [NonSerialized]
    public static string[] nameUnlock = new string[]
    {
        "Unknow",
        "未知"
    };

    [NonSerialized]
    public static string[] pNoAnger = new string[]
    {
        "Synchronize not enough",
        "同步率不足"
    };

    [NonSerialized]
    public static string[] pStone = new string[]
    {
        "Now is Petrifaction",
        "石化中"
    };

    [NonSerialized]
    public static string[] fNoMp = new string[]
    {
        "Mp not enough",
        "魔力不足"
    };

    [NonSerialized]
    public static string[] pAtk_Hit = new string[]
    {
        "Hit",
        "命中"
    };

    [NonSerialized]
    public static string[] pAtk_Miss = new string[]
    {
        "Miss",
        "落空"
    };

    [NonSerialized]
    public static string[] pAtk_CT = new string[]
    {
        "Critical",
        "會心一擊"
    };

    [NonSerialized]
    public static string[] pBuff_AtkUp = new string[]
    {
        "Atk Up",
        "攻擊力上升"
    };

    [NonSerialized]
    public static string[] pBuff_DefUp = new string[]
    {
        "Def Up",
        "防禦力上升"
    };

    [NonSerialized]
    public static string[] pBuff_CriUp = new string[]
    {
        "Critical Up",
        "會心率上升"
    };

    [NonSerialized]
    public static string[] pReAnomaly = new string[]
    {
        "Anomaly Recover",
        "異常狀態解除"
    };

    [NonSerialized]
    public static string[] stoneAtk_Hit = new string[]
    {
        "Petrifaction",
        "石化"
    };

    [NonSerialized]
    public static string[] poisonAtk_Hit = new string[]
    {
        "Poison",
        "中毒"
    };

    [NonSerialized]
    public static string[] blindnessAtk_Hit = new string[]
    {
        "Blindness",
        "失明"
    };

    [NonSerialized]
    public static string[] deathAtk_Hit = new string[]
    {
        "Death",
        "即死"
    };

    [NonSerialized]
    public static string[] Pass = new string[]
    {
        "Pass",
        "待機"
    };

    [NonSerialized]
    public static string[] EscapeSuccess = new string[]
    {
        "Escape Success",
        "逃跑"
    };

    [NonSerialized]
    public static string[] EscapeFail = new string[]
    {
        "Escape Fail",
        "逃跑失敗"
    };

    [NonSerialized]
    public static string[] CureSuccess = new string[]
    {
        "Cure!!",
        "治療"
    };

    [NonSerialized]
    public static string[] CureFail = new string[]
    {
        "Cure Fail",
        "治療失敗"
    };

    [NonSerialized]
    public static string[] eDoubleAttack = new string[]
    {
        "2 Hit",
        "速攻"
    };

    [NonSerialized]
    public static string[] eBang = new string[]
    {
        "Bang",
        "重擊"
    };

    [NonSerialized]
    public static string[] eHpSuck = new string[]
    {
        "Suck",
        "吸血"
    };

    [NonSerialized]
    public static string[] eSteal_G = new string[]
    {
        "Steal",
        "偷竊"
    };

    [NonSerialized]
    public static string[] eFail = new string[]
    {
        "Fail",
        "失誤"
    };

    [NonSerialized]
    public static string[] finish_exp = new string[]
    {
        "Exp",
        "經驗值"
    };

    [NonSerialized]
    public static string[] finish_gold = new string[]
    {
        "Gold",
        "金幣"
    };

    [NonSerialized]
    public static string[] finish_item = new string[]
    {
        "Item",
        "道具"
    };

    [NonSerialized]
    public static string[] finish_fairy = new string[]
    {
        "Fairy",
        "精靈"
    };

    /// <summary>
    /// Both slots hold the same text, so this and the next three arrays return the same value
    /// whatever languageIndex is.
    /// </summary>
    [NonSerialized]
    public static string[] finish_SubExp = new string[]
    {
        "EXP",
        "EXP"
    };

    [NonSerialized]
    public static string[] finish_SubGold = new string[]
    {
        "GOLD",
        "GOLD"
    };

    [NonSerialized]
    public static string[] finish_SubItem = new string[]
    {
        "ITEM",
        "ITEM"
    };

    [NonSerialized]
    public static string[] finish_SubFairy = new string[]
    {
        "FAIRY",
        "FAIRY"
    };

    [NonSerialized]
    public static string[] finish_playerName = new string[]
    {
        "Player",
        "主人公"
    };

    [NonSerialized]
    public static string[] finish_LvUp = new string[]
    {
        "　Lv Up",
        "　升級了！！"
    };

    /// <summary>
    /// Slot 0 is empty here and in the next four arrays. With languageIndex set to 0, GetString
    /// returns an empty string for these keys, just as it does for an unknown key.
    /// </summary>
    [NonSerialized]
    public static string[] finish_lost = new string[]
    {
        "",
        "失去意識的你將被送回城鎮，\n你將有一段虛弱的時間。"
    };

    [NonSerialized]
    public static string[] finish_escape = new string[]
    {
        "",
        "已脫離戰鬥。"
    };

    [NonSerialized]
    public static string[] finish_newSkill = new string[]
    {
        "",
        "　新技能覺醒！"
    };

    [NonSerialized]
    public static string[] useResurrectItem_0 = new string[]
    {
        "",
        "您的背包尚有"
    };

    [NonSerialized]
    public static string[] useResurrectItem_1 = new string[]
    {
        "",
        "個重生道具，請問是否使用？\n使用後您的生命力以及精靈的魔力都將補滿。"
    };

    [NonSerialized]
    public static string[] tResurrectHint = new string[]
    {
        "Try Again!!",
        "請再挑戰一次。"
    };

    /// <summary>
    /// Writes only the slot selected by languageIndex at the time of the call; the other slot keeps
    /// its previous text. If languageIndex is changed afterwards, GetString("finish_playerName")
    /// reads the other slot and does not return this name. A null name is stored as is and later
    /// returned as null.
    /// </summary>
    public static void SetPlayerName(string _name)
    {
        finish_playerName[languageIndex] = _name;
    }

    /// <summary>
    /// Reads languageIndex when called rather than caching it, so a change to the shared index
    /// applies to every lookup after it.
    /// </summary>
    public static string GetString(string _string)
    {
        return GetString(_string, languageIndex);
    }

    /// <summary>
    /// _id is used directly as the array index with no range check. For a matched key, an _id of 2
    /// or -1 throws IndexOutOfRangeException. For an unmatched key the index is never used, so an
    /// id of 5 with an unknown key just returns an empty string.
    /// </summary>
    public static string GetString(string _string, int _id)
    {
        int i = _id;
        // Start value and result for any key not listed below, including a null key, since a null
        // string matches no case label.
        string result = string.Empty;
        // Matching is exact and case-sensitive, and keys don't always equal field names. For
        // example, "Pass" (capital P) finds nothing and returns empty, while "pass" returns
        // Pass[i].
        switch (_string)
        {
            case "nameUnlock":          result = nameUnlock[i];         break;
            case "pass":                result = Pass[i];               break;
            case "pNoAnger":            result = pNoAnger[i];           break;
            case "pStone":              result = pStone[i];             break;
            case "fNoMp":               result = fNoMp[i];              break;
            // These three keys drop the leading "p" of their fields: "Atk_Hit" reads pAtk_Hit, and
            // "pAtk_Hit" falls through to the default.
            case "Atk_Hit":             result = pAtk_Hit[i];           break;
            case "Atk_Miss":            result = pAtk_Miss[i];          break;
            case "Atk_CT":              result = pAtk_CT[i];            break;
            case "pBuff_AtkUp":         result = pBuff_AtkUp[i];        break;
            case "pBuff_DefUp":         result = pBuff_DefUp[i];        break;
            case "pBuff_CriUp":         result = pBuff_CriUp[i];        break;
            case "pReAnomaly":          result = pReAnomaly[i];         break;

            case "stoneAtk_Hit":        result = stoneAtk_Hit[i];       break;
            case "poisonAtk_Hit":       result = poisonAtk_Hit[i];      break;
            case "blindnessAtk_Hit":    result = blindnessAtk_Hit[i];   break;
            case "deathAtk_Hit":        result = deathAtk_Hit[i];       break;
            case "EscapeSuccess":       result = EscapeSuccess[i];      break;
            case "EscapeFail":          result = EscapeFail[i];         break;
            case "CureSuccess":         result = CureSuccess[i];        break;
            case "CureFail":            result = CureFail[i];           break;
            case "eDoubleAttack":       result = eDoubleAttack[i];      break;
            case "eBang":               result = eBang[i];              break;
            case "eHpSuck":             result = eHpSuck[i];            break;
            case "eSteal_G":            result = eSteal_G[i];           break;
            case "eFail":               result = eFail[i];              break;

            case "finish_exp":          result = finish_exp[i];         break;                
            case "finish_gold":         result = finish_gold[i];        break;
            case "finish_item":         result = finish_item[i];        break;
            case "finish_fairy":        result = finish_fairy[i];       break;

            case "finish_SubExp":       result = finish_SubExp[i];      break;
            case "finish_SubGold":      result = finish_SubGold[i];     break;
            case "finish_SubItem":      result = finish_SubItem[i];     break;
            case "finish_SubFairy":     result = finish_SubFairy[i];    break;

            // Returns whatever SetPlayerName last stored in this slot, or the starting entry if it
            // was never called for the slot.
            case "finish_playerName":   result = finish_playerName[i];  break;
            case "finish_LvUp":         result = finish_LvUp[i];        break;
            case "finish_lost":         result = finish_lost[i];        break;
            case "finish_escape":       result = finish_escape[i];      break;
            case "finish_newSkill":     result = finish_newSkill[i];    break;

            case "useResurrectItem_0":  result = useResurrectItem_0[i]; break;
            case "useResurrectItem_1":  result = useResurrectItem_1[i]; break;
            case "tResurrectHint":      result = tResurrectHint[i];     break;

            // Unknown keys are not reported, so a misspelled key shows up only as blank text.
            default: break;
        }
        return result;
    }
}
