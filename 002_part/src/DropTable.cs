/*
 * Pairs a float id with a drop data string that starts empty; showVariable prints both.
 */
using UnityEngine;

[System.Serializable] //不寫這個不會顯示在 Inspector 上
public class DropTable
{

	public float id;
	
	public string dropData;

	public DropTable()
	{
		this.dropData = string.Empty;
		
	}
	
	public virtual string showVariable()
	{
		
		return (("id = " + id ) + ", " +  dropData );
		
	}
	
	
}
