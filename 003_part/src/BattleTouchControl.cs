/*
 * Turns touches, or left mouse clicks in the editor, into battle commands during two
 * BattleController steps. In DeathCheck a button is latched while any finger is over its rect and
 * unlatched by a coroutine once no finger has covered it for the wait time; when all fingers lift,
 * the latched buttons become one commandType and getInput is raised. In Resurrect, lifting over
 * button 0 or 1 tells the controller whether to resurrect. Callers read the command through
 * IsTouch and ReturnCommand and clear it with Reset or Touch_On.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BattleTouchControl : MonoBehaviour {
	
	//System Parameters************************
	public BattleController mBattleContorl;
	public int fingerCount = 0;
	/// <summary>
	/// Latched state of the on-screen buttons; it is replaced by a fresh all-false array on each
	/// frame no finger is down, after being read.
	/// </summary>
	public bool[] touchButton = new bool[6]; // up,right,left,escape,bag,pass
	//----------------------------
	public byte commandType = 0;
	public bool getInput = false;
	//----------------------------
	string[] funName = new string[]{"b0","b1","b2","b3","b4","b5"};
	float bottonOffWaitTime = 0.5f;
	//*****************************************
	public virtual void Start()
	{
		mBattleContorl = GameObject.Find("BattleSystem").GetComponent("BattleController") as BattleController;
	}
	public virtual void Update()
	{
		
		//死亡時畫面更新(有可能檢測到輸入並中止畫面轉移)
		if( battleStep.DeathCheck == mBattleContorl.mainBallteStep )
		{
			fingerCount = getTouchOrMouseInput();
			if(fingerCount > 0)
			{
				for(int _index=0; _index<BattleController.rect_TouchButton.Length; _index++)
				{
					// Inactive buttons are skipped, so they can neither latch nor start their
					// release coroutine.
					if(buttonActive(_index)==false) continue;
					//----------
					bool[] _fingersTouchRectButton = new bool[fingerCount];
					bool _check = false;
					for(int i=0; i<fingerCount; i++) {
						Vector2 _fingerPos = Vector2.zero;
						if(fingerCount > 1)
						{
							// Screen positions count y from the bottom while the button rects
							// count it from the top, hence the flip; with one finger the mouse
							// position is used instead of a touch.
							_fingerPos = new Vector2(Input.touches[i].position.x,Screen.height - Input.touches[i].position.y);
						}
						else
						{
							_fingerPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
						}
						_fingersTouchRectButton[i] = BattleController.rect_TouchButton[_index].Contains(_fingerPos);
						bool _touch = _check;
						if(_check==false) _touch = _fingersTouchRectButton[i];
						// This keeps _check true once any finger has hit the rect, i.e. an OR over
						// all fingers.
						_check = _touch;
					}
					//按下按鈕
					if(_check==true)
					{
						touchButton[_index] = true;
						// Coroutines are started and stopped by method name, which is why funName
						// lists b0 to b5; stopping cancels a pending unlatch.
						StopCoroutine(funName[_index]);
					}
					else StartCoroutine(funName[_index]);
				}
				
			}
			// The command is decided on a frame with no fingers down, from the buttons still
			// latched; with none latched, commandType and getInput keep their earlier values.
			if(fingerCount == 0)
			{
				// Pass beats bag, which beats escape, which beats the three fairy buttons.
				if(touchButton[5])
				{
					commandType = (byte)16;
					getInput = true;
				}
				else if(touchButton[4])
				{
					commandType = (byte)32;
					getInput = true;
				}
				else if(touchButton[3])
				{
					commandType = (byte)8;
					getInput = true;
				}
				else if(touchButton[0] ||touchButton[1]||touchButton[2])
				{
					// Fairy buttons combine as bits 1, 2 and 4 (the sets never overlap, so XOR
					// acts as OR), e.g. up plus left gives 5; 8, 16 and 32 stay for escape, pass
					// and bag.
					commandType = (byte)((touchButton[0]?1:0)^(touchButton[1]?2:0)^(touchButton[2]?4:0));
					getInput = true;
				}
				
				touchButton = new bool[touchButton.Length];
			}
		}
		
		
		//復活選擇
		if(battleStep.Resurrect == mBattleContorl.mainBallteStep)
		{
			fingerCount = getTouchOrMouseInput();
			if(fingerCount > 0)
			{
				//----------
				Vector2 _fingerPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
				// Only the mouse position is tested here, and each index also addresses
				// touchButton and funName, so rect_TouchButton2 may hold at most six rects.
				for(int _index=0; _index<BattleController.rect_TouchButton2.Length; _index++)
				{
					touchButton[_index] = BattleController.rect_TouchButton2[_index].Contains(_fingerPos);
					//-------------
					if(touchButton[_index]) StopCoroutine(funName[_index]);
					else StartCoroutine(funName[_index]);
				}
			}
			if(fingerCount == 0)
			{
				// Button 0 chooses to resurrect and button 1 declines; either one ends the choice.
				if(touchButton[0])
				{
					mBattleContorl.SetBoolean("resurrectFinish",true);
					mBattleContorl.SetBoolean("isResurrect",true);
				}
				else if(touchButton[1])
				{
					mBattleContorl.SetBoolean("resurrectFinish",true);
					mBattleContorl.SetBoolean("isResurrect",false);
				}
				touchButton = new bool[touchButton.Length];
			}
		}
		
	}//--
	
	//按鈕上彈恢復**************************************
	public IEnumerator b0()
	{
		yield return new WaitForSeconds(bottonOffWaitTime);
		touchButton[0] = false;
	}//--
	public IEnumerator b1()
	{
		yield return new WaitForSeconds(bottonOffWaitTime);
		touchButton[1] = false;
	}//--
	public IEnumerator b2()
	{
		yield return new WaitForSeconds(bottonOffWaitTime);
		touchButton[2] = false;
	}//--
	public IEnumerator b3()
	{
		// The escape, bag and pass buttons reset in half the time of the fairy buttons.
		yield return new WaitForSeconds(bottonOffWaitTime*0.5f);
		touchButton[3] = false;
	}//--
	public IEnumerator b4()
	{
		yield return new WaitForSeconds(bottonOffWaitTime*0.5f);
		touchButton[4] = false;
	}//--
	public IEnumerator b5()
	{
		yield return new WaitForSeconds(bottonOffWaitTime*0.5f);
		touchButton[5] = false;
	}//--
	//************************************************
	
	public virtual int getTouchOrMouseInput()
	{
		int fingerCount = 0;
		// In the editor a held left mouse button counts as one finger.
		if(Application.isEditor) fingerCount = (Input.GetMouseButton(0) == true) ? 1 : 0;
		else fingerCount = Input.touchCount;
		return fingerCount;
	}//--
	public virtual byte ReturnCommand() { return commandType; }//--
	public virtual bool[] ReturnButtonState() { return touchButton; }//--
	public virtual void Touch_On() {
		Reset();
	}//--
	public virtual bool IsTouch() { return getInput; }//--
	public virtual void Reset() {
		getInput = false;
		commandType = 0;
	}//--
	public virtual bool buttonActive(int _index)
	{
		bool _active = true;
		// GetFairy_ID must return at least three entries; a slot whose ID is 0 or below turns its
		// button off.
		int[] _fairyActiveMask = mBattleContorl.playerScript.GetFairy_ID();//判定行動優先順序mask
		switch(_index)
		{
			case 0: if(_fairyActiveMask[0] <= 0) _active = false; break;
			case 1: if(_fairyActiveMask[1] <= 0) _active = false; break;
			case 2: if(_fairyActiveMask[2] <= 0) _active = false; break;
			case 3:
				// Case 3 is the escape slot, turned off by the escape check; bag and pass never
				// turn off.
				if(mBattleContorl.EscapeButtonCheck()) _active = false;
				break;
		}
		return _active;
	}//--
}
