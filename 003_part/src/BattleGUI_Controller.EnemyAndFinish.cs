/*
 * Plays the battle GUI's enemy animations (healing, moving in, attacks, status hits, fading out,
 * escaping, fairy capture), the tutorial and resurrect overlays, the end-of-battle result screen,
 * and keeps the anger crystals in step with the player's anger. Most members are coroutines that
 * wait on fixed timers or check each frame until a spawned component or effect object is
 * destroyed. Unity's overloaded null check makes a destroyed object compare equal to null, which
 * is what ends those loops. Overlay roots carry the "BattleGUI" tag, so Battle_Finish can find and
 * destroy them all before it builds the result screen. Completion goes back to mBattleContorl
 * through SetBoolean flags, and the tutorial pages wait for battle_tutorials_check to be cleared
 * by other code.
 */
using UnityEngine;
using System.Collections;

public partial class BattleGUI_Controller : MonoBehaviour
{
	//Enemy Animations
	public virtual IEnumerator hpRevertEffect_Twins (int _hpRevet, int _hpRevet2)
	{
		// Each twin's heal is handled on its own, and a zero amount skips its particle, HP change
		// and message. The first green message is started without being awaited and is followed by
		// a fixed 0.3s gap, so the two numbers overlap on screen. Only the second message is
		// awaited.
		if (_hpRevet != 0) {
			BattleParticleManager.EnemyHpRevert (0);
			mBattleContorl.enemyScript.SetEnemyHp_Add (_hpRevet);
			StartCoroutine (Add_BattleGUIMessage_Green (_hpRevet.ToString (), 4));
			yield return new WaitForSeconds (0.3f);
		}
		if (_hpRevet2 != 0) {
			BattleParticleManager.EnemyHpRevert (0);
			mBattleContorl.enemyScript.SetEnemyHp_Add (_hpRevet2);
			yield return StartCoroutine (Add_BattleGUIMessage_Green (_hpRevet2.ToString (), 4));
		}
	}

	public virtual IEnumerator enemyMoveIn ()
	{
		BattleGUI_EnemyMoveIn _script = null;
		// Adding BattleGUI_EnemyMoveIn starts the move-in. The loop then checks every frame and
		// ends only once that component has been destroyed.
		_script = (BattleGUI_EnemyMoveIn)gui_Enemy.AddComponent (typeof(BattleGUI_EnemyMoveIn));
		while (_script != null) {
			yield return null;
		}
	}

	public virtual IEnumerator enemyAttackEffect (int _show, bool _critical)
	{
		GameObject _effectObject = null;
		// Callers that yield on this wait for the whole attack effect, because the loop runs until
		// the returned particle object is destroyed. A null return ends the wait at once.
		_effectObject = BattleParticleManager.EnemyAttack (_show, _critical);
		while (_effectObject != null) {
			yield return null;
		}
	}

	public virtual IEnumerator enemyAttackEffect_Twins (int _show, bool _critical)
	{
		GameObject _effectObject = null;
		// The first strike's effect is not tracked. Only the second strike, started 0.4s later
		// with the extra true argument, is awaited.
		BattleParticleManager.EnemyAttack (_show, _critical);
		yield return new WaitForSeconds (0.4f);
		_effectObject = BattleParticleManager.EnemyAttack (_show, _critical, true);
		while (_effectObject != null) {
			yield return null;
		}
	}

	public virtual IEnumerator enemyAnomalyAtk (float[] _anomaly)
	{
		// The array holds turn counts as floats, in the order stone, poison, blindness, and the
		// cast truncates (2.9 becomes 2). It needs at least three elements. For each positive
		// count, the hit message is shown and awaited before the player state and buff icon are
		// set. With all three statuses, the messages play one after another.
		int _turns_Stone = (int)_anomaly [0];
		int _turns_Poison = (int)_anomaly [1];
		int _turns_Blindness = (int)_anomaly [2];
	
		if (_turns_Stone > 0) {
			yield return StartCoroutine (Add_BattleGUIMessage (BattleString.GetString ("stoneAtk_Hit"), 0));
			mBattleContorl.playerScript.SetPlayer_StoneState (_turns_Stone);
			buffManager.AddBuff_Player (buff.Stone);
		}
		if (_turns_Poison > 0) {
			yield return StartCoroutine (Add_BattleGUIMessage (BattleString.GetString ("poisonAtk_Hit"), 0));
			mBattleContorl.playerScript.SetPlayer_PoisonState (_turns_Poison);
			buffManager.AddBuff_Player (buff.Poison);
		}
		if (_turns_Blindness > 0) {
			yield return StartCoroutine (Add_BattleGUIMessage (BattleString.GetString ("blindnessAtk_Hit"), 0));
			mBattleContorl.playerScript.SetPlayer_BlindnessState (_turns_Blindness);
			buffManager.AddBuff_Player (buff.Blindness);
		}
	}

	public virtual IEnumerator enemyDisappear ()
	{
		// The enemy fades from 1 to 0 over 0.5s, and the wait has the same length, so a caller
		// that yields here resumes after the fade.
		gui_FadeInOut (gui_Enemy, 1.0f, 0, 0.5f);
		yield return new WaitForSeconds (0.5f);
	}

	public virtual IEnumerator enemyEscaped ()
	{
		// The fade and the message run side by side and are not awaited. The escaped state is set
		// only after PlayTime_MessageUpwords has passed, so the state changes once the message has
		// played.
		StartCoroutine (enemyDisappear ());
		StartCoroutine (Add_BattleGUIMessage (BattleString.GetString ("EscapeSuccess"), 4));
		yield return new WaitForSeconds (PlayTime_MessageUpwords);
		mBattleContorl.enemyScript.SetEnemy_Escaped ();
	}

	public virtual IEnumerator enemySteal_G ()
	{
		// Runs the same steps as enemyEscaped, including the same "EscapeSuccess" message key.
		StartCoroutine (enemyDisappear ());
		StartCoroutine (Add_BattleGUIMessage (BattleString.GetString ("EscapeSuccess"), 4));
		yield return new WaitForSeconds (PlayTime_MessageUpwords);
		mBattleContorl.enemyScript.SetEnemy_Escaped ();
	}

	public virtual IEnumerator catchEnemyFairy ()
	{
		// The boss check picks how the enemy dissolves below. The position is captured before the
		// enemy is animated away, so the capture particles and halo appear where it stood.
		bool _isBoss = mBattleContorl.enemyScript.CehckEnemy_isBoss ();

		Vector2 _enemyPosition = new Vector2 (gui_Enemy.transform.localPosition.x, gui_Enemy.transform.localPosition.y);
		GameObject _pCamera = BattleParticleManager.InstantiateParticleCamera ();

		// The stamp background and text are children of one root tagged "BattleGUI", so
		// Battle_Finish's tag sweep removes the whole stamp.
		GameObject _stamp = new GameObject ("Stamp");
		_stamp.tag = "BattleGUI";
		createGUI_Plane ("BG", guiLayer.gui_GUI3, Vector2.zero, guiTable.BattleFinish, 13, 22).transform.parent = _stamp.transform;
		GameObject _stampText = createGUI_Plane ("text", guiLayer.gui_GUI4, Vector2.zero, guiTable.BattleFinish, 14, 22);
		_stampText.transform.parent = _stamp.transform;
		if (gui_eFairyEffect != null) {
			gui_MoveInOut (gui_eFairyEffect, 1, 2, 0.5f);
		}
		gui_MoveInOut (_stamp, 2, 1, 0.5f);
		// LogoFlash is added first so that the GetComponent calls below find it and can set its
		// flash texture and waiting time.
		_stampText.AddComponent (typeof(LogoFlash));
		_stampText.GetComponent<LogoFlash> ().SetFlashTexturePath (path_StampHilight);
		_stampText.GetComponent<LogoFlash> ().waitingTime = 10;

		// Bosses have their mesh split into triangles and then faded. Other enemies run
		// gui_MoveInOut from 1 to 0, then fade. Both branches wait 0.375s after the 0.4s fade
		// starts, so the first capture particle begins while the fade is still finishing.
		if (_isBoss) {
			SplitMeshIntoTriangles.SplitMesh (gui_Enemy);
			gui_FadeInOut (gui_Enemy, 1, 0, 0.4f);
			yield return new WaitForSeconds (0.375f);
		} else {
			gui_MoveInOut (gui_Enemy, 1, 0, 0.5f);
			yield return new WaitForSeconds (0.1f);
			gui_FadeInOut (gui_Enemy, 1, 0, 0.4f);
			yield return new WaitForSeconds (0.375f);
		}
		BattleParticleManager.BattleCatchFairy_1 (_enemyPosition);
		yield return new WaitForSeconds (0.6f);

		GameObject _halo = createGUI_Plane ("", guiLayer.gui_GUI2, _enemyPosition, guiTable.FairyHalo, 2);
		// The halo is tinted by the caught fairy's element, cast to an int index, and then run
		// through gui_MoveInOut from 1 to 80 in 0.2s.
		_halo.renderer.material.color = getFairyHaloColor ((int)mBattleContorl.CatchedFairyElements ());
		gui_MoveInOut (_halo, 1, 80, 0.2f);
		yield return new WaitForSeconds (0.2f);

		GameObject _effectObject = BattleParticleManager.BattleCatchFairy_2 (_enemyPosition);
		// The second effect is parented to the halo, so it travels with it as the halo rises by
		// Screen.height over 0.7s. The wait matches that move, and the particle camera is removed
		// afterwards.
		_effectObject.transform.parent = _halo.transform;
		gui_Move (_halo, _enemyPosition, _enemyPosition + new Vector2 (0, Screen.height), 0.7f);
		yield return new WaitForSeconds (0.7f);
		Destroy (_pCamera);
	}

	//Player Tutorials
	public virtual IEnumerator showTutorial ()
	{
		// The tutorial root is tagged "BattleGUI" and holds both the extra camera and the board,
		// so destroying the root clears the whole overlay.
		GameObject parentobject = new GameObject ("showTutorial");
		parentobject.tag = "BattleGUI";
		Camera _subCamera = add_UpperGUI_Camera ();
		_subCamera.transform.parent = parentobject.transform;
		GameObject _board = createGUI_Plane ("", guiLayer.gui_GUI4, new Vector2 (0, 0), guiTable.Battle_Button, 0, 23);
		_board.transform.parent = parentobject.transform;
	
		// Each page waits 1s, then sets the flag to true and checks each frame until other code
		// sets it back to false. Without resetting it to true, a flag left false would skip the
		// page at once.
		yield return new WaitForSeconds (1);
		battle_tutorials_check = true;
		while (battle_tutorials_check) {
			yield return null;
		}
	
		// The second page reuses the same board and swaps in texture entry 1 of the Battle_Button
		// table.
		changeTexture (_board, textureData.GetTextureData (guiTable.Battle_Button, 1).texturePath);
		yield return new WaitForSeconds (1);
		battle_tutorials_check = true;
		while (battle_tutorials_check) {
			yield return null;
		}
	
		Destroy (parentobject);
		// This flag is set only after the overlay is destroyed, so the controller learns of the
		// finish once the screen is clear.
		mBattleContorl.SetBoolean ("gui_showTutorialFinish", true);
	}

	public virtual IEnumerator TutorialResurrect ()
	{
		// Builds the same gray background and sliding board as AskResurrect, but shows a hint and
		// a flickering touch prompt instead of buttons. It returns without waiting for input and
		// without destroying its objects. Its root carries the "BattleGUI" tag that Battle_Finish
		// sweeps.
		GameObject parentobject = new GameObject ("AskResurrect");
		parentobject.tag = "BattleGUI";
		add_UpperGUI_Camera ().transform.parent = parentobject.transform;

		GameObject _grayBG = createGUI_Plane ("GrayBG", guiLayer.gui_GUI3, new Vector2 (0, 0), guiTable.Battle_BG, 93, 23);
		_grayBG.transform.parent = parentobject.transform;
		GameObject _board = createGUI_Plane ("", guiLayer.gui_GUI4, new Vector2 (-960, 0), guiTable.Battle_BG, 90, 23);
		_board.transform.parent = parentobject.transform;
		// The board starts off-screen at x -960 and slides to the centre in 0.5s. The wait lets it
		// arrive before the text fades in.
		gui_Move (_board, new Vector2 (-960, 0), new Vector2 (0, 0), 0.5f);
		yield return new WaitForSeconds (0.5f);
	
		string _string = BattleString.GetString ("tResurrectHint");
		GameObject _text = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (0, 40), _string, TextAnchor.UpperCenter, 40, getTextColor ("white"), 23);
		_text.transform.parent = parentobject.transform;
		gui_FadeInOut (_text, 0, 1, 0.2f);

		GameObject _touch = createGUI_Plane ("", guiLayer.gui_GUI5, new Vector2 (0, -85), guiTable.BattleFinish, 7, 23);
		_touch.transform.parent = parentobject.transform;
		_touch.AddComponent (typeof(BattleGUI_Flicker));
	}
	
	public virtual IEnumerator AskResurrect ()
	{
		GameObject parentobject = new GameObject ("AskResurrect");
		parentobject.tag = "BattleGUI";
		add_UpperGUI_Camera ().transform.parent = parentobject.transform;
	
		GameObject _grayBG = createGUI_Plane ("GrayBG", guiLayer.gui_GUI3, new Vector2 (0, 0), guiTable.Battle_BG, 93, 23);
		_grayBG.transform.parent = parentobject.transform;
		GameObject _board = createGUI_Plane ("", guiLayer.gui_GUI4, new Vector2 (-960, 0), guiTable.Battle_BG, 90, 23);
		_board.transform.parent = parentobject.transform;
		gui_Move (_board, new Vector2 (-960, 0), new Vector2 (0, 0), 0.5f);
		yield return new WaitForSeconds (0.5f);
	
		GameObject _confirm = createGUI_Plane ("button_confirm", guiLayer.gui_GUI5, pbutton_confirm_Position, guiTable.Battle_BG, 91, 23);
		_confirm.transform.parent = parentobject.transform;
		// The buttons are stored in gui_button_confirm and gui_button_cancel so other code can
		// read them, because this coroutine does not wait for a choice. The cancel button uses the
		// path_button_remove texture.
		gui_button_confirm = (BattleGUI_ButtonOnOff)_confirm.AddComponent (typeof(BattleGUI_ButtonOnOff));
		gui_button_confirm.SetTexture (path_button_confirm);
		gui_FadeInOut (_confirm, 0, 1, 0.2f);
	
		GameObject _cancel = createGUI_Plane ("button_cancel", guiLayer.gui_GUI5, pbutton_cancel_Position, guiTable.Battle_BG, 92, 23);
		_cancel.transform.parent = parentobject.transform;
		gui_button_cancel = (BattleGUI_ButtonOnOff)_cancel.AddComponent (typeof(BattleGUI_ButtonOnOff));
		gui_button_cancel.SetTexture (path_button_remove);
		gui_FadeInOut (_cancel, 0, 1, 0.2f);

		string _string = BattleString.GetString ("useResurrectItem_0");
		int _count = mBattleContorl.playerScript.CheckResurrectItem ();
		// The prompt is built as prefix, item count and suffix. For example, a count of 3 gives
		// the first string, then "3", then the second string.
		_string += _count.ToString () + BattleString.GetString ("useResurrectItem_1");
		GameObject _text = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (0, 40), _string, TextAnchor.UpperCenter, 40, getTextColor ("white"), 23);
		_text.transform.parent = parentobject.transform;
		gui_FadeInOut (_text, 0, 1, 0.2f);
	}

	//Finish Result
	public virtual void Battle_Finish (finishType _type)
	{
		// Uses zero rewards and empty strings. An empty item name skips the drop row and the fairy
		// block, so the elements.Fire argument is never read.
		StartCoroutine (Battle_Finish (_type, 0, 0, string.Empty, string.Empty, 0, elements.Fire));
	}


	public virtual IEnumerator Battle_Finish (finishType _type, int _gold, int _exp, string _itemName, string _GetFairyString, int _fairyRate, elements _fairyatkElement)
	{
		GameObject _clipper = null;
		// Every tagged overlay from earlier steps is destroyed first. rightToLeft is tagged only
		// after this sweep, so it survives this call.
		GameObject[] _BattleGUI = GameObject.FindGameObjectsWithTag ("BattleGUI");
		foreach (GameObject obj in _BattleGUI) {
			Destroy (obj);
		}
		// Background a drops in from y 640 to 0, and background b slides in from x -960 to 0, both
		// over PlayTime_MessageUpwords.
		GameObject background_a = createGUI_Plane ("", guiLayer.gui_GUI4, new Vector2 (-310, 640), guiTable.BattleFinish, 1);
		gui_Move (background_a, new Vector2 (-310, 640), new Vector2 (-310, 0), PlayTime_MessageUpwords);
		
		GameObject background_b = createGUI_Plane ("", guiLayer.gui_GUI4, new Vector2 (-960, 0), guiTable.BattleFinish, 2);
		gui_Move (background_b, new Vector2 (-960, 0), new Vector2 (0, 0), PlayTime_MessageUpwords);
		
		// Groups the title, labels and fairy icons under one root, so a single gui_Move slides
		// them all 618 units left together.
		GameObject rightToLeft = new GameObject ();
		rightToLeft.tag = "BattleGUI";
		
		int _titleId = 0;
		// Maps the result to title entries 3, 4 or 5 of the BattleFinish table. Any other
		// finishType leaves 0.
		switch (_type) {
		case finishType.battleWin:
			_titleId = 3;
			break;
		case finishType.battleLost:
			_titleId = 4;
			break;
		case finishType.escape:
			_titleId = 5;
			break;
		}
		createGUI_Plane ("", guiLayer.gui_GUI5, new Vector2 (795, 265), guiTable.BattleFinish, _titleId).transform.parent = rightToLeft.transform;
	
		GameObject text_exp = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (572, 182), BattleString.GetString ("finish_exp"), TextAnchor.UpperLeft, 40, getTextColor ("white"), 20);
		text_exp.transform.parent = rightToLeft.transform;
		gui_FadeInOut (text_exp, 0, 1, PlayTime_MessageUpwords);
		GameObject sub_exp = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (700, 182), BattleString.GetString ("finish_SubExp"), TextAnchor.UpperLeft, 24, getTextColor ("yellow"), 20);
		sub_exp.transform.parent = rightToLeft.transform;
		gui_FadeInOut (sub_exp, 0, 1, PlayTime_MessageUpwords);
	
		GameObject text_gold = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (572, 130), BattleString.GetString ("finish_gold"), TextAnchor.UpperLeft, 40, getTextColor ("white"), 20);
		text_gold.transform.parent = rightToLeft.transform;
		gui_FadeInOut (text_gold, 0, 1, PlayTime_MessageUpwords);
		GameObject sub_gold = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (660, 130), BattleString.GetString ("finish_SubGold"), TextAnchor.UpperLeft, 24, getTextColor ("yellow"), 20);
		sub_gold.transform.parent = rightToLeft.transform;
		gui_FadeInOut (sub_gold, 0, 1, PlayTime_MessageUpwords);
		GameObject text_G = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (1034, 130), "G", TextAnchor.UpperLeft, 40, getTextColor ("white"), 20);
		text_G.transform.parent = rightToLeft.transform;
		gui_FadeInOut (text_G, 0, 1, PlayTime_MessageUpwords);
	
		// A fairy drop is marked by a non-empty fairy string, and that switches the labels. The
		// drop row still appears only when an item name is given.
		bool _isFairy = (_GetFairyString != string.Empty);
		if (_itemName != string.Empty) {
			string _stringType = _isFairy ? BattleString.GetString ("finish_fairy") : BattleString.GetString ("finish_item");
			GameObject text_drop = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (572, 78), _stringType, TextAnchor.UpperLeft, 40, getTextColor ("white"), 20);
			text_drop.transform.parent = rightToLeft.transform;
			gui_FadeInOut (text_drop, 0, 1, PlayTime_MessageUpwords);
			string sub_stringType = _isFairy ? BattleString.GetString ("finish_SubFairy") : BattleString.GetString ("finish_SubItem");
			GameObject sub_drop = createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (660, 78), sub_stringType, TextAnchor.UpperLeft, 24, getTextColor ("yellow"), 20);
			sub_drop.transform.parent = rightToLeft.transform;
			gui_FadeInOut (sub_drop, 0, 1, PlayTime_MessageUpwords);
		}
	
		gui_Move (rightToLeft, new Vector2 (0, 0), new Vector2 (-618, 0), PlayTime_MessageUpwords);
	
		int player_Sex = mBattleContorl.playerScript.GetPlayer_Sex ();
		// The avatar start point depends on sex. The sprite id adds 100 for a non-zero sex: a loss
		// gives 2 for sex 0 and 102 otherwise, while a win or escape gives 1 or 101. The avatar
		// rises 650 units.
		Vector2 player_Source = (player_Sex == 0) ? new Vector2 (-237, -645) : new Vector2 (-120, -650);
		int player_Type = 1;
		switch (_type) {
		case finishType.battleWin:
			player_Type = 1;
			break;
		case finishType.battleLost:
			player_Type = 2;
			break;
		case finishType.escape:
			player_Type = 1;
			break;
		}
		GameObject player = createGUI_Plane ("player", guiLayer.gui_GUI6, player_Source, guiTable.PlayerAvatar, player_Type + ((player_Sex == 0) ? 0 : 100));
		gui_Move (player, player_Source, player_Source + new Vector2 (0, 650), PlayTime_MessageUpwords);
		yield return new WaitForSeconds (PlayTime_MessageUpwords);
	
		// The value texts appear one at a time, 0.2s apart. They are not parented to rightToLeft
		// and not tagged, so the slide does not move them.
		createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (405, 182), _exp.ToString (), TextAnchor.UpperRight, 40, getTextColor ("white"), 20);
		yield return new WaitForSeconds (0.2f);
	
		createGUI_Text ("", guiLayer.gui_GUI5, new Vector2 (405, 130), _gold.ToString (), TextAnchor.UpperRight, 40, getTextColor ("white"), 20);
		yield return new WaitForSeconds (0.2f);
	
		if (_itemName != string.Empty) {
			createGUI_Text ("", guiLayer.gui_GUI6, new Vector2 (445, 78), _itemName, TextAnchor.UpperRight, 40, getTextColor ("white"), 20);
			if (_isFairy) {
				createGUI_Plane ("", guiLayer.gui_GUI6, new Vector2 (380, -40), guiTable.BattleFinish, 8).transform.parent = rightToLeft.transform;
				GameObject _f_attribute = createGUI_Plane ("", guiLayer.gui_GUI7, new Vector2 (333, -87), guiTable.BattleFinish, 10);
				_f_attribute.transform.parent = rightToLeft.transform;
				changeTexture (_f_attribute, path_fairyElement [(int)_fairyatkElement]);
				// Rates from 1 to 5 draw that many stars at x = 356 + 18*s. For example, a rate of
				// 3 places stars at 392, 374 and 356. Rates outside that range draw none.
				if (_fairyRate >= 1 && _fairyRate <= 5) {
					for (int s = _fairyRate - 1; s >= 0; s--) {
						createGUI_Plane ("", guiLayer.gui_GUI7, new Vector2 (356 + 18 * s, -87), guiTable.BattleFinish, 11).transform.parent = rightToLeft.transform;
					}
				}
				GameObject _f_avatar = createGUI_Plane ("", guiLayer.gui_GUI5, new Vector2 (380, -40), guiTable.BattleFinish, 12);
				_f_avatar.transform.parent = rightToLeft.transform;
				changeTexture (_f_avatar, path_fairyAvatar_A + _GetFairyString + path_fairyAvatar_B);
			}
		}
	
		// Gold is passed before exp here, which is the reverse of this method's parameter order.
		// Index 0 of the level-up array is the player and 1 to 3 are the fairies. The new-skill
		// array is indexed 0 to 2 by fairy.
		yield return mBattleContorl.playerScript.Set_Exp_and_Gold (_gold, _exp);
		bool[] _LvBoolean = mBattleContorl.playerScript.Check_isLevelUp ();
		bool[] _NewSkillBoolean = mBattleContorl.playerScript.Check_isNewSkill ();
	
		bool _hadMessage = true;
		// After a loss or escape the message board always appears. After a win it appears only if
		// someone levelled up. Otherwise _clipper stays null, but no clipped text is created in
		// that case.
		if (_type == finishType.battleWin) {
			_hadMessage = (_LvBoolean [0] || _LvBoolean [1] || _LvBoolean [2] || _LvBoolean [3]);
		}

		if (_hadMessage) {
			GameObject messageBoard = createGUI_Plane ("", guiLayer.gui_GUI7, new Vector2 (-960, -190), guiTable.BattleFinish, 6);
			gui_Move (messageBoard, new Vector2 (-960, -190), new Vector2 (-142.5f, -190), PlayTime_MessageUpwords);
			yield return new WaitForSeconds (PlayTime_MessageUpwords);
			// The clip region is the board inset: shifted 3.75 left and shrunk by 7.5 in width and
			// 15 in height.
			_clipper = addClipper (messageBoard.transform.localPosition - new Vector3 (3.75f, 0, 0), messageBoard.transform.localScale - new Vector3 (7.5f, 15, 0), 0);
		}

		Vector2 _startPosition = new Vector2 (-142.5f, -220);
		Vector2 _ObjectPosition = new Vector2 ();
		if (_type == finishType.battleWin) {
			int count = 0;
			string[] fairyName = mBattleContorl.playerScript.GetFairy_Name ();
			GameObject _LvUpEffect = null;
			GameObject fairy = null;
			// Seven slots fit the most lines possible: the player's level-up, plus a level-up and
			// a new skill for each of the three fairies.
			GameObject[] textObject = new GameObject[7];
			if (_LvBoolean [0] == true) {
				textObject [0] = createGUI_Text ("", guiLayer.gui_GUI8, _startPosition, BattleString.GetString ("finish_playerName") + BattleString.GetString ("finish_LvUp"), TextAnchor.UpperCenter, 40, getTextColor ("white"), 20);
				((clipper)textObject [0].AddComponent (typeof(clipper))).SetInfo (_clipper);
				gui_FadeInOut (textObject [0], 0, 1, 0.2f);
				_ObjectPosition = new Vector2 (textObject [0].transform.localPosition.x, textObject [0].transform.localPosition.y);
				gui_Move (textObject [0], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
				// Each level-up waits until its particle object has been destroyed before moving
				// on.
				_LvUpEffect = BattleParticleManager.BattleFinishLvUp ();
				while (_LvUpEffect != null) {
					yield return null;
				}
				count += 1;
			}
			for (int i = 0; i < 3; i++) {
				if (_LvBoolean [i + 1] == true) {
					// Each fairy level-up replaces the current avatar, whether the player or an
					// earlier fairy, with that fairy's sprite. It uses the mature texture when
					// fairy_isMature is set and slides the sprite up 640.
					if (player != null) {
						Destroy (player);
					}
					if (fairy != null) {
						Destroy (fairy);
					}
					fairy = createGUI_Plane ("", guiLayer.gui_GUI6, new Vector2 (-240, -640), guiTable.FairyRelease, fairy_ID [i]);
					changeTexture (fairy, ((!fairy_isMature [i]) ? path_eFairy : path_eFairyMature) + fairy_ID [i].ToString ());
					gui_Move (fairy, new Vector2 (-240, -640), new Vector2 (-240, -640) + new Vector2 (0, 640), PlayTime_MessageUpwords);
					textObject [count] = createGUI_Text ("", guiLayer.gui_GUI8, _startPosition, fairyName [i] + BattleString.GetString ("finish_LvUp"), TextAnchor.UpperCenter, 40, getTextColor ("white"), 20);
					((clipper)textObject [count].AddComponent (typeof(clipper))).SetInfo (_clipper);
					gui_FadeInOut (textObject [count], 0, 1, 0.2f);
					// Scrolls the lines. For counts 0 and 1, every line so far rises 50. For count
					// 2, only the new line moves, rising from -270 to -220. From count 3 on, older
					// lines rise 50 while the newest rises from -270 to -220. Trace: -170, then
					// -120/-170, then -120/-170/-220.
					switch (count) {
					case 0:
					case 1:
						for (int j = 0; j <= count; j++) {
							_ObjectPosition = new Vector2 (textObject [j].transform.localPosition.x, textObject [j].transform.localPosition.y);
							gui_Move (textObject [j], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
						}
						break;
					case 2:
						_ObjectPosition = new Vector2 (textObject [2].transform.localPosition.x, textObject [2].transform.localPosition.y - 50);
						gui_Move (textObject [2], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
						break;
					case 3:
					case 4:
					case 5:
					case 6:
						for (int j = 0; j <= count; j++) {
							_ObjectPosition = new Vector2 (textObject [j].transform.localPosition.x, textObject [j].transform.localPosition.y - ((j >= count) ? 50 : 0));
							gui_Move (textObject [j], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
						}
						break;
					}
					yield return new WaitForSeconds (PlayTime_MessageUpwords);
					_LvUpEffect = BattleParticleManager.BattleFinishLvUp ();
					while (_LvUpEffect != null) {
						yield return null;
					}
					count += 1;
					// A new skill is checked only after that fairy's level-up. It uses the same
					// scroll rule and holds 0.5s longer.
					if (_NewSkillBoolean [i] == true) {
						textObject [count] = createGUI_Text ("", guiLayer.gui_GUI8, _startPosition, fairyName [i] + BattleString.GetString ("finish_newSkill"), TextAnchor.UpperCenter, 40, getTextColor ("white"), 20);
						((clipper)textObject [count].AddComponent (typeof(clipper))).SetInfo (_clipper);
						gui_FadeInOut (textObject [count], 0, 1, 0.2f);
						switch (count) {
						case 0:
						case 1:
							for (int j = 0; j <= count; j++) {
								_ObjectPosition = new Vector2 (textObject [j].transform.localPosition.x, textObject [j].transform.localPosition.y);
								gui_Move (textObject [j], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
							}
							break;
						case 2:
							_ObjectPosition = new Vector2 (textObject [2].transform.localPosition.x, textObject [2].transform.localPosition.y - 50);
							gui_Move (textObject [2], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
							break;
						case 3:
						case 4:
						case 5:
						case 6:
							for (int j = 0; j <= count; j++) {
								_ObjectPosition = new Vector2 (textObject [j].transform.localPosition.x, textObject [j].transform.localPosition.y - ((j >= count) ? 50 : 0));
								gui_Move (textObject [j], _ObjectPosition, _ObjectPosition + new Vector2 (0, 50), PlayTime_MessageUpwords);
							}
							break;
						}
						yield return new WaitForSeconds (PlayTime_MessageUpwords + 0.5f);
						count += 1;
					}
				}
			}
		} else {
			string _string = (_type == finishType.battleLost) ? "finish_lost" : "finish_escape";
			// A loss or escape shows a single line. The loss line starts 20 units higher, and both
			// rise 50.
			Vector2 _offset = (_type == finishType.battleLost) ? new Vector2 (0, 20) : new Vector2 (0, 0);
			GameObject text = createGUI_Text ("", guiLayer.gui_GUI8, _startPosition + _offset, BattleString.GetString (_string), TextAnchor.UpperCenter, 40, getTextColor ("white"), 20);
			gui_FadeInOut (text, 0, 1, 0.2f);
			gui_Move (text, _startPosition + _offset, _startPosition + _offset + new Vector2 (0, 50), PlayTime_MessageUpwords);
			yield return new WaitForSeconds (PlayTime_MessageUpwords);
		}
		
		GameObject flicker = createGUI_Plane ("", guiLayer.gui_GUI8, new Vector2 (315.5f, -287), guiTable.BattleFinish, 7);
		flicker.AddComponent (typeof(BattleGUI_Flicker));

		// This flag is set once the flickering prompt is up and the whole result screen is on
		// show.
		mBattleContorl.SetBoolean ("battleEndDisplayFinish", true);
	}

	public virtual void AngerCrystalManager ()
	{
		if (noAngerMode == true) {
			return;
		}
		// Anger is clamped to 0–500, and integer division turns it into a crystal count: 250 gives
		// 2, 499 gives 4, 700 gives 5 and negative values give 0. The difference from the current
		// crystals is added or removed one at a time. The meter is recounted only after a removal.
		int _angerValue = Mathf.Clamp (mBattleContorl.playerScript.GetPlayer_Anger (), 0, 500) / 100;
		int _count = p_AngerCrystal.Count;
		if (_angerValue == _count) {
			return;
		} 
		if (_angerValue > _count) {
			for (int i = 0; i < _angerValue - _count; i++) {
				angerCrystal_Add ();
			}
		} else {
			for (int j = 0; j < _count - _angerValue; j++) {
				angerCrystal_Del ();
			}
			pAngerMeter.ReCount ();
		}
	}
}
