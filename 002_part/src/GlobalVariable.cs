/*
 * Holds game-wide static state (resolution scale, loaded data tables, account and player data,
 * clock and recovery timers) and runs the per-frame upkeep for it from one MonoBehaviour. Start
 * sets default volumes and clears cached keys on the opening scene. Unless an Initialization
 * component sits on the same object, it then switches on timed recovery after a few frames. Update
 * advances localTime one second per elapsed second and drives AP and natural recovery from the two
 * timeBuffer stamps, which timeReset and timeSetting also overwrite. Map helpers look maps up in
 * mapDatabase by number and test clear progress against the comma-separated mapClear string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class GlobalVariable : MonoBehaviour {
  // Fields
  public static Vector2 nativeResolution = new Vector2(((float)960), ((float)640));
  /// <summary>
  /// Design resolution; scale is the current screen size divided by these.
  /// </summary>
  public static float baseW = ((float)960);
  public static float baseH = ((float)640);
  /// <summary>
  /// Per-axis ratio of screen size to baseW and baseH, recomputed in Update when the screen size
  /// changes; at 1920x1280 it becomes (2, 2, 1).
  /// </summary>
  public static Vector3 scale = new Vector3(((float)1), ((float)1), ((float)1));
  public static string version = "1.7.1";
  /// <summary>
  /// Last seen screen size, so scale is recomputed only on a change.
  /// </summary>
  private Vector2 bufferRe = new Vector2(((float)0), ((float)0));
  public static string token;
  public static Stage[] mapDatabase;
  public static EnemyData[] monsterDatabase;
  public static Fairies[] fairyDatabase;
  public static int[] experienceTable;
  public static DropTable[] dropItemDatabase;
  public static Equipment[] ringDatabase;
  public static Equipment[] armorDatabase;
  public static EnemyData[] bossDatabase;
  public static props[] propsDatabase;
  public static string[] fairySkillEffect;
  public static int id;
  public static string user_id;
  public static string device_id;
  public static string password;
  public static bool autoLogin;
  public static string account_ID_save_name = "account_id";
  public static string account_Password_save_name = "account_password";
  public static string verificationCode;
  /// <summary>
  /// Comma-separated cleared map numbers, matched as whole entries by compareMapClear and
  /// compareCondition.
  /// </summary>
  public static string mapClear;
  public static string tutorial_phase;
  public static string tester;
  public static Figure player = new Figure();
  public static int newMailCount;
  public static string serverDomainName;
  /// <summary>
  /// In-game clock that Update advances by one second per elapsed second; both recovery timers
  /// measure against it.
  /// </summary>
  public static DateTime localTime = new DateTime(((int)9999), ((int)12), ((int)31));
  public static TimeSpan deviationTime = new TimeSpan(((int)0), ((int)0), ((int)0));
  public static DateTime lastLogin = new DateTime(((int)9999), ((int)12), ((int)31));
  public static DateTime lastUpdateTime = new DateTime(((int)9999), ((int)12), ((int)31));
  public static string musicTimeKey = "musicTime";
  public static string newsKey = "News";
  public static stateType state = stateType.OP;
  public static int townBackground;
  private  bool oneTime = true;
  private  bool bufferMusicSetting;
  private  bool debugMode;
  private  stateType stateBuffer;
  private  int totalExpBuffer;
  /// <summary>
  /// Start stamps of the recovery timers: element 0 for action points, element 1 for natural
  /// recovery.
  /// </summary>
  public static DateTime[] timeBuffer = new DateTime[2]{default(DateTime), default(DateTime)};
  public static int apRecoverTime = ((int)180);
  /// <summary>
  /// Whole seconds of Time.fixedTime already counted into localTime.
  /// </summary>
  private  int timeCount;
  private  int hpRecoverTime = 60;
  private  bool startTimeCount;
  public static bool isFighting;
  public GUISkin tSkin;
  public static GUIStyle buttonStyle;
  public static GUIStyle labelStyle;
  public static GUIStyle textFieldStyle;
  /// <summary>
  /// Gates the recovery timers in Update; only Start turns it on.
  /// </summary>
  private  bool doRecovery;
  
  // Methods
  public virtual IEnumerator Start() {
    if (debugMode) {
      stateBuffer = state;
      totalExpBuffer = player.getExp();
    }
    nativeResolution = new Vector2(baseW, baseH);
    // On first run both volumes default to full, so applyGameSetting finds stored values.
    if(!PlayerPrefs.HasKey(GameSetting.getBgmSaveName())) PlayerPrefs.SetFloat(GameSetting.getBgmSaveName(), ((float)1));
    if(!PlayerPrefs.HasKey(GameSetting.getSoundSaveName())) PlayerPrefs.SetFloat(GameSetting.getSoundSaveName(), ((float)1));
    applyGameSetting(false);
    // On the opening scene the state returns to OP, and the cached music time, news and three
    // version keys are deleted; the version keys are stored under the Base64 of the UTF-16 bytes
    // of their names.
    if (Application.loadedLevelName == "Pre OP") {
      state = stateType.OP;
      PlayerPrefs.DeleteKey(musicTimeKey);
      PlayerPrefs.DeleteKey(newsKey);
      PlayerPrefs.DeleteKey(Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes("monster_version")));
      PlayerPrefs.DeleteKey(Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes("boss_version")));
      PlayerPrefs.DeleteKey(Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes("fairy_version")));
    }
    yield return new WaitForEndOfFrame();
    // If an Initialization component is on this object, recovery stays off; otherwise recovery is
    // enabled after two more frames, with timeCount synced to fixedTime so localTime does not
    // jump.
    if (gameObject.GetComponent("Initialization")) doRecovery = false;
    else {
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();
      doRecovery = true;
      startTimeCount = true;
      isFighting = false;
      player.levelCheckOut();
      timeCount = ((int)Time.fixedTime);
    }
  }

  public virtual void Update() {
    if (debugMode) {
      if (stateBuffer != state) {
        Debug.Log(stateBuffer + " -> " + state);
        stateBuffer = state;
      }
      if (totalExpBuffer != player.getExp()) {
        Debug.Log("EXP : " + totalExpBuffer + " -> " + player.getExp());
        totalExpBuffer = player.getExp();
      }
    }
    // Adds at most one second per frame. With timeCount 10 and fixedTime 12.5, this frame moves it
    // to 11 and the next to 12, so a long frame is caught up over several frames.
    if (!(Time.fixedTime - timeCount < 1)) {
      timeCount ++;
      localTime = localTime + new TimeSpan(((int)0), ((int)0), ((int)1));
    }
    // While AP is full, its timer is held at localTime, so the 180-second count starts only when
    // AP drops; during a fight the natural recovery timer is held the same way.
    if (doRecovery) {
      if (player.getAp() < player.actionPointMax && startTimeCount) apRecovery();
      else if (player.getAp() >= player.actionPointMax) {
        timeBuffer[0] = localTime;
      }
      if (!isFighting) naturalRecovery();
      else {
        timeBuffer[1] = localTime;
      }
    }
    if (Input.GetKeyDown(KeyCode.F9)) {
      bufferMusicSetting = !bufferMusicSetting;
      applyGameSetting(bufferMusicSetting);
    }
    if (bufferRe.x != Screen.width || bufferRe.y != Screen.height) {
      bufferRe.x = ((float)Screen.width);
      bufferRe.y = ((float)Screen.height);
      scale = new Vector3(UnityBuiltins.parseFloat(((float)Screen.width)) / baseW, UnityBuiltins.parseFloat(((float)Screen.height)) / baseH, ((float)1));
    }
    if (Input.GetKeyDown(KeyCode.F5)) Debug.Log("state : " + state);
  }

  /// <summary>
  /// oneTime makes muting happen once per pause and unmuting once per resume, even if the callback
  /// repeats.
  /// </summary>
  public virtual void OnApplicationPause(bool pause) {
    if (pause && oneTime) {
      oneTime = false;
      applyGameSetting(true);
    }
    else if (!pause && !oneTime) {
      oneTime = true;
      applyGameSetting(false);
    }
  }

  /// <summary>
  /// Grants one point per full 180 seconds since timeBuffer[0] and moves the stamp back by the
  /// remainder so partial time is kept: 400 seconds gives 2 points and sets the stamp to localTime
  /// minus 40 seconds.
  /// </summary>
  public virtual void apRecovery() {
    float timeLapse = ((float)((localTime - timeBuffer[0]).TotalSeconds));
    if (!(timeLapse < apRecoverTime)) {
      timeBuffer[0] = localTime - new TimeSpan(((int)0), ((int)0), ((int)(((int)timeLapse % apRecoverTime))));
      player.apRecovery(((int)(timeLapse / apRecoverTime)));
    }
  }

  /// <summary>
  /// Uses the same scheme on timeBuffer[1] with 60-second steps: 130 seconds calls allRecovery(2)
  /// and carries 10 seconds over.
  /// </summary>
  public virtual void naturalRecovery() {
    float timeLapse = ((float)((localTime - timeBuffer[1]).TotalSeconds));
    if (!(timeLapse < hpRecoverTime)) {
      timeBuffer[1] = localTime - new TimeSpan(((int)0), ((int)0), ((int)(((int)timeLapse % hpRecoverTime))));
      player.allRecovery(((int)(timeLapse / hpRecoverTime)));
    }
  }

  /// <summary>
  /// Scans every stage and returns the index of the last one whose nr matches; an unknown number
  /// gives 0.
  /// </summary>
  public static int getMapIndex(int map) {
    int index = ((int)0);
    foreach (Stage x in mapDatabase) {
      if (x.nr == map) index = x.index;
    }
    return index;
  }

  public static int getMapIndex() {
    return getMapIndex(player.adventureMap);
  }

  /// <summary>
  /// True when mapClear contains the condition number of map nr; for mapClear "1,2,5" and a
  /// condition of 5 the result is true.
  /// </summary>
  public static bool compareCondition(int nr) {
    bool result = false;
    string[] arrayData = mapClear.Split((char[]) new char[]{(char)','});
    for (int x = 0; x < (int)Extensions.get_length((System.Array)arrayData); x ++ ) {
      if (arrayData[x] == mapDatabase[getMapIndex(nr)].condition.ToString()) result = true;
    }
    return result;
  }

  /// <summary>
  /// True when nr itself is an entry of mapClear; entries must match whole, so 1 does not match
  /// "12".
  /// </summary>
  public static bool compareMapClear(int nr) {
    bool result = false;
    string[] arrayData = mapClear.Split((char[]) new char[]{(char)','});
    for (int x = 0; x < (int)Extensions.get_length((System.Array)arrayData); x ++ ) {
      if (arrayData[x] == nr.ToString()) result = true;
    }
    return result;
  }

  /// <summary>
  /// Position of the map named in the condition of the given map.
  /// </summary>
  public static Vector2 getMapConditionPos(int map) {
    return mapDatabase[getMapIndex(mapDatabase[getMapIndex(map)].condition)].pos;
  }

  public static void timeReset() {
    for (int x = 0; x < (int)Extensions.get_length((System.Array)timeBuffer); x ++ ) {
      timeBuffer[x] = localTime;
    }
  }

  /// <summary>
  /// Backdates both timers to delay seconds before lastUpdateTime, so the next recovery check
  /// counts that span plus the time since lastUpdateTime.
  /// </summary>
  public static void timeSetting(int delay) {
    for (int x = 0; x < (int)Extensions.get_length((System.Array)timeBuffer); x ++ ) {
      timeBuffer[x] = lastUpdateTime - new TimeSpan(((int)0), ((int)0), ((int)delay));
    }
  }

  /// <summary>
  /// A source on an object named Main Camera gets the sound volume; every other source gets the
  /// music volume and Play is called on it; all take the mute flag. Missing keys read as 1.
  /// </summary>
  public virtual void applyGameSetting(bool mute) {
    AudioSource aSource = null;
    foreach (object aSource_item in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))) {
      aSource = ((AudioSource)aSource_item);
      if (aSource.gameObject.name == "Main Camera") aSource.volume = PlayerPrefs.GetFloat(GameSetting.getSoundSaveName(), ((float)1));
      else if (aSource) {
        aSource.volume = PlayerPrefs.GetFloat(GameSetting.getBgmSaveName(), ((float)1));
        aSource.Play();
      }
      aSource.mute = mute;
    }
  }

  /// <summary>
  /// Copies the button, label and text-field styles of tSkin into the static style fields.
  /// </summary>
  public virtual void Main() {
    buttonStyle = tSkin.button;
    labelStyle = tSkin.label;
    textFieldStyle = tSkin.textField;
  }

}
