using UnityEngine;
using System.Collections;

/// <summary>
/// The first page of a picture book: a scrolling grid of the book's entries and a cancel button.
/// Only entries whose table row says book_show=Y are listed, by database index. An opened entry
/// shows its art and element, one not opened yet the unknown picture; an entry opened since it
/// was last shown has the second box texture and a child named "NEW", which pBookGUIManager
/// clears when its page is left. Each entry's box is named "pBookList_" + its index. A tap on an
/// opened entry goes to pBookGUIManager.ListCommand_Selecet, the cancel button to
/// ListCommand_Return; the page takes no input while an entry's page is open.
/// </summary>
[System.Serializable]
public class pBookGUI_List : MonoBehaviour
{
	public Camera pBookCamera;
	public Camera pBookListCamera;
	public galvorixTextureData textureData;
	public pBookGUIManager mGUIManager;
	private BattleGUI_ButtonOnOff gui_button_Cancel;
	public InputTouchOrMouse inputControl;
	public pBookShowType showType = pBookShowType.none;
	// The book's states by database index, the same array pBookManager keeps up to date.
	public string[] listData;
	public GameObject listObject;
	public GameObject entriesObject;

	private Rect baseRect_Cancel = new Rect(725f, 535f, 200f, 65f);
	private Rect rect_Cancel = new Rect(725f, 535f, 200f, 65f);
	private Rect baseRect_ListDragRect = new Rect(40f, 100f, 880f, 420f);
	private Rect rect_ListDragRect = new Rect(40f, 100f, 880f, 420f);

	private string[] path_button_cancel = new string[2]{
		"Texture/UI/Common/Button/cancel",
		"Texture/UI/Common/Button/cancel_hover"
	};
	private string[] path_title = new string[4]{
		string.Empty,
		"galvorix/Texture/UI/PictorialBook/title_monster",
		"galvorix/Texture/UI/PictorialBook/title_boss",
		"galvorix/Texture/UI/PictorialBook/title_fairy"
	};
	private string[] path_fairyElement = new string[7]{
		"Texture/UI/Common/attribute_none",
		"Texture/UI/Common/attribute_fire",
		"Texture/UI/Common/attribute_water",
		"Texture/UI/Common/attribute_earth",
		"Texture/UI/Common/attribute_wind",
		"Texture/UI/Common/attribute_light",
		"Texture/UI/Common/attribute_dark"
	};
	// The box of a new entry; pBookGUIManager puts select_item_a back.
	private string path_BoxNew = "Texture/UI/Common/select_item_b";
	private string entryNameHead = "pBookList_";

	private int columnCount = 6;
	private float entryGap = 14.5f;
	// The centre of the drag area, in the base camera's units (10 pixels a unit).
	private Vector2 listCenter = new Vector2(0, 1f);

	public float maxMoveDistance;
	public float originPositionY;
	public bool canSelection;
	public bool isMouseMove;
	public GameObject downEntry;
	public bool atCancelDown;
	public Ray ray;
	public RaycastHit hit;

	/// <summary>
	/// Must run before Start, which builds the page from these.
	/// </summary>
	public virtual void SetInitial(pBookShowType _type, string[] _data) {
		showType = _type;
		listData = _data;
	}

	/// <summary>
	/// Turns the page's input off while an entry's page is open and back on when it closes.
	/// </summary>
	public virtual void ListCanSelection(bool _canSelection) {
		canSelection = _canSelection;
		downEntry = null;
		atCancelDown = false;
		inputControl.SetIsRun(_canSelection);
	}

	public virtual void Awake() {
		mGUIManager = gameObject.GetComponent(typeof(pBookGUIManager)) as pBookGUIManager;
		textureData = gameObject.GetComponent(typeof(galvorixTextureData)) as galvorixTextureData;
		if (textureData == null) textureData = gameObject.AddComponent(typeof(galvorixTextureData)) as galvorixTextureData;
		inputControl = gameObject.GetComponent(typeof(InputTouchOrMouse)) as InputTouchOrMouse;
		if (inputControl == null) inputControl = gameObject.AddComponent(typeof(InputTouchOrMouse)) as InputTouchOrMouse;
	}

	/// <summary>
	/// Built the way pBookGUI_Info builds its page: the cameras and objects are made at the origin
	/// under "List", which is then moved onto the book.
	/// </summary>
	public virtual void Start() {
		Vector2 _res = GlobalVariable.nativeResolution;
		Vector2 _scale = new Vector2(Screen.width * 1.0f / _res.x, 1.0f * Screen.height / _res.y);
		rect_Cancel = rectScaling(baseRect_Cancel, _scale);
		rect_ListDragRect = rectScaling(baseRect_ListDragRect, _scale);

		listObject = new GameObject("List");
		listObject.transform.parent = gameObject.transform;

		GameObject camera_base = new GameObject("Camera_listBase");
		pBookCamera = addCamera(camera_base, new int[] {17}, 1.0f);
		camera_base.AddComponent<camera>();
		camera_base.transform.parent = listObject.transform;

		GameObject camera_list = new GameObject("Camera_list");
		pBookListCamera = addCamera(camera_list, new int[] {18}, 1.5f);
		camera_list.transform.parent = listObject.transform;

		GameObject camera_gui = new GameObject("Camera_listGui");
		addCamera(camera_gui, new int[] {19}, 1.8f);
		camera_gui.AddComponent<camera>();
		camera_gui.transform.parent = listObject.transform;

		// The list camera draws only the drag area, at the same scale as the full-screen cameras.
		pBookListCamera.pixelRect = new Rect(rect_ListDragRect.x, Screen.height - rect_ListDragRect.y - rect_ListDragRect.height, rect_ListDragRect.width, rect_ListDragRect.height);
		pBookListCamera.aspect = baseRect_ListDragRect.width / baseRect_ListDragRect.height;
		pBookListCamera.orthographicSize *= (rect_ListDragRect.height / Screen.height);
		camera_list.transform.localPosition += (Vector3)listCenter;
		// The resting scroll position: the list scrolls down from here only.
		originPositionY = pBookListCamera.transform.localPosition.y;

		pBookListCamera.rect = ScreenAspectAdjust.AdjustCameraRect(pBookListCamera.rect, _res);
		rect_Cancel = ScreenAspectAdjust.AdjustRect(rect_Cancel, _res);
		rect_ListDragRect = ScreenAspectAdjust.AdjustRect(rect_ListDragRect, _res);

		init_List();
		listObject.transform.localPosition = new Vector3(0, 0, listObject.transform.localPosition.z);
		canSelection = true;
		inputControl.SetIsRun(true);
	}

	private Rect rectScaling(Rect _rect, Vector2 _v2) {
		return new Rect(_rect.x * _v2.x, _rect.y * _v2.y, _rect.width * _v2.x, _rect.height * _v2.y);
	}

	public virtual void Update() {
		if (listObject != null && canSelection) {
			// Dragging inside the area moves the list camera against the pointer, within the
			// rows that do not fit.
			if (maxMoveDistance > 0 && inputControl.IsLastPositionAtRect(rect_ListDragRect)) {
				Vector3 _camPos = pBookListCamera.transform.localPosition;
				_camPos.y = Mathf.Clamp(_camPos.y + inputControl.GetMoveDelta().y * Time.deltaTime * -1, originPositionY - maxMoveDistance, originPositionY);
				pBookListCamera.transform.localPosition = _camPos;
			}
			isMouseMove = inputControl.IsMove();
			if (inputControl.IsInputDown()) {
				downEntry = null;
				if (inputControl.IsLastPositionAtRect(rect_ListDragRect)) downEntry = getEntry();
				atCancelDown = inputControl.IsLastPositionAtRect(rect_Cancel);
			}
			// A press that has turned into a drag is not a tap.
			if (isMouseMove) downEntry = null;
			if (inputControl.IsInputUp()) {
				// An entry opens only when the release lands on the entry that was pressed.
				if (downEntry != null && inputControl.IsLastPositionAtRect(rect_ListDragRect) && getEntry() == downEntry) {command_Selecet(downEntry);}
				else if (atCancelDown && inputControl.IsLastPositionAtRect(rect_Cancel)) {command_Return();}
				downEntry = null;
				atCancelDown = false;
			}
			if (atCancelDown && inputControl.IsLastPositionAtRect(rect_Cancel)) gui_button_Cancel.SetDown();
			else gui_button_Cancel.SetUp();
		}
	}

	private GameObject getEntry() {
		GameObject _entry = null;
		ray = pBookListCamera.ScreenPointToRay(inputControl.GetLastPosition());
		if (Physics.Raycast(ray, out hit, 20.0f)) {
			if (hit.collider.gameObject.name.StartsWith(entryNameHead)) _entry = hit.collider.gameObject;
		}
		return _entry;
	}

	/// <summary>
	/// An entry not opened yet has no page. Input stays off until the entry's page gives it back.
	/// </summary>
	private void command_Selecet(GameObject _entry) {
		int _index = int.Parse(_entry.name.Substring(entryNameHead.Length));
		if (listData[_index] == "0") return;
		inputControl.SetIsRun(false);
		canSelection = false;
		if (mGUIManager != null) StartCoroutine_Auto(mGUIManager.ListCommand_Selecet(_entry, _index));
	}

	private void command_Return() {
		inputControl.SetIsRun(false);
		canSelection = false;
		if (mGUIManager != null) mGUIManager.ListCommand_Return();
	}

	private void init_List() {
		GameObject board = createGUI_Plane("listBoard", 1, new Vector2(0, 0), 1, 17);
		board.transform.parent = listObject.transform;

		GameObject title = createGUI_Plane("title", 2, new Vector2(0, 26.2f), 2, 19);
		changeTexture(title, path_title[(int)showType]);
		title.transform.parent = listObject.transform;

		GameObject cancel = createGUI_Plane("listCancel", 6, new Vector2(34.7f, -24.6f), 8, 19);
		cancel.transform.parent = listObject.transform;
		gui_button_Cancel = cancel.AddComponent(typeof(BattleGUI_ButtonOnOff)) as BattleGUI_ButtonOnOff;
		gui_button_Cancel.SetTexture(path_button_cancel);

		entriesObject = new GameObject("Entries");
		entriesObject.transform.parent = listObject.transform;

		// The first cell sits in the top left corner of the drag area, 10 pixels a unit: for 6
		// columns 14.5 apart, at (-36.25, 1 + 21 - 7.25).
		Vector2 _first = listCenter + new Vector2(-(columnCount - 1) * entryGap / 2, baseRect_ListDragRect.height / 20 - entryGap / 2);
		int _count = 0;
		for (int _index = 1; _index < listData.Length; _index++) {
			if (getBookShow(_index) != "Y") continue;
			Vector2 _position = _first + new Vector2((_count % columnCount) * entryGap, -(_count / columnCount) * entryGap);
			init_Entry(_index, _position).transform.parent = entriesObject.transform;
			_count++;
		}
		// Rows past the ones the area shows can be scrolled into view.
		int _rows = (_count + columnCount - 1) / columnCount;
		maxMoveDistance = Mathf.Max(0, _rows * entryGap - baseRect_ListDragRect.height / 10);
	}

	private GameObject init_Entry(int _index, Vector2 _position) {
		string _state = listData[_index];
		GameObject box = createGUI_Plane(entryNameHead + _index, 2, _position, 3, 18);
		box.AddComponent(typeof(MeshCollider));
		if (_state == "0") {
			GameObject unknown = createGUI_Plane("unknown", 3, _position, 6, 18);
			unknown.transform.parent = box.transform;
		}
		else {
			// The entry's art is shrunk to the size of the unknown picture.
			Vector2 _size = textureData.GetTextureData(guiTable.pictorialBook, 6).textureSize;
			GameObject photo = createGUI_Plane("photo", 3, _position, getTable(), _index, 18);
			photo.transform.localScale = new Vector3(_size.x, _size.y, photo.transform.localScale.z);
			photo.transform.parent = box.transform;
			GameObject attribute = createGUI_Plane("attribute", 4, _position + new Vector2(-4.6f, 4.6f), 4, 18);
			changeTexture(attribute, path_fairyElement[(int)getElement(_index)]);
			attribute.transform.parent = box.transform;
		}
		if (_state == "8" || _state == "9") {
			changeTexture(box, path_BoxNew);
			GameObject mark = createGUI_Plane("NEW", 5, _position + new Vector2(3.5f, 5.1f), 7, 18);
			mark.transform.parent = box.transform;
		}
		return box;
	}

	private string getBookShow(int _index) {
		string _show = null;
		switch (showType) {
		case pBookShowType.monsterBook: _show = GlobalVariable.monsterDatabase[_index].bookShow; break;
		case pBookShowType.bossBook: _show = GlobalVariable.bossDatabase[_index].bookShow; break;
		case pBookShowType.fairyBook: _show = GlobalVariable.fairyDatabase[_index].bookShow; break;
		}
		return _show;
	}

	private elements getElement(int _index) {
		elements _ele = elements.none;
		switch (showType) {
		case pBookShowType.monsterBook: _ele = GlobalVariable.monsterDatabase[_index].atkElement; break;
		case pBookShowType.bossBook: _ele = GlobalVariable.bossDatabase[_index].atkElement; break;
		case pBookShowType.fairyBook: _ele = GlobalVariable.fairyDatabase[_index].atkElement; break;
		}
		return _ele;
	}

	private guiTable getTable() {
		guiTable _table = guiTable.monsterBook;
		switch (showType) {
		case pBookShowType.monsterBook: _table = guiTable.monsterBook; break;
		case pBookShowType.bossBook: _table = guiTable.bossBook; break;
		case pBookShowType.fairyBook: _table = guiTable.fairyBook; break;
		}
		return _table;
	}

	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, guiTable _guiTable, int _id, int _cameraMaskLayer) {
		return textureData.InstantiatePlaneObject(pBookCamera, _name, _renderQueueLayer, _position, _guiTable, _id, _cameraMaskLayer);
	}

	private GameObject createGUI_Plane(string _name, int _renderQueueLayer, Vector2 _position, int _id, int _cameraMaskLayer) {
		return textureData.InstantiatePlaneObject(pBookCamera, _name, _renderQueueLayer, _position, guiTable.pictorialBook, _id, _cameraMaskLayer);
	}

	private void changeTexture(GameObject _gObject, string _path) {
		textureData.ReloadTexture(_gObject, _path);
	}

	private Camera addCamera(GameObject _gameObject, int[] _cullingMask, float _depth) {
		return textureData.AddCameraAtGameObject(_gameObject, CameraClearFlags.Depth, _cullingMask, true, 32, 15, _depth);
	}
}
