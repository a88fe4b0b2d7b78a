using UnityEngine;
using System.Collections;

/// <summary>
/// The data side of a picture book (PictorialBookUI_monster, _boss, _fairy). Which entries are
/// opened comes from the server's record that login keeps in PlayerPrefs ("open_monster",
/// "open_boss", "open_fairy"): the ids opened, separated by ",", written as the client reports
/// them to battle_count.php and update_open.php, with the database index as the number:
/// "M12" a monster, "B3" a boss, "f5" a fairy met, "F5" a fairy matured. What this device has
/// already shown is kept the same way under "pBook_" + that key, so an entry opened since then
/// carries the "new" mark until its page is left.
///
/// One state string per database index (slot 0 is the blank default): "0" not opened, "1"
/// opened, "2" opened with its mature art (fairies), and "8" / "9" for "1" / "2" not shown yet.
/// pBookGUI_Info lets the mature tag switch on "2" and "9".
/// </summary>
[System.Serializable]
public class pBookManager : MonoBehaviour
{
	public pBookShowType showType = pBookShowType.none;
	public string[] nowLocalData;

	private string localKeyHead = "pBook_";
	private string bookDetailKeyName = "book_detail";
	private char separator = ',';

	/// <summary>
	/// The town finds the open book by this name to send it SelfDestroy, whichever prefab it came
	/// from.
	/// </summary>
	public virtual void Awake()
	{
		gameObject.name = "PictorialBookUI";
	}

	/// <summary>
	/// Reads the states of every entry of the book that pBookGUIManager shows; its type is set on
	/// each prefab.
	/// </summary>
	public virtual string[] GetNowLocalData()
	{
		string[] serverData = null;
		string[] localData = null;
		int serverState = 0;
		int localState = 0;
		showType = (gameObject.GetComponent(typeof(pBookGUIManager)) as pBookGUIManager).showType;
		serverData = PlayerPrefs.GetString(getServerKeyName()).Split(separator);
		localData = PlayerPrefs.GetString(localKeyHead + getServerKeyName()).Split(separator);
		nowLocalData = new string[getDatabaseLength()];
		for (int i = 0; i < nowLocalData.Length; i++)
		{
			serverState = getState(serverData, i);
			localState = getState(localData, i);
			// Opened or matured since this device last showed the entry.
			if (serverState > localState)
				nowLocalData[i] = (serverState + 7).ToString();
			else
				nowLocalData[i] = serverState.ToString();
		}
		return nowLocalData;
	}

	public virtual string GetNowLocalData_single(int _index)
	{
		return nowLocalData[_index];
	}

	/// <summary>
	/// True when ver_check.php said book_detail=Y (Initialization keeps the key, by its Base64
	/// name); then an entry's page opens its full art.
	/// </summary>
	public virtual bool GetBookDetailShow()
	{
		return PlayerPrefs.HasKey(System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(bookDetailKeyName)));
	}

	/// <summary>
	/// Records that the entry has been shown as the server has it now, so its "new" mark does not
	/// come back.
	/// </summary>
	public virtual void ReplaceLocaInfo_single(int _index)
	{
		string localData = null;
		int state = 0;
		state = int.Parse(nowLocalData[_index]);
		if (state < 8)
			return;
		state -= 7;
		localData = PlayerPrefs.GetString(localKeyHead + getServerKeyName());
		switch (showType)
		{
		case pBookShowType.monsterBook:
			localData = addId(localData, "M" + _index);
			break;
		case pBookShowType.bossBook:
			localData = addId(localData, "B" + _index);
			break;
		case pBookShowType.fairyBook:
			localData = addId(localData, "f" + _index);
			if (state == 2)
				localData = addId(localData, "F" + _index);
			break;
		}
		PlayerPrefs.SetString(localKeyHead + getServerKeyName(), localData);
		PlayerPrefs.Save();
		nowLocalData[_index] = state.ToString();
	}

	/// <summary>
	/// Sent by the town when it takes the player back from the book.
	/// </summary>
	public virtual void SelfDestroy()
	{
		Destroy(gameObject);
	}

	private string getServerKeyName()
	{
		string keyName = string.Empty;
		switch (showType)
		{
		case pBookShowType.monsterBook: keyName = "open_monster"; break;
		case pBookShowType.bossBook: keyName = "open_boss"; break;
		case pBookShowType.fairyBook: keyName = "open_fairy"; break;
		}
		return keyName;
	}

	private int getDatabaseLength()
	{
		int length = 0;
		switch (showType)
		{
		case pBookShowType.monsterBook: length = GlobalVariable.monsterDatabase.Length; break;
		case pBookShowType.bossBook: length = GlobalVariable.bossDatabase.Length; break;
		case pBookShowType.fairyBook: length = GlobalVariable.fairyDatabase.Length; break;
		}
		return length;
	}

	/// <summary>
	/// 2 when a fairy's "F" id is listed, 1 when the entry's own id is, else 0.
	/// </summary>
	private int getState(string[] _data, int _index)
	{
		int state = 0;
		switch (showType)
		{
		case pBookShowType.monsterBook:
			if (System.Array.IndexOf(_data, "M" + _index) != -1) state = 1;
			break;
		case pBookShowType.bossBook:
			if (System.Array.IndexOf(_data, "B" + _index) != -1) state = 1;
			break;
		case pBookShowType.fairyBook:
			if (System.Array.IndexOf(_data, "F" + _index) != -1) state = 2;
			else if (System.Array.IndexOf(_data, "f" + _index) != -1) state = 1;
			break;
		}
		return state;
	}

	private string addId(string _data, string _id)
	{
		if (System.Array.IndexOf(_data.Split(separator), _id) != -1)
			return _data;
		return _data == string.Empty ? _id : _data + separator + _id;
	}
}
