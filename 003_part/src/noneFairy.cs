using UnityEngine;
[System.Serializable ()]
public class noneFairy : MonoBehaviour{
	private TownButton button;
	private bool noFairy;
	public virtual void  Start (){
noFairy = true;
button = gameObject.GetComponent<TownButton>();
// Any slot holding a non-empty value other than "0" counts as an equipped fairy; the check runs
// once, so later equipment changes are not seen.
for(int i= 0;i<GlobalVariable.player.eqElf.Length;i = i + 1){
if (string.IsNullOrEmpty (GlobalVariable.player.eqElf[i]) == false && GlobalVariable.player.eqElf[i]!="0" )
		noFairy = false;}
button.canPress = !noFairy;
}
	public virtual void  Update (){
// Only keeps a fairy-less gate shut; TownButtonControl opens and shuts it with the other buildings.
if (noFairy) button.canPress = false;
}
	public virtual void  Main (){}}
