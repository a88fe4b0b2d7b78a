/*
 * Battle GUI coroutines that stage the twin enemy attack, player resurrection, fairy combo
 * cut-ins, player stat buffs, anomaly removal and enemy stone status. Every step runs as a Unity
 * coroutine and chains sub-steps with yield return StartCoroutine, so each animation, flash or
 * message finishes before the next begins. The cut-ins share the gui_Fcombo, gui_Fairy and
 * gui_Fairy_Cliper arrays: clippers are created lazily and kept, while flow components are added
 * per run and destroyed after recoverCombo. The buff coroutines play a particle effect, wait,
 * flash and show a message before changing player state.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class: BattleGUI_Controller
/// Version: 1.00
/// Description: 顯示戰鬥GUI画面
/// </summary>
public partial class BattleGUI_Controller : MonoBehaviour
{
	/// <summary>
	/// Runs its four stages strictly in order: move in, the twin-specific effect, a flash, then hit
	/// resolution with the same _hit flag.
	/// </summary>
	public IEnumerator enemyAttack_Twins(int _type, bool _hit)
	{
		yield return StartCoroutine(enemyMoveIn());
		yield return StartCoroutine(enemyAttackEffect_Twins(_type, _hit));
		yield return StartCoroutine(flash(0));
		yield return StartCoroutine(atk_Hit(_hit, 0));
	}

	public IEnumerator playerResurrect()
	{
		GameObject resurrectEffect = BattleParticleManager.PlayerResurrect();
		// The gray plane is parented to the resurrect effect, so destroying the effect also
		// destroys the plane.
		createGUI_Plane("grayPlane", guiLayer.Player, Vector2.zero, guiTable.Dummy, 97, 20).transform.parent = resurrectEffect.transform;
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(flash(0));
		// Finishes only once the effect GameObject has been destroyed; Unity's overloaded ==
		// reports a destroyed object as null.
		while (resurrectEffect != null)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Maps each two-element combination to a command byte for fairyComboCutIn_Two; any combine
	/// value not listed here shows nothing and ends at once.
	/// </summary>
	public IEnumerator fairyComboCutIn(pMotion _motion)
	{
		combine comboType = _motion.combine_Type;
		if (comboType == combine.Lightning_Iron)
		{
			// Each command's set bits match the fairy slots chosen below: 3 (binary 011) gives
			// slots 0 and 1, 6 (110) slots 1 and 2, 5 (101) slots 2 and 0.
			yield return StartCoroutine(fairyComboCutIn_Two(3, _motion.show));
		}
		else if (comboType == combine.Iron_Fire)
		{
			yield return StartCoroutine(fairyComboCutIn_Two(6, _motion.show));
		}
		else if (comboType == combine.Lightning_Fire)
		{
			yield return StartCoroutine(fairyComboCutIn_Two(5, _motion.show));
		}
		else if (comboType == combine.Lightning_Iron_Fire)
		{
			yield return StartCoroutine(fairyComboCutIn_Three(_motion.show));
		}
	}

	public IEnumerator fairyComboCutIn_Two(byte _command, int _id)
	{
		elements[] fairyElements = mBattleContorl.playerScript.GetFairy_AtkElement();
		int first = 0;
		int second = 0;
		// Any other command leaves both first and second at 0, so the same fairy slot would be
		// used for both sides.
		if (_command == 3)
		{
			first = 0;
			second = 1;
		}
		else if (_command == 6)
		{
			first = 1;
			second = 2;
		}
		else if (_command == 5)
		{
			first = 2;
			second = 0;
		}
		// The element bands travel diagonally, the left one entering from the lower left and
		// leaving to the upper right, with the right one mirrored; each fairy starts at its band's
		// exit point, so band and fairy slide in from opposite corners.
		Vector2 leftStart = new Vector2(-936f, -1066f);
		Vector2 leftCenter = new Vector2(-320f, 0f);
		Vector2 leftEnd = new Vector2(296f, 1066f);
		Vector2 rightStart = new Vector2(936f, 1066f);
		Vector2 rightCenter = new Vector2(320f, 0f);
		Vector2 rightEnd = new Vector2(-296f, -1066f);
		float moveInTime = 0.4f;
		float moveOutTime = 0.5f;
		// Retextures the combo label with the motion's show id, placed at the same y of -200 that
		// gui_Fcombo[0] slides to.
		reAdjustTextureData(gui_Fcombo[1], guiTable.BattleFun, _id, 35, new Vector2(0f, -200f));
		// The fairy's attack element, cast to int, indexes the element texture path table.
		changeTexture(gui_Fcombo[2], path_fairyComboElement[(int)fairyElements[first]]);
		changeTexture(gui_Fcombo[3], path_fairyComboElement[(int)fairyElements[second]]);
		// Flow components are added on every run and destroyed at the end, after recoverCombo.
		BattleGUI_MaterialFlow leftFlow = (BattleGUI_MaterialFlow)gui_Fcombo[2].AddComponent(typeof(BattleGUI_MaterialFlow));
		BattleGUI_MaterialFlow rightFlow = (BattleGUI_MaterialFlow)gui_Fcombo[3].AddComponent(typeof(BattleGUI_MaterialFlow));
		// Reverses only the right band's flow, so the two bands scroll in opposite directions.
		rightFlow.SetDirection(true);
		gui_Move(gui_Fcombo[0], new Vector2(-1060f, -200f), new Vector2(0f, -200f), moveInTime);
		gui_MoveInOut(gui_Fcombo[1], 2f, 1f, moveInTime);
		gui_Move(gui_Fcombo[2], leftStart, leftCenter, moveInTime);
		gui_Move(gui_Fcombo[3], rightStart, rightCenter, moveInTime);
		gui_Move(gui_Fairy[first], leftEnd, leftCenter, moveInTime);
		gui_Move(gui_Fairy[second], rightEnd, rightCenter, moveInTime);
		// Clippers are created once and reused by later cut-ins; slots 0 and 1 serve the two-fairy
		// layout and slots 2 to 4 the three-fairy layout.
		if (gui_Fairy_Cliper[0] == null)
		{
			gui_Fairy_Cliper[0] = addClipper(new Vector3(-320f, 0f, 0f), new Vector3(1100f, 560f, 0f), 60);
		}
		if (gui_Fairy_Cliper[1] == null)
		{
			gui_Fairy_Cliper[1] = addClipper(new Vector3(320f, 0f, 0f), new Vector3(1100f, 560f, 0f), 60);
		}
		((clipper_forFairyTexture)gui_Fairy[first].AddComponent(typeof(clipper_forFairyTexture))).SetInfo(gui_Fairy_Cliper[0], 0);
		((clipper_forFairyTexture)gui_Fairy[second].AddComponent(typeof(clipper_forFairyTexture))).SetInfo(gui_Fairy_Cliper[1], 1);
		addAudio(gui_Fcombo[0], "comboShow");
		// A 0.9 second hold covers the 0.4 second move-in and then keeps the composed frame still
		// for 0.5 seconds.
		yield return new WaitForSeconds(0.9f);
		gui_Move(gui_Fcombo[2], leftCenter, leftEnd, moveOutTime);
		gui_Move(gui_Fcombo[3], rightCenter, rightEnd, moveOutTime);
		// Fairies zoom from scale 1 to 5 while fading out over the same 0.5 seconds.
		gui_MoveInOut(gui_Fairy[first], 1f, 5f, moveOutTime);
		gui_MoveInOut(gui_Fairy[second], 1f, 5f, moveOutTime);
		gui_FadeInOut(gui_Fairy[first], 1f, 0, moveOutTime);
		gui_FadeInOut(gui_Fairy[second], 1f, 0, moveOutTime);
		gui_FadeInOut(gui_Fcombo[0], 1f, 0, moveOutTime);
		gui_MoveInOut(gui_Fcombo[1], 1f, 3f, moveOutTime);
		gui_FadeInOut(gui_Fcombo[1], 1f, 0, moveOutTime);
		// Waiting 0.6 seconds, longer than the 0.5 second move-out, lets every tween end before
		// recoverCombo resets the combo GUI.
		yield return new WaitForSeconds(0.6f);
		recoverCombo();
		UnityEngine.Object.Destroy(leftFlow);
		UnityEngine.Object.Destroy(rightFlow);
	}

	public IEnumerator fairyComboCutIn_Three(int _id)
	{
		elements[] fairyElements = mBattleContorl.playerScript.GetFairy_AtkElement();
		// Three vertical columns at x -320, 0 and 320: the outer bands rise from below and the
		// middle one drops from above, while each fairy enters from the opposite end of its
		// column.
		Vector2 leftStart = new Vector2(-320f, -1070f);
		Vector2 leftCenter = new Vector2(-320f, 0f);
		Vector2 leftEnd = new Vector2(-320f, 1070f);
		Vector2 middleStart = new Vector2(0f, 1070f);
		Vector2 middleCenter = new Vector2(0f, 0f);
		Vector2 middleEnd = new Vector2(0f, -1070f);
		Vector2 rightStart = new Vector2(320f, -1070f);
		Vector2 rightCenter = new Vector2(320f, 0f);
		Vector2 rightEnd = new Vector2(320f, 1070f);
		float moveInTime = 0.4f;
		float moveOutTime = 0.5f;
		reAdjustTextureData(gui_Fcombo[1], guiTable.BattleFun, _id, 35, new Vector2(0f, -200f));
		changeTexture(gui_Fcombo[4], path_fairyComboElement[(int)fairyElements[0]]);
		changeTexture(gui_Fcombo[5], path_fairyComboElement[(int)fairyElements[1]]);
		changeTexture(gui_Fcombo[6], path_fairyComboElement[(int)fairyElements[2]]);
		BattleGUI_MaterialFlow leftFlow = (BattleGUI_MaterialFlow)gui_Fcombo[4].AddComponent(typeof(BattleGUI_MaterialFlow));
		BattleGUI_MaterialFlow middleFlow = (BattleGUI_MaterialFlow)gui_Fcombo[5].AddComponent(typeof(BattleGUI_MaterialFlow));
		// Only the middle band's flow is reversed, matching its opposite travel direction.
		middleFlow.SetDirection(true);
		BattleGUI_MaterialFlow rightFlow = (BattleGUI_MaterialFlow)gui_Fcombo[6].AddComponent(typeof(BattleGUI_MaterialFlow));
		gui_Move(gui_Fcombo[0], new Vector2(-1060f, -200f), new Vector2(0f, -200f), moveInTime);
		gui_MoveInOut(gui_Fcombo[1], 2f, 1f, moveInTime);
		gui_Move(gui_Fcombo[4], leftStart, leftCenter, moveInTime);
		gui_Move(gui_Fcombo[5], middleStart, middleCenter, moveInTime);
		gui_Move(gui_Fcombo[6], rightStart, rightCenter, moveInTime);
		gui_Move(gui_Fairy[0], leftEnd, leftCenter, moveInTime);
		gui_Move(gui_Fairy[1], middleEnd, middleCenter, moveInTime);
		gui_Move(gui_Fairy[2], rightEnd, rightCenter, moveInTime);
		if (gui_Fairy_Cliper[2] == null)
		{
			// The three clippers are 320 wide, one per column, unlike the 1100-wide halves of the
			// two-fairy layout.
			gui_Fairy_Cliper[2] = addClipper(new Vector3(-320f, 0f, 0f), new Vector3(320f, 640f, 0f), 0);
		}
		if (gui_Fairy_Cliper[3] == null)
		{
			gui_Fairy_Cliper[3] = addClipper(new Vector3(0f, 0f, 0f), new Vector3(320f, 640f, 0f), 0);
		}
		if (gui_Fairy_Cliper[4] == null)
		{
			gui_Fairy_Cliper[4] = addClipper(new Vector3(320f, 0f, 0f), new Vector3(320f, 640f, 0f), 0);
		}
		((clipper_forFairyTexture)gui_Fairy[0].AddComponent(typeof(clipper_forFairyTexture))).SetInfo(gui_Fairy_Cliper[2], 0);
		((clipper_forFairyTexture)gui_Fairy[1].AddComponent(typeof(clipper_forFairyTexture))).SetInfo(gui_Fairy_Cliper[3], 1);
		((clipper_forFairyTexture)gui_Fairy[2].AddComponent(typeof(clipper_forFairyTexture))).SetInfo(gui_Fairy_Cliper[4], 2);
		addAudio(gui_Fcombo[0], "comboShow");
		yield return new WaitForSeconds(0.9f);
		gui_Move(gui_Fcombo[4], leftCenter, leftEnd, moveOutTime);
		gui_Move(gui_Fcombo[5], middleCenter, middleEnd, moveOutTime);
		gui_Move(gui_Fcombo[6], rightCenter, rightEnd, moveOutTime);
		gui_MoveInOut(gui_Fairy[0], 1f, 5f, moveOutTime);
		gui_MoveInOut(gui_Fairy[1], 1f, 5f, moveOutTime);
		gui_MoveInOut(gui_Fairy[2], 1f, 5f, moveOutTime);
		gui_FadeInOut(gui_Fairy[0], 1f, 0, moveOutTime);
		gui_FadeInOut(gui_Fairy[1], 1f, 0, moveOutTime);
		gui_FadeInOut(gui_Fairy[2], 1f, 0, moveOutTime);
		gui_FadeInOut(gui_Fcombo[0], 1f, 0, moveOutTime);
		gui_MoveInOut(gui_Fcombo[1], 1f, 3f, moveOutTime);
		gui_FadeInOut(gui_Fcombo[1], 1f, 0, moveOutTime);
		yield return new WaitForSeconds(0.6f);
		recoverCombo();
		UnityEngine.Object.Destroy(leftFlow);
		UnityEngine.Object.Destroy(middleFlow);
		UnityEngine.Object.Destroy(rightFlow);
	}

	public IEnumerator playerAtkUp(pMotion _motion)
	{
		BattleParticleManager.PlayerAtkUp(_motion.show);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_AtkUp"), 0));
		// The rate is read before the new buff is set, so the buff entry is added only while the
		// rate still equals 1.
		if (mBattleContorl.playerScript.GetPlayer_AtkBuffRate() == 1)
		{
			buffManager.AddBuff_Player(buff.Player_AtkUpBuff);
		}
		combine comboType = _motion.combine_Type;
		// Single-element motions set the fairy buff; every other combination sets the combine
		// buff.
		if (comboType == combine.Lightning || comboType == combine.Iron || comboType == combine.Fire)
		{
			mBattleContorl.playerScript.SetAtkBuff_Fairy(_motion.actionEffect);
		}
		else
		{
			mBattleContorl.playerScript.SetAtkBuff_Combine(_motion.actionEffect);
		}
	}

	public IEnumerator playerDefUp(pMotion _motion)
	{
		BattleParticleManager.PlayerDefUp(_motion.show);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));
		// Same sequence as playerAtkUp, applied to defense.
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_DefUp"), 0));
		if (mBattleContorl.playerScript.GetPlayer_DefBuffRate() == 1)
		{
			buffManager.AddBuff_Player(buff.Player_DefUpBuff);
		}
		combine comboType = _motion.combine_Type;
		if (comboType == combine.Lightning || comboType == combine.Iron || comboType == combine.Fire)
		{
			mBattleContorl.playerScript.SetDefBuff_Fairy(_motion.actionEffect);
		}
		else
		{
			mBattleContorl.playerScript.SetDefBuff_Combine(_motion.actionEffect);
		}
	}

	public IEnumerator playerCriUp(pMotion _motion)
	{
		BattleParticleManager.PlayerCriUp(_motion.show);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));
		// Same sequence as playerAtkUp, applied to critical rate.
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pBuff_CriUp"), 0));
		if (mBattleContorl.playerScript.GetPlayer_CriBuffRate() == 1)
		{
			buffManager.AddBuff_Player(buff.Player_CriUpBuff);
		}
		combine comboType = _motion.combine_Type;
		if (comboType == combine.Lightning || comboType == combine.Iron || comboType == combine.Fire)
		{
			mBattleContorl.playerScript.SetCriBuff_Fairy(_motion.actionEffect);
		}
		else
		{
			mBattleContorl.playerScript.SetCriBuff_Combine(_motion.actionEffect);
		}
	}

	public IEnumerator playerAnomalyRemove(pMotion _motion)
	{
		BattleParticleManager.PlayerAnomalyRemove(_motion.show);
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(flash(0));
		yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("pReAnomaly"), 0));
		// The anomaly is cleared only after the message has finished.
		mBattleContorl.playerScript.SetAnomaly_Remove();
	}

	public IEnumerator enemyStone(float _anomaly)
	{
		// The cast truncates toward zero, so 2.7 gives 2 stone counts, and any value below 1,
		// including negatives, does nothing.
		int stoneCount = (int)_anomaly;
		if (stoneCount > 0)
		{
			// The message finishes before the stone count and buff entry are applied.
			yield return StartCoroutine(Add_BattleGUIMessage(BattleString.GetString("stoneAtk_Hit"), 4));
			mBattleContorl.enemyScript.SetEnemy_Stone(stoneCount);
			buffManager.AddBuff_Enemy(buff.Enemy_Stone);
		}
	}
}
