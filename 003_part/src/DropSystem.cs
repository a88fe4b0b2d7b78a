/*
 * Rolls a drop from a string of "#"-separated entries, each "code@percent" as parsed by DropBase:
 * every entry is rolled on its own, then one winner is picked uniformly, or "" if none won.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DropSystem : MonoBehaviour
{
	//method-----------------------------
	public virtual string ExecuteDropCheck(string _dropString)
	{
		DropBase[] _dropItemStringArray = dataToDropBase(_dropString);
		List<string> _successDropList = new List<string>();
		foreach(DropBase _dropClass in _dropItemStringArray)
		{
			if(_dropClass.dropCheck()) _successDropList.Add(_dropClass.dropCode);
		}
		// Random.Range with ints excludes the maximum; e.g. with "f12@10#i3@50" and both rolls
		// won, each code comes back half the time.
		return (_successDropList.Count > 0) ? _successDropList[ Random.Range(0,_successDropList.Count) ] : "";
	}//--
	public virtual DropBase[] dataToDropBase(string _data)
	{
		//把dropData和rate分開.
		string[] _data0 = _data.Split(new string[]{"#"},System.StringSplitOptions.RemoveEmptyEntries);
		//以物品數量定立位置資料
		DropBase[] _dropBaseArray = new DropBase[_data0.Length];
		//創立物品掉落記錄
		for(int i=0; i<_dropBaseArray.Length; i++)
		{
			_dropBaseArray[i] = new DropBase(_data0[i]);
		}
		
		return _dropBaseArray;
	}//--
	//-----------------------------------
}
