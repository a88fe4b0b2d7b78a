/*
 * Fills the player's backpack with one entry per props database record, each with a random count,
 * and then opens the equipment grid window on that backpack. Start waits frame by frame until the
 * Initialization object reports initDone, and only then reads the database.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BackpackTest : MonoBehaviour
{
		public Initialization init;

		#region Main Function
		public IEnumerator Start (){
			init = (Initialization)GameObject.Find("Initialization").GetComponent<Initialization>();
			while (!init.initDone)
					yield return null;
				GlobalVariable.player.backpack = new props[GlobalVariable.propsDatabase.Length];
				for(int i = 0; i < GlobalVariable.player.backpack.Length ; ++i){
					GlobalVariable.player.backpack[i] = new props(GlobalVariable.propsDatabase[i]);
					GlobalVariable.player.backpack[i].databaseIdentifier = i.ToString();
					GlobalVariable.player.backpack[i].index = i;
					// Random.Range with int arguments excludes the upper bound, so counts fall
					// between 0 and 98.
					GlobalVariable.player.backpack[i].setCount(Random.Range(0,99));
				}
				Unit_Generator Grid_Window = (Unit_Generator)null;
				Instantiate(Resources.Load("Prefab/Town/Equipment", typeof(GameObject))); 
				Grid_Window = (Unit_Generator)GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
				Grid_Window.selectionType = SelectionGridType.props;
				Grid_Window.backpack = GlobalVariable.player.backpack;
				Grid_Window.player = GlobalVariable.player;
		}

		public void Main (){}
		#endregion
}
