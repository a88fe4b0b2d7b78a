/*
 * Shows status icons for the player and the enemy in the battle GUI as textured planes drawn
 * through the battle camera. AddBuff_Player and AddBuff_Enemy turn a buff into a texture id and a
 * name, create the icon, store it in a per-side list and lay the row out again. The player has one
 * row for gain icons and one for loss icons, and the enemy shows only loss icons. The Remove
 * coroutines take icons out of the lists at once and tag them with BattleGUI_BuffDisappear, then
 * wait BattleVariables.PlayTime_BuffDisapper seconds before closing the gaps. Start must run
 * first, since it fetches the texture data and the camera that the icon builders use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class BattleGUI_BuffManager : MonoBehaviour
{
	private BattleGUI_Controller gui_Control;
	private galvorixTextureData textureData;
	public Camera mBattleCamera;

	/// <summary>
	/// Step between neighbouring icons in a row. Player rows grow to the right from their start,
	/// and the enemy row grows to the left.
	/// </summary>
	private Vector2 iconGap = new Vector2 (68, 0);

	/// <summary>
	/// Start of the upper player row, used by gain icons. Loss icons also move here while no gain
	/// icon is shown.
	/// </summary>
	private Vector2 pPositionGain = new Vector2 (-440, 158);
	/// <summary>
	/// Start of the lower player row for loss icons, 68 units below the gain row.
	/// </summary>
	private Vector2 pPositionLoss = new Vector2 (-440, 090);

	private List<GameObject> pGainBuffList = new List<GameObject> ();
	private List<GameObject> pLossBuffList = new List<GameObject> ();

	/// <summary>
	/// Indexed by the integer value of a buff, with empty strings in slots that have no icon.
	/// removeList finds icons by comparing their object names with these strings.
	/// </summary>
	private string[] pGainBuffName = new string[] {string.Empty, string.Empty, string.Empty, string.Empty,
										"gui_pBuff_AtkUp",
										"gui_pBuff_DefUp",
										"gui_pBuff_CriticalUp"};

	private string[] pLossBuffName = new string[] {string.Empty,
										"gui_pBuff_Stone",
										"gui_pBuff_Poison",
										"gui_pBuff_Blindness"};



	/// <summary>
	/// Start of the enemy row, mirrored on the right side. Icons are placed leftwards from here.
	/// </summary>
	private Vector2 ePosition = new Vector2 (440, 158);
	private List<GameObject> eBuffList = new List<GameObject> ();

	private string[] eLossBuffName = new string[] {string.Empty,
										"gui_eBuff_Stone",
										"gui_eBuff_Poison",
										"gui_eBuff_Blindness"};

		
		/// <summary>
		/// Colour given to the turn-counter text.
		/// </summary>
		private Color texture_Red = new Color (1, 0.1098f, 0.1098f, 1);

	public BattleGUI_BuffManager()
	{
	}
	
	public virtual void Start()
	{
		// Both components must sit on the same GameObject as this manager.
		gui_Control = gameObject.GetComponent<BattleGUI_Controller> ();
		textureData = gameObject.GetComponent<galvorixTextureData> ();
		// Looked up by object name. createGUI_Plane and add_NumTexture pass this camera when they
		// build objects.
		mBattleCamera = GameObject.Find ("BattleCamera").GetComponent<Camera> ();
	}

	

	/// <summary>
	/// Any other buff falls to the default case and returns without creating anything. Gain buffs
	/// get a plain icon in the upper row. Loss buffs also get a red turn counter as a child,
	/// created with type 0.
	/// </summary>
	public virtual void AddBuff_Player(buff _type)
	{
		bool isGainTypeBuff = false;
		int id = 0;
		string _name = string.Empty;
		bool _exception = false;
		switch (_type) {
			case buff.pBuff_Stone:
			id = (int)guiBodyTextureType.gui_pBuff_Stone;
			_name = pLossBuffName [(int)buff.pBuff_Stone];
				break;
			case buff.pBuff_Poison:
			id = (int)guiBodyTextureType.gui_pBuff_Poison;
			_name = pLossBuffName [(int)buff.pBuff_Poison];
				break;
			case buff.pBuff_Blindness:
			id = (int)guiBodyTextureType.gui_pBuff_Blindness;
			_name = pLossBuffName [(int)buff.pBuff_Blindness];
				break;
			case buff.pBuff_AtkUp:
			id = (int)guiBodyTextureType.gui_pBuff_AtkUp;
			_name = pGainBuffName [(int)buff.pBuff_AtkUp];
			isGainTypeBuff = true;
			break;
			case buff.pBuff_DefUp:
			id = (int)guiBodyTextureType.gui_pBuff_DefUp;
			_name = pGainBuffName [(int)buff.pBuff_DefUp];
			isGainTypeBuff = true;
			break;
			case buff.pBuff_CriticalUp:
			id = (int)guiBodyTextureType.gui_pBuff_CriticalUp;
			_name = pGainBuffName [(int)buff.pBuff_CriticalUp];
			isGainTypeBuff = true;
			break;
			default:
				_exception = true;
				break;
		}
		if (_exception == true) {
			return;
		}
		GameObject _buffIcon = null;
		if (isGainTypeBuff == true) {
			_buffIcon = createGUI_Plane (_name, pPositionGain, id);
			pGainBuffList.Add (_buffIcon);
		} else {
			_buffIcon = createGUI_Plane (_name, pPositionLoss, id);
			add_NumTexture (_buffIcon, _name, 0);

			pLossBuffList.Add (_buffIcon);
		}
		// Both rows are laid out again after each add, because the first gain icon pushes loss
		// icons from the upper row back down to their own row.
		adjustBuffPosition (pGainBuffList, pLossBuffList);
		
	}
	
	/// <summary>
	/// Each listed buff is removed from its list at once, but the layout waits for the disappear
	/// delay, so the remaining icons hold their places until it ends.
	/// </summary>
	public virtual IEnumerator RemoveBuff_Player(buff[] _type)
	{
		// These locals refer to the same list objects as the fields, so removals change the
		// fields' lists directly.
		List<GameObject> _copyTemp_Gain = pGainBuffList;
		List<GameObject> _copyTemp_Loss = pLossBuffList;
		for (int i = 0; i < _type.Length; ++i) {
			bool isGainTypeBuff = false;
			string _name = string.Empty;
			bool _exception = false;
			switch (_type [i]) {
				case buff.pBuff_Stone:
					_name = pLossBuffName [(int)buff.pBuff_Stone];
					break;
				case buff.pBuff_Poison:
					_name = pLossBuffName [(int)buff.pBuff_Poison];
					break;
				case buff.pBuff_Blindness:
					_name = pLossBuffName [(int)buff.pBuff_Blindness];
					break;
				case buff.pBuff_AtkUp:
					_name = pGainBuffName [(int)buff.pBuff_AtkUp];
					isGainTypeBuff = true;
					break;
				case buff.pBuff_DefUp:
					_name = pGainBuffName [(int)buff.pBuff_DefUp];
					isGainTypeBuff = true;
					break;
				case buff.pBuff_CriticalUp:
					_name = pGainBuffName [(int)buff.pBuff_CriticalUp];
					isGainTypeBuff = true;
					break;
				default:
					_exception = true;
					break;
			}
			
			if (_exception == false) {
				// Per entry, only the first icon with a matching name is removed, and a name not
				// in the list is ignored.
				removeList ((!isGainTypeBuff) ? _copyTemp_Loss : _copyTemp_Gain, _name);
			}
		}
		yield return new WaitForSeconds(BattleVariables.PlayTime_BuffDisapper);
		adjustBuffPosition (_copyTemp_Gain, _copyTemp_Loss);
		pGainBuffList = _copyTemp_Gain;
		pLossBuffList = _copyTemp_Loss;

	}
	
	/// <summary>
	/// Places each icon by its index in its list and changes only x and y, so z keeps its value.
	/// Example: with no gain icons, the loss icon at index 1 goes to (-440,158)+(68,0) =
	/// (-372,158); with any gain icon it goes to (-372,90).
	/// </summary>
	public virtual void adjustBuffPosition(List<GameObject> _gainList, List<GameObject> _lossList)
	{
		Vector2 pos;
		Vector3 localPos;
		
		if (_gainList.Count == 0) {	//획득 버프가 0개면
			// 상실 버프만
			foreach (GameObject _iCon in _lossList) {
				pos = pPositionGain + iconGap * _lossList.IndexOf (_iCon);
				localPos = _iCon.transform.localPosition;
				localPos.x = pos.x;
				localPos.y = pos.y;
				_iCon.transform.localPosition = localPos;
			}
		} else {
			// 획득 버프
			foreach (GameObject _iCon in _gainList) {
				pos = pPositionGain + iconGap * _gainList.IndexOf (_iCon);
				localPos = _iCon.transform.localPosition;
				localPos.x = pos.x;
				localPos.y = pos.y;
				_iCon.transform.localPosition = localPos;
			}
			
			// 상실 버프
			foreach (GameObject _iCon in _lossList) {
				pos = pPositionLoss + iconGap * _lossList.IndexOf (_iCon);
				localPos = _iCon.transform.localPosition;
				localPos.x = pos.x;
				localPos.y = pos.y;
				_iCon.transform.localPosition = localPos;
			}
		}
		
		
	}
	


	/// <summary>
	/// Only the three loss buffs are accepted, and any other buff returns early. The same buff
	/// value indexes eLossBuffName, and the counter is created with type 1.
	/// </summary>
	public virtual void AddBuff_Enemy(buff _type)
	{
		int id = 0;
		bool _exception = false;
		switch (_type) {
			case buff.pBuff_Stone:
			id = (int)guiBodyTextureType.gui_pBuff_Stone;
			break;
			case buff.pBuff_Poison:
			id = (int)guiBodyTextureType.gui_pBuff_Poison;
			break;
			case buff.pBuff_Blindness:
			id = (int)guiBodyTextureType.gui_pBuff_Blindness;
			break;
			default:
				_exception = true;
				break;
		}
		if (_exception == true) {
			return;
		}
		GameObject _buffIcon = createGUI_Plane (eLossBuffName [(int)_type], ePosition, id);
		add_NumTexture (_buffIcon, eLossBuffName [(int)_type], 1);
		eBuffList.Add (_buffIcon);
		adjustBuffPosition (eBuffList);
	}
	
	/// <summary>
	/// Same flow as RemoveBuff_Player with a single list: matching icons are removed now, and the
	/// enemy row is laid out again after the delay.
	/// </summary>
	public virtual IEnumerator RemoveBuff_Enemy(buff[] _type)
	{
		List<GameObject> _copyTemp = eBuffList;
		for (int i = 0; i < _type.Length; ++i) {
			string _name = string.Empty;
			bool _isNull = false;
			switch (_type [i]) {
			case buff.pBuff_Stone:
				_name = eLossBuffName [(int)buff.pBuff_Stone];
				break;
			case buff.pBuff_Poison:
				_name = eLossBuffName [(int)buff.pBuff_Poison];
				break;
			case buff.pBuff_Blindness:
				_name = eLossBuffName [(int)buff.pBuff_Blindness];
				break;
			default:
				_isNull = true;
				break;
			}
			if(_isNull == false)
			removeList (_copyTemp, _name);
		}
		yield return new WaitForSeconds(BattleVariables.PlayTime_BuffDisapper);
		adjustBuffPosition (_copyTemp);
		eBuffList = _copyTemp;
	}
	
	/// <summary>
	/// Lays out the enemy row. Example: index 2 gives (440,158)-(68,0)*2 = (304,158).
	/// </summary>
	public virtual void adjustBuffPosition(List<GameObject> _list)
	{
		Vector2 pos;
		Vector3 localPos;
		foreach (GameObject _iCon in _list) {
			pos = ePosition - iconGap * _list.IndexOf (_iCon);
			localPos = _iCon.transform.localPosition;
			localPos.x = pos.x;
			localPos.y = pos.y;
			_iCon.transform.localPosition = localPos;
		}
	}
	

	/// <summary>
	/// Tags the first icon named _name with BattleGUI_BuffDisappear and drops it from the list. The
	/// break right after Remove stops the foreach before it advances over the changed list, which
	/// would throw.
	/// </summary>
	public virtual void removeList(List<GameObject> _list, string _name)
	{
		foreach (GameObject _iCon in _list) {
			if (_iCon.name == _name) {
				_iCon.AddComponent (typeof(BattleGUI_BuffDisappear));
				_list.Remove (_iCon);
				break;
			}
		}
	}
	


	public virtual GameObject createGUI_Plane(	string _name,
		Vector2 _position,
		int _id)
	{
		return textureData.InstantiatePlaneObject (mBattleCamera,
		                                           _name,
		                                           29,
		                                           _position,
		                                           guiTable.Common,
		                                           _id, (int)unitLayer.GUI
		);
	}
	
	/// <summary>
	/// Creates the text object that shows the remaining turns under an icon, passing the icon's
	/// name string. BattleGUI_BuffTextMeshUpdate picks which counter to show from the object's
	/// name.
	/// </summary>
	public virtual GameObject add_NumTexture(	GameObject _parent,
		string _name,
		int _type)
	{
		GameObject _object = textureData.InstantiatePlaneObject_NumTexture (	mBattleCamera,
		                                           _name, 
		                                           30,
		                                           Vector2.zero,
		                                           new Vector2 (12, 17),
		                                           (int)unitLayer.GUI
		);
		
		
		// Offset right and down from the icon's position. The UpperRight anchor then lines the
		// text's top-right corner up with that point.
		_object.transform.localPosition = _parent.transform.localPosition
		    										+ new Vector3 (20, -5, 0);
		_object.transform.parent = _parent.transform;
		_object.GetComponent<TextMesh> ().anchor = TextAnchor.UpperRight;
		_object.renderer.material.color = texture_Red;
		// The attached updater refreshes the number every frame and asks for removal when it
		// reaches zero.
		_object.AddComponent (typeof(BattleGUI_BuffTextMeshUpdate));
		
		return _object;
	}
	


	public virtual void Main()
	{
	}
	
}
