/*
 * Downloads the game's definition tables from a server, parses each into in-memory arrays and
 * hands them to global holders. Start builds the table addresses and loads the saved version
 * numbers. It then runs versionCheck, which reads one version page and, for each table, either
 * downloads it again (Refresh) or reuses a copy cached in PlayerPrefs (Init). Every table's text
 * goes through a GeneralSetting parser that fills a database array and raises that table's done
 * flag. Once versionCheck finishes, dataSet is raised and the next Update publishes the arrays to
 * GlobalVariable and BattleVariables and sets initDone. A 20-second watchdog in Update shows a
 * connection error once if that never happens.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

/// <summary>
/// Start reads this required component into data, and every field lookup, number conversion and
/// PlayerPrefs key encoding below goes through it, so the component must be on the same GameObject.
/// </summary>
[RequireComponent(typeof(StringProcess))]
[System.Serializable] 
public class Initialization : MonoBehaviour {

    /// <summary>
    /// Signature of every table parser: it receives one table's whole raw text, with rows separated
    /// by ';' and fields written as name=value pairs. Refresh and Init call it once the text has
    /// been downloaded or read from the cache.
    /// </summary>
    public delegate void GeneralSetting(string meta);

    //string
    private string preString = "define.php?table=";
    /// <summary>
    /// The version page is the only address built without the table query prefix. Start adds the
    /// server domain to it, and versionCheck reads every per-table version number from this single
    /// page.
    /// </summary>
    private string versionCheckPage = "ver_check.php";
    /// <summary>
    /// Table names, from here to the dialog character entry. Start rewrites each of these fields in
    /// place into a full address, so after Start they hold URLs rather than bare names.
    /// </summary>
    private string zoneDefinePage = "map";
    private string mapDefinePage = "area";
    private string propsDefinePage = "item";
    private string monsterDefinePage = "monster";
    private string skillDefinePage = "skill";
    private string characterLevelDefinePage = "level";
    private string fairyDefinePage = "fairy";
    private string dropItemDefinePage = "drop";
    private string ringDefinePage = "ring";
    private string armorDefinePage = "eq";
    private string bossDefinePage = "boss";
    private string battleDefinePage = "battle";
    private string configDefinePage = "config";
    private string fairySkillDefinePage = "fairy_skill";
    private string eventRateDefinePage = "event";
    private string dialogScriptDefinePage = "script";
    private string dialogCharacterDefinePage = "character";

    /// <summary>
    /// Fetched in Start rather than assigned in the inspector. It does all key=value extraction,
    /// string-to-number conversion and the base64 encoding used for PlayerPrefs keys and stored
    /// values.
    /// </summary>
    public StringProcess data;

    /// <summary>
    /// Read from PlayerPrefs in Start. Update turns on auto login only when both this and the
    /// password are non-empty.
    /// </summary>
    public string accountID;
    public string accountPassword;

    //integer
    public int game_version = 0;
    /// <summary>
    /// Version numbers recorded on the previous run, loaded in Start. 0 is the value
    /// PlayerPrefs.GetInt returns when nothing was saved, and several tables treat 0 as a reason to
    /// download again regardless of the server's number.
    /// </summary>
    public int map_version = 0;
    public int props_version = 0;
    public int monster_version = 0;
    public int skill_version = 0;
    public int characterLevel_version = 0;
    public int fairy_version = 0;
    public int dropItem_version = 0;
    public int ring_version = 0;
    public int armor_version = 0;
    public int boss_version = 0;
    public int battle_version = 0;
    public int config_version = 0;
    public int fairySkill_version = 0;
    public int eventRate_version = 0;
    public int dialog_version = 0;
    public int resourceList_version = 0;

    //DataBase
    public Stage[] mapDatabase;
    /// <summary>
    /// In every database array filled by the parsers, slot 0 is a default-constructed placeholder
    /// and real rows start at index 1. Row k of the server text (counting from 0) therefore lands
    /// at index k + 1.
    /// </summary>
    public props[] propsDatabase;
    public EnemyData[] monsterDatabase;
    public Skill[] skillDatabase;
    /// <summary>
    /// Indexed like the other tables: entry 0 is fixed at 0 and entry n holds the exp value of the
    /// nth row of the level table.
    /// </summary>
    public int[] characterExperienceTable;
    public Fairies[] fairyDatabase;
    public DropTable[] dropItemDatabase;
    public Equipment[] ringDatabase;
    public Equipment[] armorDatabase;
    public EnemyData[] bossDatabase;
    /// <summary>
    /// Holds only each row's name field, with an empty string at index 0.
    /// </summary>
    public string[] fairySkillEffect;

    /// <summary>
    /// Raw dialog script and character texts, kept until both have been loaded. dialogSetting then
    /// passes them together to Dialog.initDialog.
    /// </summary>
    public string dialog_script;
    public string dialog_character;

    /// <summary>
    /// Used by mapSetting. Most other parsers split on a literal ';', which is the same character.
    /// </summary>
    private char rowSeparator = ';';
    /// <summary>
    /// Field separator passed to every getValueData/getStringData call, so a field's value ends at
    /// the next comma.
    /// </summary>
    private string separator = ",";

    /// <summary>
    /// Per-table completion flags, each set at the end of the matching parser, or in mapInfo for
    /// the map. They are only ever set to true here, never cleared.
    /// </summary>
    public bool mapDone = false;
    public bool propsDone = false;
    public bool monsterDone = false;
    public bool skillDone = false;
    public bool characterLevelDone = false;
    public bool fairyDone = false;
    /// <summary>
    /// Becomes true only after Update has published the databases, or at the end of BazaarRefresh.
    /// The 20-second watchdog stops firing once it is set.
    /// </summary>
    public bool initDone = false;
    /// <summary>
    /// Handoff from the Start coroutine to Update. Start sets it after versionCheck finishes, and
    /// Update clears it at once so the publish step runs a single time.
    /// </summary>
    public bool dataSet = false;
    public bool dropItemDone = false;
    public bool ringDone = false;
    public bool armorDone = false;
    public bool bossDone = false;
    public bool battleDone = false;
    public bool configDone = false;
    public bool fairySkillDone = false;
    public bool eventRateDone = false;
    public bool dialogDone = false;

    /// <summary>
    /// Passed as the last argument of every getValueData/getFloatValueData call made by this class.
    /// </summary>
    public bool showBeacon = false;//debug
    /// <summary>
    /// When false, newly seen server versions are not saved. The stored number then stays behind,
    /// so the same tables are downloaded again on the next launch.
    /// </summary>
    public bool wantRecordVersion = true;
    /// <summary>
    /// Private, starts true and is never reassigned in this class, so versionCheck fetches the zone
    /// and area tables on every run.
    /// </summary>
    private bool noRecordVersion = true;
    
    //Record initialize date
    string map_version_save_name = "map_version";
    /// <summary>
    /// PlayerPrefs names for the saved version numbers. They are always passed through
    /// unicodeToBase64 before being used as keys, and Start deletes any entry left under the
    /// unencoded name.
    /// </summary>
    string props_version_save_name = "props_version";
    string monster_version_save_name = "monster_version";
    string skill_version_save_name = "skill_version";
    string characterLevel_version_save_name = "characterLevel_version";
    string fairy_version_save_name = "fairy_version";
    string dropItem_version_save_name = "dropItem_version";
    string ring_version_save_name = "ring_version";
    string armor_version_save_name = "armor_version";
    string boss_version_save_name = "boss_version";
    string battle_version_save_name = "battle_version";
    string config_version_save_name = "config_version";
    string fariySkill_version_save_name = "fairySkill_version";
    string eventRate_version_save_name = "eventRare_version";
    string dialog_version_save_name = "dialog_version";
    /// <summary>
    /// Stored under its encoded name only when the version page says "Y". Both encoded and plain
    /// entries are removed otherwise.
    /// </summary>
    string book_detail_save_name = "book_detail";

    //Record meta data
    string zone_meta_save_name = "zoneMeta";
    /// <summary>
    /// Cache names for each table's raw text. Refresh and Init encode these names with
    /// unicodeToBase64 before using them as keys. For the map, mapInit appends the stage number to
    /// build one key per stage.
    /// </summary>
    string map_meta_save_name = "stageMeta";
    string props_meta_save_name = "propsMeta";
    string monster_meta_save_name = "monsterMeta";
    string skill_meta_save_name = "skillMeta";
    string characterLevel_meta_save_name = "characterLevelMeta";
    string fairy_meta_save_name = "fairyMeta";
    string dropItem_meta_save_name = "dropItemMeta";
    string ring_meta_save_name = "ringMeta";
    string armor_meta_save_name = "armorMeta";
    string boss_meta_save_name = "bossMeta";
    string battle_meta_save_name = "battleMeta";
    string config_meta_save_name = "configMeta";
    string fairySkill_meta_save_name = "fariySkillMeta";
    string eventRate_meta_save_name = "eventRateMeta";
    string dialog_script_meta_save_name = "dialogScriptMeta";
    string dialog_character_meta_save_name = "dialogCharacterMeta";
    
    /// <summary>
    /// Makes sure the connection-error message is shown at most once per instance, even though
    /// Update keeps running after the timeout.
    /// </summary>
    private bool oneTime = true;
    private GameObject errObj;

    /// <summary>
    /// Time.fixedTime taken at the start of Start. Update compares against it to measure the
    /// 20-second timeout.
    /// </summary>
    float timeBuffer = 0;

    /// <summary>
    /// Traditional Chinese culture used to parse open and close dates in zoneSetting, including the
    /// fallback date.
    /// </summary>
    private CultureInfo ci = new CultureInfo("zh-TW", false);
    private string dateTimeFormat = "yy/MM/dd HH:mm:ss";

    /// <summary>
    /// When true, Start does everything except versionCheck. dataSet is then never raised, initDone
    /// stays false and the watchdog is disabled too.
    /// </summary>
    public bool noneInit;

    /// <summary>
    /// Runs as a coroutine. The server domain and saved credentials must be read, and the saved
    /// versions loaded, before versionCheck compares them with the server's, so the order of the
    /// steps below matters.
    /// </summary>
    public virtual IEnumerator Start() {
        
        // Recorded before any waiting, so the 20-second timeout also counts the asset unload and
        // every download that follows.
        timeBuffer = Time.fixedTime;
       
        // Waits until the unload operation completes before going on.
        yield return Resources.UnloadUnusedAssets();

        // Must come before any use of data below, since every versions and keys call goes through
        // it.
        data = gameObject.GetComponent<StringProcess>();

        //define
        versionCheckPage = GlobalVariable.serverDomainName + versionCheckPage;
        // Each table address becomes domain + "define.php?table=" + table name. Because the field
        // is overwritten, running Start twice on one instance would prefix the domain again.
        zoneDefinePage = GlobalVariable.serverDomainName + preString + zoneDefinePage;
        mapDefinePage = GlobalVariable.serverDomainName + preString + mapDefinePage;
        propsDefinePage = GlobalVariable.serverDomainName + preString + propsDefinePage;
        monsterDefinePage = GlobalVariable.serverDomainName + preString + monsterDefinePage;
        skillDefinePage = GlobalVariable.serverDomainName + preString + skillDefinePage;
        characterLevelDefinePage = GlobalVariable.serverDomainName + preString + characterLevelDefinePage;
        fairyDefinePage = GlobalVariable.serverDomainName + preString + fairyDefinePage;
        dropItemDefinePage = GlobalVariable.serverDomainName + preString + dropItemDefinePage;
        ringDefinePage = GlobalVariable.serverDomainName + preString + ringDefinePage;
        armorDefinePage = GlobalVariable.serverDomainName + preString + armorDefinePage;
        bossDefinePage = GlobalVariable.serverDomainName + preString + bossDefinePage;
        battleDefinePage = GlobalVariable.serverDomainName + preString + battleDefinePage;
        configDefinePage = GlobalVariable.serverDomainName + preString + configDefinePage;
        fairySkillDefinePage = GlobalVariable.serverDomainName + preString + fairySkillDefinePage;
        eventRateDefinePage = GlobalVariable.serverDomainName + preString + eventRateDefinePage;
        dialogScriptDefinePage = GlobalVariable.serverDomainName + preString + dialogScriptDefinePage;
        dialogCharacterDefinePage = GlobalVariable.serverDomainName + preString + dialogCharacterDefinePage;

        // Credentials are stored under unencoded keys, unlike the version numbers that follow. An
        // empty string means no saved login.
        accountID = PlayerPrefs.GetString(GlobalVariable.account_ID_save_name, string.Empty);
        accountPassword = PlayerPrefs.GetString(GlobalVariable.account_Password_save_name, string.Empty);

        //check version of databases
        map_version = PlayerPrefs.GetInt(data.unicodeToBase64(map_version_save_name), 0);
        // Each version is read from its base64-encoded key, and then any entry under the plain
        // name is removed. Only the encoded form is kept.
        deleteHasKey(map_version_save_name);
        props_version = PlayerPrefs.GetInt(data.unicodeToBase64(props_version_save_name), 0);
        deleteHasKey(props_version_save_name);
        monster_version = PlayerPrefs.GetInt(data.unicodeToBase64(monster_version_save_name), 0);
        deleteHasKey(monster_version_save_name);
        skill_version = PlayerPrefs.GetInt(data.unicodeToBase64(skill_version_save_name), 0);
        deleteHasKey(skill_version_save_name);
        characterLevel_version = PlayerPrefs.GetInt(data.unicodeToBase64(characterLevel_version_save_name), 0);
        deleteHasKey(characterLevel_version_save_name);
        fairy_version = PlayerPrefs.GetInt(data.unicodeToBase64(fairy_version_save_name), 0);
        deleteHasKey(fairy_version_save_name);
        dropItem_version = PlayerPrefs.GetInt(data.unicodeToBase64(dropItem_version_save_name), 0);
        deleteHasKey(dropItem_version_save_name);
        ring_version = PlayerPrefs.GetInt(data.unicodeToBase64(ring_version_save_name), 0);
        deleteHasKey(ring_version_save_name);
        armor_version = PlayerPrefs.GetInt(data.unicodeToBase64(armor_version_save_name), 0);
        deleteHasKey(armor_version_save_name);
        boss_version = PlayerPrefs.GetInt(data.unicodeToBase64(boss_version_save_name), 0);
        deleteHasKey(boss_version_save_name);
        battle_version = PlayerPrefs.GetInt(data.unicodeToBase64(battle_version_save_name), 0);
        deleteHasKey(battle_version_save_name);
        config_version = PlayerPrefs.GetInt(data.unicodeToBase64(config_version_save_name), 0);
        deleteHasKey(config_version_save_name);
        fairySkill_version = PlayerPrefs.GetInt(data.unicodeToBase64(fariySkill_version_save_name), 0);
        deleteHasKey(fariySkill_version_save_name);
        eventRate_version = PlayerPrefs.GetInt(data.unicodeToBase64(eventRate_version_save_name), 0);
        deleteHasKey(eventRate_version_save_name);
        dialog_version = PlayerPrefs.GetInt(data.unicodeToBase64(dialog_version_save_name), 0);
        deleteHasKey(dialog_version_save_name);

        //delete some meta data
        deleteHasKey(config_meta_save_name);
        // Deletes the config and zone caches stored under their plain names. Both tables are
        // fetched with Refresh every run anyway, and that writes to encoded keys.
        deleteHasKey(zone_meta_save_name);

        // Waits until the end of the current frame before the downloads begin.
        yield return new WaitForEndOfFrame();
        
        // With noneInit set, no tables are fetched and dataSet is never raised, so Update
        // publishes nothing.
        if (!noneInit) {

            // Start suspends here until every table has been downloaded or loaded from cache and
            // parsed, since each step in versionCheck is itself awaited.
            yield return StartCoroutine(versionCheck());
                    
            // Signals Update to publish the parsed arrays on its next frame.
            dataSet = true;
        }
    }

    /// <summary>
    /// Does two things each frame: a one-time publish step triggered by dataSet, and a watchdog
    /// that shows a connection error if publishing has not happened within 20 seconds.
    /// </summary>
    public virtual void Update() {

        if (dataSet == true) {

            // Cleared before publishing, so this block runs once per dataSet raise.
            dataSet = false;

            // Auto login is enabled only when both saved values are non-empty. Otherwise the
            // global login fields are left untouched.
            if (accountID != string.Empty && accountPassword != string.Empty) {
                GlobalVariable.autoLogin = true;
                GlobalVariable.user_id = accountID;
                GlobalVariable.password = accountPassword;
            }

            // These are array references, so the globals share the same arrays this component
            // filled. A later re-parse replaces the arrays here, and they are only copied over
            // again by another publish or by BazaarRefresh.
            GlobalVariable.mapDatabase = mapDatabase;
            GlobalVariable.propsDatabase = propsDatabase;
            GlobalVariable.monsterDatabase = monsterDatabase;
            BattleVariables.SkillTable = skillDatabase;
            GlobalVariable.experienceTable = characterExperienceTable;
            GlobalVariable.fairyDatabase = fairyDatabase;
            GlobalVariable.dropItemDatabase = dropItemDatabase;
            GlobalVariable.ringDatabase = ringDatabase;
            GlobalVariable.armorDatabase = armorDatabase;
            GlobalVariable.bossDatabase = bossDatabase;
            GlobalVariable.fairySkillEffect = fairySkillEffect;
            // Marks the whole load as finished. This also permanently stops the watchdog condition
            // below.
            initDone = true;
        }

        // initialization takes more than 20 seconds : show connection error once
        if (!initDone && !noneInit && Time.fixedTime - timeBuffer > 20 && oneTime == true) {

            // Set first, so a slow Find or Instantiate cannot lead to a second message on a later
            // frame.
            oneTime = false;

            // Reuses an ErrorMessage object already in the scene if there is one. Otherwise it
            // creates one from the prefab in Resources.
            if (GameObject.Find("ErrorMessage"))
                errObj = GameObject.Find("ErrorMessage");
            else
                errObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));

            // The message text is bilingual and asks the player to retry with a stronger signal.
            errObj.GetComponent<errorMessage>().message = "網路狀況不好，請至網路訊號良好的地方再試一次。\nConnection error occurred.\nTry again where signal is strong.";
            Debug.Log(name);
        }
    }

    /// <summary>
    /// Requests the version page and, if that fails, makes a second request. Once the second
    /// request reports done, it shows a maintenance message on an error object, which it finds in
    /// the scene or instantiates from the prefab.
    /// </summary>
    public virtual IEnumerator serverCheck() {
        string versionPage;
        WWW ver_check_page;
        string anotherServerDomain = string.Empty;
        string serverCheckPage = string.Empty;
        GameObject errObj = null;
        string message = "伺服器維護中";

        versionPage = GlobalVariable.serverDomainName + versionCheckPage;
        ver_check_page = new WWW(versionPage);
        yield return ver_check_page;

        if (ver_check_page.error != null) {

            versionPage = anotherServerDomain + serverCheckPage;
            ver_check_page = new WWW(versionPage);
            yield return ver_check_page;

            // Only the completion of the second request is checked, not whether it succeeded.
            if (ver_check_page.isDone == true) {
                errObj = GameObject.Find("ErrorMesage");
                if (!errObj)
                    errObj = (GameObject)Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
                errObj.GetComponent<errorMessage>().message = message;
            }
        }
    }

    /// <summary>
    /// Web content check and databse initialize
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator versionCheck() {
        // Holds each table's server version in turn and is overwritten before each comparison.
        int versionBuffer;

        // One request returns the version numbers of all tables. Its text is kept and searched
        // again with a different key for each table.
        WWW versionPage = new WWW(versionCheckPage);
        yield return versionPage;

        // If this request fails, the text holds no version fields, and the parsed values depend on
        // how getValueData handles a missing key.
        string versionContent = versionPage.text;

        // 取得各資料表的版本號碼
        // 各版本號碼不同，重新下載並初始化資料庫，若有相同則不需要，所以不需另外處理
        versionBuffer = data.getValueData(versionContent, ",map_ver=", separator, showBeacon);

        //Get MAP data
        if (noRecordVersion == true) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(map_version_save_name), versionBuffer);
            
            // Stage Setting
            yield return StartCoroutine(Refresh(zoneDefinePage, zone_meta_save_name, zoneSetting));
            // Area Setting
            yield return StartCoroutine(mapInit());

        }

        //Get Props data
        versionBuffer = data.getValueData(versionContent, ",item_ver=", separator, showBeacon);

        // meta data check
        // Get metadata refresh is to change the content from server 
        // Init is to change the content from local 
        if (props_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(props_version_save_name), versionBuffer);

            // Propos Setting
            yield return StartCoroutine(Refresh(propsDefinePage, props_meta_save_name, propsSetting));

        } else {

            // Propos Setting
            yield return StartCoroutine(Init(propsDefinePage, props_meta_save_name, propsSetting));
        }

        //Get Monster data
        versionBuffer = data.getValueData(versionContent, ",monster_ver=", separator, showBeacon);

        // The new version is written before the download finishes. If the request fails, the
        // stored version already matches the server, and the next launch falls back to the cache,
        // which Refresh has cleared, so Init downloads the table again.
        if (monster_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(monster_version_save_name), versionBuffer);

            // Monster Setting
            yield return StartCoroutine(Refresh(monsterDefinePage, monster_meta_save_name, monsterSetting));

        } else {

            // Monster Setting
            yield return StartCoroutine(Init(monsterDefinePage, monster_meta_save_name, monsterSetting));
        }

        //Get Skill data
        versionBuffer = data.getValueData(versionContent, ",skill_ver=", separator, showBeacon);

        // The same pattern repeats for each table: a different version means saving the new number
        // (if wanted) and downloading with Refresh. An equal version means Init, which reuses the
        // cache and falls back to a download only if the cache is empty.
        if (skill_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(skill_version_save_name), versionBuffer);

            // Skill Setting
            yield return StartCoroutine(Refresh(skillDefinePage, skill_meta_save_name, skillSetting));

        } else {

            // Skill Setting
            yield return StartCoroutine(Init(skillDefinePage, skill_meta_save_name, skillSetting));
        }

        //Get characterLevel data
        versionBuffer = data.getValueData(versionContent, ",level_exp_ver=", separator, showBeacon);

        // Experience table: its parser fills characterExperienceTable, which Update later
        // publishes as the global experience table.
        if (characterLevel_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(characterLevel_version_save_name), versionBuffer);

            // Level Setting
            yield return StartCoroutine(Refresh(characterLevelDefinePage, characterLevel_meta_save_name, characterLevelSetting));

        } else {

            // Level Setting
            yield return StartCoroutine(Init(characterLevelDefinePage, characterLevel_meta_save_name, characterLevelSetting));
        }

        //Get Fairy data
        versionBuffer = data.getValueData(versionContent, ",fairy_ver=", separator, showBeacon);

        // Fairy table, parsed by fairyDataSetting.
        if (fairy_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(fairy_version_save_name), versionBuffer);

            // Fairy Setting
            yield return StartCoroutine(Refresh(fairyDefinePage, fairy_meta_save_name, fairyDataSetting));

        } else {

            // Fairy Setting
            yield return StartCoroutine(Init(fairyDefinePage, fairy_meta_save_name, fairyDataSetting));
        }

        //Get dropItem data
        versionBuffer = data.getValueData(versionContent, ",drop_table=", separator, showBeacon);

        // The drop table's version field is looked up with its own key name, which follows a
        // different pattern from the other tables' version fields.
        if (dropItem_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(dropItem_version_save_name), versionBuffer);

            // Drop Item Setting
            yield return StartCoroutine(Refresh(dropItemDefinePage, dropItem_meta_save_name, dropItemDataSetting));

        } else {

            // Drop Item Setting
            yield return StartCoroutine(Init(dropItemDefinePage, dropItem_meta_save_name, dropItemDataSetting));
        }

        //Get Ring data
        versionBuffer = data.getValueData(versionContent, ",ring_ver=", separator, showBeacon);

        // Ring equipment table.
        if (ring_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(ring_version_save_name), versionBuffer);

            // Ring Setting
            yield return StartCoroutine(Refresh(ringDefinePage, ring_meta_save_name, ringDataSetting));

        } else {

            // Ring Setting
            yield return StartCoroutine(Init(ringDefinePage, ring_meta_save_name, ringDataSetting));
        }

        //Get Armor data
        versionBuffer = data.getValueData(versionContent, ",eq_ver=", separator, showBeacon);

        // Armor equipment table, downloaded from the "eq" table page.
        if (armor_version != versionBuffer) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(armor_version_save_name), versionBuffer);

            // Armor Setting
            yield return StartCoroutine(Refresh(armorDefinePage, armor_meta_save_name, armorDataSetting));

        } else {

            // Armor Setting
            yield return StartCoroutine(Init(armorDefinePage, armor_meta_save_name, armorDataSetting));
        }

        //Get Boss data
        versionBuffer = data.getValueData(versionContent, ",boss_ver=", separator, showBeacon);

        // Unlike the tables above, a stored version of 0 also forces a download. On a first run,
        // or after a cleared save, the boss table is fetched even if the server also reports 0.
        if (boss_version != versionBuffer || boss_version == 0) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(boss_version_save_name), versionBuffer);

            // Boss Setting
            yield return StartCoroutine(Refresh(bossDefinePage, boss_meta_save_name, bossSetting));

        } else {

            // Boss Setting
            yield return StartCoroutine(Init(bossDefinePage, boss_meta_save_name, bossSetting));
        }

        //Get Battle data
        versionBuffer = data.getValueData(versionContent, ",battle_ver=", separator, showBeacon);

        // Same zero-forces-download rule as the boss table. The parser only resets
        // BattleVariables, so the downloaded text matters only as the value cached for later runs.
        if (battle_version != versionBuffer || battle_version == 0) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(battle_version_save_name), versionBuffer);

            // Battle Setting
            yield return StartCoroutine(Refresh(battleDefinePage, battle_meta_save_name, battleSetting));

        } else {

            // Battle Setting
            yield return StartCoroutine(Init(battleDefinePage, battle_meta_save_name, battleSetting));
        }

        //Get Config data
        yield return StartCoroutine(Refresh(configDefinePage, config_meta_save_name, configSetting));

        //Get FairySkill data
        versionBuffer = data.getValueData(versionContent, "fairy_skill_ver=", separator, showBeacon);

        // The version keys from here on are searched without a leading comma, unlike the earlier
        // ones.
        if (fairySkill_version != versionBuffer || fairySkill_version == 0) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(fariySkill_version_save_name), versionBuffer);

            // FairySkill Setting
            yield return StartCoroutine(Refresh(fairySkillDefinePage, fairySkill_meta_save_name, fairySkillSetting));

        } else {

            // FairySkill Setting
            yield return StartCoroutine(Init(fairySkillDefinePage, fairySkill_meta_save_name, fairySkillSetting));
        }

        //Get EventRate data
        versionBuffer = data.getValueData(versionContent, "event_rate_ver=", separator, showBeacon);

        // Same zero-forces-download rule. eventRateSetting resets EventVariables and ignores the
        // text it is given.
        if (eventRate_version != versionBuffer || eventRate_version == 0) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(eventRate_version_save_name), versionBuffer);

            // EventRate Setting
            yield return StartCoroutine(Refresh(eventRateDefinePage, eventRate_meta_save_name, eventRateSetting));

        } else {

            // EventRate Setting
            yield return StartCoroutine(Init(eventRateDefinePage, eventRate_meta_save_name, eventRateSetting));
        }

        //Get Dialog data
        versionBuffer = data.getValueData(versionContent, "dialog_ver=", separator, showBeacon);

        // The dialog uses two tables but one version number. Both the script and the character
        // texts are refreshed or reused together, so they always come from the same branch.
        if (dialog_version != versionBuffer || dialog_version == 0) {

            // version record if you want it will get the lastest version
            if (wantRecordVersion == true)
                PlayerPrefs.SetInt(data.unicodeToBase64(dialog_version_save_name), versionBuffer);

            // Dialog Setting
            yield return StartCoroutine(Refresh(dialogScriptDefinePage, dialog_script_meta_save_name, dialogScriptSetting, true));
            // The character text is fetched after the script, and both finish before
            // dialogSetting. Each parser only stores its text, so initDialog needs both to have
            // run.
            yield return StartCoroutine(Refresh(dialogCharacterDefinePage, dialog_character_meta_save_name, dialogCharacterSetting, true));
            // Called after both loads so that Dialog.initDialog receives the script and the
            // character text together.
            dialogSetting();

        } else {

            // Dialog Setting
            yield return StartCoroutine(Init(dialogScriptDefinePage, dialog_script_meta_save_name, dialogScriptSetting, true));
            yield return StartCoroutine(Init(dialogCharacterDefinePage, dialog_character_meta_save_name, dialogCharacterSetting, true));
            // Same step in the cached branch, which also runs only after both Init calls have
            // completed.
            dialogSetting();
        }

        // book detail mode get
        if (data.getStringData(versionContent, ",book_detail=", separator) == "Y")
            PlayerPrefs.SetString(data.unicodeToBase64(book_detail_save_name), string.Empty);
        else {
            // Both the plain and the encoded entries are removed, so no stale flag survives in
            // either form.
            PlayerPrefs.DeleteKey(book_detail_save_name);
            PlayerPrefs.DeleteKey(data.unicodeToBase64(book_detail_save_name));
        }
    }

    /// <summary>
    ///  Map Init
    /// </summary>
    public virtual IEnumerator mapInit() {
        //Stage
        string mapMeta;
        // Collects one string per stage. Each entry is the concatenation, joined by ';', of every
        // area row that carries that stage's map number.
        ArrayList stageMeta = new ArrayList();
        // Raw area rows from the area table, one per ';'-separated piece.
        string[] areaMeta;//semicolon separated
        int mapBuffer = new int();
        int mapBuffer2 = new int();
        string mapMetaSaveName;
        string content_StringType;
        bool confirm = new bool();

        // The area table is always downloaded here and never read from cache. It must run after
        // zoneSetting, because mapInfo below walks mapDatabase.
        WWW map_page = new WWW(mapDefinePage);
        yield return map_page;

        mapMeta = map_page.text;

        // Splitting text that ends with ';' leaves a final empty piece. The loop below stops one
        // short of the end to skip it.
        areaMeta = mapMeta.Split(';');

        // Rows are grouped by their map= value. For example, with rows A (map=1), B (map=2) and C
        // (map=1), the grouped list becomes ["A;C", "B"].
        for (int i = 0; i < areaMeta.Length - 1; i++) {

            // Map number of the current area row, compared against the first row already stored in
            // each group.
            mapBuffer = data.getValueData(areaMeta[i], "map=", separator, showBeacon);
            confirm = true;
            // Searches every existing group, so the cost grows with rows × groups. Groups are kept
            // in the order their first row appeared.
            for (int j = 0; j < stageMeta.Count; j++) {

                mapBuffer2 = data.getValueData(stageMeta[j].ToString(), "map=", separator, showBeacon);
                // getValueData on a grouped string reads the first map= match, which is the first
                // row's stage number, so appending keeps the group's number unchanged.
                if (mapBuffer2 == mapBuffer) {
                    stageMeta[j] = stageMeta[j].ToString() + ";" + areaMeta[i];
                    confirm = false;
                }
            }
            // No group matched, so this row starts a new stage group.
            if (confirm == true)
                stageMeta.Add(areaMeta[i]);
        }

        // Each group is cached separately, keyed by the map meta name plus its stage number.
        for (int i = 0; i < stageMeta.Count; i++) {

            mapBuffer = data.getValueData(stageMeta[i].ToString(), "map=", separator, showBeacon);
            // The key is built from the stage number, so mapInfo can find the group again from
            // mapDatabase[i].nr.
            mapMetaSaveName = map_meta_save_name + mapBuffer;
            // The value is base64-encoded here and the key is encoded on the next line. mapInfo
            // reverses both.
            content_StringType = data.unicodeToBase64(stageMeta[i].ToString());
            PlayerPrefs.SetString(data.unicodeToBase64(mapMetaSaveName), content_StringType);
        }

        // Continues straight into building the Area arrays from the groups just cached.
        yield return StartCoroutine(mapInfo());
    }

    /// <summary>
    /// For every stage except the placeholder at index 0, reads that stage's cached area group,
    /// decodes it and turns it into the stage's Area array with mapSetting.
    /// </summary>
    public virtual IEnumerator mapInfo() {

        // Removes any per-stage entry stored under the unencoded name. The groups written by
        // mapInit under encoded keys are left in place.
        for (int i = 1; i < mapDatabase.Length; i++) {
            deleteHasKey(map_meta_save_name + mapDatabase[i].nr);
        }

        string mapMeta;
        string mapMetaSaveName;
        string base64MapMeta;

        // Starts at 1 because mapDatabase[0] is the empty placeholder from zoneSetting.
        for (int i = 1; i < mapDatabase.Length; i++) {

            mapMetaSaveName = map_meta_save_name + mapDatabase[i].nr;
            base64MapMeta = PlayerPrefs.GetString(data.unicodeToBase64(mapMetaSaveName));
            mapMeta = data.base64ToUnicode(base64MapMeta);
            // A stage whose number had no area rows finds no cached group, so mapSetting receives
            // whatever decoding that empty value produces.
            mapDatabase[i].areas = mapSetting(mapMeta);
        }

        // The map done flag is set here rather than in zoneSetting, since the map is complete only
        // once areas are attached.
        mapDone = true;
        yield return null;
    }

    /// <summary>
    /// map setting
    /// </summary>
    /// <param name="mapData"></param>
    /// <returns></returns>
    public virtual Area[] mapSetting(string mapData) {
        // Only used as a container to size the Area array and to run the next-area linking. The
        // returned array is what mapInfo keeps, not this Stage.
        Stage mapBuffer = null;
        string[] data_mapSet_toWords;//;
        
        // The grouped text has no trailing separator, so every piece is an area row and the loop
        // covers all of them.
        data_mapSet_toWords = mapData.Split(rowSeparator);
        // One Area slot per row, so an area's id equals its position in its stage's group.
        mapBuffer = new Stage(string.Empty, string.Empty, data_mapSet_toWords.Length);

        //interpertation

        for (int i = 0; i < data_mapSet_toWords.Length; i++) {
            // Empty pieces get no Area, leaving their slot unassigned.
            if (data_mapSet_toWords[i] != string.Empty)
                mapBuffer.areas[i] = new Area
                    (
                        i, // id
                        data.getStringData(data_mapSet_toWords[i], ",name=", separator),//name
                        data.getStringData(data_mapSet_toWords[i], ",area=", separator),//area
                        getLayerOrRegion(data.getStringData(data_mapSet_toWords[i], ",area=", separator), 0),//layer 
                        getLayerOrRegion(data.getStringData(data_mapSet_toWords[i], ",area=", separator), 1),//region
                        data.getValueData(data_mapSet_toWords[i], ",block=", separator, showBeacon),//block
                        data.getValueData(data_mapSet_toWords[i], ",material=", separator, showBeacon),//material
                        data.getValueData(data_mapSet_toWords[i], ",cost=", separator, showBeacon),//cost
                        data.getValueData(data_mapSet_toWords[i], ",exp=", separator, showBeacon),//exp
                        data.getValueData(data_mapSet_toWords[i], ",level=", separator, showBeacon)//level
                    );
        }

        // Links must be computed after every Area exists, since each area looks forward to later
        // ones.
        nextAreaProcess(mapBuffer);

        return mapBuffer.areas;
    }

    /// <summary>
    /// when mapsetting gets data then
    /// </summary>
    /// <param name="str"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public virtual int getLayerOrRegion(string str, int index) {
        // Decodes an area code such as "2B". Index 0 gives the layer from the first character, and
        // index 1 gives the region from an optional letter.
        int val = 0;
        switch (index) {
            case 0://layer
                // The layer is the first character converted by stringToInt, so only single-digit
                // layers can be expressed. For "2B" this gives 2.
                val = data.stringToInt(str[index].ToString(), true);
                break;
            case 1:

                // The region depends on the code length. A one-character code such as "3" has
                // region 0.
                switch(str.Length)
                {
                // A code with no region letter is treated as region 0.
                case 1:
                    val = 0;
                    break;
                case 2:
                    // The second character picks the region: A → 0, B → 1, C → 2. For "2B" this
                    // gives region 1.
                    switch(str[index].ToString())
                    {
                        case "A":
                            val = 0;
                            break;
                        case "B":
                            val = 1;
                            break;
                        case "C":
                            val = 2;
                            break;
                        default:
                            Debug.LogError("Area code error.");
                            break;
                    }

                    break;
                // Codes longer than two characters are logged and keep region 0.
                default:
                    Debug.LogError("Area data error.");
                    break;
                }
                break;
            default:
                Debug.LogError("Index error");
                break;
        }
        return val;
    }
    /// <summary>
    /// set area's next area
    /// </summary>
    /// <param name="stage"></param>
    public virtual void nextAreaProcess(Stage stage) {

        // For each area, every later area exactly one layer deeper becomes one of its next areas.
        // With layers [1,2,2,3], area 0 links to areas 1 and 2, and areas 1 and 2 each link to
        // area 3.
        for (int i = 0; i < stage.areas.Length; i++) {
            for (int j = i + 1; j < stage.areas.Length; j++) {
                // Only areas later in the list are considered (j > i), so the result depends on
                // the row order of the area group.
                if (stage.areas[j].layer == stage.areas[i].layer + 1) {
                    stage.areas[i].setNextArea(stage.areas[j].id);
                }
            }
        }
    }

    /// <summary>
    /// procedure : get Data(never initialze before) -> Setting meta data 
    /// </summary>
    /// <param name="webPage"></param>
    /// <param name="saveName"></param>
    /// <returns></returns>
    public virtual IEnumerator Refresh(string webPage, string saveName,GeneralSetting setting) {
        // The three-argument form always stores the text base64-encoded.
        yield return StartCoroutine(Refresh(webPage, saveName, setting, true));
    }

    /// <summary>
    /// Downloads a table, caches it under the encoded save name (base64-encoding the text too when
    /// encodeFlag is true) and runs the parser. The parser is called even when the download fails.
    /// </summary>
    public virtual IEnumerator Refresh(string webPage, string saveName, GeneralSetting setting, bool encodeFlag) {

        string meta;
        string base64Meta;
        string base64SaveName;
        WWW pageMeta = new WWW(webPage);
        yield return pageMeta;
        // A failed request is reduced to an empty string, so the parser gets "" rather than the
        // error page's text.
        meta = pageMeta.error == null ? pageMeta.text : string.Empty;
        // On failure the cached copy is removed, so the next Init for this table finds nothing and
        // downloads again.
        if (pageMeta.error != null)
            deleteHasKey(data.unicodeToBase64(saveName));
        else if (encodeFlag == true) {
            // The encoding chosen here must match the flag given to Init later. Init decodes only
            // when its flag is true.
            base64Meta = data.unicodeToBase64(meta);

            base64SaveName = data.unicodeToBase64(saveName);
            PlayerPrefs.SetString(base64SaveName, base64Meta);  
        } else
            PlayerPrefs.SetString(data.unicodeToBase64(saveName), meta);
        // Runs in every case. Parsers given "" still build an array holding only the index-0
        // placeholder.
        setting(meta);
        yield return null;
    }


    /// <summary>
    /// procedure ; Get Saved Data -> Setting Meta Data
    /// </summary>
    /// <param name="webPage"></param>
    /// <param name="saveName"></param>
    /// <returns></returns>
    public virtual IEnumerator Init(string webPage, string saveName,GeneralSetting setting) {
        // The three-argument form always expects a base64-encoded cache.
        yield return StartCoroutine(Init(webPage, saveName, setting, true));
    }
    /// <summary>
    /// Uses the cached text when there is some, and falls back to Refresh (with the same flag) when
    /// the cache is missing or empty.
    /// </summary>
    public virtual IEnumerator Init(string webPage, string saveName, GeneralSetting setting, bool encodeFlag) {
        string base64Meta;
        string meta;
        // Reads from the encoded key and decodes only on this branch. The other branch returns the
        // stored text as it is.
        if (encodeFlag == true) {
            base64Meta = PlayerPrefs.GetString(data.unicodeToBase64(saveName));
            // Clears any copy kept under the unencoded name. The encoded entry stays as the cache.
            deleteHasKey(saveName);
            meta = data.base64ToUnicode(base64Meta);
        } else {
            meta = PlayerPrefs.GetString(data.unicodeToBase64(saveName));
            deleteHasKey(saveName);
        }

        // An empty cache, for example after a failed Refresh deleted it, triggers a download
        // instead of parsing nothing.
        if (String.IsNullOrEmpty(meta)) {
            yield return StartCoroutine(Refresh(webPage, saveName, setting, encodeFlag));
        } else {
            // Cached text is parsed at once. The yield only keeps the coroutine shape.
            setting(meta);
            yield return null;
        }
    }

    /// <summary>
    /// Parses the item table into propsDatabase. Each slot gets its own index, and rows fill slots
    /// from 1 upward.
    /// </summary>
    public virtual void propsSetting(string meta) {
        string[] data_prosSet_toWords;

        // With text ending in ';', the final empty piece makes the array one longer than the row
        // count. That extra slot is what index 0 takes, so every row still gets a slot.
        data_prosSet_toWords = meta.Split(';');

        // A row that follows the last ';' is not parsed, because the loop reads row i − 1 only up
        // to Length − 2. The text needs a trailing ';' for its last row to be read.
        propsDatabase = new props[data_prosSet_toWords.Length];

        //interpertation

        for (int i = 0; i < propsDatabase.Length; i++) {
            propsDatabase[i] = new props();
            propsDatabase[i].index = i;

            // Slot 0 keeps only its index, with every other field at the props default.
            if (i == 0) {
                continue;
            }

            // The first field of a row is looked up without a leading comma, and every later field
            // with one. This means "id=" matches wherever it first appears in the row.
            propsDatabase[i].nr = data.getValueData(data_prosSet_toWords[i - 1], "id=", separator, showBeacon); //id
            propsDatabase[i].name = data.getStringData(data_prosSet_toWords[i - 1], ",name=", separator); //name
            propsDatabase[i].effectType = data.getValueData(data_prosSet_toWords[i - 1], ",function=", separator, showBeacon); // type
            propsDatabase[i].effectValue = data.getValueData(data_prosSet_toWords[i - 1], ",effect=", separator, showBeacon); // effect
            propsDatabase[i].description = data.getStringData(data_prosSet_toWords[i - 1], ",description=", separator); //intro
            propsDatabase[i].price = data.getValueData(data_prosSet_toWords[i - 1], ",gold=", separator, showBeacon); //gold
            propsDatabase[i].credit = data.getValueData(data_prosSet_toWords[i - 1], ",coin=", separator, showBeacon); //credit
            // Any non-zero battle value means the item can be used in battle. 0, or whatever
            // getValueData returns for a missing field, means it cannot.
            propsDatabase[i].tagFight = data.getValueData(data_prosSet_toWords[i - 1], ",battle=", separator, showBeacon) == 0 ? false : true; // battle
            propsDatabase[i].picNr = data.getValueData(data_prosSet_toWords[i - 1], ",pic_nr=", separator, showBeacon); // pic_nr
        }

        propsDone = true;
    }

    /// <summary>
    /// Parses the monster table into monsterDatabase using the same slot-0 layout. Alongside the
    /// stats, it reads growth factors, book display data and a '|'-separated skill list.
    /// </summary>
    public virtual void monsterSetting(string meta) {
        string[] data_monsterSet_toWords;

        data_monsterSet_toWords = meta.Split(';');

        monsterDatabase = new EnemyData[data_monsterSet_toWords.Length];

        //interpertation

        for (int i = 0; i < monsterDatabase.Length; i++) {

            monsterDatabase[i] = new EnemyData();

            if (i == 0) {
                continue;
            }

            monsterDatabase[i].id = data.getValueData(data_monsterSet_toWords[i - 1], "id=", separator, showBeacon); //id
            monsterDatabase[i].name = data.getStringData(data_monsterSet_toWords[i - 1], ",name=", separator); //name
            monsterDatabase[i].race = data.getStringData(data_monsterSet_toWords[i - 1], ",race=", separator); //race
            monsterDatabase[i].attribute = data.getStringData(data_monsterSet_toWords[i - 1], ",type=", separator); //type
            monsterDatabase[i].size = data.getStringData(data_monsterSet_toWords[i - 1], ",size=", separator); //pixel
            monsterDatabase[i].hpMax = data.getValueData(data_monsterSet_toWords[i - 1], ",hp=", separator, showBeacon); //hp
            monsterDatabase[i].attack = data.getValueData(data_monsterSet_toWords[i - 1], ",atk=", separator, showBeacon); // atk
            monsterDatabase[i].defense = data.getValueData(data_monsterSet_toWords[i - 1], ",def=", separator, showBeacon); // def
            monsterDatabase[i].luck = data.getValueData(data_monsterSet_toWords[i - 1], ",luk=", separator, showBeacon); // luk
            monsterDatabase[i].dropEXP = data.getValueData(data_monsterSet_toWords[i - 1], ",exp=", separator, showBeacon); // exp
            monsterDatabase[i].dropGold = data.getValueData(data_monsterSet_toWords[i - 1], ",money=", separator, showBeacon); // money
            monsterDatabase[i].pos.x = data.getValueData(data_monsterSet_toWords[i - 1], ",x=", separator, showBeacon); // x
            monsterDatabase[i].pos.y = data.getValueData(data_monsterSet_toWords[i - 1], ",y=", separator, showBeacon); // y
            monsterDatabase[i].dropItemType = data.getValueData(data_monsterSet_toWords[i - 1], ",drop_table=", separator, showBeacon); // drop_table

            monsterDatabase[i].hpGrow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",hp_grow=", separator, showBeacon); // hp_grow
            monsterDatabase[i].hpPow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",hp_pow=", separator, showBeacon); // hp_pow
            monsterDatabase[i].hpRate = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",hp_rate=", separator, showBeacon); // hp_rate
            monsterDatabase[i].atkGrow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",atk_grow=", separator, showBeacon); // atk_grow
            monsterDatabase[i].atkPow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",atk_pow=", separator, showBeacon); // atk_pow
            monsterDatabase[i].atkRate = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",atk_rate=", separator, showBeacon); // atk_rate
            monsterDatabase[i].defGrow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",def_grow=", separator, showBeacon); // def_grow
            monsterDatabase[i].defPow = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",def_pow=", separator, showBeacon); // def_pow
            monsterDatabase[i].defRate = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",def_rate=", separator, showBeacon); // def_rate

            monsterDatabase[i].artist = data.getStringData(data_monsterSet_toWords[i - 1], ",artist=", separator); // artist
            monsterDatabase[i].bookPos.x = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",book_x=", separator, showBeacon); // book_x
            monsterDatabase[i].bookPos.y = data.getFloatValueData(data_monsterSet_toWords[i - 1], ",book_y=", separator, showBeacon); // book_y
            monsterDatabase[i].picVersion = data.getStringData(data_monsterSet_toWords[i - 1], ",pic_version=", separator); // pic_version
            monsterDatabase[i].copyright = data.getStringData(data_monsterSet_toWords[i - 1], ",copyright=", separator); // copyright
            monsterDatabase[i].description = data.getStringData(data_monsterSet_toWords[i - 1], ",description=", separator); // description
            monsterDatabase[i].bookShow = data.getStringData(data_monsterSet_toWords[i - 1], ",book_show=", separator); // book_show
            // The skill field is a '|'-separated list. skillReader turns it into an int array,
            // with 0 for empty entries.
            monsterDatabase[i].skillIndex = skillReader(data.getStringData(data_monsterSet_toWords[i - 1], ",skill=", separator));

            // attribute
            monsterDatabase[i].atkElement = (elements)attributeSet(monsterDatabase[i].attribute);
        }

        // Set even if some rows lacked fields. Missing values fall back to whatever
        // getValueData/getStringData return.
        monsterDone = true;
    }

    /// <summary>
    /// Parses the skill table. Update later publishes the result as BattleVariables.SkillTable, not
    /// through GlobalVariable.
    /// </summary>
    public virtual void skillSetting(string meta) {
        string[] data_skillSet_toWords;//;

        data_skillSet_toWords = meta.Split(';');

        skillDatabase = new Skill[data_skillSet_toWords.Length];

        for (int i = 0; i < skillDatabase.Length; i++) {

            // Every slot, including 0, starts as a fresh Skill. The extra construction for slot 0
            // below leaves an identical empty entry.
            skillDatabase[i] = new Skill();

            //interpertation

            if (i == 0)
                skillDatabase[i] = new Skill();
            else {
                // Effect, probability and condition are read as floats, while type, show and mp
                // are read as integers.
                skillDatabase[i].id = data.getValueData(data_skillSet_toWords[i - 1], "id=", separator, showBeacon); //id
                skillDatabase[i].name = data.getStringData(data_skillSet_toWords[i - 1], ",name=", separator); //name
                skillDatabase[i].effectType = data.getValueData(data_skillSet_toWords[i - 1], ",type=", separator, showBeacon); // type
                skillDatabase[i].effect = data.getFloatValueData(data_skillSet_toWords[i - 1], ",effect=", separator, showBeacon); //effect
                skillDatabase[i].probability = data.getFloatValueData(data_skillSet_toWords[i - 1], ",probability=", separator, showBeacon); //probability
                skillDatabase[i].condition = data.getFloatValueData(data_skillSet_toWords[i - 1], ",condition=", separator, showBeacon); //condition
                skillDatabase[i].show = data.getValueData(data_skillSet_toWords[i - 1], ",show=", separator, showBeacon); // show
                skillDatabase[i].mpCost = data.getValueData(data_skillSet_toWords[i - 1], ",mp=", separator, showBeacon); // mp
            }
        }
        skillDone = true;
    }

    public virtual void characterLevelSetting(string meta) {
        string[] data_characLevelSet_toWords;//;

        data_characLevelSet_toWords = meta.Split(';');

        // avoid null
        characterExperienceTable = new int[data_characLevelSet_toWords.Length];

        // Entry n holds the exp value of the nth row, so with rows "exp=0;exp=100;" the table
        // becomes [0, 0, 100].
        for (int i = 0; i < characterExperienceTable.Length; i++) {

            // Entry 0 is fixed at 0, so with this layout the table's index lines up with row
            // number plus one.
            if (i == 0)
                characterExperienceTable[i] = 0;
            else
                characterExperienceTable[i] = data.getValueData(data_characLevelSet_toWords[i - 1], "exp=", separator, showBeacon);
        }
        characterLevelDone = true;
    }

    /// <summary>
    /// Parses the fairy table into fairyDatabase with the slot-0 layout. It relies on the Fairies
    /// object already having its skillIndex and skillOpenLv arrays sized for three entries.
    /// </summary>
    public virtual void fairyDataSetting(string meta) {
        string[] data_fairySet_toWords;

        data_fairySet_toWords = meta.Split(';');

        fairyDatabase = new Fairies[data_fairySet_toWords.Length];
        //interpertation

        for (int i = 0; i < fairyDatabase.Length; i++) {

            fairyDatabase[i] = new Fairies();
            fairyDatabase[i].index = i;

            if (i == 0) {
                continue;
            }

            fairyDatabase[i].nr = data.getValueData(data_fairySet_toWords[i - 1], "id=", separator, showBeacon); // id
            fairyDatabase[i].name = data.getStringData(data_fairySet_toWords[i - 1], ",name_tc=", separator); // name
            fairyDatabase[i].race = data.getStringData(data_fairySet_toWords[i - 1], ",race=", separator); // race
            fairyDatabase[i].attribute = data.getStringData(data_fairySet_toWords[i - 1], ",type=", separator); // type
            fairyDatabase[i].size = data.getStringData(data_fairySet_toWords[i - 1], ",size=", separator); // size
            fairyDatabase[i].rare = data.getStringData(data_fairySet_toWords[i - 1], ",rare=", separator); // rare
            fairyDatabase[i].description = data.getStringData(data_fairySet_toWords[i - 1], ",description=", separator); // description
            fairyDatabase[i].levelMax = data.getValueData(data_fairySet_toWords[i - 1], ",lv_max=", separator, showBeacon); // lv_max
            fairyDatabase[i].atk = data.getValueData(data_fairySet_toWords[i - 1], ",atk=", separator, showBeacon); // atk
            fairyDatabase[i].atkGrowUpBefore = data.getValueData(data_fairySet_toWords[i - 1], ",atk_up1=", separator, showBeacon); // atk_up1
            fairyDatabase[i].atkGrowUpAfter = data.getValueData(data_fairySet_toWords[i - 1], ",atk_up2=", separator, showBeacon); // atk_up2
            fairyDatabase[i].hp = data.getValueData(data_fairySet_toWords[i - 1], ",hp=", separator, showBeacon); // hp
            fairyDatabase[i].mpMax = data.getValueData(data_fairySet_toWords[i - 1], ",mp=", separator, showBeacon); // mp
            fairyDatabase[i].mpGrowUpBefore = data.getValueData(data_fairySet_toWords[i - 1], ",mp_up1=", separator, showBeacon); // mp_up1
            fairyDatabase[i].mpGrowUpAfter = data.getValueData(data_fairySet_toWords[i - 1], ",mp_up2=", separator, showBeacon); // mp_up2
            fairyDatabase[i].def = data.getValueData(data_fairySet_toWords[i - 1], ",def=", separator, showBeacon); // def
            fairyDatabase[i].matureLevel = data.getValueData(data_fairySet_toWords[i - 1], ",mature_lv=", separator, showBeacon); // mature_lv
            fairyDatabase[i].upgradeExpRate = data.getFloatValueData(data_fairySet_toWords[i - 1], ",exp_ratio=", separator, showBeacon); // exp_ratio
            fairyDatabase[i].setUpCost = data.getValueData(data_fairySet_toWords[i - 1], ",set_cost=", separator, showBeacon); // set_cost

            // Exp is passed through setExp rather than assigned directly.
            fairyDatabase[i].setExp(data.getValueData(data_fairySet_toWords[i - 1], ",exp=", separator, showBeacon)); // exp

            fairyDatabase[i].money = data.getValueData(data_fairySet_toWords[i - 1], ",money=", separator, showBeacon); // money
            // The skill list is stored as monsterSkillIndex, separate from the three numbered
            // skills read below into skillIndex.
            fairyDatabase[i].monsterSkillIndex = skillReader(data.getStringData(data_fairySet_toWords[i - 1], ",skill=", separator));
            fairyDatabase[i].pos.x = data.getValueData(data_fairySet_toWords[i - 1], ",x=", separator, showBeacon); // x
            fairyDatabase[i].pos.y = data.getValueData(data_fairySet_toWords[i - 1], ",y=", separator, showBeacon); // y
            fairyDatabase[i].dropTable = data.getValueData(data_fairySet_toWords[i - 1], ",drop_table=", separator, showBeacon); // drop_table
            // Three fixed skill slots, each read from its own numbered field.
            fairyDatabase[i].skillIndex[0] = data.getValueData(data_fairySet_toWords[i - 1], ",skill1=", separator, showBeacon); // skill1
            fairyDatabase[i].skillIndex[1] = data.getValueData(data_fairySet_toWords[i - 1], ",skill2=", separator, showBeacon); // skill2
            fairyDatabase[i].skillIndex[2] = data.getValueData(data_fairySet_toWords[i - 1], ",skill3=", separator, showBeacon); // skill3

            // The first skill is always open from level 1. Only the second and third opening
            // levels come from the table.
            fairyDatabase[i].skillOpenLv[0] = 1;
            fairyDatabase[i].skillOpenLv[1] = data.getValueData(data_fairySet_toWords[i - 1], ",s_lv2=", separator, showBeacon); // s_lv2
            fairyDatabase[i].skillOpenLv[2] = data.getValueData(data_fairySet_toWords[i - 1], ",s_lv3=", separator, showBeacon); // s_lv3

            //fairy star information
            fairyDatabase[i].hpGrow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",hp_grow=", separator, showBeacon); // hp_grow
            fairyDatabase[i].hpPow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",hp_pow=", separator, showBeacon); // hp_pow
            fairyDatabase[i].hpRate = data.getFloatValueData(data_fairySet_toWords[i - 1], ",hp_rate=", separator, showBeacon); // hp_rate
            fairyDatabase[i].atkGrow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",atk_grow=", separator, showBeacon); // atk_grow
            fairyDatabase[i].atkPow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",atk_pow=", separator, showBeacon); // atk_pow
            fairyDatabase[i].atkRate = data.getFloatValueData(data_fairySet_toWords[i - 1], ",atk_rate=", separator, showBeacon); // atk_rate
            fairyDatabase[i].defGrow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",def_grow=", separator, showBeacon); // def_grow
            fairyDatabase[i].defPow = data.getFloatValueData(data_fairySet_toWords[i - 1], ",def_pow=", separator, showBeacon); // def_pow
            fairyDatabase[i].defRate = data.getFloatValueData(data_fairySet_toWords[i - 1], ",def_rate=", separator, showBeacon); // def_rate
            fairyDatabase[i].eqHp = data.getValueData(data_fairySet_toWords[i - 1], ",eq_hp=", separator, showBeacon);
            fairyDatabase[i].eqDef = data.getValueData(data_fairySet_toWords[i - 1], ",eq_def=", separator, showBeacon);
            fairyDatabase[i].eqLuk = data.getValueData(data_fairySet_toWords[i - 1], ",eq_luk=", separator, showBeacon);


            fairyDatabase[i].artist = data.getStringData(data_fairySet_toWords[i - 1], ",artist=", separator); // artist
            fairyDatabase[i].bookPos.x = data.getFloatValueData(data_fairySet_toWords[i - 1], ",book_x=", separator, showBeacon); // book_x
            fairyDatabase[i].bookPos.y = data.getFloatValueData(data_fairySet_toWords[i - 1], ",book_y=", separator, showBeacon); // book_y
            fairyDatabase[i].sale = data.getStringData(data_fairySet_toWords[i - 1], ",sale=", separator); // sale
            fairyDatabase[i].bookShow = data.getStringData(data_fairySet_toWords[i - 1], ",book_show=", separator); // book_show
            fairyDatabase[i].copyright = data.getStringData(data_fairySet_toWords[i - 1], ",copyright=", separator); // copyright
            fairyDatabase[i].picVersion = data.getStringData(data_fairySet_toWords[i - 1], ",pic_version=", separator); // pic_version



            // attribute
            fairyDatabase[i].atkElement = (elements)attributeSet(fairyDatabase[i].attribute);

            // The equipped skill is set to the first numbered skill.
            fairyDatabase[i].eqSkillIndex = fairyDatabase[i].skillIndex[0];
        }
        fairyDone = true;
    }

    /// <summary>
    /// Parses drop tables. Each slot keeps its id and the drop field as raw text, which this class
    /// does not parse further.
    /// </summary>
    public virtual void dropItemDataSetting(string meta) {
        string[] dropItem_toWords;

        dropItem_toWords = meta.Split(';');

        // avoid null
        dropItemDatabase = new DropTable[dropItem_toWords.Length];

        //interpertation
        for (int i = 0; i < dropItemDatabase.Length; i++) {

            dropItemDatabase[i] = new DropTable();
            if (i == 0) {
                continue;
            }
            // A missing row field takes getValueData's fallback. No validation happens here.
            dropItemDatabase[i].id = data.getValueData(dropItem_toWords[i - 1], "id=", separator, showBeacon);
            dropItemDatabase[i].dropData = data.getStringData(dropItem_toWords[i - 1], ",drop=", separator);
        }
        dropItemDone = true;
    }

    /// <summary>
    /// Parses ring equipment into ringDatabase. The ring's attack-type values fill the shared
    /// Equipment effect fields, and its element name is converted with attributeSet.
    /// </summary>
    public virtual void ringDataSetting(string meta) {
        string[] ring_toWords;

        ring_toWords = meta.Split(';');

        // avoid null
        ringDatabase = new Equipment[ring_toWords.Length];
        //interpertation
        for (int i = 0; i < ringDatabase.Length; i++) {
            // Even the placeholder slot 0 is created as a Ring, so every entry has a type.
            ringDatabase[i] = new Equipment(EquipmentType.Ring);
            ringDatabase[i].index = i;

            if (i == 0) {
                continue;
            }
            ringDatabase[i].nr = data.getValueData(ring_toWords[i - 1], "id=", separator, showBeacon);
            ringDatabase[i].name = data.getStringData(ring_toWords[i - 1], ",name=", separator);
            ringDatabase[i].description = data.getStringData(ring_toWords[i - 1], ",description=", separator);

            // 數值
            ringDatabase[i].effectValue = data.getValueData(ring_toWords[i - 1], ",attack=", separator, showBeacon);
            ringDatabase[i].effectValueRise = data.getValueData(ring_toWords[i - 1], ",atk_add=", separator, showBeacon);

            // 屬性
            ringDatabase[i].elementStr = data.getStringData(ring_toWords[i - 1], ",element=", separator);
            ringDatabase[i].elementEffectValue = data.getValueData(ring_toWords[i - 1], ",element_enhance=", separator, showBeacon);
            ringDatabase[i].elementEffectValueRise = data.getValueData(ring_toWords[i - 1], ",enhance_add=", separator, showBeacon);

            ringDatabase[i].levelMax = data.getValueData(ring_toWords[i - 1], ",lv_max=", separator, showBeacon);
            ringDatabase[i].levelUpPeice = data.getValueData(ring_toWords[i - 1], ",process_cost=", separator, showBeacon);
            // process_time is treated as minutes through TimeSpan(hours, minutes, seconds): a
            // value of 90 gives 1 hour 30 minutes.
            ringDatabase[i].levelUpTime = new TimeSpan(0, data.getValueData(ring_toWords[i - 1], ",process_time=", separator, showBeacon), 0);
            ringDatabase[i].price = data.getValueData(ring_toWords[i - 1], ",money=", separator, showBeacon);
            ringDatabase[i].credit = data.getValueData(ring_toWords[i - 1], ",coin=", separator, showBeacon);

            // An element name attributeSet does not recognise logs an error and casts -1 to
            // elements.
            ringDatabase[i].element = (elements)attributeSet(ringDatabase[i].elementStr);
        }
        ringDone = true;
    }

    /// <summary>
    /// Same layout as the ring parser, but the defense fields fill the effect values, and every
    /// entry, including slot 0, is created as Armor.
    /// </summary>
    public virtual void armorDataSetting(string meta) {
        string[] armor_toWords;

        armor_toWords = meta.Split(';');
        // avoid null
        armorDatabase = new Equipment[armor_toWords.Length];

        //interpertation
        for (int i = 0; i < armorDatabase.Length; i++) {
            armorDatabase[i] = new Equipment(EquipmentType.Armor);
            armorDatabase[i].index = i;

            if (i == 0) {
                continue;
            }
            armorDatabase[i].nr = data.getValueData(armor_toWords[i - 1], "id=", separator, showBeacon);
            armorDatabase[i].name = data.getStringData(armor_toWords[i - 1], ",name=", separator);
            armorDatabase[i].description = data.getStringData(armor_toWords[i - 1], ",description=", separator);

            // 數值
            armorDatabase[i].effectValue = data.getValueData(armor_toWords[i - 1], ",def=", separator, showBeacon);
            armorDatabase[i].effectValueRise = data.getValueData(armor_toWords[i - 1], ",def_add=", separator, showBeacon);

            // 屬性
            armorDatabase[i].elementStr = data.getStringData(armor_toWords[i - 1], ",element=", separator);
            armorDatabase[i].elementEffectValue = data.getValueData(armor_toWords[i - 1], ",element_enhance=", separator, showBeacon);
            armorDatabase[i].elementEffectValueRise = data.getValueData(armor_toWords[i - 1], ",enhance_add=", separator, showBeacon);

            armorDatabase[i].levelMax = data.getValueData(armor_toWords[i - 1], ",lv_max=", separator, showBeacon);
            armorDatabase[i].levelUpPeice = data.getValueData(armor_toWords[i - 1], ",process_cost=", separator, showBeacon);
            // Also in minutes: 45 becomes a 45-minute upgrade time.
            armorDatabase[i].levelUpTime = new TimeSpan(0, data.getValueData(armor_toWords[i - 1], ",process_time=", separator, showBeacon), 0);
            armorDatabase[i].price = data.getValueData(armor_toWords[i - 1], ",money=", separator, showBeacon);
            armorDatabase[i].credit = data.getValueData(armor_toWords[i - 1], ",coin=", separator, showBeacon);

            armorDatabase[i].element = (elements)attributeSet(armorDatabase[i].elementStr);
        }
        armorDone = true;
    }

    /// <summary>
    /// Parses bosses into EnemyData entries with the same fields as monsters, then flags each
    /// parsed entry as a boss.
    /// </summary>
    public virtual void bossSetting(string meta) {
        string[] boss_toWords;//;

        boss_toWords = meta.Split(';');

        // avoid null
        bossDatabase = new EnemyData[boss_toWords.Length];

        for (int i = 0; i < boss_toWords.Length; i++) {

            bossDatabase[i] = new EnemyData();

            if (i == 0) {
                continue;
            }
            bossDatabase[i].id = data.getValueData(boss_toWords[i - 1], "id=", separator, showBeacon); //id
            bossDatabase[i].name = data.getStringData(boss_toWords[i - 1], ",name=", separator); //name
            bossDatabase[i].race = data.getStringData(boss_toWords[i - 1], ",race=", separator); //race
            bossDatabase[i].attribute = data.getStringData(boss_toWords[i - 1], ",type=", separator); //type
            bossDatabase[i].size = data.getStringData(boss_toWords[i - 1], ",size=", separator); //size
            bossDatabase[i].hpMax = data.getValueData(boss_toWords[i - 1], ",hp=", separator, showBeacon); //hp
            bossDatabase[i].attack = data.getValueData(boss_toWords[i - 1], ",atk=", separator, showBeacon); //atk
            bossDatabase[i].defense = data.getValueData(boss_toWords[i - 1], ",def=", separator, showBeacon); //def
            bossDatabase[i].luck = data.getValueData(boss_toWords[i - 1], ",luk=", separator, showBeacon); //luk

            bossDatabase[i].dropEXP = data.getValueData(boss_toWords[i - 1], ",exp=", separator, showBeacon); //exp
            bossDatabase[i].dropGold = data.getValueData(boss_toWords[i - 1], ",money=", separator, showBeacon); //gold
            bossDatabase[i].pos.x = data.getValueData(boss_toWords[i - 1], ",x=", separator, showBeacon); // x
            bossDatabase[i].pos.y = data.getValueData(boss_toWords[i - 1], ",y=", separator, showBeacon); // y
            bossDatabase[i].dropItemType = data.getValueData(boss_toWords[i - 1], ",drop_table=", separator, showBeacon); //drop_table

            bossDatabase[i].hpGrow = data.getFloatValueData(boss_toWords[i - 1], ",hp_grow=", separator, showBeacon); //hp_grow
            bossDatabase[i].hpPow = data.getFloatValueData(boss_toWords[i - 1], ",hp_pow=", separator, showBeacon); //hp_pow
            bossDatabase[i].hpRate = data.getFloatValueData(boss_toWords[i - 1], ",hp_rate=", separator, showBeacon); //hp_rate
            bossDatabase[i].atkGrow = data.getFloatValueData(boss_toWords[i - 1], ",atk_grow=", separator, showBeacon); //atk_grow
            bossDatabase[i].atkPow = data.getFloatValueData(boss_toWords[i - 1], ",atk_pow=", separator, showBeacon); //atk_pow
            bossDatabase[i].atkRate = data.getFloatValueData(boss_toWords[i - 1], ",atk_rate=", separator, showBeacon); //atk_rate
            bossDatabase[i].defGrow = data.getFloatValueData(boss_toWords[i - 1], ",def_grow=", separator, showBeacon); //def_grow
            bossDatabase[i].defPow = data.getFloatValueData(boss_toWords[i - 1], ",def_pow=", separator, showBeacon); //def_pow
            bossDatabase[i].defRate = data.getFloatValueData(boss_toWords[i - 1], ",def_rate=", separator, showBeacon); //def_rate

            bossDatabase[i].artist = data.getStringData(boss_toWords[i - 1], ",artist=", separator); //artist
            bossDatabase[i].bookPos.x = data.getFloatValueData(boss_toWords[i - 1], ",book_x=", separator, showBeacon); //book_x
            bossDatabase[i].bookPos.y = data.getFloatValueData(boss_toWords[i - 1], ",book_y=", separator, showBeacon); //book_y
            bossDatabase[i].picVersion = data.getStringData(boss_toWords[i - 1], ",pic_version=", separator); // pic_version
            bossDatabase[i].copyright = data.getStringData(boss_toWords[i - 1], ",copyright=", separator); // copyright
            bossDatabase[i].description = data.getStringData(boss_toWords[i - 1], ",description=", separator); //description
            bossDatabase[i].bookShow = data.getStringData(boss_toWords[i - 1], ",book_show=", separator); //book_show
            bossDatabase[i].skillIndex = skillReader(data.getStringData(boss_toWords[i - 1], ",skill=", separator));
            // attribute
            bossDatabase[i].atkElement = (elements)attributeSet(bossDatabase[i].attribute);
            // Only rows from the boss table get this flag. The placeholder at slot 0 is left as
            // constructed.
            bossDatabase[i].isBoss = true;
        }
        bossDone = true;
    }

    /// <summary>
    /// Builds mapDatabase, one Stage per row with slot 0 as a placeholder. mapInit and mapInfo
    /// depend on its nr values, so it must run before them. It sets no done flag, since mapInfo
    /// does that.
    /// </summary>
    public virtual void zoneSetting(string meta) {
        string[] mapSetting_toWords;//;

        mapSetting_toWords = meta.Split(';');

        // avoid null
        mapDatabase = new Stage[mapSetting_toWords.Length];

        for (int i = 0; i < mapDatabase.Length; i++) {

            mapDatabase[i] = new Stage();

            if (i == 0) {
                continue;
            }
            // The index is set only for real rows. The slot-0 placeholder keeps the Stage default.
            mapDatabase[i].index = i;
            mapDatabase[i].nr = data.getValueData(mapSetting_toWords[i - 1], "id=", separator, showBeacon); // id
            mapDatabase[i].name = data.getStringData(mapSetting_toWords[i - 1], ",name=", separator); //name
            mapDatabase[i].description = data.getStringData(mapSetting_toWords[i - 1], ",description=", separator); //description
            mapDatabase[i].boss = data.getValueData(mapSetting_toWords[i - 1], ",boss=", separator, showBeacon); //boss
            mapDatabase[i].background = data.getValueData(mapSetting_toWords[i - 1], ",background=", separator, showBeacon); // background
            mapDatabase[i].terrain = data.getValueData(mapSetting_toWords[i - 1], ",material=", separator, showBeacon); // material
            mapDatabase[i].condition = data.getValueData(mapSetting_toWords[i - 1], ",condition=", separator, showBeacon); //condition
            mapDatabase[i].pos.x = data.getFloatValueData(mapSetting_toWords[i - 1], ",x=", separator, showBeacon); // x
            mapDatabase[i].pos.y = data.getFloatValueData(mapSetting_toWords[i - 1], ",y=", separator, showBeacon); // y
            mapDatabase[i].bgm = data.getStringData(mapSetting_toWords[i - 1], ",bgm=", separator); //bgm
            mapDatabase[i].bossDialog = data.getStringData(mapSetting_toWords[i - 1], ",boss_dialog=", separator); // dialog
            // Both dates are parsed in the zh-TW culture. If either fails, for example because the
            // field is missing, both are reset to the same fallback date.
            try {
                mapDatabase[i].open_date = DateTime.Parse(data.getStringData(mapSetting_toWords[i - 1], ",open_date=", separator), ci);
                mapDatabase[i].close_date = DateTime.Parse(data.getStringData(mapSetting_toWords[i - 1], ",close_date=", separator), ci);
            } catch (Exception) {
                // The fallback replaces open_date too, even when only close_date failed to parse.
                mapDatabase[i].open_date = DateTime.Parse("1900/01/01 00:00:00", ci);
                mapDatabase[i].close_date = DateTime.Parse("1900/01/01 00:00:00", ci);
            }
            
        }
    }
    /// <summary>
    /// Battle Setting
    /// </summary>
    /// <param name="meta"></param>
    public virtual void battleSetting(string meta) {
        
        // The downloaded battle text is not read. Only BattleVariables.Reset runs, and the text
        // matters only as the copy cached by Refresh.
        BattleVariables.Reset();
        battleDone = true;

    }

    /// <summary>
    /// Config Setting
    /// </summary>
    /// <param name="meta"></param>
    public virtual void configSetting(string meta) {
        // Applies server-wide settings straight to GlobalVariable.player and other globals. Only
        // the first ';'-separated row is read.
        string[] data_configSet_toWords;
        int gachaValue;

        data_configSet_toWords = meta.Split(';');

        // Every value comes from row 0. With an empty download that row is "", and each read falls
        // back to getValueData's default.
        GlobalVariable.player.hpBase = data.getValueData(data_configSet_toWords[0], "player_hp=", separator, showBeacon); //player_hp
        GlobalVariable.player.hpGrow = data.getFloatValueData(data_configSet_toWords[0], ",player_hp_grow=", separator, showBeacon); // player_hp_grow
        GlobalVariable.player.hpPow = data.getFloatValueData(data_configSet_toWords[0], ",player_hp_pow=", separator, showBeacon); // player_hp_pow
        GlobalVariable.player.defBase = data.getValueData(data_configSet_toWords[0], ",player_def=", separator, showBeacon); //player_def
        GlobalVariable.player.defGrow = data.getFloatValueData(data_configSet_toWords[0], ",player_def_grow=", separator, showBeacon); // player_def_grow
        GlobalVariable.player.defPow = data.getFloatValueData(data_configSet_toWords[0], ",player_def_pow=", separator, showBeacon); // player_def_pow

        // The gacha value is not kept on this object. It is saved to PlayerPrefs under an encoded
        // key on the next line.
        gachaValue = data.getValueData(data_configSet_toWords[0], ",gacha=", separator, showBeacon);
        // The key is encoded before saving, and the following deleteHasKey removes any copy under
        // the plain name.
        PlayerPrefs.SetInt(data.unicodeToBase64("Gachapon"), gachaValue);
        deleteHasKey("Gachapon");
        
        //action point setting
        GlobalVariable.player.setActionPointBase(data.getValueData(data_configSet_toWords[0], ",ap_base=", separator, showBeacon)); //ap_base
        GlobalVariable.player.setActionPointRate(data.getFloatValueData(data_configSet_toWords[0], ",ap_rate=", separator, showBeacon)); //ap_rate
        
        //player's level Max setting
        GlobalVariable.player.setLevelMax(data.getValueData(data_configSet_toWords[0], ",player_lv_max=", separator, showBeacon)); //player_lv_max
        
        // town background
        GlobalVariable.townBackground = data.getValueData(data_configSet_toWords[0], ",town_background=", separator, showBeacon);

        // Config is fetched with Refresh on every run, so these globals are rewritten each launch.
        configDone = true;
    }

    /// <summary>
    /// Keeps only each fairy skill row's name field, indexed like the other tables, with "" at slot
    /// 0.
    /// </summary>
    public virtual void fairySkillSetting(string meta) {
        string[] data_fairySkillSet_toWords;

        data_fairySkillSet_toWords = meta.Split(';');

        fairySkillEffect = new string[data_fairySkillSet_toWords.Length];

        //interpertation

        for (int i = 0; i < data_fairySkillSet_toWords.Length; i++) {

            // Unlike most parsers, this one loops over the split length directly, with the same
            // result: row i − 1 goes to slot i.
            if (i == 0)
                fairySkillEffect[i] = string.Empty;
            else
                fairySkillEffect[i] = data.getStringData(data_fairySkillSet_toWords[i - 1], ",name=", separator);
        }
        fairySkillDone = true;
    }

    public virtual void eventRateSetting(string meta) {

        // Like battleSetting, this ignores the text and only resets EventVariables.
        EventVariables.Reset();
        eventRateDone = true;
    }

    /// <summary>
    /// Dialog 腳本設定
    /// </summary>
    /// <param name="meta"></param>
    public virtual void dialogScriptSetting(string meta) {

        // Only stores the text. Nothing is built until dialogSetting runs after the character text
        // has been loaded too.
        dialog_script = meta;
    }

    /// <summary>
    /// Dialog 角色設定
    /// </summary>
    /// <param name="meta"></param>
    public virtual void dialogCharacterSetting(string meta) {

        // Only stores the text, which dialogSetting later passes to Dialog.initDialog together
        // with the script.
        dialog_character = meta;
    }


    /// <summary>
    /// Must run after both dialog texts have been set, since it passes them together in a single
    /// call.
    /// </summary>
    public virtual void dialogSetting() {
        // Receives the character text first and the script second.
        Dialog.initDialog(dialog_character, dialog_script);
        dialogDone = true;
    }

    /// <summary>
    /// Maps a one-character element name to the number that callers cast to elements. Empty or the
    /// "none" name gives 0, six recognised names give the distinct values 1 to 6, and anything else
    /// gives -1.
    /// </summary>
    public virtual int attributeSet(string type) {
        int num = new int();
        string typeBuffer = type;
        // An empty string is treated the same as the explicit "none" name, so rows without an
        // element field get 0.
        if (typeBuffer == string.Empty || typeBuffer == "無") {
            num = 0;
        } else if (typeBuffer == "光") {
            num = 5;
        } else if (typeBuffer == "闇") {
            num = 6;
        } else if (typeBuffer == "水") {
            num = 2;
        } else if (typeBuffer == "火") {
            num = 1;
        } else if (typeBuffer == "風") {
            num = 4;
        } else if (typeBuffer == "土") {
            num = 3;
        } else {
            // The unknown name is logged, and the -1 that follows is still returned and cast by
            // the caller.
            Debug.LogError("屬性定義錯誤 : " + type);
            num = -1;
        }

        return num;
    }

    /// <summary>
    /// Turns a '|'-separated skill list into numbers: "3|7|" becomes [3, 7, 0] and "" becomes [0].
    /// The array length always equals the number of pieces.
    /// </summary>
    public virtual int[] skillReader(string skillData)
    {
        string[] str;
        int[] skillDatas;

        // A trailing '|' produces an empty last piece, which becomes a 0 entry rather than being
        // dropped.
        str = skillData.Split('|');
        skillDatas = new int[str.Length];
        for (int i = 0; i < str.Length; i++) {
            // Empty pieces are set to 0 directly. Only non-empty ones go through stringToInt.
            if (str[i] == string.Empty)
                skillDatas[i] = 0;
            else
                skillDatas[i] = data.stringToInt(str[i], true);

        }
        return skillDatas;
    }

    /// <summary>
    /// when refresh gagapon's setting
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator BazaarRefresh() {

        // Downloads the item, armor and ring tables again regardless of version, then republishes
        // them and sets initDone. The saved version numbers are not changed.
        yield return StartCoroutine(Refresh(propsDefinePage, props_meta_save_name, propsSetting));

        yield return StartCoroutine(Refresh(armorDefinePage, armor_meta_save_name, armorDataSetting));
        yield return StartCoroutine(Refresh(ringDefinePage, ring_meta_save_name, ringDataSetting));
        // Only these three globals are replaced. The other databases keep what the last publish
        // set.
        GlobalVariable.propsDatabase = propsDatabase;
        GlobalVariable.armorDatabase = armorDatabase;
        GlobalVariable.ringDatabase = ringDatabase;
        // Sets initDone directly without going through dataSet, so Update's publish block does not
        // run again.
        initDone = true;
    }

    /// <summary>
    /// Deletes a PlayerPrefs entry only if it exists. Callers use it on both plain and encoded key
    /// names.
    /// </summary>
    public virtual void deleteHasKey(string saveName) {
        if (PlayerPrefs.HasKey(saveName))
            PlayerPrefs.DeleteKey(saveName);
    }

    public virtual void Main() { }
}
