/*
 * Drives a book screen's panels: it reads book data from a sibling pBookManager, builds a list
 * panel at Start, and on list and info commands adds or re-initialises info panels for the chosen
 * entry. The selected index and list object are shared state, set on selection and read when the
 * info panel returns or the second info panel opens. Every command plays a confirm or cancel sound
 * first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class pBookGUIManager : MonoBehaviour
{
	public pBookManager mBookManager;

	public galvorixTextureData textureData;

	public pBookShowType showType = pBookShowType.none;

	public pBookGUI_List scriptList;
	public pBookGUI_Info scriptInfo;
	public pBookGUI_Info2 scriptInfo2;

	public Vector3 all_Offset = new Vector3(100, 100, 0);

	public int selectedIndex = 0;
	public GameObject selectedListObject;

	public void SetInitial(pBookShowType _type)
	{
		showType = _type;
	}

	public void Awake()
	{
		// Awake runs before Start, so mBookManager is ready when Start reads the current data.
		mBookManager = (pBookManager)gameObject.GetComponent(typeof(pBookManager));

		// galvorixTextureData and InputTouchOrMouse are added here rather than expected on the prefab.
		textureData = (galvorixTextureData)gameObject.AddComponent(typeof(galvorixTextureData));
		gameObject.AddComponent(typeof(InputTouchOrMouse));
	}

	public void Start()
	{
		// Shifts the whole GUI by all_Offset, which is also passed to the info panel.
		gameObject.transform.localPosition += all_Offset;
		add_List(showType, mBookManager.GetNowLocalData());
	}

	private void add_List(pBookShowType _type, string[] _data)
	{
		scriptList = (pBookGUI_List)gameObject.AddComponent(typeof(pBookGUI_List));
		scriptList.SetInitial(showType, _data);
	}

	public void ListCommand_Return()
	{
		PlaySE(true);
		var allObject = GameObject.Find("Town");
		// A Town object must exist, or this line throws on a null reference.
		allObject.SendMessage("callBooksBack");
	}

	public IEnumerator ListCommand_Selecet(GameObject _gameObject, int _index)
	{
		PlaySE(true);
		yield return new WaitForEndOfFrame();

		selectedListObject = _gameObject;
		selectedIndex = _index;

		var _state = mBookManager.GetNowLocalData_single(selectedIndex);
		var _show = mBookManager.GetBookDetailShow();

		// The info panel is created once and then reused, reloaded through SetInitialAgain on
		// later selections.
		if (scriptInfo == null)
		{
			scriptInfo = (pBookGUI_Info)gameObject.AddComponent(typeof(pBookGUI_Info));
			scriptInfo.SetInitial(showType, selectedIndex, _state, all_Offset, _show);
		}
		else
		{
			StartCoroutine(scriptInfo.SetInitialAgain(selectedIndex, _state, _show));
		}
	}

	public IEnumerator InfoCommand_Selecet(bool _fairyChange)
	{
		PlaySE(true);
		yield return new WaitForEndOfFrame();

		if (scriptInfo2 == null)
		{
			scriptInfo2 = (pBookGUI_Info2)gameObject.AddComponent(typeof(pBookGUI_Info2));
			scriptInfo2.SetInitial(showType, selectedIndex, _fairyChange);
		}
		else
		{
			StartCoroutine(scriptInfo2.SetInitialAgain(selectedIndex, _fairyChange));
		}
	}

	public void InfoCommand_Return()
	{
		PlaySE(true);

		scriptList.ListCanSelection(true);

		// Must run before selectedListObject is cleared, because clearNew returns early when it is
		// null.
		clearNew(selectedListObject);

		selectedListObject = null;

		mBookManager.ReplaceLocaInfo_single(selectedIndex);
	}

	private string[] path_BoxNew = new string[] { "Texture/UI/Common/select_item_a", "Texture/UI/Common/select_item_b" };
	private void clearNew(GameObject _gameObject)
	{
		if (selectedListObject == null) return;

		// Looks for a child named NEW under the list item; if present, resets the item's box
		// texture and removes the mark.
		var _foundMark = GameObject.Find(_gameObject.name + "/NEW");
		if (_foundMark != null) { changeTexture(_gameObject, path_BoxNew[0]); Destroy(_foundMark); }
	}

	public void Info2Command_Close()
	{
		PlaySE(false);
		StartCoroutine(scriptInfo.SetRunning());
	}

	public SoundEffectManager se_Manager;
	public void PlaySE(bool _confirm)
	{
		// The sound manager is found on first use and cached.
		if (se_Manager == null) se_Manager = (SoundEffectManager)FindObjectOfType(typeof(SoundEffectManager));
		se_Manager.AudioClipSelect(_confirm ? SoundEffectClip.pBookSE_OK : SoundEffectClip.pBookSE_Cansel);
	}

	private void changeTexture(GameObject _gObject, string _path)
	{
		textureData.ReloadTexture(_gObject, _path);
	}
}
