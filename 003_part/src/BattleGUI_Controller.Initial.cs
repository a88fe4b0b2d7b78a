/*
 * Builds and manages the battle screen's on-screen GUI: background, command buttons, player, fairy
 * and enemy panels, floating messages and the fairy combo graphics. Each `*_Initial` method
 * creates its objects under a tagged folder object, then sets its matching `*InitialExecuted`
 * flag. Creation goes through thin wrappers that hand the battle camera and a render-queue layer
 * to `textureData`. Anger crystals live in the `p_AngerCrystal` list, fed and drained in stack
 * order. `enemyGUI_Initial` calls `CantUse` on `gui_button_escape` for bosses, so
 * `otherGUI_Initial` must run before it; `fairyGUI_Initial` fills the arrays that `recoverCombo`
 * later restores.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;

public partial class BattleGUI_Controller : MonoBehaviour
{
	public virtual void angerCrystal_Add()
	{
		var self = this;
		int _index;
		Vector2 _position;
		GameObject created;
		// The new crystal's index is the current count, so positions step along `pAngerCrystalGap`
		// from the base. For example, with two crystals already present, index 2 lands at base + 2
		// × gap.
		_index = p_AngerCrystal.Count;
		_position = pAngerCrystal_Position + pAngerCrystalGap * System.Convert.ToSingle(_index);
		// Crystals are parented to the player folder, so `playerGUI_Initial` must already have set
		// `guiFolder_player`.
		created = self.createGUI_Plane("AngerCrystal_" + _index, guiLayer.UserGUI2_28, _position, guiTable.NoTable, 7, 22);
		created.transform.parent = guiFolder_player.transform;
		// Attaches a `BattleGUI_MoveInOut` with start 2, end 1 and time 0.35 to animate the
		// crystal's arrival.
		self.gui_MoveInOut(created, 2.0f, 1.0f, 0.35f);
		p_AngerCrystal.Add((created));
	}

	public virtual void angerCrystal_Del()
	{
		int _index;
		// Removes the most recently added crystal, so adds and deletes behave like a stack. With
		// an empty list it returns without doing anything.
		_index = p_AngerCrystal.Count;
		if (!(_index > 0))
		{
			return;
		}
		// The GameObject is destroyed first and its list entry removed second; both use the same
		// last index.
		UnityEngine.Object.Destroy((p_AngerCrystal[_index - 1] as GameObject));
		p_AngerCrystal.RemoveAt(_index - 1);
	}

	public virtual UnityEngine.Vector2 reAdjustPosition(UnityEngine.Vector2 _pixelsPos, guiTable _guiTable, int _id)
	{
		UnityEngine.Vector2 nativeSize;
		PlaneTextureData td;
		UnityEngine.Vector2 newPixelsPos;
		nativeSize = GlobalVariable.nativeResolution;
		td = textureData.GetTextureData(_guiTable, _id);
		// Shifts the given pixel position, measured from a texture's top-left corner, to that
		// texture's centre, using the size recorded for the table and id.
		newPixelsPos = _pixelsPos + td.textureSize * 0.5f;
		// Converts to a centre-origin space with y pointing up. For example, with a 960×640 native
		// size, a 200×100 texture and input (100, 50): the centre is (200, 100), giving x = 200 −
		// 480 = −280 and y = 320 − 100 = 220.
		return new UnityEngine.Vector2(newPixelsPos.x - nativeSize.x * 0.5f, nativeSize.y * 0.5f - newPixelsPos.y);
	}

	public virtual void add_to_HideList(GameObject _gameObject)
	{
		// Hands the object to `hideObject`; the fairy and button elements registered here are the
		// ones that collection manages.
		hideObject.HideGameObject_Add(_gameObject);
	}

	public virtual Material flashCopy(Material _source)
	{
		Material flashMaterial;
		// Loads and instantiates the flash material on every call, so each caller gets its own
		// material instance.
		flashMaterial = (UnityEngine.Material)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("galvorix/Materials/Default-Transparent-Flash", typeof(Material)));
		// Copying the render queue keeps the flash material in the same draw order as the material
		// it replaces. Copying the main texture keeps the same image.
		flashMaterial.renderQueue = _source.renderQueue;
		flashMaterial.mainTexture = _source.mainTexture;
		return flashMaterial;
	}

	public virtual void otherGUI_Initial()
	{
		var self = this;
		// The background uses the 5-argument overload, so it goes to camera mask layer 20 instead
		// of 22.
		gui_background = self.createGUI_Plane("gui_background", guiLayer.UserGUI1_0, UnityEngine.Vector2.zero, guiTable.NoTable, 0);
		gui_background.tag = "BattleData";
		int map_Index;
		// A map index of 0 keeps the default background. Any other index swaps in a texture whose
		// path is `path_Map`, then the index, then "b".
		map_Index = UnityEngine.GameObject.Find("Battle_IO").GetComponent<Battle_IO>().map_Index;
		if (map_Index != 0)
		{
			self.changeTexture(gui_background, path_Map + map_Index + "b");
		}
		// An empty parent groups the three buttons, so registering only this parent in the hide
		// list covers all of them.
		var gui_button = new GameObject("gui_button");
		gui_button.tag = "BattleGUI";
		var created_button_bag = self.createGUI_Plane("gui_button_bag", guiLayer.UserGUI2_25, pbutton_bag_Position, guiTable.NoTable, 11, 22);
		created_button_bag.transform.parent = gui_button.transform;
		// Each button gets a `BattleGUI_ButtonOnOff` that is kept in a field; `enemyGUI_Initial`
		// later reaches the escape button through its field.
		gui_button_bag = (BattleGUI_ButtonOnOff)created_button_bag.AddComponent(typeof(BattleGUI_ButtonOnOff));
		gui_button_bag.SetTexture(path_button_bag);
		var created_button_escape = self.createGUI_Plane("gui_button_escape", guiLayer.UserGUI2_25, pbutton_escape_Position, guiTable.NoTable, 12, 22);
		created_button_escape.transform.parent = gui_button.transform;
		gui_button_escape = (BattleGUI_ButtonOnOff)created_button_escape.AddComponent(typeof(BattleGUI_ButtonOnOff));
		gui_button_escape.SetTexture(path_button_escape);
		var created_button_pass = self.createGUI_Plane("gui_button_pass", guiLayer.UserGUI2_25, pbutton_pass_Position, guiTable.NoTable, 13, 22);
		created_button_pass.transform.parent = gui_button.transform;
		gui_button_pass = (BattleGUI_ButtonOnOff)created_button_pass.AddComponent(typeof(BattleGUI_ButtonOnOff));
		gui_button_pass.SetTexture(path_button_pass);
		add_to_HideList(gui_button);
		var guiFolder = new GameObject("guiFolder_other");
		guiFolder.tag = "BattleGUI";
		// `gui_Fcombo` must have room for at least seven entries. Slots 0 and 1 are the bar and
		// the name, and slots 2 to 6 are the angled combo planes.
		gui_Fcombo[0] = self.createGUI_Plane("comboBar", guiLayer.MessageText, position_Place, guiTable.GUI_card, 0, 22);
		gui_Fcombo[1] = self.createGUI_Plane("comboName", guiLayer.UserGUI8_35, position_Place, guiTable.GUI_card, 2001, 22);
		gui_Fcombo[2] = self.createGUI_FariyComboPlane("Combo2L", guiLayer.UserGUI5_31, position_Place, 60.0f, 20);
		// `Instantiate` copies the whole hierarchy, so each clone also carries the up and down
		// line children built by `createGUI_FariyComboPlane`.
		gui_Fcombo[3] = (GameObject)GameObject.Instantiate(gui_Fcombo[2]);
		gui_Fcombo[3].name = "Combo2R";
		// The three-part combo uses a 90-degree plane, while the two-part combo uses 60 degrees;
		// the clones keep the angle of their source.
		gui_Fcombo[4] = self.createGUI_FariyComboPlane("Combo3L", guiLayer.UserGUI5_31, position_Place, 90.0f, 21);
		gui_Fcombo[5] = (GameObject)GameObject.Instantiate(gui_Fcombo[4]);
		gui_Fcombo[5].name = "Combo3C";
		gui_Fcombo[6] = (GameObject)GameObject.Instantiate(gui_Fcombo[4]);
		gui_Fcombo[6].name = "Combo3R";
		GameObject _gui;
		// Every combo object is reparented under `guiFolder_other`, so the whole group can be
		// treated as one hierarchy.
		foreach (var _gui2 in gui_Fcombo)
		{
			_gui = _gui2;
			_gui.transform.parent = guiFolder.transform;
		}
		otherInitialExecuted = true;
	}

	public virtual void playerGUI_Initial()
	{
		var self = this;
		var guiFolder = new GameObject("guiFolder_player");
		guiFolder.tag = "BattleGUI";
		guiFolder_player = guiFolder;
		int sex;
		sex = mBattleContorl.playerScript.GetPlayer_Sex();
		// When `sex` is nonzero, the face sits at (−222, −216) and uses face id 100. When it is
		// zero, it sits at (−222, −238.5) and uses id 0.
		gui_Player = this.createGUI_Plane("gui_player", guiLayer.UserGUI3_15, sex != 0 ? new UnityEngine.Vector2(-222.0f, -216.0f) : new UnityEngine.Vector2(-222.0f, -238.5f), guiTable.Face_Texture, 0 + (sex != 0 ? 100 : 0));
		gui_Player.transform.parent = guiFolder.transform;
		// Both the normal material and its flash copy are kept, so code elsewhere can swap between
		// them on the renderer.
		gui_PlayerMaterial = gui_Player.renderer.material;
		gui_PlayerFlash = flashCopy(gui_Player.renderer.material);
		self.createGUI_Plane("gui_player_HpRim", guiLayer.UserGUI2_25, pHpRim_Position, guiTable.NoTable, 1, 22).transform.parent = guiFolder.transform;
		self.createGUI_Plane("gui_player_HpMeter", guiLayer.UserGUI2_26, pHp_Position, guiTable.NoTable, 2, 22).transform.parent = guiFolder.transform;
		// `GameObject.Find` picks up the plane that was just created by its name. This only works
		// if no other active object shares that name.
		UnityEngine.GameObject.Find("gui_player_HpMeter").AddComponent(typeof(BattleGUI_MeterAdjust));
		self.createGUI_Plane("gui_player_ExpMeter", guiLayer.UserGUI2_26, pExp_Position, guiTable.NoTable, 3, 22).transform.parent = guiFolder.transform;
		((BattleGUI_MeterAdjust_Exp)(UnityEngine.GameObject.Find("gui_player_ExpMeter").AddComponent(typeof(BattleGUI_MeterAdjust_Exp)))).SetInitial(mBattleContorl.playerScript.GetPlayer_ExpPercent());
		// In no-anger mode, the anger rim, meter, number, percent sign and crystals are all
		// skipped.
		if (!noAngerMode)
		{
			self.createGUI_Plane("gui_player_AngerRim", guiLayer.UserGUI2_27, pAngerRim_Position, guiTable.NoTable, 5, 22).transform.parent = guiFolder.transform;
			self.createGUI_Plane("gui_player_Anger", guiLayer.UserGUI2_28, pAnger_Position, guiTable.NoTable, 6, 22).transform.parent = guiFolder.transform;
			pAngerMeter = (BattleGUI_MeterAdjust)(UnityEngine.GameObject.Find("gui_player_Anger").AddComponent(typeof(BattleGUI_MeterAdjust)));
			var created_angerNum = self.createGUI_NumTexture24x34("gui_player_Anger_number", guiLayer.UserGUI2_29, pAngerNum_Position, new UnityEngine.Vector2(12.0f, 17.0f));
			created_angerNum.transform.parent = guiFolder.transform;
			created_angerNum.GetComponent<TextMesh>().anchor = TextAnchor.UpperLeft;
			created_angerNum.AddComponent(typeof(BattleGUI_TextMeshUpdate));
			// The percent sign is parented to the anger number instead of the folder, so it moves
			// together with that text.
			self.createGUI_Plane("gui_player_Anger_number_percent", guiLayer.UserGUI2_29, pAnger_Position, guiTable.NoTable, 8, 22).transform.parent = created_angerNum.transform;
			UnityEngine.GameObject.Find("gui_player_Anger_number_percent").AddComponent(typeof(BattleGUI_TM_Percent));
			// Crystal setup runs only after the anger meter exists, and only in anger mode.
			AngerCrystalManager();
		}
		var created_lv_num = self.createGUI_NumTexture37x55("gui_player_Lv_number", guiLayer.UserGUI2_27, pLvNum_Position, mBattleContorl.playerScript.GetPlayer_Lv().ToString());
		created_lv_num.transform.parent = guiFolder.transform;
		var created_exp_num = self.createGUI_NumTexture24x34("gui_player_Exp_number", guiLayer.UserGUI2_27, pExpNum_Position, new UnityEngine.Vector2(12.0f, 17.0f));
		created_exp_num.transform.parent = guiFolder.transform;
		// The experience text shows the countdown value returned by the player script.
		created_exp_num.GetComponent<TextMesh>().text = mBattleContorl.playerScript.GetPlayer_ExpCountDown().ToString();
		created_exp_num.GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
		// The experience number is hidden only when its text is exactly "99999999"; any other
		// value stays visible.
		created_exp_num.renderer.enabled = !(created_exp_num.GetComponent<TextMesh>().text == "99999999");
		var created_hp_num = self.createGUI_NumTexture24x34("gui_player_Hp_number", guiLayer.UserGUI2_27, pHpNum_Position, new UnityEngine.Vector2(12.0f, 17.0f));
		created_hp_num.transform.parent = guiFolder.transform;
		created_hp_num.GetComponent<TextMesh>().anchor = TextAnchor.UpperLeft;
		created_hp_num.AddComponent(typeof(BattleGUI_TextMeshUpdate));
		// The weak-buff icon appears only when the `deathPenaltyMeta` key exists in `PlayerPrefs`;
		// its stored value is not read.
		if (PlayerPrefs.HasKey("deathPenaltyMeta"))
			self.createGUI_Plane("gui_player_weakBuff", guiLayer.UserGUI2_29, weakBuff_Position, guiTable.NoTable, 47, 22).transform.parent = guiFolder.transform;
		playerInitialExecuted = true;
	}

	public virtual void fairyGUI_Initial()
	{
		var self = this;
		var guiFolder = new GameObject("guiFolder_fairy");
		guiFolder.tag = "BattleGUI";
		fairy_ID = mBattleContorl.playerScript.GetFairy_ID();
		fairy_isMature = mBattleContorl.playerScript.GetFairy_isMature();
		fairy_Element = mBattleContorl.playerScript.GetFairy_AtkElement();
		int[] _currentMp;
		int[] _maxMp;
		_currentMp = mBattleContorl.playerScript.GetFairy_Mp();
		_maxMp = mBattleContorl.playerScript.GetFairy_MpMax();
		// There are three fixed fairy slots. A slot is drawn only if its id is positive, so an
		// empty slot (0 or less) leaves its array entries untouched.
		for (int _index = 0; (_index) < 3; ++_index)
			if ((fairy_ID[_index]) > 0)
			{
				var guiFolder_member = new GameObject("gui_fairy_" + _index);
				guiFolder_member.tag = "BattleGUI";
				// The `_Object` child holds the backlight, image and light, so
				// `BattleGUI_FairyFloating` can move these as a group while the text and board
				// stay put.
				var guiFolder_memberObject = new GameObject("gui_fairy_" + _index + "_Object");
				guiFolder_memberObject.tag = "BattleGUI";
				guiFolder_memberObject.transform.parent = guiFolder_member.transform;
				var created_backlight = self.createGUI_Plane("gui_Fairy_backlight", guiLayer.UserGUI4_19, fairy_Position[_index], guiTable.Light, 0);
				created_backlight.transform.parent = guiFolder_memberObject.transform;
				// The element value chooses the halo tint through `getFairyHaloColor`; element
				// values outside 0–6 get white.
				created_backlight.renderer.material.color = self.getFairyHaloColor(((int)(fairy_Element[_index])));
				var created_image = self.createGUI_Plane("gui_Fairy_image", guiLayer.UserGUI4_20, fairy_Position[_index], guiTable.Light, 1);
				created_image.transform.parent = guiFolder_memberObject.transform;
				// The outline path depends on maturity, with the fairy id appended to it.
				self.changeTexture(created_image, (!fairy_isMature[_index] ? path_fairyOutline : path_fairyMatureOutline) + fairy_ID[_index]);
				var created_light = self.createGUI_Plane("gui_Fairy_light", guiLayer.UserGUI4_21, fairy_Position[_index], guiTable.Light, 0);
				created_light.transform.parent = guiFolder_memberObject.transform;
				created_light.renderer.material.mainTexture = default_particle;
				var lightColor = created_light.renderer.material.color;
				lightColor.a = 0.7f;
				created_light.renderer.material.color = lightColor;
				((BattleGUI_FairyFloating)(guiFolder_memberObject.AddComponent(typeof(BattleGUI_FairyFloating)))).SetInfo(created_backlight, _index, ((int)(fairy_Element[_index])));
				gui_FairyObject[_index] = guiFolder_memberObject;
				GameObject created_text_attribute;
				created_text_attribute = self.createGUI_Plane("gui_Fairy_attribute", guiLayer.UserGUI2_26, fairy_Position[_index] + new UnityEngine.Vector2(-59.0f, -38.0f), guiTable.NoTable, 22, 22);
				created_text_attribute.transform.parent = guiFolder_member.transform;
				// The element value also indexes `path_fairyElement`, so it must be a valid index
				// into that array.
				self.changeTexture(created_text_attribute, path_fairyElement[((int)(fairy_Element[_index]))]);
				var created_skillboard = self.createGUI_Plane("gui_Fairy_skillboard", guiLayer.UserGUI2_25, fairy_Position[_index] + new UnityEngine.Vector2(-6.0f, -63.0f), guiTable.NoTable, 21, 22);
				created_skillboard.transform.parent = guiFolder_member.transform;
				var created_skillName = self.createGUI_Text("gui_Fairy_SkillName", guiLayer.UserGUI2_27, fairy_Position[_index] + new UnityEngine.Vector2(-4.0f, -58.0f), mBattleContorl.playerScript.GetFairy_SkillName(_index), TextAnchor.UpperCenter, 20, self.getTextColor("white"), 22);
				created_skillName.transform.parent = guiFolder_member.transform;
				var created_skillName_shadow = self.addGUI_Text_Shadow(created_skillName);
				// The MP max and current MP numbers share the same position.
				// `BattleGUI_TM_FairyMp` receives both objects and handles how they sit together.
				var created_Num_Para_MaxMp = self.createGUI_NumTexture24x34("gui_Fairy_Num_MpMax", guiLayer.UserGUI2_26, fairy_Position[_index] + new UnityEngine.Vector2(2.5f, -27.0f), new UnityEngine.Vector2(15.0f, 21.0f));
				created_Num_Para_MaxMp.transform.parent = guiFolder_member.transform;
				// The max is shown with a leading slash, for example "/40".
				created_Num_Para_MaxMp.GetComponent<TextMesh>().text = "/" + _maxMp[_index];
				created_Num_Para_MaxMp.GetComponent<TextMesh>().anchor = TextAnchor.UpperLeft;
				var created_Num_Para_Mp = self.createGUI_NumTexture24x34("gui_Fairy_Num_Mp", guiLayer.UserGUI2_26, fairy_Position[_index] + new UnityEngine.Vector2(2.5f, -27.0f), new UnityEngine.Vector2(15.0f, 21.0f));
				created_Num_Para_Mp.transform.parent = guiFolder_member.transform;
				created_Num_Para_Mp.GetComponent<TextMesh>().text = _currentMp[_index].ToString();
				((BattleGUI_TM_FairyMp)(created_Num_Para_Mp.AddComponent(typeof(BattleGUI_TM_FairyMp)))).SetInfo(_index, created_Num_Para_Mp, created_Num_Para_MaxMp);
				guiFolder_member.transform.parent = guiFolder.transform;
				add_to_HideList(created_Num_Para_Mp);
				add_to_HideList(created_Num_Para_MaxMp);
				add_to_HideList(created_text_attribute);
				add_to_HideList(created_skillboard);
				add_to_HideList(created_skillName);
				add_to_HideList(created_skillName_shadow);
				// The combo-sized fairy plane starts at `position_Place` with an empty name.
				// Immature fairies use the `Fairy` table and mature ones use `Fairy_Backup`.
				gui_Fairy[_index] = self.createGUI_Plane("", guiLayer.UserGUI3_33, position_Place, !fairy_isMature[_index] ? guiTable.Fairy : guiTable.Fairy_Backup, fairy_ID[_index], 22);
				gui_Fairy[_index].transform.parent = guiFolder.transform;
				// The starting scale is saved so `recoverCombo` can restore it after combo
				// animations change it.
				gui_FairyScale[_index] = gui_Fairy[_index].transform.localScale;
			}
		fairyInitialExecuted = true;
	}

	public virtual void enemyGUI_Initial()
	{
		var self = this;
		var guiFolder = new GameObject("guiFolder_enemy");
		guiFolder.tag = "BattleGUI";
		int _enemyId;
		string _enemyName;
		string _enemyLv;
		UnityEngine.Vector2 _enemyPosition;
		int _enemyElement;
		bool _isBoss;
		bool _isFairy;
		bool _isBackup;
		int _unlock;
		bool _isName;
		bool _isHpNum;
		guiTable table;
		_enemyId = mBattleContorl.enemyScript.GetEnemy_Id();
		_enemyName = mBattleContorl.enemyScript.GetEnemy_Name();
		_enemyLv = mBattleContorl.enemyScript.GetEnemy_Lv().ToString();
		_enemyPosition = mBattleContorl.enemyScript.GetEnemy_Position();
		_enemyElement = mBattleContorl.enemyScript.GetEnemy_AtkElement();
		_isBoss = mBattleContorl.enemyScript.CehckEnemy_isBoss();
		// Classification by id: below 1000 uses the standard enemy table. Above 1000 and below
		// 3000 is a fairy, and above 2000 means the backup table. Every other id, including
		// exactly 1000 and 3000 or higher, uses the `Boss` table. For example, 2015 selects
		// `Fairy_Backup` with id 15.
		_isFairy = _enemyId > 1000 && _enemyId < 3000;
		_isBackup = _enemyId > 2000;
		_unlock = mBattleContorl.enemyScript.GetEnemy_InfoUnlock();
		_isName = _isHpNum = true;
		table = _enemyId < 1000 ? guiTable.Enemy_Standard : (_isFairy ? (_isBackup ? guiTable.Fairy_Backup : guiTable.Fairy) : guiTable.Boss);
		// The enemy position from the script is treated as a top-left pixel position and turned
		// into centre-origin coordinates for the chosen texture.
		_enemyPosition = reAdjustPosition(_enemyPosition, table, _enemyId % 1000);
		gui_Enemy = self.createGUI_Plane("gui_enemy", guiLayer.UserGUI1_5, _enemyPosition, table, _enemyId % 1000);
		gui_Enemy.transform.parent = guiFolder.transform;
		gui_EnemyMaterial = gui_Enemy.renderer.material;
		gui_EnemyFlash = flashCopy(gui_Enemy.renderer.material);
		// A boss always hides its HP number, disables the escape button, and ignores the unlock
		// level.
		if (_isBoss)
		{
			_isHpNum = false;
			gui_button_escape.CantUse();
		}
		else
		{
			// The unlock level reveals information step by step. At 0 everything is hidden. At 1
			// the real name is shown. At 2 the level is shown too. At 3 the element texture is
			// added, and at 4 or more the HP number as well.
			if (_unlock < 1)
				_enemyName = BattleString.GetString("nameUnlock");
			if (_unlock < 2)
				_enemyLv = "::";
			if (_unlock < 3)
				_isName = false;
			if (_unlock < 4)
				_isHpNum = false;
		}
		self.createGUI_Plane("gui_enemy_HpRim", guiLayer.UserGUI2_25, eHpRim_Position, guiTable.NoTable, 31, 22).transform.parent = guiFolder.transform;
		self.createGUI_Plane("gui_enemy_HpMeter", guiLayer.UserGUI2_26, eHp_Position, guiTable.NoTable, 32, 22).transform.parent = guiFolder.transform;
		// The HP meter is found by name again, so "gui_enemy_HpMeter" must be unique in the scene.
		UnityEngine.GameObject.Find("gui_enemy_HpMeter").AddComponent(typeof(BattleGUI_MeterAdjust));
		if (_isHpNum)
		{
			var created_hp_num = self.createGUI_NumTexture24x34("gui_enemy_Hp_number", guiLayer.UserGUI2_27, eHpNum_Position, new UnityEngine.Vector2(12.0f, 17.0f));
			created_hp_num.transform.parent = guiFolder.transform;
			created_hp_num.GetComponent<TextMesh>().anchor = TextAnchor.UpperRight;
			created_hp_num.AddComponent(typeof(BattleGUI_TextMeshUpdate));
		}
		var created_elementAttr = self.createGUI_Plane("gui_enemy_Elements", guiLayer.UserGUI2_26, eElements_Position, guiTable.NoTable, 33, 22);
		created_elementAttr.transform.parent = guiFolder.transform;
		// When `_isName` is false, the element plane keeps its default texture; `_isName` only
		// gates the element texture, not the name text.
		if (_isName)
			self.changeTexture(created_elementAttr, path_eElement[_enemyElement]);
		// A boss shows a fixed plane 22 units lower instead of a level number.
		if (_isBoss)
			self.createGUI_Plane("gui_enemy_Lv_number", guiLayer.UserGUI2_27, eLvNum_Position + new UnityEngine.Vector2(0.0f, -22.0f), guiTable.NoTable, 30, 22).transform.parent = guiFolder.transform;
		else
			self.createGUI_NumTexture37x55("gui_enemy_Lv_number", guiLayer.UserGUI2_27, eLvNum_Position, _enemyLv).transform.parent = guiFolder.transform;
		// Fairies use name-rim id 35 and all other enemies use 34.
		self.createGUI_Plane("gui_enemy_NameRim", guiLayer.UserGUI2_27, eNameRim_Position, guiTable.NoTable, !_isFairy ? 34 : 35, 22).transform.parent = guiFolder.transform;
		self.createGUI_Text_WithShadow("gui_enemy_name", guiLayer.UserGUI2_29, eName_Position, _enemyName, TextAnchor.UpperCenter, 25, self.getTextColor("white"), 22).transform.parent = guiFolder.transform;
		if (_isFairy)
		{
			// Fairy enemies also get a background frame chosen by element, which animates in with
			// move-in-out values 1.2, 1 and 0.7.
			gui_eFairyEffect = self.createGUI_Plane("gui_enemyEffect", guiLayer.BackGround2_2, new UnityEngine.Vector2(0.0f, 0.0f), guiTable.NoTable, 0);
			gui_eFairyEffect.transform.parent = guiFolder.transform;
			self.changeTexture(gui_eFairyEffect, path_eFairyElementFrame[_enemyElement]);
			self.gui_MoveInOut(gui_eFairyEffect, 1.2f, 1.0f, 0.7f);
		}
		// Boss music takes precedence over fairy music. Everything else plays the normal track.
		var _clip = BattleBGMClip.normal;
		if (_isBoss)
			_clip = BattleBGMClip.boss;
		else if (_isFairy)
			_clip = BattleBGMClip.fairy;
		UnityEngine.GameObject.Find("BattleAudio").GetComponent<BattleAudio_BGM_Manager>().AudioClipSelect(_clip);
		enemyInitialExecuted = true;
	}

	public virtual IEnumerator Add_BattleGUIMessage(string _string, int _type)
	{
		// Waiting on the inner coroutine means the caller's `yield` ends only after the message's
		// full display time.
		yield return StartCoroutine(Add_BattleGUIMessage(_string, _type, getTextColor("white")));
	}

	public virtual IEnumerator Add_BattleGUIMessage_Green(string _string, int _type)
	{
		yield return StartCoroutine(Add_BattleGUIMessage(_string, _type, getTextColor("green")));
	}

	public virtual IEnumerator Add_BattleGUIMessage(string _string, int _type, UnityEngine.Color _fontColor)
	{
		guiLayer _layer = new guiLayer();
		UnityEngine.Vector2 _position = new UnityEngine.Vector2();
		// Type selects the anchor: 0 is 200 units above the player, 1 to 3 are the three fairy
		// slots, and 4 is 150 units above the enemy. Other values leave the default layer and zero
		// position.
		switch (_type)
		{
			case 0:
				// Player
				_layer = guiLayer.UserGUI5_31;
				// Adding a `Vector3` and assigning to a `Vector2` drops z, so only the x and y
				// offset count.
				_position = this.gui_Player.transform.localPosition + new UnityEngine.Vector3(0.0f, 200.0f);
				break;
			case 1:
				_layer = guiLayer.BackGround3_24;
				_position = fairy_Position[0];
				break;
			case 2:
				_layer = guiLayer.BackGround3_24;
				_position = fairy_Position[1];
				break;
			case 3:
				_layer = guiLayer.BackGround3_24;
				_position = fairy_Position[2];
				break;
			case 4:
				_layer = guiLayer.UserGUI5_31;
				_position = this.gui_Enemy.transform.localPosition + new UnityEngine.Vector3(0.0f, 150.0f);
				break;
		}
		var createdObject = createGUI_Text_WithShadow(string.Empty, _layer, _position, _string, TextAnchor.UpperCenter, 50, _fontColor, 22);
		createdObject.AddComponent(typeof(BattleGUI_MoveUpwards));
		// The text is destroyed after `PlayTime_MessageUpwords`, and the coroutine waits for the
		// same time, so it finishes when the text disappears.
		Destroy(createdObject, PlayTime_MessageUpwords);
		yield return new UnityEngine.WaitForSeconds(PlayTime_MessageUpwords);
	}

	private UnityEngine.Color getTextColor(string _color)
	{
		UnityEngine.Color Rv;
		Rv = UnityEngine.Color.white;
		// Unrecognised color names fall back to white.
		switch (_color)
		{
			case "white":
				Rv = UnityEngine.Color.white;
				break;
			case "red":
				Rv = new UnityEngine.Color(1.0f, 0.1098f, 0.1098f, 1.0f);
				break;
			case "green":
				Rv = new UnityEngine.Color(0.26667f, 1.0f, 0.31765f, 1.0f);
				break;
			case "purple":
				Rv = new UnityEngine.Color(0.73f, 0.051f, 0.9f, 1.0f);
				break;
			case "yellow":
				Rv = new UnityEngine.Color(1.0f, 0.69f, 0.0f, 1.0f);
				break;
		}
		return Rv;
	}

	private UnityEngine.Color getFairyHaloColor(int index)
	{
		UnityEngine.Color Rv;
		Rv = UnityEngine.Color.white;
		// Element 0 is gray, 1 to 6 have fixed RGB values on a 0–255 scale, and anything else
		// stays white.
		switch (index)
		{
			case 0:
				Rv = UnityEngine.Color.gray;
				break;
			case 1:
				Rv = new UnityEngine.Color(242.0f / 255.0f, 66.0f / 255.0f, 31.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 2:
				Rv = new UnityEngine.Color(81.0f / 255.0f, 149.0f / 255.0f, 234.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 3:
				Rv = new UnityEngine.Color(202.0f / 255.0f, 145.0f / 255.0f, 66.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 4:
				Rv = new UnityEngine.Color(66.0f / 255.0f, 172.0f / 255.0f, 96.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 5:
				Rv = new UnityEngine.Color(1.0f, 240.0f / 255.0f, 48.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 6:
				Rv = new UnityEngine.Color(88.0f / 255.0f, 43.0f / 255.0f, 140.0f / 255.0f, 255.0f / 255.0f);
				break;
		}
		return Rv;
	}

	private UnityEngine.Camera add_UpperGUI_Camera()
	{
		var camera_gameObject = new GameObject("UpperGUI_Camera");
		camera_gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		camera_gameObject.transform.localEulerAngles = UnityEngine.Vector3.zero;
		camera_gameObject.transform.localScale = UnityEngine.Vector3.one;
		UnityEngine.Camera mCamera;
		mCamera = (UnityEngine.Camera)(camera_gameObject.AddComponent(typeof(UnityEngine.Camera)));
		// Clearing only depth lets this camera draw on top of whatever lower-depth cameras have
		// already rendered.
		mCamera.clearFlags = UnityEngine.CameraClearFlags.Depth;
		mCamera.orthographic = true;
		// An orthographic size of 320 means the view spans 320 units from the centre to the top
		// edge.
		mCamera.orthographicSize = 320.0f;
		// 2^23 sets only bit 23, so this camera renders layer 23 alone.
		mCamera.cullingMask = (int)UnityEngine.Mathf.Pow(2, 23);
		mCamera.depth = -2.0f;
		camera_gameObject.AddComponent(typeof(camera));
		return mCamera;
	}

	private void gui_Move(UnityEngine.GameObject _gameObject, UnityEngine.Vector2 _start, UnityEngine.Vector2 _end, float _time)
	{
		((BattleGUI_Move)(_gameObject.AddComponent(typeof(BattleGUI_Move)))).SetInfo(_start, _end, _time);
	}

	private void gui_MoveInOut(UnityEngine.GameObject _gameObject, float _start, float _end, float _time)
	{
		((BattleGUI_MoveInOut)(_gameObject.AddComponent(typeof(BattleGUI_MoveInOut)))).SetInfo(_start, _end, _time);
	}

	private void gui_FadeInOut(UnityEngine.GameObject _gameObject, float _start, float _end, float _time)
	{
		((BattleGUI_FadeInOut)(_gameObject.AddComponent(typeof(BattleGUI_FadeInOut)))).SetInfo(_start, _end, _time);
	}

	private BattleGUI_ObjectShake gui_Shake(UnityEngine.GameObject _gameObject, float _shake)
	{
		BattleGUI_ObjectShake shake_object;
		shake_object = (BattleGUI_ObjectShake)(_gameObject.AddComponent(typeof(BattleGUI_ObjectShake)));
		shake_object.Shake(_shake);
		// The shaker is returned so the caller can keep working with it after the shake starts.
		return shake_object;
	}

	private UnityEngine.GameObject createGUI_FariyComboPlane(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, float _angle, int _id)
	{
		var self = this;
		var created_Object = self.createGUI_Plane(
			_name,
			_renderQueueLayer,
			_position,
			guiTable.Light,
			_id,
			22);
		var eulerAngles = created_Object.transform.localEulerAngles;
		// Only z is changed, so the plane rotates in the screen plane by `_angle` degrees.
		eulerAngles.z = _angle;
		created_Object.transform.localEulerAngles = eulerAngles;
		var created_Up_Object = (GameObject)(UnityEngine.Object.Instantiate(created_Object));
		var upScale = created_Up_Object.transform.localScale;
		// The up line is 80% as wide as the base plane.
		upScale.x = created_Up_Object.transform.localScale.x * 0.8f;
		created_Up_Object.transform.localScale = upScale;
		// Raising the render queue by one draws the line above the base plane.
		created_Up_Object.renderer.material.renderQueue = created_Up_Object.renderer.material.renderQueue + 1;
		// Down is cloned from Up before any texture change, so it shares Up's narrower width and
		// raised queue; only the texture differs afterwards.
		var created_Down_Object = (GameObject)(UnityEngine.Object.Instantiate(created_Up_Object));
		self.changeTexture(created_Up_Object, path_fairyVeloceLine[0]);
		self.changeTexture(created_Down_Object, path_fairyVeloceLine[1]);
		// Both lines become children, so moving or rotating the returned base plane moves all
		// three.
		created_Up_Object.transform.parent = created_Object.transform;
		created_Down_Object.transform.parent = created_Object.transform;
		return created_Object;
	}

	private UnityEngine.GameObject addClipper(UnityEngine.Vector3 _positon, UnityEngine.Vector3 _scale, float _zAngle)
	{
		var clipper = textureData.AddTextureClipper(_positon, _scale, _zAngle);
		// The clipper gets the same tag as the other battle GUI objects.
		clipper.tag = "BattleGUI";
		return clipper;
	}

	private void recoverCombo()
	{
		for (int _index = 0; (_index) < ((int)(gui_Fairy.Length)); ++_index)
			if ((gui_Fairy[_index]) != null)
			{
				// Each fairy plane goes back to `position_Place` while its own z depth is kept,
				// and its scale is reset to the value saved at setup.
				gui_Fairy[_index].transform.localPosition = new UnityEngine.Vector3(position_Place.x, position_Place.y, gui_Fairy[_index].transform.localPosition.z);
				gui_Fairy[_index].transform.localScale = gui_FairyScale[_index];
				var fairyColor = gui_Fairy[_index].renderer.material.color;
				fairyColor.a = 1.0f;
				gui_Fairy[_index].renderer.material.color = fairyColor;
				// Any `clipper_forFairyTexture` left from a combo is removed; null slots and
				// missing clippers are skipped.
				if ((gui_Fairy[_index].GetComponent<clipper_forFairyTexture>()) != null)
					UnityEngine.Object.Destroy(gui_Fairy[_index].GetComponent<clipper_forFairyTexture>());
			}
		foreach (var _fcombo in gui_Fcombo)
			if ((_fcombo) != null)
			{
				// Combo planes are also reset to `position_Place` with alpha 1. Scale and rotation
				// are left as they are.
				_fcombo.transform.localPosition = new UnityEngine.Vector3(position_Place.x, position_Place.y, _fcombo.transform.localPosition.z);
				var comboColor = _fcombo.renderer.material.color;
				comboColor.a = 1.0f;
				_fcombo.renderer.material.color = comboColor;
			}
	}

	private UnityEngine.GameObject createGUI_Plane(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, guiTable _guiTable, int _id, int cameraMaskLayer)
	{
		// Every plane is placed relative to `mBattleCamera`; the layer enum is passed on as its
		// integer render-queue value.
		return textureData.InstantiatePlaneObject(mBattleCamera, _name, UnityBuiltins.parseInt((int)_renderQueueLayer), _position, _guiTable, _id, cameraMaskLayer);
	}

	private UnityEngine.GameObject createGUI_Plane(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, guiTable _guiTable, int _id)
	{
		var self = this;
		// Callers that leave out the mask layer get 20, while most other creation calls here pass
		// 22.
		return self.createGUI_Plane(_name, _renderQueueLayer, _position, _guiTable, _id, 20);
	}

	private void changeTexture(UnityEngine.GameObject _gameObject, string _path)
	{
		textureData.ReloadTexture(_gameObject, _path);
	}

	private void reAdjustTextureData(UnityEngine.GameObject _gameObject, guiTable _guiTable, int _id, int _renderQueueLayer, UnityEngine.Vector2 _position)
	{
		// The texture is reloaded first, so the new size is in place before the object is
		// repositioned relative to the camera.
		textureData.ReloadTexture(_gameObject, _guiTable, _id);
		textureData.AdjustPositionAwayCamera(mBattleCamera, _gameObject, _renderQueueLayer, _position);
	}

	private UnityEngine.GameObject createGUI_NumTexture24x34(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, UnityEngine.Vector2 _size)
	{
		// This overload takes a display size and no text, so callers set the text afterwards or
		// attach an updater.
		return textureData.InstantiatePlaneObject_NumTexture(mBattleCamera, _name, UnityBuiltins.parseInt((int)_renderQueueLayer), _position, _size, 22);
	}

	private UnityEngine.GameObject createGUI_NumTexture37x55(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, string _string)
	{
		// This overload takes its text directly, for example the level number, and uses the larger
		// number texture.
		return textureData.InstantiatePlaneObject_NumTexture(mBattleCamera, _name, UnityBuiltins.parseInt((int)_renderQueueLayer), _position, _string, 22);
	}

	private UnityEngine.GameObject createGUI_Text(string _name, guiLayer _renderQueueLayer, UnityEngine.Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, UnityEngine.Color _fontColor, int cameraMaskLayer)
	{
		// Plain text creation. The camera mask layer comes from the caller, unlike the number
		// textures, which always use 22.
		return textureData.Instantiate3DTextObject(mBattleCamera, _name, UnityBuiltins.parseInt((int)_renderQueueLayer), _position, _string, _anchor, _fontSize, _fontColor, cameraMaskLayer);
	}
}
