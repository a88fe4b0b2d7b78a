using UnityEngine;

/// <summary>
/// One "Board Combo Skill N" board of the fairy information page. Board_Addition_Information
/// makes one for each pair the chosen fairy forms with the other equipped fairies, and one for
/// the three together.
/// </summary>
[System.Serializable]
public class Board_ComboSkill : MonoBehaviour
{
	// The fairies of the combo, as indexes into GlobalVariable.player.fairies; -1 in the third
	// entry means a pair.
	public int[] comboIndex = new int[3];
}
