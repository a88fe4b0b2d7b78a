/*
 * Picks one texture for this object's material from the kind set in the inspector, reading player
 * and map data from GlobalVariable. Start builds a Resources path for that kind and hands it to
 * setTexture. The path can lead to an equipped fairy's element icon or avatar, the current map's
 * background, or the terrain of one of the areas reachable next. If the material still has no
 * texture afterwards, the none image is loaded.
 */
using System;
using UnityEngine;

[Serializable]
public class GetUITexture : MonoBehaviour
{
	public uiTextureKind textureKind = default(uiTextureKind);
	/// <summary>
	/// index holds the position of the player's current map in GlobalVariable.mapDatabase, as
	/// returned by getMapIndex; nextAreaIndex is the area that the chosen path leads to.
	/// </summary>
	private int index = default(int);
	private int nextAreaIndex = default(int);
	
	public virtual void Start()
	{
		switch (textureKind)
		{
			case uiTextureKind.eqFairy_1_attribute:
				// Slots 0, 1 and 2 of the equipped fairies belong to kinds 1, 2 and 3, and
				// atkElement is appended to the path in its string form.
				this.setTexture(("Texture/UI/Common/attribute_" + GlobalVariable.player.getEqFairy(0).atkElement));
				break;
			case uiTextureKind.eqFairy_2_attribute:
				this.setTexture(("Texture/UI/Common/attribute_" + GlobalVariable.player.getEqFairy(1).atkElement));
				break;
			case uiTextureKind.eqFairy_3_attribute:
				this.setTexture(("Texture/UI/Common/attribute_" + GlobalVariable.player.getEqFairy(2).atkElement));
				break;
			case uiTextureKind.eqFairy_1_avatar:
				// A fairy below its matureLevel gets the a avatar and one at or above it gets the
				// b avatar; fairy nr 5 at level 3 with matureLevel 10 loads
				// Texture/UI/Fairy/eq_fairy_5a_72.
				if (GlobalVariable.player.getEqFairy(0).getLevel() < GlobalVariable.player.getEqFairy(0).matureLevel)
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(0).nr+"a_72");
				else
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(0).nr+"b_72");
				break;
			case uiTextureKind.eqFairy_2_avatar:
				if (GlobalVariable.player.getEqFairy(1).getLevel() < GlobalVariable.player.getEqFairy(1).matureLevel)
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(1).nr+"a_72");
				else
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(1).nr+"b_72");
				break;
			case uiTextureKind.eqFairy_3_avatar:
				if (GlobalVariable.player.getEqFairy(2).getLevel() < GlobalVariable.player.getEqFairy(2).matureLevel)
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(2).nr+"a_72");
				else
					this.setTexture("Texture/UI/Fairy/eq_fairy_" + GlobalVariable.player.getEqFairy(2).nr+"b_72");
				break;
			// All three background kinds load the same image, the background of the player's
			// current map.
			case uiTextureKind.adventure_path_1_background:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				this.setTexture("Texture/Map/map_"+GlobalVariable.mapDatabase[index].background);
				break;
			case uiTextureKind.adventure_path_2_background:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				this.setTexture("Texture/Map/map_"+GlobalVariable.mapDatabase[index].background);
				break;
			case uiTextureKind.adventure_path_3_background:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				this.setTexture("Texture/Map/map_"+GlobalVariable.mapDatabase[index].background);
				break;
			case uiTextureKind.adventure_path_1_terrain:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				// nextArea lists the areas reachable from the player's current area; path kinds 1,
				// 2 and 3 read entries 0, 1 and 2, so the current area needs at least that many
				// entries.
				nextAreaIndex = GlobalVariable.mapDatabase[index].areas[GlobalVariable.player.nowArea].nextArea[0];
				this.setTexture("Texture/TerrainMaterial/"+GlobalVariable.mapDatabase[index].areas[nextAreaIndex].terrain);
				break;
			case uiTextureKind.adventure_path_2_terrain:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				nextAreaIndex = GlobalVariable.mapDatabase[index].areas[GlobalVariable.player.nowArea].nextArea[1];
				this.setTexture("Texture/TerrainMaterial/"+GlobalVariable.mapDatabase[index].areas[nextAreaIndex].terrain);
				break;
			case uiTextureKind.adventure_path_3_terrain:
				index = GlobalVariable.getMapIndex(GlobalVariable.player.adventureMap);
				nextAreaIndex = GlobalVariable.mapDatabase[index].areas[GlobalVariable.player.nowArea].nextArea[2];
				this.setTexture("Texture/TerrainMaterial/"+GlobalVariable.mapDatabase[index].areas[nextAreaIndex].terrain);
				break;
		}
		
		// This also covers a kind with no case: if the material had no texture, the none image is
		// loaded.
		if (!renderer.material.mainTexture) this.setTexture("Texture/UI/Common/none");
	}
	
	public virtual void setTexture(string path)
	{
		// Resources.Load gives null for a path with no asset, which leaves the material without a
		// texture and lets the fallback at the end of Start apply.
		renderer.material.mainTexture = ((Texture)(Resources.Load(path, typeof(Texture))));
	}
}
