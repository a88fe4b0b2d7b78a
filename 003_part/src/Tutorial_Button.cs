/*
 * Sets up and drives a tutorial map's forward button. Start waits for the main camera, makes the
 * Button cover the whole screen and wires it to move the map. Update then decides each frame
 * whether the button can be pressed and whether it shows. Start sets flag last, so Update does
 * nothing until button and map are assigned.
 */
using UnityEngine;
using System.Collections;
[System.Serializable ()]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
public class Tutorial_Button : MonoBehaviour{
	public TutorialButtonType type;
	private Button button;
	private Tutorial_Map map;
	private bool oneTime ;
	private bool flag;
	public Tutorial_Button(){
oneTime = true;
}
	public virtual IEnumerator  Start (){
	yield return new WaitForEndOfFrame();
button = GetComponent<Button>();
button.condition = stateType.mapEvent;
// Polls once per frame until the main camera exists, because the button's camera and area depend
// on it.
while (!GameObject.Find ("Main Camera")){
yield return null;
}
button.usingCamera = GameObject.Find ("Main Camera").camera;
button.setArea(new Rect(0,0, Screen.width, Screen.height));
var _switch1 = type;
switch(_switch1){
  case TutorialButtonType.forward:
	map = (Tutorial_Map) GameObject.FindObjectOfType(typeof(Tutorial_Map));
    button.callFunction = () => { forward(); return null; };
    break;
  default:
  Debug.Log("no the type : " + type);
  break ;}
flag = true;
}
	public virtual void  Update (){
bool on = true;
if (!flag) return ;
var _switch1 = type;
switch(_switch1){
  case TutorialButtonType.forward:
	// When AP is below the map's move cost outside show time, the button stays visible but cannot
	// be pressed.
	if (GlobalVariable.player.getAp() < map.costAp && !map.isShowTime ){
	button.canPress = false;
	int alpha ;
	Color color ;
	color = GetComponent<Renderer>().material.color;
	color.a = alpha = 1;
	GetComponent<Renderer>().material.color = color;
	} else if (GlobalVariable.state == stateType.mapEncountBoss) {
	button.canPress = false;
	} else if (map.GuiOnOff == on) {
	button.canPress = true;
	int alpha ;
	Color color ;
	color = GetComponent<Renderer>().material.color;
	color.a = alpha = 1;
	GetComponent<Renderer>().material.color = color;
	} else {
	button.canPress = false;
	int alpha ;
	Color color ;
	color = GetComponent<Renderer>().material.color;
	// Alpha 0 hides the button while the map GUI is off.
	color.a = alpha = 0;
	GetComponent<Renderer>().material.color = color;
	}
    break;
  default:
  Debug.Log("no the type : " + type);
  break ;
  }
}
	public virtual  void  forward (){
map.move();
}
	public virtual void  Main (){}}
