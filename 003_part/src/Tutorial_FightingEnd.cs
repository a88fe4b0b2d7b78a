using UnityEngine;
using System.Collections;
[System.Serializable ()]
[RequireComponent(typeof(Battle_IO))]

public partial class Tutorial_FightingEnd : MonoBehaviour{
	private Battle_IO data;
	private UpdateData update;
	private Tutorial_Map map;
	private bool oneTime ;
	public bool bossFlag ;
	public string enemy;
	public bool updateMapDone ;
	public bool updateMapClearDone ;
	public bool updateMoneyDone ;
	public Tutorial_FightingEnd(){
oneTime = true;
}
	public virtual void  Start (){
data = gameObject.GetComponent<Battle_IO>();
update = (UpdateData)FindObjectOfType(typeof(UpdateData));
map = (Tutorial_Map)FindObjectOfType(typeof(Tutorial_Map));
}
	public virtual void  Update (){
bool on = true;
//リザルト画面にもどった時
if (!data) return ;
// The result screen signals completion through set_Output, and oneTime makes the end-of-battle
// steps run only once per battle.
if (data.set_Output == on && oneTime == on) {
oneTime = false;
fightingEndToDo();
}
}
	public virtual  void  fightingEndToDo (){
GameObject smallLoading = GameObject.Find("Little NowLoading");
if (!smallLoading ){
smallLoading = (GameObject)Instantiate(Resources.Load("Prefab/Common/Little NowLoading", typeof(GameObject)));
}
// Renames the spawned loader, because Instantiate appends a suffix to clones and the name is
// needed for the lookup above.
smallLoading.name = "Little NowLoading";
GlobalVariable.isFighting = false;
openMapUI();
int k;
k = map.stage.areas[map.nowArea].@event[map.nowGrid];
//使者との戦闘の時
if (k == 13){
if (GlobalVariable.player.getHp() > 0){
map.cycleFightEndToDialog();
}
Destroy(gameObject);
} else {
Debug.Log("no the type");
}
// The state returns to mapEvent after every battle, which is the state the forward button's Button
// condition is set to.
GlobalVariable.state = stateType.mapEvent;
Destroy(smallLoading);
}
	public virtual  void  openMapUI (){
bool backGroundEnabled;
Renderer backGround;
backGround = GameObject.Find("Tutorial Adventure BackGround").GetComponent<Renderer>();
backGround.enabled = backGroundEnabled = true;
bool cameraEnabled;
Camera mainCamera;
mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
mainCamera.enabled = cameraEnabled = true;
bool lightEnabled;
Light mapLight;
mapLight = GameObject.Find("Directional light").GetComponent<Light>();
mapLight.enabled = lightEnabled = true;
bool audioEnabled;
AudioSource mapAudio;
mapAudio = GameObject.Find("Tutorial Map").GetComponent<AudioSource>();
mapAudio.enabled = audioEnabled = true;
}
#if false // nothing calls getItem, and the firebase, MailBox.rMessage, toStringHex and itemNoAdd it uses exist nowhere in the game
	public virtual  IEnumerator  getItem (string item){
MailBox.rMessage = null;
char item1;
 item1 = '&' ;
string temp;
temp = item + item1 ;
// Sends the item request and then waits for a reply whose second byte matches the returned id. A
// non-zero third byte carries the next request, and the loop continues until the check passes or
// no such byte arrives.
while (!checkDataTownCharacter(temp)) {
int cn;
cn = firebase.sendMessage(13, temp);
while ((MailBox.rMessage == null || MailBox.rMessage.Length < 2 ||
		 MailBox.rMessage[1].toStringHex() != cn.toStringHex() ||
		 MailBox.sReceived == false)) {
yield return null;
}
if (MailBox.rMessage.Length >= 3 && MailBox.rMessage[2] != 0 &&
	MailBox.rMessage[2].toStringHex() != null && MailBox.rMessage[2].toStringHex() != "") {
temp = MailBox.rMessage[2].toStringHex();
//■アイテム取得出来なかったとき用
yield return StartCoroutine(itemNoAdd() );
} else {
break ;
}
}
GlobalVariable.state = stateType.mapEvent;
}
#endif
	public virtual void  Main (){}}
