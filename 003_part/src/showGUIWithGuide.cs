/*
 * Draws a gauge bar whose length shows the fraction of a stat chosen by kind: HP, experience, AP,
 * an equipped fairy's MP, AP recovery time, or skill anger. Start waits one frame, records the
 * bar's starting position and scale on its axis (y for exp, x for the rest), and only then sets
 * flag, which lets Update run. Update works out the stat's fraction only when the stat differs
 * from tempValue, the value it saw last time. It then shrinks the scale and shifts the bar so one
 * edge stays fixed, and scales the texture to match so it is cropped rather than squashed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent ( typeof(MeshRenderer) )]
[RequireComponent ( typeof(MeshFilter) )]
[System.Serializable]
public class showGUIWithGuide : MonoBehaviour {
	public guideKind kind;
	public float content;
	private float sourcePos;
	private float sourceScale;
	private float startValue;
	/// <summary>
	/// -1 differs from any real reading in most cases, so the first Update computes the gauge.
	/// </summary>
	private float tempValue = -1;
	private float meterPercent;
	private MeshRenderer mesh;
	private bool flag;
	private bool returnFlag;
	public virtual IEnumerator Start () {
		content = -1;
		yield return new WaitForEndOfFrame();
		mesh = this.gameObject.GetComponent( typeof(MeshRenderer) ) as MeshRenderer;
		
		switch (kind){
		case(guideKind.exp):
			sourcePos = transform.localPosition.y;
			sourceScale = transform.localScale.y;
			break;
		default:
			sourcePos = transform.localPosition.x;
			sourceScale = transform.localScale.x;
			break;
		};
		flag = true;
	}
	
	public virtual void Update () {
		int levelNext;
		returnFlag = false;
		if(flag == true){
			switch (kind){
			case(guideKind.hp):
				if (tempValue == GlobalVariable.player.getHp())
					returnFlag = true;
				else {
					tempValue = GlobalVariable.player.getHp();
					meterPercent = Mathf.Clamp01(GlobalVariable.player.getHp() / ((float)GlobalVariable.player.hpMaxFull()));	
				}
				break;
				
			case(guideKind.exp):
				if (tempValue == GlobalVariable.player.getExp())
					returnFlag = true;
				else {
					tempValue = GlobalVariable.player.getExp();
					// Experience is measured from the table entry for the current level up to
					// getNextLevelExp. A failed lookup, such as a missing table, leaves the bar
					// empty.
					try {
						levelNext = GlobalVariable.player.getLevel();
						if (levelNext >= GlobalVariable.player.getLevelMax())
							meterPercent = 1;					//最大レベルに達したので、ゲージは満タン
						else
							meterPercent = Mathf.Clamp01((GlobalVariable.player.getExp() - GlobalVariable.experienceTable[levelNext]) / ((float)(GlobalVariable.player.getNextLevelExp() - GlobalVariable.experienceTable[levelNext])));
					}catch(System.Exception){
						meterPercent = 0;					//経験値テーブルがなかったら、エラー
					}
				}
				break;
				
			case(guideKind.ap):
				if (tempValue == GlobalVariable.player.getAp())
					returnFlag = true;
				else {
					tempValue = GlobalVariable.player.getAp();
					if (GlobalVariable.player.getAp() <= 0)
						meterPercent = 0;
					else
						meterPercent = Mathf.Clamp01(GlobalVariable.player.getAp() / ((float)GlobalVariable.player.actionPointMax));
				}
				break;
				
			case(guideKind.fairy_1_mp):
				// When slot 0 holds no fairy (nr 0), returnFlag is set and the bar keeps its last
				// size.
				if (GlobalVariable.player.getEqFairy(0).nr != 0)			//妖精が装備されていない時はMPゲージを表示しないように
					if (tempValue == GlobalVariable.player.getEqFairy(0).getMp())
						returnFlag = true;
					else {
						tempValue = GlobalVariable.player.getEqFairy(0).getMp();
						meterPercent = Mathf.Clamp01(GlobalVariable.player.getEqFairy(0).getMp() / ((float)GlobalVariable.player.getEqFairy(0).mpMax));
					}
				else
					returnFlag = true;
				break;
				
			case(guideKind.fairy_2_mp):
				if (GlobalVariable.player.getEqFairy(1).nr != 0)			//妖精が装備されていない時はMPゲージを表示しないように
					if (tempValue == GlobalVariable.player.getEqFairy(1).getMp())
						returnFlag = true;
					else {
						tempValue = GlobalVariable.player.getEqFairy(1).getMp();
						meterPercent = Mathf.Clamp01(GlobalVariable.player.getEqFairy(1).getMp() / ((float)GlobalVariable.player.getEqFairy(1).mpMax));
					}
				else
					returnFlag = true;
				break;
				
			case(guideKind.fairy_3_mp):
				if (GlobalVariable.player.getEqFairy(2).nr != 0)			//妖精が装備されていない時はMPゲージを表示しないように
					if (tempValue == GlobalVariable.player.getEqFairy(2).getMp())
						returnFlag = true;
					else {
						tempValue = GlobalVariable.player.getEqFairy(2).getMp();
						meterPercent = Mathf.Clamp01(GlobalVariable.player.getEqFairy(2).getMp() / ((float)GlobalVariable.player.getEqFairy(2).mpMax));
					}
				else
					returnFlag = true;
				break;
				
				
			case(guideKind.time):
				// Sampled once per clock second; the fraction is the time since timeBuffer[0] over
				// apRecoverTime.
				if (tempValue == GlobalVariable.localTime.Second)
					returnFlag = true;
				else {
					tempValue = GlobalVariable.localTime.Second;
					meterPercent = Mathf.Clamp01((float)((GlobalVariable.localTime - GlobalVariable.timeBuffer[0]).TotalSeconds / ((float)GlobalVariable.apRecoverTime)));
				}
				break;
			
			case(guideKind.player_skill):
				if (tempValue == GlobalVariable.player.getAnger())
					returnFlag = true;
				else {
					tempValue = GlobalVariable.player.getAnger();
					// Only the part below 100 counts, so anger 250 gives 0.5.
					meterPercent = Mathf.Repeat(GlobalVariable.player.getAnger(), 100) / 100;
				}
				break;
			
			default:
				Debug.LogError(this.gameObject.name + "the kind of guide is error");
				break;
			};
			if (returnFlag == true)		//when return flag equal to "true" then the code wont continue
				return;
			
			meterPercent = Mathf.Clamp(meterPercent, 0, 1);
			switch (kind){
			case(guideKind.exp):
				Vector3 verticalPos = this.transform.localPosition;
				// The bar shrinks around its center, so moving it down by half the lost height
				// keeps the bottom edge in place.
				verticalPos.y = sourcePos - sourceScale * (1 - meterPercent) / 2;
				this.transform.localPosition = verticalPos;
				Vector3 verticalScale = this.transform.localScale;
				verticalScale.y = sourceScale * meterPercent;
				this.transform.localScale = verticalScale;
				mesh.material.mainTextureScale = new Vector2(1, meterPercent);
				break;
				
			default:
				Vector3 horizontalPos = this.transform.localPosition;
				// Example: sourceScale 4 at x 0 and 25 percent give scale 1 at x -1.5, so the left
				// edge stays at -2.
				horizontalPos.x = sourcePos - sourceScale * (1 - meterPercent) / 2;
				this.transform.localPosition = horizontalPos;
				Vector3 horizontalScale = this.transform.localScale;
				horizontalScale.x = sourceScale * meterPercent;
				this.transform.localScale = horizontalScale;
				// The texture is scaled by the same fraction so it shows the matching part instead
				// of stretching.
				mesh.material.mainTextureScale = new Vector2(meterPercent, 1);
				break;
			};
		}
	}
	
	public virtual void Main () {} // for UnityScript
}
