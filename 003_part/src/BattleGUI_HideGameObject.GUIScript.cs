/*
 * Fades or slides a registered set of GUI objects into and out of view. Objects named "gui_button"
 * get a BattleGUI_Move component and every other object gets a BattleGUI_FadeInOut component.
 * Hide_GameObject is a coroutine: it starts the effects, waits for them, then deactivates the
 * objects.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class BattleGUI_HideGameObject : MonoBehaviour
{
	
	/// <summary>
	/// Adding an object does not check for duplicates, so an object added twice receives two effect
	/// components on each call.
	/// </summary>
	public System.Collections.Generic.List<GameObject> needHideGameObject = new System.Collections.Generic.List<GameObject>();
	
	public float distance = 150;
	
	////////////////////////////////////////////////////////////////
	//  FUNC
	
	public virtual void HideGameObject_Add(GameObject _gameObject){
		needHideGameObject.Add(_gameObject);
	}
	
	//================================================================
	
	public virtual void Show_GameObject(){
		// Only objects that are currently inactive are activated and animated, so calling this
		// twice does not stack effects on objects that are already visible.
		bool value = true;
		
		foreach (GameObject _gameObject in needHideGameObject) {
			if (_gameObject != null){
				string name = _gameObject.name;
				if (name == "gui_button"){
					if (_gameObject.activeSelf != value){
						// Buttons get arguments (0, -distance), zero and 0.25; the other objects
						// get a 0-to-1 fade over 0.25.
						_gameObject.SetActive(true);
						
						(_gameObject.AddComponent(typeof(BattleGUI_Move)) as BattleGUI_Move).SetInfo(new Vector2(0, -distance), Vector2.zero, 0.25f);
					}
				} else {
					if (_gameObject.activeSelf != value){
						_gameObject.SetActive(true);
						
						(_gameObject.AddComponent(typeof(BattleGUI_FadeInOut)) as BattleGUI_FadeInOut).SetInfo(0, 1, 0.25f);
					}
				}
			}
		}
	}
	
	//================================================================
	
	public virtual IEnumerator Hide_GameObject(){
		foreach (GameObject _gameObject in needHideGameObject) {
			if (_gameObject != null){
				string name = _gameObject.name;
				if (name == "gui_button"){
					(_gameObject.AddComponent(typeof(BattleGUI_Move)) as BattleGUI_Move).SetInfo(Vector2.zero, new Vector2(0, -distance), 0.25f);
				} else {
					(_gameObject.AddComponent(typeof(BattleGUI_FadeInOut)) as BattleGUI_FadeInOut).SetInfo(1, 0, 0.5f);
				}
			}
		}
		// Half a second covers the longest effect started above before the objects are switched
		// off: the fade takes 0.5 and the slide takes 0.25.
		yield return new WaitForSeconds(0.5f);
		
		foreach (GameObject _gameObject in needHideGameObject) {
			_gameObject.SetActive(false);
		}
	}
	
	public virtual void Main (){}
}
