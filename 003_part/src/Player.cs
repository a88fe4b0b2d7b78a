using UnityEngine;
using System.Collections;

/// <summary>
/// How many entries the player's backpack, fairies, rings and armors hold now; UpdateData's
/// update-all loops run over them. The lists grow and shrink (addProps, addArmor, deleteFairy,
/// the Query setters), so each total is read from GlobalVariable.player at the time.
/// </summary>
public class Player {
	public static int totalBackpack {
		get { return GlobalVariable.player.backpack.Length; }
	}

	public static int totalFairy {
		get { return GlobalVariable.player.fairies.Length; }
	}

	public static int totalRing {
		get { return GlobalVariable.player.rings.Length; }
	}

	public static int totalArmor {
		get { return GlobalVariable.player.armors.Length; }
	}
}
