/*
 * Plain serializable ring record with id, name, element and base attack values; the copy
 * constructor copies every field and the five-argument constructor assigns each one.
 */
using UnityEngine;
using System ;

[Serializable]
public class Ring {

	public int id ;
	public string name = "none" ;
	public elements element ;
	public int attack ; //基本攻撃力
	public int elementAttack ; //基本屬性攻撃力

	public Ring () {
	}

	public Ring ( Ring _ring ) {
		id = _ring.id ;
		name = _ring.name ;
		element = _ring.element ;
		attack = _ring.attack ;
		elementAttack = _ring.elementAttack ;

	}

	public Ring ( int _id, string _name, elements _ele, int _atk, int _eleAtk ) {
		id = _id ;
		name = _name ;
		element = _ele ;
		attack = _atk ;
		elementAttack = _eleAtk ;
	}
}
