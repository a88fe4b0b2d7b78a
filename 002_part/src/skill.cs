/*
 * A serializable skill record: id, name, effect type and amount, probability, condition, show and
 * MP cost. It has empty and field-wise constructors, plus a copy constructor that duplicates every
 * field.
 */
using UnityEngine;

[System.Serializable]
public class Skill {

	public	int		id;
	public	string	name	= "none";
	
	public	int		effectType;
	public	float	effect;
	public	float	probability;
	public	float	condition;
	public	int		show;
	public	int		mpCost;
	
	
	
	public Skill  ()
	{
	
	}
	
	public Skill (  int _id , string _name , int _type , float _eff , float _prob , float _cond , int _show  , int _mp   )
	{
		id				=	_id;
		name 			= 	_name;
		effectType		=	_type;
		effect			=	_eff;
		probability		=	_prob;
		condition		=	_cond;
		show			=	_show;
		mpCost			=	_mp;
	}
	
	public Skill  ( Skill _sk )
	{
		id				=	_sk.id;
		name 			= 	_sk.name;
		effectType		=	_sk.effectType;
		effect			=	_sk.effect;
		probability		=	_sk.probability;
		condition		=	_sk.condition;
		show			=	_sk.show;
		mpCost			=	_sk.mpCost;
	}
}
