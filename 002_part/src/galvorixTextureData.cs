/*
 * Maps a table selector and a numeric id to a Resources texture path and pixel size. It then
 * builds camera-facing GUI planes, 3D text, number meshes and cameras from prefabs loaded out of
 * Resources. Every lookup goes through GetTextureData, which either scans one of the static tables
 * by index or builds the path from the id for enemy, fairy and item art. The Instantiate methods
 * load a prefab, apply texture and scale, and then call AdjustPositionAwayCamera, which ties
 * render queue, distance from the camera and scale z to one layer number. The cameraMaskLayer
 * passed in must be a layer included in the target camera's mask, which AddCameraAtGameObject
 * builds.
 */
using UnityEngine;

/// <summary>
/// The tables are static, so every instance reads the same data, but the lookup and builder methods
/// are virtual instance methods, so callers need a component instance to reach them.
/// </summary>
[System.Serializable]
public class galvorixTextureData : MonoBehaviour
{

//表示対象全体のテクスチャリスト
[System.NonSerialized]
public static PlaneTextureData[] gui_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "Texture/Map/map_1" , new Vector2(960,640) ),
	new PlaneTextureData( 1 , "Texture/UI/Main/hp_a" , new Vector2(506,171) ),
	new PlaneTextureData( 2 , "Texture/UI/Main/hp_b" , new Vector2(290,44) ),
	new PlaneTextureData( 3 , "Texture/UI/Main/hp_c" , new Vector2(131,131) ),
	new PlaneTextureData( 5 , "Texture/UI/Main/skill_a" , new Vector2(375,46) ),
	new PlaneTextureData( 6 , "Texture/UI/Main/skill_b" , new Vector2(174,22) ),
	new PlaneTextureData( 7 , "Texture/UI/Main/skill_c" , new Vector2(38,42) ),
	new PlaneTextureData( 8 , "Texture/UI/Common/nu_%_w" , new Vector2(18,18) ),
	new PlaneTextureData( 11 , "Texture/UI/AdventureMap/item" , new Vector2(125,125) ),
	new PlaneTextureData( 12 , "galvorix/Texture/UI/button/escape" , new Vector2(125,125) ),
	new PlaneTextureData( 13 , "galvorix/Texture/UI/button/wait" , new Vector2(125,125) ),
	new PlaneTextureData( 21 , "galvorix/Texture/UI/fairy/fairyskill" , new Vector2(185,54) ),
	new PlaneTextureData( 22 , "Texture/UI/Common/attribute_fire" , new Vector2(33,33) ),
	new PlaneTextureData( 30 , "galvorix/Texture/UI/enemy/boss" , new Vector2(75,79) ),
	new PlaneTextureData( 31 , "galvorix/Texture/UI/enemy/enemy_hp_a" , new Vector2(488,171) ),
	new PlaneTextureData( 32 , "galvorix/Texture/UI/enemy/enemy_hp_b" , new Vector2(290,44) ),
	new PlaneTextureData( 33 , "galvorix/Texture/UI/enemy/enemy_hp_c_lock" , new Vector2(131,131) ),
	new PlaneTextureData( 34 , "galvorix/Texture/UI/enemy/enemy_name_a" , new Vector2(204,46) ),
	new PlaneTextureData( 35 , "galvorix/Texture/UI/enemy/enemy_name_b" , new Vector2(230,54) ),
	new PlaneTextureData( 40 , "" , new Vector2(60,60) ),
	new PlaneTextureData( 41 , "galvorix/Texture/UI/buff/stone" , new Vector2(60,60) ), 
	new PlaneTextureData( 42 , "galvorix/Texture/UI/buff/poison" , new Vector2(60,60) ), 
	new PlaneTextureData( 43 , "galvorix/Texture/UI/buff/blind" , new Vector2(60,60) ), 
	new PlaneTextureData( 44 , "galvorix/Texture/UI/buff/atk_up" , new Vector2(60,60) ), 
	new PlaneTextureData( 45 , "galvorix/Texture/UI/buff/def_up" , new Vector2(60,60) ), 
	new PlaneTextureData( 47 , "Texture/UI/Main/weak_a" , new Vector2(46,43)),
	new PlaneTextureData( 90 , "Texture/UI/Common/error_message" , new Vector2(960,205)),
	new PlaneTextureData( 91 , "Texture/UI/Common/Button/confirm_c" , new Vector2(200,76)),
	new PlaneTextureData( 92 , "Texture/UI/Common/Button/remove" , new Vector2(200,76)),
	new PlaneTextureData( 93 , "galvorix/Texture/Transitions/GrayAlpha_50" , new Vector2(960,640)),
	new PlaneTextureData( 97 , "Texture/UI/Common/Board/background_b" , new Vector2(960,640)),
	new PlaneTextureData( 98 , "galvorix/Texture/Transitions/black_galvorix" , new Vector2(1500,640))
};//gui_PlaneTextureData

//NPCテーブル
[System.NonSerialized]
public static PlaneTextureData[] NPC_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "" , new Vector2(0,0) ),
	new PlaneTextureData( 1 , "galvorix/Texture/NPC/girl_front" , new Vector2(451,650) ),
	new PlaneTextureData( 2 , "Texture/OP/41a" , new Vector2(320,480) ),
	new PlaneTextureData( 3 , "Texture/UI/Town/Npc/cabalist" , new Vector2(480,738) ),
	new PlaneTextureData( 4 , "Texture/UI/Town/Npc/shopkeeper" , new Vector2(670,620) ),
	new PlaneTextureData( 5 , "Texture/UI/Town/Npc/npc" , new Vector2(460,684) ),
	new PlaneTextureData( 6 , "Texture/UI/Town/Npc/system01" , new Vector2(615,766) ),
	new PlaneTextureData( 8 , "Texture/UI/Town/Npc/N8" , new Vector2(960,640) ),
	new PlaneTextureData( 10 , "Texture/UI/Town/Npc/N10" , new Vector2(682,790) ),
	new PlaneTextureData( 11 , "Texture/UI/Town/Npc/N11" , new Vector2(569,818) ),
	new PlaneTextureData( 12 , "Texture/UI/Town/Npc/N12" , new Vector2(1500,949) ),
	new PlaneTextureData( 12 , "Texture/UI/Town/Npc/N12" , new Vector2(1500,949) ),
	new PlaneTextureData( 15 , "Texture/UI/Town/Npc/N15" , new Vector2(960,640) ),
	new PlaneTextureData( 16 , "Texture/UI/Town/Npc/N16" , new Vector2(960,640) )
};//NPC_PlaneTextureData

//プレイヤーテーブル
[System.NonSerialized]
public static PlaneTextureData[] player_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/NPC/girl_back" , new Vector2(298,367) ),
	new PlaneTextureData( 1 , "Texture/UI/Common/main_b" , new Vector2(451,650) ),
	new PlaneTextureData( 2 , "galvorix/Texture/NPC/girl_lose" , new Vector2(451,650) ),
	new PlaneTextureData( 100 , "galvorix/Texture/NPC/boy_back" , new Vector2(298,322) ),
	new PlaneTextureData( 101 , "Texture/UI/Common/main_a" , new Vector2(536,650) ),
	new PlaneTextureData( 102 , "galvorix/Texture/NPC/boy_lose" , new Vector2(536,650) )
};//player_PlaneTextureData

//妖精演出テーブル
[System.NonSerialized]
public static PlaneTextureData[] fairyEffect_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/effect/fairy-white" , new Vector2(128,128) ), 
	new PlaneTextureData( 1 , "galvorix/Texture/effect/fairy-white" , new Vector2(64,64) ), 
	new PlaneTextureData( 2 , "galvorix/Texture/effect/fairy-white" , new Vector2(1,1) ), 
	new PlaneTextureData( 20 , "galvorix/Texture/effect/interim_fire" , new Vector2(1500,560) ), 
	new PlaneTextureData( 21 , "galvorix/Texture/effect/interim_fire" , new Vector2(1500,320) )
};//fairyEffect_PlaneTextureData

//妖精合体技テーブル
[System.NonSerialized]
public static PlaneTextureData[] fairyCombo_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/fairyCombo/skill_background" , new Vector2(1160,116) ),
	new PlaneTextureData( 2001 , "galvorix/Texture/fairyCombo/201" , new Vector2(247,79) ),
	new PlaneTextureData( 2002 , "galvorix/Texture/fairyCombo/202" , new Vector2(247,79) ),
	new PlaneTextureData( 2003 , "galvorix/Texture/fairyCombo/203" , new Vector2(247,79) ),
	new PlaneTextureData( 2004 , "galvorix/Texture/fairyCombo/204" , new Vector2(247,79) ),
	new PlaneTextureData( 2005 , "galvorix/Texture/fairyCombo/205" , new Vector2(247,79) ),
	new PlaneTextureData( 2006 , "galvorix/Texture/fairyCombo/206" , new Vector2(685,79) ),
	new PlaneTextureData( 2007 , "galvorix/Texture/fairyCombo/207" , new Vector2(260,79) ),
	new PlaneTextureData( 2008 , "galvorix/Texture/fairyCombo/208" , new Vector2(247,79) ),
	new PlaneTextureData( 2009 , "galvorix/Texture/fairyCombo/209" , new Vector2(260,79) ),
	new PlaneTextureData( 2010 , "galvorix/Texture/fairyCombo/210" , new Vector2(260,79) ),
	new PlaneTextureData( 2011 , "galvorix/Texture/fairyCombo/211" , new Vector2(453,79) ),
	new PlaneTextureData( 2012 , "galvorix/Texture/fairyCombo/212" , new Vector2(260,79) ),
	new PlaneTextureData( 2013 , "galvorix/Texture/fairyCombo/213" , new Vector2(260,79) ),
	new PlaneTextureData( 3001 , "galvorix/Texture/fairyCombo/301" , new Vector2(328,79) ),
	new PlaneTextureData( 3002 , "galvorix/Texture/fairyCombo/302" , new Vector2(263,79) ),
	new PlaneTextureData( 3003 , "galvorix/Texture/fairyCombo/303" , new Vector2(329,79) ),
	new PlaneTextureData( 3004 , "galvorix/Texture/fairyCombo/304" , new Vector2(265,79) ),
	new PlaneTextureData( 3005 , "galvorix/Texture/fairyCombo/305" , new Vector2(265,79) ),
	new PlaneTextureData( 3006 , "galvorix/Texture/fairyCombo/306" , new Vector2(564,79) ),
	new PlaneTextureData( 3007 , "galvorix/Texture/fairyCombo/307" , new Vector2(260,79) ),
	new PlaneTextureData( 3008 , "galvorix/Texture/fairyCombo/308" , new Vector2(390,79) ),
	new PlaneTextureData( 3009 , "galvorix/Texture/fairyCombo/309" , new Vector2(390,79) ),
	new PlaneTextureData( 3010 , "galvorix/Texture/fairyCombo/310" , new Vector2(390,79) ),
	new PlaneTextureData( 3011 , "galvorix/Texture/fairyCombo/311" , new Vector2(329,79) ),
	new PlaneTextureData( 3012 , "galvorix/Texture/fairyCombo/312" , new Vector2(329,79) ),
	new PlaneTextureData( 3013 , "galvorix/Texture/fairyCombo/313" , new Vector2(455,79) ),
	new PlaneTextureData( 3014 , "galvorix/Texture/fairyCombo/314" , new Vector2(260,79) ),
	new PlaneTextureData( 3015 , "galvorix/Texture/fairyCombo/315" , new Vector2(390,79) ),
	new PlaneTextureData( 3016 , "galvorix/Texture/fairyCombo/316" , new Vector2(390,79) ),
	new PlaneTextureData( 3017 , "galvorix/Texture/fairyCombo/317" , new Vector2(390,79) ),
	new PlaneTextureData( 3018 , "galvorix/Texture/fairyCombo/318" , new Vector2(390,79) ),
	new PlaneTextureData( 3019 , "galvorix/Texture/fairyCombo/319" , new Vector2(451,79) ),
	new PlaneTextureData( 3020 , "galvorix/Texture/fairyCombo/320" , new Vector2(489,79) )
};//fairyCombo_PlaneTextureData

//戦闘終了テーブル
[System.NonSerialized]
public static PlaneTextureData[] battleFinish_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ), 
	new PlaneTextureData( 1 , "Texture/UI/Common/Board/background_a" , new Vector2(235,640) ),
	new PlaneTextureData( 2 , "Texture/UI/Common/Board/background_b" , new Vector2(960,510) ),
	new PlaneTextureData( 3 , "galvorix/Texture/UI/finish/title_win" , new Vector2(630,74) ),
	new PlaneTextureData( 4 , "galvorix/Texture/UI/finish/title_lose" , new Vector2(630,74) ),
	new PlaneTextureData( 5 , "galvorix/Texture/UI/finish/title_escape" , new Vector2(630,74) ),
	new PlaneTextureData( 6 , "Texture/UI/Town/dialog" , new Vector2(675,160) ),
	new PlaneTextureData( 7 , "galvorix/Texture/UI/finish/touch_screen" , new Vector2(309,46 ) ),
	new PlaneTextureData( 8 , "Texture/UI/Common/select_item_b" , new Vector2(128,128 ) ),
	new PlaneTextureData( 10 , "Texture/UI/Common/attribute_fire" , new Vector2(33,33) ),
	new PlaneTextureData( 11 , "Texture/UI/Common/rarity" , new Vector2(20,20 ) ),
	new PlaneTextureData( 12 , "Texture/UI/Fairy/eq_fairy_1a_192" , new Vector2(128,128) ),
	new PlaneTextureData( 13 , "galvorix/Texture/UI/finish/fairycaptured_a" , new Vector2(607,164) ),
	new PlaneTextureData( 14 , "galvorix/Texture/UI/finish/fairycaptured_b" , new Vector2(607,164) )
};//battleFinish_PlaneTextureData

//ダイアログテーブル
[System.NonSerialized]
public static PlaneTextureData[] dialog_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/UI/dialog/dialog_board" , new Vector2(960,215) ),
	new PlaneTextureData( 1 , "galvorix/Texture/UI/dialog/name" , new Vector2(315,91) ),
	new PlaneTextureData( 2 , "galvorix/Texture/UI/dialog/name_r" , new Vector2(315,91) ),
	new PlaneTextureData( 3 , "galvorix/Texture/UI/dialog/next_l" , new Vector2(50,50) ),
	new PlaneTextureData( 4 , "galvorix/Texture/Transitions/GrayAlpha_50" , new Vector2(960,640) ),
	new PlaneTextureData( 5 , "galvorix/Texture/UI/dialog/dialogCharMask" , new Vector2(960,640) ),
	new PlaneTextureData( 10 , "Texture/UI/Common/error_message" , new Vector2(960,125) )
};//dialog_PlaneTextureData

//チュートリアルテーブル
[System.NonSerialized]
public static PlaneTextureData[] Tutorial_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "Texture/Tutorial/Manual-B1" , new Vector2(960,640) ),
	new PlaneTextureData( 1 , "Texture/Tutorial/Manual-B2" , new Vector2(960,640) )
};//Tutorial_PlaneTextureData

//プラチナショップテーブル
[System.NonSerialized]
public static PlaneTextureData[] pShop_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/UI/PlatinumShop/block_coin" , new Vector2( 17.1f , 4.5f ) ),
	new PlaneTextureData( 1 , "Texture/UI/Trun Egg/Item/coin" , new Vector2(13,13) ),
	new PlaneTextureData( 2 , "Texture/UI/Trun Egg/coin_platinum" , new Vector2( 29.2f , 10.7f ) ),
	new PlaneTextureData( 3 , "galvorix/Texture/UI/PlatinumShop/commodity_p" , new Vector2( 41 , 12.5f ) ),
	new PlaneTextureData( 4 , "galvorix/Texture/UI/PlatinumShop/title_platinum" , new Vector2( 63 , 7.4f ) ),
	new PlaneTextureData( 5 , "Texture/UI/Bazaar/Board/block" , new Vector2( 86 , 43.1f ) ),
	new PlaneTextureData( 6 , "Texture/UI/Common/Board/paper" , new Vector2(96,64) ),
	new PlaneTextureData( 7 , "Texture/UI/Common/Button/cancel" , new Vector2( 20 , 7.6f ) ),
	new PlaneTextureData( 8 , "galvorix/Texture/UI/PlatinumShop/buy" , new Vector2(9,4) ),
	new PlaneTextureData( 9 , "Texture/UI/Common/touch-screen" , new Vector2( 24.3f , 3.4f ) ),
	new PlaneTextureData( 10 , "Texture/UI/Common/error_message" , new Vector2( 96 , 20.5f ) ),
	new PlaneTextureData( 11 , "Texture/UI/Common/error_message" , new Vector2(96,64) )
};//pShop_PlaneTextureData

//図鑑テーブル
[System.NonSerialized]
public static PlaneTextureData[] pBook_PlaneTextureData = new PlaneTextureData[]{
	///////////////////////////////////new PlaneTextureData( テクスチャ番号 , テクスチャファイル名 , テクスチャサイズ ),
	new PlaneTextureData( 0 , "galvorix/Texture/UI/PictorialBook/background" , new Vector2(96,64) ),
	new PlaneTextureData( 1 , "galvorix/Texture/UI/PictorialBook/background_directory" , new Vector2(96,64) ),
	new PlaneTextureData( 2 , "galvorix/Texture/UI/PictorialBook/title_monster" , new Vector2(91,9.3f) ),
	new PlaneTextureData( 3 , "Texture/UI/Common/select_item_a" , new Vector2(12.8f,12.8f) ),
	new PlaneTextureData( 4 , "Texture/UI/Common/attribute_fire" , new Vector2(3.3f,3.3f) ),
	new PlaneTextureData( 5 , "Texture/UI/Common/rarity" , new Vector2(2,2) ),
	new PlaneTextureData( 6 , "galvorix/Texture/UI/PictorialBook/unknown_192" , new Vector2(12.8f,12.8f) ),
	new PlaneTextureData( 7 , "galvorix/Texture/UI/PictorialBook/new" , new Vector2(5.8f,2.6f) ),
	new PlaneTextureData( 8 , "Texture/UI/Common/Button/cancel" , new Vector2(20,7.6f) ),
	new PlaneTextureData( 9 , "Texture/Map/map_1" , new Vector2(44.4f,62.8f) ),
	new PlaneTextureData( 10 , "galvorix/Texture/UI/PictorialBook/frame_none" , new Vector2(44.4f,62.8f) ),
	new PlaneTextureData( 11 , "galvorix/Texture/UI/PictorialBook/data_a" , new Vector2(51.4f,12.4f) ),
	new PlaneTextureData( 12 , "galvorix/Texture/UI/PictorialBook/data_b" , new Vector2(51.4f,24.4f) ),
	new PlaneTextureData( 13 , "Texture/UI/Common/rarity" , new Vector2(4.4f,4.4f) ),
	new PlaneTextureData( 14 , "galvorix/Texture/UI/PictorialBook/a_1" , new Vector2(22.1f,10.2f) ),
	new PlaneTextureData( 15 , "galvorix/Texture/UI/PictorialBook/b_1" , new Vector2(22.1f,10.2f) ),
	new PlaneTextureData( 20 , "Texture/UI/System/black" , new Vector2(96,64) ),
	new PlaneTextureData( 21 , "Texture/UI/System/close" , new Vector2(4.8f,4.8f) ),
	new PlaneTextureData( 22 , "Texture/OP/logo" , new Vector2(24.8f,11.3f) ),
	new PlaneTextureData( 23 , "Texture/OP/copyright" , new Vector2(18.4f,1.76f) ),
	new PlaneTextureData( 24 , "galvorix/Texture/UI/PictorialBook/white_2px" , new Vector2(30,0.2f) ),
	new PlaneTextureData( 25 , "galvorix/Texture/UI/PictorialBook/error" , new Vector2(22.7f,22.7f) )
};//pBook_PlaneTextureData

//指定したテーブルＩＤとインデックスから、PlaneTextureDataを取り出してくる
public virtual PlaneTextureData GetTextureData( guiTable _tableType , int _id )
{
	// Returned as is when _tableType matches no case, so an unhandled selector yields a
	// PlaneTextureData from the parameterless constructor rather than throwing.
	PlaneTextureData _data = new PlaneTextureData();

	////////////////////////////////////////////////////////////guiTableを判定
	switch( _tableType )
	{
	// Every table-backed case defers to getPlaneTextureData, so an id missing from the table, such
	// as plane_GUI id 4 (the list jumps from 3 to 5), returns the default data. Entry 40 has an
	// empty path, which makes ReloadTexture hide the plane without a warning.
	case guiTable.plane_GUI:
		_data = getPlaneTextureData( gui_PlaneTextureData , _id );
		break;
	case guiTable.plane_NPC:
		_data = getPlaneTextureData( NPC_PlaneTextureData , _id );
		break;
	case guiTable.plane_Player:
		_data = getPlaneTextureData( player_PlaneTextureData , _id );
		break;
	case guiTable.plane_FairyEffecy:
		_data = getPlaneTextureData( fairyEffect_PlaneTextureData , _id );
		break;
	case guiTable.plane_FairyCombo:
		_data = getPlaneTextureData( fairyCombo_PlaneTextureData , _id );
		break;
	case guiTable.plane_BattleFinish:
		_data = getPlaneTextureData( battleFinish_PlaneTextureData , _id );
		break;
	case guiTable.diaLog_GUI:
		_data = getPlaneTextureData( dialog_PlaneTextureData , _id );
		break;
	case guiTable.pShop_GUI:
		_data = getPlaneTextureData( pShop_PlaneTextureData , _id );
		break;
	case guiTable.pBook_GUI:
		_data = getPlaneTextureData( pBook_PlaneTextureData , _id );
		break;
	case guiTable.Tutorial:
		_data = getPlaneTextureData( Tutorial_PlaneTextureData , _id );
		break;
	//////////////////////////////////////////////////////////敵にはUVアニメさせるためにサイズを指定する
	case guiTable.plane_Enemy:
		// Enemy paths are built from the id, not from a table. For example, id 38 gives
		// "galvorix/Texture/enemy/38", and it takes the 1024 size listed below. The size matters
		// for the UV animation frames.
		_data = new PlaneTextureData( _id , "galvorix/Texture/enemy/"+_id , new Vector2(512,512) );
		// Only the ids listed here switch to 1024x1024. Any other enemy id, for example 39, keeps
		// "galvorix/Texture/enemy/39" at 512x512.
		switch( _id ){
		case 38: case 45: case 46: case 47: case 48: case 49: case 50: case 51: case 84://サイズが1024x1024
			_data.textureSize = new Vector2(1024,1024);
			break;
		}
		break;
	case guiTable.plane_EnemyBoss://ボスは基本的に1024x1024
		// The rule is the reverse of the enemy case: bosses start at 1024x1024, and only the
		// listed ids drop to 512. For example, id 12 stays 1024 and id 13 becomes 512.
		_data = new PlaneTextureData( _id , "galvorix/Texture/enemyBoss/"+_id , new Vector2(1024,1024) );
		switch( _id ){
		case 11: case 13: case 14: case 15: case 17: case 18: case 19: case 20://サイズが512x512
			_data.textureSize = new Vector2(512,512);
			break;
		}
		break;
	// The plane_eFairy label stacks onto the mature case, so both share the path and size logic;
	// only the block below tells them apart.
	case guiTable.plane_eFairy:
	case guiTable.plane_eFairyMature:
		_data = new PlaneTextureData( _id , "galvorix/Texture/enemyFairy/"+_id , new Vector2(512,512) );
		switch( _id ){
		// The size is chosen before the path is rewritten, so a mature form always takes the same
		// size as the base form with the same id.
		case 20: case 26: case 29: case 30: case 40: case 50: case 58: case 59: case 60: case 76://サイズが1024x1024
			_data.textureSize = new Vector2(1024,1024);
			break;
		}
		//完全態を読み込む
		if( _tableType == guiTable.plane_eFairyMature ){
			// The mature form swaps in a subfolder while keeping the same file name. For example,
			// id 20 becomes "galvorix/Texture/enemyFairy/enemyFairyMature/20", and it keeps the
			// size chosen above.
			_data.texturePath = _data.texturePath.Replace( "enemyFairy" , "enemyFairy"+"/enemyFairyMature" );
		}
		break;
	case guiTable.item_Armor:
		// The path is built from the id, so no table edit is needed for new art. For example, id 3
		// gives "Texture/UI/Equipment/armor_3_192" at 192x192.
		_data = new PlaneTextureData( _id , "Texture/UI/Equipment/armor_"+_id+"_192" , new Vector2(192,192) );
		break;
	case guiTable.item_Ring:
		_data = new PlaneTextureData( _id , "Texture/UI/Equipment/ring_"+_id+"_192" , new Vector2(192,192) );
		break;
	////////////////////////////////////////////////////////////もちもの系の画像
	case guiTable.item_Props:
		// Same id-to-path pattern as armor and rings. For example, id 7 gives
		// "Texture/UI/Props/item_7_192".
		_data = new PlaneTextureData( _id , "Texture/UI/Props/item_"+_id+"_192" , new Vector2(192,192) );
		break;
	}
	// Nothing here checks that the path exists in Resources; a missing file only shows up later,
	// when ReloadTexture fails to load it and hides the renderer.
	return _data;
}//GetTextureData( guiTable )

//指定したインデックスからプレーンテクスチャデータを返す
public virtual PlaneTextureData getPlaneTextureData( PlaneTextureData[] _list , int _id )
{
	// Default result when the list is null or no entry carries the requested index.
	PlaneTextureData _data = new PlaneTextureData();

	if( _list == null ){return _data;}
	// The loop has no break, so when an index appears more than once the last matching entry is
	// the one returned. The NPC table lists index 12 twice.
	for( int i = 0 ; i < _list.Length ; i ++ ){
		if( _id == _list[i].index ){
			// Builds the result with the PlaneTextureData(PlaneTextureData) constructor from the
			// matching entry, not by handing back the array slot itself.
			_data = new PlaneTextureData( _list[i] );
		}
	}
	return _data;
}//getPlaneTextureData


//平面押し出し・テクスチャオブジェクト置き場（カメラ，Dタグ名，押し出しRenderQueue，Dテクスチャ番号，GUI系テーブルのguiTable，テクスチャ番号番号，
public virtual GameObject InstantiatePlaneObject( Camera _camera , string _name , int _renderQueueLayer , Vector2 _position , guiTable _guiTable , int _id , int cameraMaskLayer ) 
{
	// If the prefab is missing, the helper returns an empty GameObject, which has no Renderer, so
	// ReloadTexture below returns early and no texture is applied.
	GameObject _gameObject = (GameObject) Instantiate( gameObject_ResourcesLoad("galvorix/Prefab/gui_plane") );
	// An empty name keeps the name Unity gives the clone.
	if( _name != string.Empty ){_gameObject.name = _name;}

	//引数でタグ名が空白なら、名称を変更しない
	//publicなので、呼び出し元で名称削除が可能

	ReloadTexture( _gameObject , _guiTable , _id );

	// Must run after ReloadTexture: ReloadTexture sets scale z, and this call overwrites it with
	// the render layer, which later code relies on.
	AdjustPositionAwayCamera( _camera , _gameObject , _renderQueueLayer , _position );

	// The layer decides which cameras draw the plane; it has to match a bit in that camera's
	// cullingMask.
	_gameObject.layer = cameraMaskLayer;

	return _gameObject;
}//InstantiatePlaneObject

public virtual void ReloadTexture( GameObject _gameObject , guiTable _guiTable , int _id )
{
	// A table miss yields default data here, so the path overload below gets whatever path that
	// default holds and hides the renderer if nothing loads.
	PlaneTextureData _data = GetTextureData( _guiTable , _id );
	// Texture loading and show/hide live in the path overload, so this overload only adds the size
	// lookup and the scaling.
	ReloadTexture( _gameObject , _data.texturePath );

	//サイズ変更
	_gameObject.transform.localScale = new Vector3( _data.textureSize.x , _data.textureSize.y , _gameObject.transform.localPosition.z );
}

public virtual void ReloadTexture( GameObject _gameObject , string _path )
{
	// These guards make the call a no-op on a destroyed or missing object, or on an empty object
	// from gameObject_ResourcesLoad.
	if( _gameObject == null ){ return; }
	if( _gameObject.GetComponent<Renderer>() == null ){ return; }//コンポーネントを持っていなければ消す

	//空文字の場合は、消す
	Texture _texture = (Texture) Resources.Load( (string)_path , typeof(Texture) );
	// The renderer is re-enabled on success because an earlier failed load on the same object may
	// have disabled it.
	if( _texture != null ){
		_gameObject.renderer.material.mainTexture = _texture;
		_gameObject.renderer.enabled = true;
	}else{
		// When nothing loads, the plane is hidden instead of showing its previous texture.
		_gameObject.renderer.enabled = false;
		// A warning is logged only for a non-empty path, so an entry with a blank path serves as a
		// quiet way to hide the plane.
		if( !string.IsNullOrEmpty( (string)_path ) ){
			Debug.LogWarning( "galvorixTextureData @ReloadTexture load Texture Error : " + _path );
		}
	}
}

//立体テキストオブジェクト置き場（カメラ，タグ名，Renderキュー，位置調整，文字列，表示位置，フォントサイズ，色，のオブジェクト
public virtual GameObject Instantiate3DTextObject( Camera _camera  , string _name , int _renderQueueLayer , Vector2 _position , string _string , TextAnchor _anchor , int _fontSize , Color _fontColor , int cameraMaskLayer ) 
{
	// The prefab must carry a TextMesh and a Renderer; the calls below assume both and are not
	// guarded.
	GameObject _gameObject = (GameObject) Instantiate(  gameObject_ResourcesLoad("galvorix/Prefab/gui_TextMesh_Text") );
	if( _name != string.Empty ){_gameObject.name = _name;}
	_gameObject.GetComponent<TextMesh>().text = _string;
	_gameObject.GetComponent<TextMesh>().anchor = _anchor;
	_gameObject.GetComponent<TextMesh>().fontSize = _fontSize;
	// Text colour is set through the material colour, which is also what AddTextShadow overrides
	// for the shadow copy.
	_gameObject.renderer.material.color = _fontColor;
	// Only x and y keep the factor of 10; the z set here is replaced by the render layer in
	// AdjustPositionAwayCamera below.
	_gameObject.transform.localScale = new Vector3( 10 , 10 , _gameObject.transform.localScale.z );
	_gameObject.layer = cameraMaskLayer;

	// Called after the scaling so that scale z ends up equal to the render layer, as it does for
	// planes.
	AdjustPositionAwayCamera( _camera , _gameObject , _renderQueueLayer , _position );
	return _gameObject;
}//Instantiate3DTextObject


//3Dテキストの影生成
public virtual GameObject AddTextShadow( GameObject _source )
{
	// Cloning the source brings along its text, anchor, font size and layer, so the shadow needs
	// only colour, queue and offset changes.
	GameObject _shadow = (GameObject) Instantiate( _source );
	// One queue step lower means the shadow draws before the source text, so the text sits on top
	// of it.
	_shadow.renderer.material.renderQueue = _shadow.renderer.material.renderQueue-1;
	_shadow.renderer.material.color = Color.black;
	// Parenting makes the shadow follow the source when the source moves, and destroying the
	// source also destroys the shadow.
	_shadow.transform.parent = _source.transform;
	// The offset is in the source's local space, so it is multiplied by the source scale. With the
	// scale of 10 set in Instantiate3DTextObject, the shadow lands 2.5 units right and 2.5 units
	// down.
	_shadow.transform.localPosition = new Vector3( 0.25f , -0.25f , 0 );
	return _shadow;
}//AddTextShadow

public virtual GameObject InstantiatePlaneObject_NumTexture( Camera _camera , string _name , int _renderQueueLayer , Vector2 _position , Vector2 _size , int cameraMaskLayer) 
{
	// Makes a number mesh sized by the caller; unlike the other overload, it sets no text, so
	// callers fill TextMesh.text themselves.
	GameObject _gameObject = (GameObject) Instantiate( gameObject_ResourcesLoad("galvorix/Prefab/gui_TextMesh_Num") );
	if( _name != string.Empty ){_gameObject.name = _name;}
	// The texture goes through the path overload, so a missing file hides the renderer and logs a
	// warning instead of throwing.
	ReloadTexture( _gameObject , "galvorix/Texture/UI/common/nu_24x34_w" );
	// The font is swapped after the prefab is cloned, so only this instance uses BattleNumber_12.
	_gameObject.GetComponent<TextMesh>().font = (Font) Resources.Load("galvorix/Font/BattleNumber_12" , typeof(Font));
	AdjustPositionAwayCamera( _camera , _gameObject , _renderQueueLayer , _position );
	// The scale is set after positioning, and z is copied from the current scale, so the render
	// layer written by AdjustPositionAwayCamera is kept.
	_gameObject.transform.localScale = new Vector3( _size.x , _size.y , _gameObject.transform.localScale.z );
	_gameObject.layer = cameraMaskLayer;
	return _gameObject;
}//InstantiatePlaneObject_NumTexture

//フォントテクスチャ型のオブジェクト生成（フォントの位置調整 ～枝番～ ）
public virtual GameObject InstantiatePlaneObject_NumTexture( Camera _camera , string _name , int _renderQueueLayer , Vector2 _position , string _string , int cameraMaskLayer ) 
{
	// This overload takes the text directly and uses a fixed scale, so callers choose the content
	// but not the size.
	GameObject _gameObject = (GameObject) Instantiate( gameObject_ResourcesLoad("galvorix/Prefab/gui_TextMesh_Num") );
	if( _name != string.Empty ){_gameObject.name = _name;}
	ReloadTexture( _gameObject , "galvorix/Texture/UI/common/nu_37x55" );
	_gameObject.GetComponent<TextMesh>().text = _string;
	// UpperCenter anchors the text at its top middle, so _position marks the top centre of the
	// digits.
	_gameObject.GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
	AdjustPositionAwayCamera( _camera , _gameObject , _renderQueueLayer , _position );
	// Applied after positioning; z carries over the render layer, and x and y are fixed at 37 by
	// 55.
	_gameObject.transform.localScale = new Vector3( 37 , 55 , _gameObject.transform.localScale.z );
	_gameObject.layer = cameraMaskLayer;
	return _gameObject;
}//InstantiatePlaneObject_NumTexture

/// <summary>
/// One number drives both draw order and depth, so objects with a higher layer both draw later and
/// sit closer to the camera.
/// </summary>
public virtual void AdjustPositionAwayCamera( Camera _camera , GameObject _source , int _renderQueueLayer , Vector2 _position )
{
	if( _source == null ){ return; }
	// The layer is added on top of the shader's own queue. For example, a shader queue of 3000 and
	// layer 5 give 3005.
	_source.renderer.material.renderQueue = _source.renderer.material.shader.renderQueue + _renderQueueLayer;

	Vector3 _cameraOffset = Vector3.zero;
	// InverseLerp(40,0,layer) equals (40-layer)/40, clamped to 0..1. With farClipPlane 1000, layer
	// 0 sits at 1000, layer 10 at 750 and layer 40 or above at 0. Negative layers clamp to the far
	// plane.
	_cameraOffset.z = _camera.farClipPlane * Mathf.InverseLerp(40,0,_renderQueueLayer);

	// The offset is added to the camera's localPosition, so the object is placed along z from the
	// camera's position rather than from the origin.
	_source.transform.localPosition = _camera.transform.localPosition + _cameraOffset;
	// The 2D position shifts only x and y; the cast sets z to 0, so the depth from the previous
	// step is kept.
	_source.transform.localPosition += (Vector3)_position;

	Vector3 _scale = _source.transform.localScale;
	// Scale z records the layer on the object itself, which the callers take care not to
	// overwrite.
	_scale.z = _renderQueueLayer;
	_source.transform.localScale = _scale;
}//AdjustPositionAwayCamera

/// <summary>
/// Shared prefab loader for every Instantiate method in this class.
/// </summary>
private GameObject gameObject_ResourcesLoad( string _path ){
	GameObject _gameObject = (GameObject) Resources.Load( (string)_path , typeof(GameObject) );
	if( _gameObject != null ){
		return _gameObject;
	}else{
		Debug.LogWarning( "galvorixTextureData @gameObject_ResourcesLoad Null." + _path );
		// A missing prefab is logged and an empty GameObject is returned, so the caller's cast and
		// Instantiate still receive an object.
		return new GameObject();
	}
}

public virtual GameObject AddTextureClipper( Vector3 _positon , Vector3 _scale , float _zAngle )
{
	// The clipper is an empty object holding only a transform; callers use its position, scale and
	// z rotation.
	GameObject _gameObject = new GameObject( "clipper" );
	_gameObject.transform.localPosition = _positon;
	// Only z rotation is applied, so the object stays flat in the screen plane.
	_gameObject.transform.localEulerAngles = new Vector3( 0 , 0 , _zAngle );
	_gameObject.transform.localScale = _scale;
	return _gameObject;
}

//カメラ付きゲームオブジェクト生成（オブジェクト名、背景色タイプ、レイヤー、orthographic、orthographicSize、farClipPlane、depth）
public virtual Camera AddCameraAtGameObject( GameObject _gameObject , CameraClearFlags _CameraClearFlags , int[] _cullingMask , bool _orthographic , int _orthographicSize , int _farClipPlane , float _depth )
{
	// The camera is added to an object the caller already owns, so its position is whatever that
	// object has.
	Camera _camera = (Camera) _gameObject.AddComponent( typeof(Camera) );
	_camera.clearFlags = _CameraClearFlags;
	// The mask is cleared first because a new Camera starts with every layer enabled.
	_camera.cullingMask = 0x0000 ;
	// Each layer number adds its bit 2^n. For example, {0, 5} gives 1 + 32 = 33. An empty array
	// leaves the mask at 0, so the camera draws nothing.
	for( int i = 0 ; i < _cullingMask.Length ; i ++ ){
		_camera.cullingMask += (int)Mathf.Pow( 2 , _cullingMask[i] );
	}
	_camera.orthographic = _orthographic;
	// The size is half the view height in world units. With the pixel-sized planes built here, a
	// size of 320 shows the 640-unit height of a 960x640 plane.
	_camera.orthographicSize = _orthographicSize;
	_camera.farClipPlane = _farClipPlane;
	// Depth orders this camera against the others; higher values render later, on top.
	_camera.depth = _depth;

	return _camera;
}//AddCameraAtGameObject

}
