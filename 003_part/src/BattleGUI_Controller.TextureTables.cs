/*
 * Holds texture-table data classes and the battle's transition coroutines. TextureTable maps one
 * (table, index) pair to a TexturePath and answers lookups only for that exact pair.
 * ShowCatchedFairyEffect stamps the screen, removes the enemy sprite, and sends a coloured halo
 * off the top of the screen. ShowTutorial shows two pages and waits each time for
 * battle_tutorials_check to be cleared elsewhere, then reports completion to battle control.
 * ShowResurrectConfirm builds the revive dialog with two buttons and the item count, and ends once
 * the fades start, without waiting for a choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class BattleGUI_Controller : MonoBehaviour {
	
	[System.Serializable]
	public class TexturePath
	{
		public guiLayer 	sLayer;
		public guiTable		sTable;
		public int 			sIndex;
		public int 			sOrderInLayer;
		public string 		texturePath;
		public string		localizedPath;
	}
	
	
	
	[System.Serializable]
	public class TextureTable
	{
		public guiTable 	sTable;
		public int 			sIndex;
		public TexturePath	sTexturePath;
		
		// 索取路徑
		public TexturePath GetTextureData(guiTable _table, int _index)
		{
			// Both table and index must match, and any other pair returns null, so callers must
			// check the result before use.
			if (sTable == _table && sIndex == _index)
				return sTexturePath;
			return null;
		}
	}
	
	
	
	//====================== 轉場與過度動畫 在這裡控制
	
	
	// 捕捉妖精動畫過度
	IEnumerator ShowCatchedFairyEffect()
	{
		//---------- 設置
		// 判斷是否為BOSS
		bool checkBoss = mBattleContorl.enemyScript.CehckEnemy_isBoss();
		
		// hit效果的原始位置
		Vector2 originalPosition = new Vector2(this.gui_Enemy.transform.localPosition.x, this.gui_Enemy.transform.localPosition.y);
		
		
		// 設置好擊中造成破片效果
		GameObject particle = BattleParticleManager.InstantiateParticleCamera();
		
		
		
		// zeh
		GameObject zeh = new GameObject("Stamp");
		zeh.tag 	= "BattleGUI";
		
		// The stamp background and text are indices 13 and 14 of the same cut-in table.
		GameObject zehBG = createGUI_Plane("BG", guiLayer.UI_3, Vector2.zero, guiTable.ExportTalk_HitCutin, 13, 22);
		zehBG.transform.parent = zeh.transform;
		

		GameObject zehText = createGUI_Plane("text", guiLayer.UI_2, Vector2.zero, guiTable.ExportTalk_HitCutin, 14, 22);
		zehText.transform.parent = zeh.transform;
		
		// 妖精播放淡出
		if (this.gui_eFairyEffect != null) gui_MoveInOut(this.gui_eFairyEffect, 1f, 2f, 0.5f );
		
		// 印章映出
		gui_MoveInOut(zeh, 2f, 1f , 0.5f );
			
		// The flashing component is added after the stamp starts moving and is given the highlight
		// texture and a waitingTime of 10.
		zehText.AddComponent(typeof (LogoFlash));
		zehText.GetComponent<LogoFlash>().SetFlashTexturePath(path_StampHilight);
		zehText.GetComponent<LogoFlash>().waitingTime = 10;
		
		
		//==========================核心過度
		
		// Boss消失
		if (checkBoss)
		{
			// A boss sprite is split into triangles before fading, and its total wait is 0.375 s.
			// A normal enemy first moves, then fades, for 0.475 s.
			SplitMeshIntoTriangles.SplitMesh(this.gui_Enemy);
			
			gui_FadeInOut(this.gui_Enemy, 1f, 0, 0.4f );
			yield return new WaitForSeconds( 0.375f );
		}
		else
		{
			gui_MoveInOut(this.gui_Enemy, 1f, 0, 0.5f );
			yield return new WaitForSeconds( 0.1f );
			
			gui_FadeInOut(this.gui_Enemy, 1f, 0, 0.4f );
			yield return new WaitForSeconds( 0.375f );
		}
		
					
		// The burst uses the position saved before the enemy moved, so it appears where the enemy
		// stood.
		BattleParticleManager.BattleCatchFairy_1(originalPosition);
		yield return new WaitForSeconds( 0.6f );
		
		
		// 出現光環
		GameObject FairyPlane = createGUI_Plane(string.Empty, guiLayer.UI_4, originalPosition, guiTable.Battle_ExportImage, 2);
		// The halo colour comes from the caught fairy's element, cast to int for the colour
		// lookup.
		FairyPlane.renderer.material.color = this.getFairyHaloColor((int)mBattleContorl.CatchedFairyElements());
		
		gui_MoveInOut(FairyPlane, 1f, 80f, 0.2f );
		yield return new WaitForSeconds( 0.2f );
		
		
		// 妖精飛向畫面上方跟飛行特效
		GameObject particle2 = BattleParticleManager.BattleCatchFairy_2(originalPosition);
		// Parenting the flight particles to the halo makes them follow it upward.
		particle2.transform.parent = FairyPlane.transform;
		
		// The halo rises by one screen height. Example: start y 0 on a 1080-pixel screen ends at y
		// 1080, above the view.
		gui_Move(FairyPlane, originalPosition, originalPosition + new Vector2(0f, Screen.height), 0.7f );
		yield return new WaitForSeconds( 0.7f );
		
		
		// 結束
		Destroy(particle);
	}
	
	
	
	// 顯示教學畫面
	IEnumerator ShowTutorial()
	{
		// 創造父物件
		GameObject showTutorial		= new GameObject("showTutorial");
		showTutorial.tag			= "BattleGUI";
		
		// 添加相機遮擋UI
		Camera tutorialCamera		= add_UpperGUI_Camera();
		tutorialCamera.transform.parent = showTutorial.transform;
		
		// 教學第一頁
		GameObject tutorialPage		= createGUI_Plane(string.Empty, guiLayer.UI_2, new Vector2(0, 0), guiTable.Battle_Tutorial, 0, 23);
		tutorialPage.transform.parent = showTutorial.transform;
		
		yield return new WaitForSeconds( 1 );
		
		// 等待點擊
		battle_tutorials_check = true;
		// Polls once per frame until other code sets battle_tutorials_check to false.
		while (battle_tutorials_check)
			yield return null;
		
		// 教學第二頁
		changeTexture(tutorialPage, textureData.GetTextureData(guiTable.Battle_Tutorial, 1).texturePath);
		
		yield return new WaitForSeconds( 1 );
		
		// 等待點擊
		battle_tutorials_check = true;
		while (battle_tutorials_check)
			yield return null;
		
		// 結束
		Destroy(showTutorial);
		// Tells battle control that both tutorial pages were dismissed.
		mBattleContorl.SetBoolean("gui_showTutorialFinish", true);
	}
	
	
	
	// 詢問是否復活
	IEnumerator ShowResurrectConfirm()
	{
		// 創造父物件
		GameObject AskResurrect		= new GameObject("AskResurrect");
		AskResurrect.tag			= "BattleGUI";
		
		// 添加相機遮擋UI
		GameObject GUI_Camera 	= add_UpperGUI_Camera().gameObject;
		GUI_Camera.transform.parent = AskResurrect.transform;
		
		
		// 創造黑漆漆背景
		GameObject GrayBG		= createGUI_Plane("GrayBG", guiLayer.UI_3, new Vector2(0, 0), guiTable.useItem, 93, 23);
		GrayBG.transform.parent = AskResurrect.transform;
		
		// 創造復活確認面板
		GameObject MenuBG		= createGUI_Plane(string.Empty, guiLayer.UI_2, new Vector2(-960, 0), guiTable.useItem, 90, 23);
		MenuBG.transform.parent	= AskResurrect.transform;
		
		// Slides the panel in from x -960 to centre over 0.5 s, and the wait that follows matches
		// that time.
		gui_Move(MenuBG, new Vector2(-960, 0), new Vector2(0, 0), 0.5f );
		
		
		yield return new WaitForSeconds( 0.5f );
		
		
		
		// 創造按鈕
		GameObject ConButton = createGUI_Plane("button_confirm", guiLayer.UI_1, pbutton_confirm_Position, guiTable.useItem, 91, 23);
		ConButton.transform.parent = AskResurrect.transform;
		
		// The buttons are kept in fields so other code can read their state after this coroutine
		// ends.
		gui_button_confirm = (BattleGUI_ButtonOnOff) ConButton.AddComponent(typeof(BattleGUI_ButtonOnOff));
	
		gui_button_confirm.SetTexture(path_button_confirm);
			
		
		GameObject RemoveButton = createGUI_Plane("button_cancel", guiLayer.UI_1, pbutton_cancel_Position, guiTable.useItem, 92, 23);
		RemoveButton.transform.parent = AskResurrect.transform;
		
		gui_button_cancel = (BattleGUI_ButtonOnOff) RemoveButton.AddComponent(typeof(BattleGUI_ButtonOnOff));
		
		gui_button_cancel.SetTexture(path_button_remove);
		
		// ==== 顯示 按鈕
		gui_FadeInOut(ConButton, 0, 1f, 0.2f );
		gui_FadeInOut(RemoveButton, 0, 1f, 0.2f );
		
		
		// 創造文字
		string tr_askResurrect = BattleString.GetString("useResurrectItem_0");
		
		// 取得道具數
		int ItemCount = mBattleContorl.playerScript.CheckResurrectItem();
		
		// The count sits between two localized pieces, for example useResurrectItem_0 + "3" +
		// useResurrectItem_1.
		tr_askResurrect += ItemCount.ToString() + BattleString.GetString("useResurrectItem_1");

		
		GameObject Text			= createGUI_Text(string.Empty, guiLayer.UI_1, new Vector2(0, 40), tr_askResurrect , TextAnchor.UpperCenter, 40, getTextColor("white") , 23);
		Text.transform.parent	= AskResurrect.transform;
		
		// 流程控制
		gui_FadeInOut(Text, 0, 1f, 0.2f );
	}

}
