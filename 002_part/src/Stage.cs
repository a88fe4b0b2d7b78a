/*
 * Describes one map: its number, areas, boss, display data, clear condition and position. Helpers
 * read the monster level of the first and last area.
 */
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// 世界。
/// </summary>
[System.Serializable]
public class Stage {
  // Fields
  public int index;
  public int nr;
  public string name;
  public string description;
  public Area[] areas;
  public int boss;
  public int background;
  public int terrain;
  public int condition;
  public System.DateTime open_date;
  public System.DateTime close_date;
  public Vector2 pos = new Vector2(((float)0), ((float)0));
  public string bgm;
  public string bossDialog;
  
  /// <summary>
  /// Returns false if it has already run, so the constructors set the flag only once; pos starts at
  /// the origin.
  /// </summary>
  private  bool InitFields() {
    if (__fields_initialized) return false;
    pos = new Vector2(((float)0), ((float)0));
    __fields_initialized = true;
    return true;
  }
  
  private  bool __fields_initialized;
  
  // Methods
  public Stage() {
    if (!__fields_initialized) {
      __fields_initialized = InitFields();
    }
  }

  /// <summary>
  /// Creates length empty area slots, which stay null until filled.
  /// </summary>
  public Stage(string name, string description, int length) {
    if (!__fields_initialized) {
      __fields_initialized = InitFields();
    }
    this.name = name;
    this.description = description;
    this.areas = new Area[length];
  }

  /// <summary>
  /// Any failure, such as null or empty areas or a null first element, yields level 1.
  /// </summary>
  public virtual int getFirstAreaMonsterLevel() {
    try {
      return areas[((int)0)].monsterLevel;
    }
    catch (System.Exception) {
      return ((int)1);
    }
  }

  /// <summary>
  /// Reads the last element; an empty or null area list also falls back to 1.
  /// </summary>
  public virtual int getLastAreaMonsterLevel() {
    try {
      return areas[((int)(((int)UnityScript.Lang.Extensions.get_length((System.Array)areas)) - 1))].monsterLevel;
    }
    catch (System.Exception) {
      return ((int)1);
    }
  }

  /// <summary>
  /// Area dumps are appended after the stage fields when areas is not null.
  /// </summary>
  public virtual string showVariable() {
    string t = string.Empty;
    if (!RuntimeServices.EqualityOperator(areas, null)) {
      foreach (Area i in areas) t = t + i.showVariable();
    }
    return "index : " + index + ", number : " + nr + ", name : " + name + ", description : " + description + ", boss : " + boss + ", background : " + background + ", terrain : " + terrain + ", condition : " + condition + ", open_date : " + open_date + ", close_date : " + close_date + ", pos : " + pos + ", bgm : " + bgm + ", bossDialog : " + bossDialog + t;
  }

}
