/*
 * Plain serializable armor record holding an id, name, element and base defense values; the copy
 * constructor copies every field and the five-argument constructor sets each one directly.
 */
using UnityEngine;
using System ;

[Serializable]
public class Armor {

	public int id ;
	public string name = "none" ;
	public elements element ;
	public int defense ; //基本防禦力
	public int elementDefense ; //基本屬性防禦力

	public Armor () {
	}

	public Armor ( Armor _armor ) {
		id = _armor.id ;
		name = _armor.name ;
		element = _armor.element ;
		defense = _armor.defense ;
		elementDefense = _armor.elementDefense ;

	}

	public Armor ( int _id, string _name, elements _ele, int _def, int _eleDef ) {
		id = _id ;
		name = _name ;
		element = _ele ;
		defense = _def ;
		elementDefense = _eleDef ;
	}
}
