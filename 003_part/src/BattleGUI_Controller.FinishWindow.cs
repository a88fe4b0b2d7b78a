/*
 * Builds and shows the end-of-battle result window, then leaves the battle scene. OnFinishWindow
 * first waits, playing the fairy-capture effect when the caller's type is beCatch, then builds one
 * reward string from the item, teach book, gold, morale and capture details. It places a camera,
 * background, tip, frame and two texts under a parent object tagged BattleGUI and fades that
 * parent in. After three seconds it asks AIBattleController to load the scene registered for the
 * current scene type; on a loss this wait runs in WaitForGameFinish instead. WaitClick is a
 * separate wait loop ended by DetectClickUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class BattleGUI_Controller : MonoBehaviour 
{

	
	// ==========================================
	// =================積分處理
	// ==========================================
	// 戰鬥完性質
	public enum finishType
	{
		victory = 0,		// 一般勝利
		victoryBoss = 1,	// 打倒關卡Boss
		beCatch = 2,		// 徵服邪靈
		eliminate = 3,		// 殲滅邪靈戰
		lose = 4,			// 全滅
		escapeBattle = 5,	// 逃亡
	}
	
	
	
	// 進入遊戲完成動畫
	IEnumerator OnFinishWindow(finishType _type, int _gold , int _exp, string _itemName, string _GetFairyString , int _fairyRate, elements _fairyatkElement)
	{
		// 先判斷是否要有捕捉邪靈動畫
		if (_type == finishType.beCatch)
		{
			// 有動畫等待後延遲
			yield return StartCoroutine( ShowCatchedFairyEffect() );
			
			// The capture effect already takes its own time, so only 0.5 s is added here, against
			// 1.5 s when there is no effect.
			yield return new WaitForSeconds( 0.5f );
			
			
		}
		// 沒動畫直接延遲
		else
		{
			yield return new WaitForSeconds( 1.5f );
		}
		
		
		
		// ================================判斷是否有給予道具
		string getTR = string.Empty;
		
		// 更新獲得道具
		if (_itemName != string.Empty )
		{
			getTR += BattleString.GetString("gui_battleFin_item_0");
			getTR += _itemName;
		}
		
		
		// ================================判斷是否有Teach的道具
		// 判斷是否有獲得Teach道具
		
		if ( mBattleContorl.userData.checkGetTeachBook() )
		{
			// 包活空格
			if (getTR != string.Empty )
				getTR += "    ";
			
			getTR += BattleString.GetString("gui_battleFin_item_2");
			
		}
		
		
		// The newline is added only when an item or teach-book line exists, so the gold line
		// starts the text otherwise. Example: item "X", teach book, gold 100, exp 20 gives
		// item_0+"X"+"    "+item_2+"\n"+item_1+"100\n"+item_3+"20".
		if (getTR != string.Empty )
			getTR += "\n";
		
		
		// 更新 獲得金錢
		getTR += BattleString.GetString("gui_battleFin_item_1");
		getTR += _gold.ToString() + "\n";
		
		
		// 更新 獲得士氣
		getTR += BattleString.GetString("gui_battleFin_item_3");
		getTR += _exp.ToString();
		
		
		
		// 是否捕捉成妖精
		if (_type == finishType.beCatch)
		{
			// The fairy string joins the morale line after a comma, and the rate and element
			// follow on the next line.
			getTR += "," + _GetFairyString +"\n";
			
			
			
			// 更新機率
			getTR += BattleString.GetString("gui_battleFin_fairy_camp");
			getTR += _fairyRate.ToString();
			
			// 更新屬性
			getTR += "，" + BattleString.GetString("gui_battleFin_fairy_attr");
			getTR += getElementsString(_fairyatkElement);
		}

		
		// 建立父物件
		GameObject game_windowFin		= new GameObject("game_windowFin");
				game_windowFin.tag		= "BattleGUI";
		
		// 相機遮擋UI
		GameObject windowFin_camera 	= add_UpperGUI_Camera().gameObject;
				windowFin_camera.transform.parent = game_windowFin.transform;
		
		
		// 建立背景 遊戲提示(包含結束條件等等)
		
		// 背景
		GameObject windowBG		= createGUI_Plane(string.Empty, guiLayer.UI_3, new Vector2(0, 0) , guiTable.Battle_GetBattleFinish, 45);
				windowBG.transform.parent = game_windowFin.transform;
		
		// 文字
		GameObject windowTips	= createGUI_Text("Actor_guiFmessage", guiLayer.UI_1, new Vector2(0, 0), "", TextAnchor.MiddleCenter, 40, new Color(1, 1, 1 , 0) );
				windowTips.transform.parent = game_windowFin.transform;
		
		// 根據狀態設定文字
		string tips_TR = string.Empty;
		// The tip and the lose checks below use the state from battle control, not the _type
		// passed in.
		finishType state = mBattleContorl.checkBattleEndType();
		
		// escapeBattle has no case here, so it leaves tips_TR empty, as lose does.
		switch(state)
		{
			case finishType.victory: 		tips_TR = BattleString.GetString("FinishTips_0");		break;	// "已經殲滅所有邪靈"
			case finishType.victoryBoss: 	tips_TR = BattleString.GetString("FinishTips_1");		break;	// "已經打倒Boss"
			case finishType.beCatch: 		tips_TR = BattleString.GetString("FinishTips_2");		break;	// "成功捕捉妖精"
			case finishType.eliminate: 		tips_TR = BattleString.GetString("FinishTips_3");		break;	// "已淨化所有妖精"
			case finishType.lose:			break; // 因為跳其他畫面，所以這不會出現
				
		}
		
		windowTips.guiText.text = tips_TR;
		
		
		
		// 更正物件的大小, 根據結果
		GameObject finishFrame = null ;
		
		finishFrame = this.createGUI_Plane(string.Empty, guiLayer.UI_2, new Vector2(0, 0), guiTable.Battle_GetBattleFinish, 0);
				
				finishFrame.transform.parent = game_windowFin.transform;
		
		
		
		// 創造 結束條件
		
		// 勝利 or 淪亡
		GameObject finishText_1 = createGUI_Text(string.Empty, guiLayer.UI_0, new Vector2(0, 0), string.Empty, TextAnchor.MiddleCenter, 30, getTextColor("white"));
				finishText_1.transform.parent = game_windowFin.transform;
		
		if (state == finishType.lose)
			finishText_1.guiText.text = BattleString.GetString("gui_battleFin_GameOver");
		else	
			finishText_1.guiText.text = BattleString.GetString("gui_battleFin_bingo");
		
		
		// 獲得道具、道具數量、金錢數量、提昇士氣 港譯為純文字
		GameObject finishText_2 = createGUI_Text(string.Empty, guiLayer.UI_0, new Vector2(0, -200), getTR, TextAnchor.MiddleCenter, 30, getTextColor("white"));
				finishText_2.transform.parent = game_windowFin.transform;
		
		
		
		// 顯示
		
		gui_FadeInOut(game_windowFin, 0, 1f , 0.5f );
		
		// Any earlier wait is stopped first, so only one delayed scene change stays pending.
		if (state == finishType.lose)
		{
			// 協程流程: 等待按鈕 if it Lose
			if (wait_GameFinis != null)
				StopCoroutine(wait_GameFinis);
			wait_GameFinis = StartCoroutine(WaitForGameFinish() );
		}
		else
		{
			// 關閉MovieTexture
			removeMovieTexture();
			
			yield return new WaitForSeconds( 3 );
			
			// The target scene is looked up by indexing sceneList with the current scene type, so
			// that type must be a valid index.
			fairy.ai.AIBattleController mAIBattleController = GameObject.Find("AIBattleController").GetComponent<fairy.ai.AIBattleController>();
			mAIBattleController.sceneChange(mAIBattleController.sceneList[mAIBattleController.getNowSceneType()]);
			yield return null;
		}
		
		
						
	}
	
	
	
	
	// 協程流程: 等待結束遊戲按鈕
	Coroutine wait_GameFinis;
	
	/// <summary>
	/// Runs on a loss, with the same three-second delay and the same scene change as the victory
	/// branch.
	/// </summary>
	IEnumerator WaitForGameFinish()
	{
		removeMovieTexture();
		
		yield return new WaitForSeconds( 3 );

		fairy.ai.AIBattleController mAIBattleController = GameObject.Find("AIBattleController").GetComponent<fairy.ai.AIBattleController>();
		mAIBattleController.sceneChange(mAIBattleController.sceneList[mAIBattleController.getNowSceneType()]);
	}
	

	//============================================點擊計數程式碼
	// 判斷是否為點擊
	private bool detectClicks = false;
	
	/// <summary>
	/// Setting this flag ends the WaitClick loop on its next pass.
	/// </summary>
	void DetectClickUp()
	{
		detectClicks = true;
		
	}
	

	/// <summary>
	/// Waits until detectClicks is set or the screen reports no touch. While the player manager
	/// shows a state other than shiftToBorn, done or halfDeath, the 15-second countdown is reset.
	/// </summary>
	IEnumerator WaitClick()
	{
		
		// 新開酷炫的來等待點擊取代原本的stage流程
		
	
		
		// 開放點擊跳出計數
		detectClicks = false;
		bool	showTips			= false;
		float	WaitingTime			= 15 ;

		TouchInput.Reset();
			
		while (!detectClicks)
		{
			// 切出去就跳出來
			if (TouchInput.screenTouched == false)
				detectClicks = true;
		
			// 等待
			if (!showTips)
			{
				yield return null;
				// Each pass waits one frame and subtracts that frame's time, so 15 counts roughly
				// seconds.
				WaitingTime -= Time.deltaTime;
			}
			
			
			// 如果已經超過時間則更新
			if (WaitingTime <= 0)
			{
				// 只顯示一次
				showTips = !showTips;
			}
			
			
			// 如果沒有顯示, 則在播放動畫的過程中繼續等待
			if (!showTips)
			{

				playState nowState = mObject_playerManager.getPlayState();
				
				// 等待的時候，如果有動畫的話，重新倒數時間
				if (nowState != playState.shiftToBorn && nowState != playState.done && nowState != playState.halfDeath)
				{
					WaitingTime = 15;
					// The extra frame wait keeps the loop from spinning while an animation plays.
					yield return 0;
				}
				
			}
			
			
		}	
	}
}
