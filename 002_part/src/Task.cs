/*
 * Plain data record for one task: client, condition, type, repeat setting, required material and
 * reward, with a one-line text dump.
 */
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// 任務。
/// </summary>
[System.Serializable]
public class Task {
  // Fields
  public int index;
  public string databaseIdentifier;
  public string client;
  public string name;
  public string description;
  public string condition;
  public string type;
  public string repeat;
  public string material;
  public int materialCount;
  public string reward;
  public int rewardCount;
  public int rewardExp;
  
  // Methods
  public virtual string showVariable() {
    return "index : " + index + ", databaseIdentifier : " + databaseIdentifier + ", client : " + client + ", name : " + name + ", description : " + description + ", condition : " + condition + ", type : " + type + ", repeat : " + repeat + ", material : " + material + ", materialCount : " + materialCount + ", reward : " + reward + ", rewardCount : " + rewardCount + ", rewardExp : " + rewardExp;
  }

}
